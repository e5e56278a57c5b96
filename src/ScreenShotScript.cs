/*
 * Saves a screenshot at double resolution on Tab or from the context menu, naming it by game time.
 */
using UnityEngine;

public class ScreenShotScript : MonoBehaviour
{
	void Update ()
    {
        if (Input.GetKeyDown(KeyCode.Tab)) Screen();
    }
    [ContextMenu("Screen")]
    public void Screen()
    {
        // At time zero a random number is used as the name instead.
        float c = Time.time==0? Random.Range(9000, 100000): Time.time;
        Application.CaptureScreenshot(string.Format("{0}.png", c),2);
    }
}
