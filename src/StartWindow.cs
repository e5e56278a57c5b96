/*
 * Slides the start screen's logo and start button in and out whenever BaseWindow accepts an open
 * or close. Each transition is a DOTween sequence held in animOpenClose. The sequence's completion
 * callback clears the field, so a non-null value means a transition is still running.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class StartWindow : BaseWindow
{
    private Sequence animOpenClose;
    [SerializeField] private RectTransform logo;
    [SerializeField] private RectTransform bStart;
    [SerializeField] private GameObject bFastOpen;

    public override bool CloseWindow(float sec)
    {
        if(base.CloseWindow(sec))
        {
            // An open animation still running is stopped so it can't fight the close.
            animOpenClose.Kill();
            animOpenClose = DOTween.Sequence();
            animOpenClose.SetUpdate(true);
            // The logo rises to y = 800 and the button drops to y = -300 together over 0.4 s.
            // InQuart makes them speed up as they leave.
            animOpenClose.Append(DOVirtual.Float(0f, 800, 0.4f, (value) => {
                logo.anchoredPosition = new Vector2(0f, value);
            }).SetEase(Ease.InQuart));
            animOpenClose.Join(DOVirtual.Float(0f, -300, 0.4f, (value) => {
                bStart.anchoredPosition = new Vector2(0f, value);
            }).SetEase(Ease.InQuart));
            animOpenClose.OnComplete(() => {
                animOpenClose = null;
            });

            return true;
        }

        return false;
    }

    public override bool OpenWindow(float sec)
    {
        if(base.OpenWindow(sec))
        {
            // The start pose is applied at once, so the first frame already shows the logo 800
            // above its place at five times its size.
            logo.anchoredPosition = new Vector2(0f, 800);
            logo.localScale = Vector3.one * 5;
            bStart.anchoredPosition = new Vector2(0f, -300);

            animOpenClose = DOTween.Sequence();
            animOpenClose.SetUpdate(true);
            animOpenClose.Append(DOVirtual.Float(800, 0f, 0.4f, (value) => {
                logo.anchoredPosition = new Vector2(0f, value);
            }).SetEase(Ease.InQuart));
            animOpenClose.Join(logo.DOScale(1f, 0.4f).SetEase(Ease.InQuart));
            // Append places the button after the logo tween, and SetDelay adds a further pause.
            // OutBack overshoots slightly before settling at y = 0.
            animOpenClose.Append(DOVirtual.Float(-300, 0, 0.5f, (value) => {
                bStart.anchoredPosition = new Vector2(0f, value);
            }).SetEase(Ease.OutBack).SetDelay(0.4f));
            animOpenClose.OnComplete(() => {
                animOpenClose = null;
            });

            return true;
        }

        return false;
    }

    private void OnEnable()
    {
        // bFastOpen is visible only while this component is enabled.
        bFastOpen.SetActive(true);
    }

    private void OnDisable()
    {
        bFastOpen.SetActive(false);
    }
}
