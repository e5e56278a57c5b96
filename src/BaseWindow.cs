using DG.Tweening;
using System;
using UnityEngine;

/// <summary>
/// Base window control class. Fade cross service
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class BaseWindow : MonoBehaviour
{
    protected CanvasGroup cg;

    #region Events
    public event Action OpenWindowCompleteEvent;
    public event Action CloseWindowCompleteEvent;
    #endregion

    /// <summary>
    /// Must run before OpenWindow or CloseWindow, which use cg. Leaves the window hidden,
    /// transparent and click-through.
    /// </summary>
    public virtual void Init()
    {
        cg = GetComponent<CanvasGroup>();
        cg.alpha = 0;
        cg.blocksRaycasts = false;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Open window
    /// </summary>
    /// <param name="sec">Seconds fade in</param>
    /// <returns>True if, window was opened, else False</returns>
    public virtual bool OpenWindow(float sec)
    {
        // An already active window is not faded again, and the caller gets false.
        if (gameObject.activeInHierarchy)
        {
            return false;
        }
        gameObject.SetActive(true);
        // SetUpdate(true) runs the fade on unscaled time, so it still plays when timeScale is 0.
        cg.DOFade(1, sec).SetUpdate(true).OnComplete(OnOpenWindowComplete);
        return true;
    }

    /// <summary>
    /// Close Window
    /// </summary>
    /// <param name="sec">Seconds fade out</param>
    /// <returns>True if, window was closed, else False</returns>
    public virtual bool CloseWindow(float sec)
    {
        if (!gameObject.activeInHierarchy)
        {
            return false;
        }
        // Input is cut at once so buttons can't be pressed again during the fade-out.
        cg.blocksRaycasts = false;
        cg.DOFade(0, sec).SetUpdate(true).OnComplete(OnCloseWindowComplete);
        return true;
    }

    public virtual void OnOpenWindowComplete()
    {
        // Clicks are accepted only once the window is fully faded in.
        cg.blocksRaycasts = true;
        OpenWindowCompleteEvent?.Invoke();
        // Handlers are one-shot, so subscribe again before each open.
        OpenWindowCompleteEvent = null;
    }

    public virtual void OnCloseWindowComplete()
    {
        CloseWindowCompleteEvent?.Invoke();
        CloseWindowCompleteEvent = null;
        gameObject.SetActive(false);
    }
}
