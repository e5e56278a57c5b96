/*
 * Toggle button that rotates an object between -45 and 0 degrees and fades an icon out when
 * opened, raising ShowSkinsEvent with the new state.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System;

public class bShowSkins : MonoBehaviour {
    bool opened=false;
    public Action<bool> ShowSkinsEvent;
    public void bPress()
    {
        // Killing any running tween first means the new one starts from nowAngle, wherever the
        // previous animation stopped.
        opened = !opened;
        if (tweenOpenClose != null) tweenOpenClose.Kill();
        if(ShowSkinsEvent!=null) ShowSkinsEvent(opened);
        tweenOpenClose = DOTween.To(RotateZ, nowAngle, opened ? 0 : -45, 0.5f);
        ico.DOFade(opened ? 0 : 1, 0.5f);
    }
    DG.Tweening.Tweener tweenOpenClose;
    [SerializeField]Transform rotateObject;
    float nowAngle=-45;
    [SerializeField]Image ico;
    void RotateZ(float value)
    {
        // Stores the tweened value so the next tween can resume from it.
        nowAngle = value;
        rotateObject.localRotation = rotateObject.localRotation.RotateAround(nowAngle, Vector3.forward);
    }
    /// <summary>
    /// Snaps back to the closed state with zero-duration tweens. This tween is not stored in
    /// tweenOpenClose.
    /// </summary>
    public void SetDefault()
    {
        opened = false;
        if (tweenOpenClose != null) tweenOpenClose.Kill();
        nowAngle = -45;
        DOTween.To(RotateZ, nowAngle, opened ? 0 : -45,0);
        ico.DOFade(opened ? 0 : 1, 0);
    }
}
