/*
 * On Awake, if the passed-race count is exactly 2, shows the tutorial text and starts the
 * repeating scale effect.
 */
using UnityEngine;
using UnityEngine.UI;



public class bEveryPlay : MonoBehaviour
{
    [SerializeField]
    GameObject TextTutorial;
    [SerializeField]
    RepeateScale RepeateScale;

    private void Awake()
    {
        if (PlayerData.GetCountPassRaces == 2)
        {
            TextTutorial.SetActive(true);
            RepeateScale.enabled = true;
            RepeateScale.StartRepeate();
        }
    }

}
