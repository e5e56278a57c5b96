/*
 * Runs a rocket super power whose rockets are breakable parts. Each NitroObject in
 * arrayNitroRockets must also carry a PartCarBase, and Init subscribes to its break. While the
 * timer runs, the smoothed amount drives the screen effect and every rocket still attached.
 * Stopping breaks all remaining rockets, and each broken rocket is cleared from the arrays but
 * keeps its flame on its own timer. Once none are left, the main timer is killed and the power
 * cannot start again.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class RocketSuperPowerLogic : MonoBehaviour, ISuperPowerLogic
{
    private SuperPowerTimerControl timerControl;
    [SerializeField] private EngineSound EngineSound;
    
    [SerializeField] private NitroObject[] arrayNitroRockets;
    private PartCarBase[] Rockets;
    
    public event Action<bool> SuperPowerActivatedEvent;


    public void Init(float FullTimeSuperPower)
    {
        timerControl = new SuperPowerTimerControl(FullTimeSuperPower);

        Rockets = new PartCarBase[arrayNitroRockets.Length];
        for (int i = 0; i < arrayNitroRockets.Length; i++)
        {
            Rockets[i] = arrayNitroRockets[i].GetComponent<PartCarBase>();
            Rockets[i].BreakedEvent += RocketBreaked;
        }
        
        
        timerControl.StartEvent+=()=>
        {
            EngineSound.NitroStart();
            SuperPowerActivatedEvent?.Invoke(true);
        };
            
        timerControl.AmmountChangedEvent+=(value =>
        {
            GameUIController.current.navigationWindow.SetSuperPowerAmmount(value);
        });
            
        timerControl.SmoothAmmountChangedEvent += value =>
        {
            GameUIController.current.nitroEffect.SetNitroEffect(value);
            for (int i = 0; i < arrayNitroRockets.Length; i++)
            {
                // Slots of broken rockets are null and are skipped.
                if (arrayNitroRockets[i]==null)
                {
                    continue;
                }
                
                arrayNitroRockets[i].SetNitro(value);
            }
        };
            
        timerControl.StopEvent+=()=>
        {
            EngineSound.NitroStop();
            SuperPowerActivatedEvent?.Invoke(false);

            // BreakNow raises BreakedEvent, so RocketBreaked runs inside this loop and clears each
            // slot. When the last rocket goes, Kill calls Stop and this handler runs again over
            // empty slots.
            for (int i = 0; i < arrayNitroRockets.Length; i++)
            {
                if (Rockets[i]!=null)
                {
                    Rockets[i].BreakNow();
                }
            }
        };
    }
    public void ActivateSuperPower(bool value)
    {
        if (!timerControl.isCanRun)
        {
            return;
        }
        
        bool status = ControlLogic.GetNitroInputAccess(value);
        
         
        if (status && !timerControl.isRun)
        {
            timerControl.Start();
        }
        else
        {
            timerControl.Stop();
        }

        
    }
    
    
    public bool IsActivated => timerControl.isRun;


    private void RocketBreaked(PartCarBase part)
    {
        part.BreakedEvent -= RocketBreaked;
        int id = 0;
        for (; id < arrayNitroRockets.Length; id++)
        {
            if (Rockets[id]==part)
            {
                break;
            }
        }

        var nitro = arrayNitroRockets[id];
        arrayNitroRockets[id] = null;
        Rockets[id] = null;

        // The new timer gets the main timer's remaining time, so the loose rocket's flame rises
        // and then fades once that time has run out.
        var rocketTimer = new SuperPowerTimerControl(timerControl.nowTime);
        rocketTimer.SmoothAmmountChangedEvent += nitro.SetNitro;
        rocketTimer.Start();
        
        CheckGoodRocket();
    }

    /// <summary>
    /// Проверяет на наличие ракет,если их не осталось- убивает таймер.
    /// </summary>
    private void CheckGoodRocket()
    {
        for (int i = 0; i < arrayNitroRockets.Length; i++)
        {
            if (Rockets[i]!=null)
            {
                return;
            }
        }
        timerControl.Kill();
    }
}
