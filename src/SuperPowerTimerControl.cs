/*
 * Counts down a power's stored time with DOTween and reports the remaining fraction plus a
 * smoothed level that ramps up while running and down after stopping. Remaining time is kept
 * between runs, so a stopped power resumes where it left off.
 */
using System;
using DG.Tweening;

public class SuperPowerTimerControl
{
    private float fullTimeSuperPower;
    private float nowTimeSuperPower;
    private float nowAmmount;
    private float smoothAmmount;
    

    private Tweener AmmountTweener;
    private Tweener SmoothAmmountTweener;

    public Action<float> AmmountChangedEvent;
    public Action<float> SmoothAmmountChangedEvent;
    public Action StopEvent;
    public Action StartEvent;

    public SuperPowerTimerControl(float fullTime)
    {
        fullTimeSuperPower = nowTimeSuperPower = fullTime;
    }

    public bool isRun => AmmountTweener!=null;

    public bool isCanRun => nowTimeSuperPower>0f?true:false;
    
    public void Start()
    {
        // The fraction falls linearly to 0 over the remaining seconds. With full time 10 and 4 s
        // left, it goes from 0.4 to 0 in 4 s, nowTimeSuperPower follows as fraction times 10, and
        // finishing calls Stop.
        AmmountTweener = DOVirtual.Float(nowTimeSuperPower / fullTimeSuperPower, 0f, nowTimeSuperPower, (nowAmmount) =>
        {
            nowTimeSuperPower = nowAmmount*fullTimeSuperPower;
            this.nowAmmount = nowAmmount;
            AmmountChangedEvent?.Invoke(this.nowAmmount);
        }).SetEase(Ease.Linear).OnComplete(() => Stop()).SetEase(Ease.Linear);
        
        SmoothAmmountTweener?.Kill(false);
        
        // Rises at one unit per second: from 0.6 it reaches 1 in 0.4 s.
        SmoothAmmountTweener = DOVirtual.Float(smoothAmmount, 1, (1f - smoothAmmount), (value) =>
        {
            smoothAmmount = value;
            SmoothAmmountChangedEvent?.Invoke(smoothAmmount);
        }).SetEase(Ease.Linear);
        
        StartEvent?.Invoke();
    }
    public void Stop()
    {
        StopEvent?.Invoke();
        
        AmmountTweener?.Kill(false);
        AmmountTweener = null;
        
        SmoothAmmountTweener?.Kill(false);
        // Falls at two units per second: from 1 it takes 0.5 s.
        SmoothAmmountTweener = DOVirtual.Float(smoothAmmount, 0, smoothAmmount/1 * 0.5f, (value) =>
        {
            smoothAmmount = value;
            SmoothAmmountChangedEvent?.Invoke(smoothAmmount);
        }).SetEase(Ease.Linear);
    }

    public float nowTime => nowTimeSuperPower;


    public void Kill()
    {
        nowTimeSuperPower = 0f;
        nowAmmount = 0f;
        AmmountChangedEvent?.Invoke(nowAmmount);
        Stop();
    }
    
}
