/*
 * Adds scaled frame time to two static counters that AdData reads and resets to space out ads. The
 * first instance is kept across scene loads.
 */
using UnityEngine;

public class AdsTimer : MonoBehaviour {

    static AdsTimer _current;
    public static float timer;
    public static float freeTimer;

    private void Awake()
    {
        if (_current == null)
        {
            _current = this;
            DontDestroyOnLoad(this.gameObject);
        }
    }

    void Update()
    {
        timer += Time.deltaTime;
        freeTimer += Time.deltaTime;
    }
}
