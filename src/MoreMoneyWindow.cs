/*
 * Money pop-up that slides its content panel vertically on open and close. It shows coin and
 * diamond amounts and offers a rewarded video. The slide only runs when the base window accepts
 * the open or close request. A finished video sets IsShowedAds and raises FinishWatchVideoEvent
 * for listeners.
 */
using UnityEngine;
using DG.Tweening;

public class MoreMoneyWindow : BaseWindow {
    [SerializeField] private RectTransform Content;
    [SerializeField] private MoneyVisual money;
    [SerializeField] private MoneyVisual diamond;
    [Header("Звуки")]
    [SerializeField] private SoundName OnOpenSound;
    [SerializeField] private bool playOpenSound;

    private Sequence animOpenClose;

    public System.Action FinishWatchVideoEvent;
    [HideInInspector] public bool IsShowedAds = false;

    public override bool CloseWindow(float sec) {
        if (base.CloseWindow(sec)) {
            // The content moves linearly from y 0 down to -800 over 0.3 s. The sequence ignores
            // time scale.
            animOpenClose = DOTween.Sequence();
            animOpenClose.SetUpdate(true);
            animOpenClose.Append(DOVirtual.Float(0, -800, 0.3f, v => {
                Content.anchoredPosition = new Vector2(Content.anchoredPosition.x, v);
            }).SetEase(Ease.Linear));
            animOpenClose.OnComplete(() => {
                // Clearing the reference on completion marks that no slide is in progress.
                animOpenClose = null;
            });
            return true;
        }
        return false;
    }

    public override bool OpenWindow(float sec) {
        if (base.OpenWindow(sec)) {
            if (playOpenSound)
                Sounder.Play2D(OnOpenSound);
            animOpenClose = DOTween.Sequence();
            animOpenClose.SetUpdate(true);
            // The slide runs from -800 up to 0. OutBack makes it overshoot slightly before
            // settling.
            animOpenClose.Append(DOVirtual.Float(-800, 0, 0.3f, v => {
                Content.anchoredPosition = new Vector2(Content.anchoredPosition.x, v);
            }).SetEase(Ease.OutBack));
            animOpenClose.OnComplete(() => {
                animOpenClose = null;
            });
            return true;
        }
        return false;
    }

    public void SetMoney(int money, int diamond)
    {
        this.money.SetValue(money);
        this.diamond.SetValue(diamond);
    }

    public void ShowRewardAd()
    {
        // If no rewarded video is ready, a no-reward popup opens instead and no callback fires.
        if (!AdData.RewardVideoReady())
        {
            GameUIController.current.OpenNoRewardPopup();
        }
        else
        {
            AdData.ShowVideoAd(string.Empty, (_) =>
            {
                // This runs only from the ad completion callback. The flag is set before listeners
                // are notified.
                IsShowedAds = true;

                if(FinishWatchVideoEvent != null)
                    FinishWatchVideoEvent();

            }, null);
        }
    }
}
