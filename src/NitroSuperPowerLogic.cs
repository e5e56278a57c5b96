/*
 * Runs a nitro super power on the same timer events as the fly power, with no wheel motion. Init
 * builds the timer and wires it up: start and stop go to the engine sound and
 * SuperPowerActivatedEvent, amount changes go to the UI gauge and the car, and the smoothed amount
 * goes to the screen effect and every nitro object. ActivateSuperPower turns input into a start or
 * a stop.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class NitroSuperPowerLogic : MonoBehaviour, ISuperPowerLogic
{
    private SuperPowerTimerControl timerControl;
    [SerializeField] private EngineSound EngineSound;
    
    [SerializeField] private NitroObject[] arrayNitroObject;
    
    public event Action<bool> SuperPowerActivatedEvent;


    public void Init(float FullTimeSuperPower)
    {
        var carLogic = GetComponent<ICarLogic>();
        timerControl = new SuperPowerTimerControl(FullTimeSuperPower);
        timerControl.StartEvent+=()=>
        {
            EngineSound.NitroStart();
            SuperPowerActivatedEvent?.Invoke(true);
        };
            
        timerControl.AmmountChangedEvent+=(value =>
        {
            GameUIController.current.navigationWindow.SetSuperPowerAmmount(value);
            carLogic.SetNitro();
        });
            
        timerControl.SmoothAmmountChangedEvent += value =>
        {
            GameUIController.current.nitroEffect.SetNitroEffect(value);

            for (int i = 0; i < arrayNitroObject.Length; i++)
            {
                arrayNitroObject[i].SetNitro(value);
            }
        };
            
        timerControl.StopEvent+=()=>
        {
            EngineSound.NitroStop();
            SuperPowerActivatedEvent?.Invoke(false);
        };
    }
    
    public bool IsActivated => timerControl.isRun;

    public void ActivateSuperPower(bool value)
    {
        if (!timerControl.isCanRun)
        {
           return;
        }

        bool status = ControlLogic.GetNitroInputAccess(value);
        
        // A granted input while the timer is already running lands in Stop.
        if (status && !timerControl.isRun)
        {
            timerControl.Start();
        }
        else
        {
            timerControl.Stop();
        }
    }
}
