/*
 * Runs the bottom bar of the main menu, with its garage, start and repeat buttons, a manikin
 * counter and a refill timer. On enable it lights a marker when the player can afford any car or
 * upgrade. Open and close slide the buttons in and out with one DOTween sequence stored in
 * animOpenClose. The money handlers and LateUpdate keep the counter text in step with PlayerData,
 * and LateUpdate also pays out finished "FewManikin" timer ticks as Manikin goods.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DownWindow : BaseWindow
{
    /// <summary>
    /// Holds the running slide sequence, and its OnComplete sets it back to null once the slide has
    /// finished.
    /// </summary>
    private Sequence animOpenClose;

    [Header("Buttons")]
    [SerializeField]
    private RectTransform bGarage;
    [SerializeField]
    private RectTransform bStart;    
    [SerializeField]
    private RectTransform bRepeate;

    [Header("Manikins info")]
    [SerializeField]
    private Text Trying;
    [SerializeField]
    private Text timerText;

    [Header("Labels")]
    [SerializeField]
    private GameObject icoImportant;

    public override void Init()
    {
        base.Init();       
    }

    /// <summary>
    /// Sets icoImportant from a fresh check each time the window is enabled, so a purchase takes
    /// effect the next time it shows.
    /// </summary>
    private void OnEnable()
    {
        List<int> unboughtCars = new List<int>();
        List<int> boughtCars = new List<int>();
        bool enibleUpgrade = false;

        // Sorts car indices by whether PlayerData returns a bought record for them.
        for (int i = 0; i < CarsList.GetCountCar-1; i++)
        {
            if (PlayerData.GetBoughtCar(i) == null)
            {
                unboughtCars.Add(i);
            }
            else
            {
                boughtCars.Add(i);
            }
        }
        for (int i = 0; i < boughtCars.Count; i++) // перебор на наличие NotEnought для улучшений
        {
            CarsList.CarItem cItem = CarsList.GetCarInfo(boughtCars[i]);
            PlayerData.CarData cData = PlayerData.GetBoughtCar(boughtCars[i]);
          
            // A level one past the current one exists only when it is below the length of the
            // values array; a fully upgraded stat is skipped.
            int nextIndex = cData.nowSpeedLevel + 1;
            if (nextIndex < cItem.speed.values.Length) //проверка на наличие денег для покупки следующего уровня
            {
                // The flag is ORed, so one affordable item anywhere keeps it true. isDiamondPrice
                // maps to TypeGoods value 1 when true and 0 when false.
                enibleUpgrade |= PlayerData.IsEnoughtMoneyForRemove(cItem.speed.prices[nextIndex], (TypeGoods)(cItem.speed.isDiamondPrice[nextIndex] ? 1 : 0));
            }

            nextIndex = cData.nowPowerLevel + 1;
            if (nextIndex < cItem.power.values.Length) //проверка на наличие денег для покупки следующего уровня
            {
                enibleUpgrade |= PlayerData.IsEnoughtMoneyForRemove(cItem.power.prices[nextIndex], (TypeGoods)(cItem.power.isDiamondPrice[nextIndex] ? 1 : 0));            
            }

            nextIndex = cData.nowMobilityLevel + 1;
            if (nextIndex < cItem.mobility.values.Length) //проверка на наличие денег для покупки следующего уровня
            {
                enibleUpgrade |= PlayerData.IsEnoughtMoneyForRemove(cItem.mobility.prices[nextIndex], (TypeGoods)(cItem.mobility.isDiamondPrice[nextIndex] ? 1 : 0));               
            }
        }
        for (int i = 0; i < unboughtCars.Count; i++) // перебор на наличие NotEnought для покупок
        {
            CarsList.CarItem cItem = CarsList.GetCarInfo(unboughtCars[i]);
            enibleUpgrade |= PlayerData.IsEnoughtMoneyForRemove(cItem.price, (TypeGoods)(cItem.isDiamondPrice ? 1 : 0));
        }

        icoImportant.SetActive(enibleUpgrade);
    }

    public override bool CloseWindow(float sec)
    {
        if (base.CloseWindow(sec))
        {
            // SetUpdate(true) lets the slide run even while time is scaled. Garage drops over
            // 0.3s, start waits 0.15s then drops over 0.15s, and repeat waits 0.05s then slides
            // 300 to the right over 0.15s, so the whole sequence ends at 0.3s.
            animOpenClose = DOTween.Sequence().SetUpdate(true).Append(DOVirtual.Float(0, -300, 0.3f, (value) =>
            {
                bGarage.anchoredPosition = new Vector2(bGarage.anchoredPosition.x, value);
            }).SetEase(Ease.Linear))
                .Join(DOVirtual.Float(0, -300, 0.15f, (value) =>
                {
                    bStart.anchoredPosition = new Vector2(bStart.anchoredPosition.x, value);
                }).SetEase(Ease.Linear).SetDelay(0.15f))
                .Join(DOVirtual.Float(0, 300, 0.15f, (value) =>
                {
                    bRepeate.anchoredPosition = new Vector2(value, bRepeate.anchoredPosition.y);
                }).SetEase(Ease.Linear).SetDelay(0.05f))
                .OnComplete(() =>
                {
                    animOpenClose = null;
                });

            return true;
        }

        return false;
    }

    /// <summary>
    /// Refreshes the counter and sets which optional buttons are shown, then hands off to the
    /// virtual OpenWindow(sec).
    /// </summary>
    public void OpenWindow(float sec, bool WithGarage, bool WithRepeate = false)
    {
        Trying.text = string.Format("{0}/{1}", PlayerData.GetNowManikin(), MagicNumbers.MaxManikinAds);
        bGarage.gameObject.SetActive(WithGarage);
        bRepeate.gameObject.SetActive(WithRepeate);
        OpenWindow(sec);
    }

    public override bool OpenWindow(float sec)
    {
        if (base.OpenWindow(sec))
        {
            // Puts the buttons off screen before the tween starts, so each one slides in from -300
            // (or +300 for repeat) to 0 however the last close ended.
            bStart.anchoredPosition = new Vector2(bStart.anchoredPosition.x, -300);
            bGarage.anchoredPosition = new Vector2(bGarage.anchoredPosition.x, -300);
            bRepeate.anchoredPosition = new Vector2(300, bRepeate.anchoredPosition.y);
            animOpenClose = DOTween.Sequence().SetUpdate(true).Append(DOVirtual.Float(-300, 0, 0.3f, (value) =>
            {
                bStart.anchoredPosition = new Vector2(bStart.anchoredPosition.x, value);
            }).SetEase(Ease.Linear))
                .Join(DOVirtual.Float(-300, 0, 0.15f, (value) =>
                {
                    bGarage.anchoredPosition = new Vector2(bGarage.anchoredPosition.x, value);
                }).SetEase(Ease.Linear).SetDelay(0.15f))
                .Join(DOVirtual.Float(300, 0, 0.15f, (value) =>
                {
                    bRepeate.anchoredPosition = new Vector2(value, bRepeate.anchoredPosition.y);
                }).SetEase(Ease.Linear).SetDelay(0.05f))
                .OnComplete(() =>
                {
                    animOpenClose = null;
                });

            return true;
        }
        return false;
    }

    /// <summary>
    /// Both handlers ignore their arguments and just redraw the manikin counter for any goods
    /// change.
    /// </summary>
    public void AddMoneyHandler(int count, TypeGoods typeGoods)
    {

        Trying.text = string.Format("{0}/{1}", PlayerData.GetNowManikin(), MagicNumbers.MaxManikinAds);
    }

    public void RemoveMoneyHandler(int count, TypeGoods typeGoods)
    {
        Trying.text = string.Format("{0}/{1}", PlayerData.GetNowManikin(), MagicNumbers.MaxManikinAds);
    }

    /// <summary>
    /// Play needs at least one manikin. Otherwise the no-money popup opens for Manikin goods.
    /// </summary>
    public void TryStartPlay()
    {
        if (PlayerData.GetNowManikin() > 0)
        {
            MainMenuController.current.CloseMainMenu();
            MainMenuController.current.OpenChooseLevel();
        }
        else
        {
            MainMenuController.current.OpenNoMoneyPopup(TypeGoods.Manikin);
        }
    }

    private void LateUpdate()
    {
        Timer timer = TimerBase.GetTimer("FewManikin");

        // Without the timer the clock text stays empty.
        if (timer == null)
            timerText.text = string.Empty;
        else
        {
            timerText.text = string.Format("{0:00}:{1:00}", timer.GetCurrentMinutes, timer.GetCurrentSeconds);
            if (timer.QueueComplite.Count > 0)
            {
                // Pays one manikin per queued completion, up to the room left below MaxManikinAds.
                // For example, with 3 queued, a max of 5 and 4 held, it adds 1.
                PlayerData.AddMoney(Mathf.Clamp(timer.QueueComplite.Count, 0, MagicNumbers.MaxManikinAds - PlayerData.GetNowManikin()), TypeGoods.Manikin);
                // The queue is cleared after paying, so the same completions are not counted again
                // next frame.
                timer.QueueComplite.Clear();
            }
        }
    }
}
