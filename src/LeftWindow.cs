/*
 * Slides a side panel between x = -300 and 0 over 0.3 s, using unscaled time, once BaseWindow
 * accepts the open or close. An overload sets the visibility of the store and back buttons before
 * opening.
 */
using DG.Tweening;
using UnityEngine;

public class LeftWindow : BaseWindow
{
    Sequence animOpenClose;

    /// <summary>
    /// Cached in Init, so Init must run before the first open or close.
    /// </summary>
    RectTransform rectTransform;

    [SerializeField]
    private GameObject bMagazine;
    [SerializeField]
    private GameObject bBack;

    public override void Init()
    {
        base.Init();
        rectTransform = GetComponent<RectTransform>();
    }

    public override bool CloseWindow(float sec) {
        if (base.CloseWindow(sec)) {
            animOpenClose = DOTween.Sequence().SetUpdate(true);
            animOpenClose
                .Append(DOVirtual.Float(0, -300, 0.3f, (value) => { rectTransform.anchoredPosition = new Vector2(value, rectTransform.anchoredPosition.y); }).SetEase(Ease.Linear))
                .OnComplete(() => animOpenClose = null);
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// Sets the store and back buttons even if the open is then refused; the result of the open is
    /// discarded.
    /// </summary>
    public void OpenWindow(float sec, bool WithMagazineButton, bool WithBackButton = true)
    {
        bMagazine.SetActive(WithMagazineButton);
        bBack.SetActive(WithBackButton);
        OpenWindow(sec);
    }

    public override bool OpenWindow(float sec)
    {
        if (base.OpenWindow(sec))
        {
            animOpenClose = DOTween.Sequence().SetUpdate(true);
            animOpenClose
                .Append(DOVirtual.Float(-300, 0, 0.3f, (value) => { rectTransform.anchoredPosition = new Vector2(value, rectTransform.anchoredPosition.y); }).SetEase(Ease.Linear))
                .OnComplete(() => animOpenClose = null);
            return true;
        }
        else
            return false;
    }
}
