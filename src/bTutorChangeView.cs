/*
 * On Awake, when PlayerData reports exactly four passed races, shows the text hint and starts its
 * RepeateScale pulse.
 */
using UnityEngine;

public class bTutorChangeView : MonoBehaviour
{
    [SerializeField]
    GameObject TextTutorial;
    [SerializeField]
    RepeateScale RepeateScale;

    private void Awake() {
        if(PlayerData.GetCountPassRaces == 4) {
            TextTutorial.SetActive(true);
            RepeateScale.enabled = true;
            RepeateScale.StartRepeate();
        }
    }
}
