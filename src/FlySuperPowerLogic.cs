/*
 * Drives a flying super power. Init builds a timer whose start, amount and stop events drive the
 * engine sound, the UI gauge, the car, the nitro objects and a tween that turns the wheels about
 * their forward axis toward 90 degrees or back to 0. ActivateSuperPower turns input into a start
 * or a stop of that timer. Every LateUpdate then rebuilds the first two wheels on each side from
 * the steering, the tweened angle and the hidden wheel's roll. It also turns the nitro parents
 * with the steering and eases the body's roll against it.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class FlySuperPowerLogic : MonoBehaviour, ISuperPowerLogic
{
    private SuperPowerTimerControl timerControl;
    [SerializeField] private EngineSound EngineSound;
    
    [SerializeField] private NitroObject[] arrayNitroObject;
    

    [SerializeField] private Transform[] WheelsPositiveAngle;
    [SerializeField] private Transform[] WheelsNegativeAngle;
    
    [SerializeField] private Transform[] HiddenWheelsPositiveAngle;
    [SerializeField] private Transform[] HiddenWheelsNegativeAngle;

    private Tween wheelRotator;
    
    /// <summary>
    /// Current wheel angle about the forward axis, from 0 to 90. The tweens write it and LateUpdate
    /// reads it, so a new tween starts from wherever the last one stopped.
    /// </summary>
    private float nowXRotateAngle;
    private float nowYRoteteAngle;
    private float nowZRotateAngle;
    
    public event Action<bool> SuperPowerActivatedEvent;


    /// <summary>
    /// Must run before ActivateSuperPower or IsActivated, because timerControl stays null until it
    /// is created here.
    /// </summary>
    public void Init(float FullTimeSuperPower)
    {
        var carLogic = GetComponent<ICarLogic>();
        timerControl = new SuperPowerTimerControl(FullTimeSuperPower);
        timerControl.StartEvent+=()=>
        {
            EngineSound.NitroStart();
            StartFly();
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
            StopFly();
            SuperPowerActivatedEvent?.Invoke(false);
        };
    }
    
    
    public void ActivateSuperPower(bool value)
    {
        // Once the stored time is spent, input is ignored entirely.
        if (!timerControl.isCanRun)
        {
           return;
        }

        bool status = ControlLogic.GetNitroInputAccess(value);
        
        // The timer starts only when input is granted and it is idle. Every other case goes to
        // Stop, including a granted press while it is already running.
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


    private void StartFly()
    {
        // Killing the running tween keeps two tweens from writing nowZRotateAngle at the same
        // time.
        if (wheelRotator!=null)
        {
            wheelRotator.Kill(false);
        }
        var startZ = nowZRotateAngle;
        
        // The duration keeps the rate at 90 degrees per second: from 45, the remaining 45 degrees
        // take 1 - 45/90 = 0.5 s.
        var duration = 1f - (startZ / 90f);
        wheelRotator = DOVirtual.Float(startZ, 90, duration,value =>
        {
            
            nowZRotateAngle = value;
            
            for (int i = 0; i < WheelsPositiveAngle.Length; i++)
            {
                WheelsPositiveAngle[i].localRotation = WheelsPositiveAngle[i].localRotation.RotateAround(value,Vector3.forward);
            }
            for (int i = 0; i < WheelsNegativeAngle.Length; i++)
            {
                WheelsNegativeAngle[i].localRotation = WheelsNegativeAngle[i].localRotation.RotateAround(-value,Vector3.forward);
            }
        } );





    }
    
    
    private void StopFly()
    {
        if (wheelRotator!=null)
        {
            wheelRotator.Kill(false);
        }

        var startZ = nowZRotateAngle;
        
        // The return runs at the same 90 degrees per second: from 45 back to 0 takes 45/90 = 0.5
        // s, and from 0 the duration is zero.
        var duration = startZ / 90f;

        wheelRotator = DOVirtual.Float(startZ, 0,duration, value =>
        {
            nowZRotateAngle = value;
            
            for (int i = 0; i < WheelsPositiveAngle.Length; i++)
            {
                WheelsPositiveAngle[i].localRotation = WheelsPositiveAngle[i].localRotation.RotateAround(value,Vector3.forward);
            }
            for (int i = 0; i < WheelsNegativeAngle.Length; i++)
            {
                WheelsNegativeAngle[i].localRotation = WheelsNegativeAngle[i].localRotation.RotateAround(-value,Vector3.forward);
            }
        } );
    }


    /// <summary>
    /// Every frame reads indexes 0 and 1 of both wheel arrays and of arrayNitroObject, and index 1
    /// of HiddenWheelsNegativeAngle, so all of these must exist.
    /// </summary>
    private void LateUpdate()
    {
        
        // Steering scaled by 40 becomes the yaw given to the index 0 wheels and to both nitro
        // parents.
        nowYRoteteAngle = ControlLogic.GetSteerAngle()*40f ;
        
        // The roll is the hidden wheel's signed spin about the car's right axis, so the shown wheels
        // spin with it.
        float xAngle = Vector3.SignedAngle(transform.up, HiddenWheelsNegativeAngle[1].up, transform.right);
        
        // The rotation order is yaw about up, then the angle about forward (mirrored on the
        // negative side), then the roll about right. This overwrites whatever the tween callbacks
        // wrote to these entries.
        WheelsPositiveAngle[0].localRotation = Quaternion.AngleAxis(nowYRoteteAngle,Vector3.up)* Quaternion.AngleAxis(nowZRotateAngle,Vector3.forward)*Quaternion.AngleAxis(xAngle,Vector3.right);
        WheelsNegativeAngle[0].localRotation = Quaternion.AngleAxis(nowYRoteteAngle,Vector3.up)* Quaternion.AngleAxis(-nowZRotateAngle,Vector3.forward)*Quaternion.AngleAxis(xAngle,Vector3.right);
        

        arrayNitroObject[0].transform.parent.localRotation = Quaternion.AngleAxis(nowYRoteteAngle, Vector3.up);
        arrayNitroObject[1].transform.parent.localRotation = Quaternion.AngleAxis(nowYRoteteAngle, Vector3.up) ;
        
        // The index 1 wheels get zero yaw, so only the forward angle and the roll reach them.
        WheelsPositiveAngle[1].localRotation = Quaternion.AngleAxis(0,Vector3.up)* Quaternion.AngleAxis(nowZRotateAngle,Vector3.forward)*Quaternion.AngleAxis(xAngle,Vector3.right);
        WheelsNegativeAngle[1].localRotation = Quaternion.AngleAxis(0,Vector3.up)* Quaternion.AngleAxis(-nowZRotateAngle,Vector3.forward)*Quaternion.AngleAxis(xAngle,Vector3.right);

        // Slerping by Time.deltaTime moves the body a frame-scaled fraction of the way toward a
        // roll of steer * -40 degrees, keeping its pitch and yaw.
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, ControlLogic.GetSteerAngle()*-40f),Time.deltaTime);
    }
    
}
