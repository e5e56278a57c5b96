/*
 * A popup shown when something costs more than the player has. Its properties push the currency
 * type and amount into a MoneyVisual, and its buttons record the answer and either open the store
 * or go back. The content panel slides vertically when it opens and closes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class NoMoneyPopupWindow : BaseWindow
{
    [SerializeField]
    private MoneyVisual moneyVisualType;

    [SerializeField]
    private RectTransform content;

    #region Звуки
    [Header("Звуки")]
    [SerializeField]
    private SoundName OnOpenSound;
    [SerializeField]
    private bool playOpenSound;
    #endregion

    PopupResult result;

    TypeGoods _typeGoods;
    /// <summary>
    /// The setter stores the type and forwards it to the visual in a single expression.
    /// </summary>
    public TypeGoods typeGoods
    {
        get { return _typeGoods; }
        set { moneyVisualType.SetMoneyType( _typeGoods = value); }
    }

    public string Value
    {
        set { moneyVisualType.SetValue(value); }
    }

    public PopupResult GetResult()
    {
        return result;
    }

    public void PressYes()
    {
        // The answer is recorded even when no MainMenuController exists. The store receives the
        // currency enum cast to int.
        result = PopupResult.Yes;
        if(MainMenuController.current != null)
            MainMenuController.current.OpenStore((int)typeGoods);
    }

    public void PressNo()
    {
        result = PopupResult.No;
        if (MainMenuController.current != null)
            MainMenuController.current.BackPress();
    }

    #region Animations

    public override bool OpenWindow(float sec)
    {
        if(base.OpenWindow(sec))
        {
            if (playOpenSound)
            {
                Sounder.Play2D(OnOpenSound);
            }
            // Opening snaps y to 0 and tweens it to 1251 over sec; closing snaps to 1251 and
            // tweens back to 0. Each slide therefore starts from a fixed point, wherever an
            // earlier one stopped.
            content.anchoredPosition = new Vector2(content.anchoredPosition.x, 0);
            DOVirtual.Float(0, 1280 - 29, sec, (value) =>
            {
                content.anchoredPosition = new Vector2(content.anchoredPosition.x, value);
            });

            return true;
        }
        else
            return false;
    }

    public override bool CloseWindow(float sec)
    {
        if (base.CloseWindow(sec))
        {
            content.anchoredPosition = new Vector2(content.anchoredPosition.x, 1280 - 29);
            DOVirtual.Float(1280 - 29, 0, sec, (value) =>
            {
                content.anchoredPosition = new Vector2(content.anchoredPosition.x, value);
            });

            return true;
        }
        else
            return false;
    }

    #endregion
}
