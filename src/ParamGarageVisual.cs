using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One stat row of the garage (speed, power or mobility): level, value and the next level's gain,
/// bars against the best car of the list, and the upgrade price and button.
/// </summary>
public class ParamGarageVisual : MonoBehaviour
{
    [Header("Values")]
    [SerializeField] private Text textLevel;
    [SerializeField] private Text textValue;
    [SerializeField] private Text textIncrease;

    [Header("Bars")]
    [SerializeField] private Image barBase;
    [SerializeField] private Image barNow;
    [SerializeField] private Image barMax;

    [Header("Upgrade")]
    [SerializeField] private GameObject priceBlock;
    [SerializeField] private MoneyVisual priceValue;
    [SerializeField] private GameObject maxPrice;
    [SerializeField] private GameObject bUpgrate;
    [SerializeField] private GameObject icoImportant;

    /// <summary>
    /// Raised by the upgrade button.
    /// </summary>
    public event Action PressBuyNextLevelEvent;

    public RectTransform rectTranform
    {
        get { return GetComponent<RectTransform>(); }
    }

    /// <summary>
    /// The upgrade button's action.
    /// </summary>
    public void PressBuyNextLevel()
    {
        if (PressBuyNextLevelEvent != null)
            PressBuyNextLevelEvent();
    }

    /// <summary>
    /// Bars for the car's base value, its current value and its best value, each as a share of the
    /// best value of any car.
    /// </summary>
    public void SetVisual(float baseValue, float nowValue, float carMaxValue, float globalMaxValue)
    {
        float scale = globalMaxValue > 0 ? 1f / globalMaxValue : 0f;
        barBase.fillAmount = baseValue * scale;
        barNow.fillAmount = nowValue * scale;
        barMax.fillAmount = carMaxValue * scale;
    }

    public ParamGarageVisual ShowPrice(bool show)
    {
        priceBlock.SetActive(show);
        return this;
    }

    public void ShowUpgrateButtom(bool show)
    {
        bUpgrate.SetActive(show);
    }

    /// <summary>
    /// The last level is reached: no price and no upgrade button.
    /// </summary>
    public void SetMaxPrice()
    {
        priceValue.gameObject.SetActive(false);
        maxPrice.SetActive(true);
        bUpgrate.SetActive(false);
    }

    /// <summary>
    /// The next level's price, red when the player can't pay it.
    /// </summary>
    public void SetPrice(int price, bool isDiamondPrice, bool isHaveMoney)
    {
        maxPrice.SetActive(false);
        priceValue.gameObject.SetActive(true);
        priceValue.SetMoneyType(isDiamondPrice ? TypeGoods.Diamond : TypeGoods.Money);
        priceValue.SetValue(price, isHaveMoney ? Color.white : Color.red);
    }

    /// <summary>
    /// Level (1-based), value and what the next level adds, e.g. 2, 120, 10, "km/h".
    /// </summary>
    public void SetValues(int level, float value, float increase, string unit)
    {
        SetValuesNow(level, value, unit);
        textIncrease.text = string.Format("+{0}", increase);
    }

    /// <summary>
    /// As SetValues, for the last level, which has nothing to add.
    /// </summary>
    public void SetValuesNow(int level, float value, string unit)
    {
        textLevel.text = level.ToString();
        textValue.text = string.Format("{0} {1}", value, unit);
        textIncrease.text = string.Empty;
    }

    /// <summary>
    /// Marks the upgrade the player can afford.
    /// </summary>
    public void ShowIcoImportant(bool show)
    {
        icoImportant.SetActive(show);
    }
}
