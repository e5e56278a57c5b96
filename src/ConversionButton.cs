/*
 * Runs a looping scale animation: Awake fixes the base scale and caches one of four per-frame
 * routines chosen by the serialized type, and Update calls that delegate unless Pause is set. Each
 * routine adds a sine or cosine of unscaled time, times the per-axis force, to the base scale, so
 * it keeps moving when Time.timeScale is zero.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class ConversionButton : MonoBehaviour {

    [SerializeField] TypeConversionButton typeButton;
    public float speed = 5f;
    [Range(0,5)] public float rangeForceX = 0.05f;
    [Range(0,5)] public float rangeForceY = 0.05f;
    public float SizeDefault = 1.05f;

    Transform mytransform;
    public bool Pause;

    Vector3 ScaleDefault;

    Action myUpdate;

    float newScalex;
    float newScaley;

    private void Awake()
    {
        mytransform = transform;
        // A SizeDefault of -1 keeps the scene's scale; otherwise x and y take that value, so 1.05
        // ± 0.05 swings between 1.0 and 1.1.
        ScaleDefault = SizeDefault==-1?transform.localScale:new Vector3(SizeDefault,SizeDefault,1);
        myUpdate = GetNeedAction();
    }

    Action GetNeedAction()
    {
        switch (typeButton)
        {
            case TypeConversionButton.JellySin:
                return UpdateJellySin;
            case TypeConversionButton.JellyCos:
                return UpdateJellyCos;
            case TypeConversionButton.BallSin:
                return UpdateBallSin;
            case TypeConversionButton.BallCos:
                return UpdateBallCos;
            default:
                // Unknown types get an empty delegate, so Update never calls null.
                return () => { };
        }
    }

    void Update()
    {
        if (Pause == false)
            myUpdate();
        else
            mytransform.localScale = Vector3.one;
    }

    void UpdateJellySin()
    {
        // Sine on x and cosine on y keep the axes a quarter period apart; at speed 5 a cycle takes
        // about 1.26 seconds.
        newScalex = ScaleDefault.x + Mathf.Sin(Time.unscaledTime * speed) * rangeForceX;
        newScaley = ScaleDefault.y + Mathf.Cos(Time.unscaledTime * speed) * rangeForceY;
        mytransform.localScale = new Vector3(newScalex, newScaley, 1);
    }

    void UpdateJellyCos()
    {
        newScalex = ScaleDefault.x + Mathf.Cos(Time.unscaledTime * speed) * rangeForceX;
        newScaley = ScaleDefault.y + Mathf.Sin(Time.unscaledTime * speed) * rangeForceY;
        mytransform.localScale = new Vector3(newScalex, newScaley, 1);
    }

    void UpdateBallSin()
    {
        newScalex = ScaleDefault.x + Mathf.Sin(Time.unscaledTime * speed) * rangeForceX;
        newScaley = ScaleDefault.y + Mathf.Sin(Time.unscaledTime * speed) * rangeForceY;
        mytransform.localScale = new Vector3(newScalex, newScaley, 1);
    }

    void UpdateBallCos()
    {
        newScalex = ScaleDefault.x + Mathf.Cos(Time.unscaledTime * speed) * rangeForceX;
        newScaley = ScaleDefault.y + Mathf.Cos(Time.unscaledTime * speed) * rangeForceY;
        mytransform.localScale = new Vector3(newScalex, newScaley, 1);
    }

}
