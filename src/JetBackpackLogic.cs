/*
 * Runs a timed jet-backpack power through a SuperPowerTimerControl created in Init. The timer's
 * events lock rotation, start and stop the nitro sound, update the fly window and flame objects,
 * and raise SuperPowerActivatedEvent. Init must run before ActivateSuperPower or IsActivated,
 * since both read the timer it creates. Each accepted ActivateSuperPower call toggles the timer.
 */
using UnityEngine;

public class JetBackpackLogic : MonoBehaviour,ISuperPowerLogic
{

    [SerializeField]
    private Rigidbody bodyWithJetBackPack;

    public event System.Action<bool> SuperPowerActivatedEvent;

    [SerializeField]
    private NitroObject[] arrayNitroObject;

    [SerializeField]
    private EngineSound JetBackPackNitroSound;

    private SuperPowerTimerControl timerControl;

    public void Init(float FullTimeSuperPower)
    {
        timerControl = new SuperPowerTimerControl(FullTimeSuperPower);

        timerControl.StartEvent += () =>
        {
            // While running, Y and Z rotation are frozen so the body can only turn about X;
            // position stays free.
            bodyWithJetBackPack.constraints = RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;

            JetBackPackNitroSound.NitroStart();
            SuperPowerActivatedEvent?.Invoke(true);
        };

        timerControl.AmmountChangedEvent += (float value) =>
       {
           GameUIController.current.manikinFlyWindow.SetNowAmmountSuperPower(value);
       };

        timerControl.SmoothAmmountChangedEvent += (float value) =>
          {
              for(int i = 0; i < arrayNitroObject.Length;i++)
              {
                  arrayNitroObject[i].SetNitro(value);
              }
          };

        timerControl.StopEvent += () =>
        {
            bodyWithJetBackPack.constraints = RigidbodyConstraints.None;
            JetBackPackNitroSound.NitroStop();
            SuperPowerActivatedEvent?.Invoke(false);
        };
    }

    public void ActivateSuperPower(bool value)
    {
        // When the timer reports it cannot run, the call is dropped and nothing changes.
        if (!timerControl.isCanRun)
        {
            return;
        }

        if(!timerControl.isRun)
        {
            timerControl.Start();
        }
        else
        {
            timerControl.Stop();
        }
    }

    public bool IsActivated
    {
        get
        {
            return timerControl.isRun;
        }
    }
}
