/*
 * Reward-choice window that adds a vertical slide to the base fade: Content moves from -800 to 0
 * on open and back on close. Choosing a reward closes the window, credits the player, plays a
 * sound and later shows a floating bonus.
 */
using UnityEngine;
using DG.Tweening;

public class GetPriceWindow : BaseWindow
{
    private Sequence animOpenClose;
    [SerializeField] private RectTransform Content;
    [SerializeField] private SoundName MoneyCash;

    public override bool CloseWindow(float sec)
    {
        // The slide starts only when the base call accepted the change, so a repeated close starts
        // no second tween.
        if (base.CloseWindow(sec))
        {
            animOpenClose = DOTween.Sequence();
            animOpenClose.SetUpdate(true);
            animOpenClose.Append(DOVirtual.Float(0, -800, 0.3f, (value) => { Content.anchoredPosition = new Vector2(Content.anchoredPosition.x, value); }).SetEase(Ease.Linear));
            animOpenClose.OnComplete(() => animOpenClose = null);
            return true;
        }
        return false;
    }

    public override bool OpenWindow(float sec)
    {
        if (base.OpenWindow(sec))
        {
            animOpenClose = DOTween.Sequence();
            animOpenClose.SetUpdate(true);
            animOpenClose.Append(DOVirtual.Float(-800, 0, 0.3f, (value) => { Content.anchoredPosition = new Vector2(Content.anchoredPosition.x, value); }).SetEase(Ease.OutBack));
            animOpenClose.OnComplete(() => animOpenClose = null);
            return true;
        }
        return false;
    }

    public void ChooseMoney()
    {
        CloseWindow(0.5f);
        PlayerData.AddMoney(50, TypeGoods.Money);
        // The delay matches the 0.5 s close fade and ignores time scale, so the bonus appears once
        // the window has faded.
        DOVirtual.DelayedCall(0.5f, () =>
        {
            GameUIController.current.bonusWindow.AddBonus(TypeGoods.Money, 50, startPosY: -150, endPosY: 0f, time: 1f);
        }, true);
        Sounder.Play2D(MoneyCash);
    }

    public void ChooseDiamond()
    {
        CloseWindow(0.5f);
        PlayerData.AddMoney(5, TypeGoods.Diamond);
        DOVirtual.DelayedCall(0.5f, () =>
        {
            GameUIController.current.bonusWindow.AddBonus(TypeGoods.Diamond, 5, startPosY: -150, endPosY: 0f, time: 1f);
        }, true);
        Sounder.Play2D(MoneyCash);
    }
}
