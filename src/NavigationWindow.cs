/*
 * In-game control panel. It shows distance and speed with translated unit suffixes and turns
 * button presses for gas, super power, rotation and respawn into events for subscribers. Camera
 * changes go directly to the current CameraController. Init must run first, because it caches the
 * unit strings and initialises the super-power button controller that SetSuperPowerAmmount uses.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class NavigationWindow : BaseWindow {
    [SerializeField] private Text Distance;
    [SerializeField] private Text Speed;

    private SuperPowerButtonController spbController;

    public System.Action<bool> GazEvent;
    public System.Action<bool> SuperButtonEvent;
    public System.Action<int> RotateEvent;
    public System.Action ChangeCameraEvent;
    public System.Action<bool> RespawnEvent;

    private string kmh;
    private string m;

    public override void Init() {
        base.Init();
        // The unit labels are translated once here and reused on every text update.
        kmh = Translator.Translate("km/h");
        m = Translator.Translate("m");
        spbController = GetComponent<SuperPowerButtonController>();
        spbController.Init();
    }

    public void SetSuperPowerAmmount(float fillAmaunt) {
        spbController.SetNowAmmountSuperPower(fillAmaunt);
    }

    public void SetDistanceAndSpeed(int distance, int speed)
    {
        // Each value is followed by a space and its cached unit, so a distance of 120 shows as
        // "120" plus the translated metre label.
        Distance.text = string.Format("{0} {1}", distance, m);
        Speed.text = string.Format("{0} {1}", speed, kmh);
    }

    public void PressGaz(bool value)
    {
        if (GazEvent != null)
            GazEvent(value);
    }

    public void PressSuperButton(bool value)
    {
        if (SuperButtonEvent != null)
            SuperButtonEvent(value);
    }

    public void Rotate(int value)
    {
        if (RotateEvent != null)
            RotateEvent(value);
    }

    public void ChangeCamera()
    {
        CameraController.current.ChangeNextCameraPosition();
    }

    public void PressRespawnButton()
    {
        // The respawn event is always raised with true.
        if (RespawnEvent != null)
            RespawnEvent(true);
    }
}
