/*
 * Shows a super-power amount as the fill of an image, which Unity clamps to 0–1.
 */
using UnityEngine;
using UnityEngine.UI;

public class NitroSuperPowerButton : MonoBehaviour, ISuperPowerButton {
    [SerializeField]
    private Image ImageNitroAnimate;
    public void SetAmmountSuperPower(float value) {
        ImageNitroAnimate.fillAmount = value;
    }
}
