using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An amount with its currency icon (coins, diamonds or manikins). It uses only its serialized
/// references, so it can be set on an inactive window before its Awake.
/// </summary>
public class MoneyVisual : MonoBehaviour
{
    [SerializeField] private Text textValue;
    [SerializeField] private Image ico;

    [Header("Icons")]
    [SerializeField] private Sprite icoMoney;
    [SerializeField] private Sprite icoDiamond;
    [SerializeField] private Sprite icoManikin;

    /// <summary>
    /// Kept apart from the colours, so a new text colour doesn't undo a fade.
    /// </summary>
    private float alpha = 1f;

    public void SetValue(int value)
    {
        SetValue(value.ToString());
    }

    public void SetValue(int value, Color textColor)
    {
        SetValue(value.ToString(), textColor);
    }

    public void SetValue(string text)
    {
        textValue.text = text;
    }

    public void SetValue(string text, Color textColor)
    {
        SetValue(text);
        SetColorText(textColor);
    }

    public void SetColorText(Color color)
    {
        textValue.color = color.SetAlpha(color.a * alpha);
    }

    /// <summary>
    /// Fades the amount and the icon together.
    /// </summary>
    public void SetAlpha(float a)
    {
        alpha = a;
        textValue.color = textValue.color.SetAlpha(a);
        ico.color = ico.color.SetAlpha(a);
    }

    public void SetMoneyType(TypeGoods type)
    {
        switch (type)
        {
            case TypeGoods.Money:
                ico.sprite = icoMoney;
                break;
            case TypeGoods.Diamond:
                ico.sprite = icoDiamond;
                break;
            default:
                ico.sprite = icoManikin;
                break;
        }
    }

    /// <summary>
    /// With fitIco the icon's width is fitted to its sprite's aspect at the current height, for
    /// labels whose icons differ in shape (e.g. a 200x100 sprite at height 40 gets width 80).
    /// </summary>
    public void SetMoneyType(TypeGoods type, bool fitIco)
    {
        SetMoneyType(type);
        if (!fitIco || ico.sprite == null)
            return;

        var size = ico.sprite.textureRect.size;
        if (size.y > 0)
        {
            ico.rectTransform.sizeDelta = new Vector2(size.x / size.y * ico.rectTransform.sizeDelta.y,
                ico.rectTransform.sizeDelta.y);
        }
    }
}
