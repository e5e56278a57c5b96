/*
 * Drives the garage screen. It tracks the car and skin being browsed separately from the player's
 * active car. Each time the window opens, it rebuilds the buy buttons, prices, car name and three
 * upgrade panels from CarsList and PlayerData. Browsing, buying and skin picks change idShowedCar
 * or idSkinShowedCar, ask MainMenuController to reopen the garage so OpenWindow redraws, and swap
 * the model on the platform behind a shine fade. Closing makes the browsed car and skin active
 * when they are owned, otherwise restores the active car, and slides the camera back. Init must
 * run before the window opens.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;
using UnityEngine.UI;

public class GarageWindow : BaseWindow
{
    #region Обои

    [Header("Параметры авто")]
    [SerializeField]
    private ParamGarageVisual paramSpeed;
    [SerializeField]
    private ParamGarageVisual paramPower;
    [SerializeField]
    private ParamGarageVisual paramMobility;

    #endregion

    [Header("Кнопки выбора машин")]
    [SerializeField]
    private GameObject bNextCar;
    [SerializeField]
    private GameObject bPrevCar;
    [SerializeField]
    private GameObject bBuyCar;
    [SerializeField]
    private CopyTextScript TextName;

    #region Обои

    [Header("Кнопки выбора скина")]
    [SerializeField]
    private bShowSkins bShowSkin;
    [SerializeField]
    private GameObject PrefabColorPreview;
    [SerializeField]
    private Transform ContextForColorPreview;
    [SerializeField]
    private GameObject bBuySkin;


    #endregion

    #region Сопутсвующие объекты
    [Header("Сопутсвующие")]
    [SerializeField]
    private Image shineImage;
    [SerializeField]
    private PlatformScript platform;

    /// <summary>
    /// Price labels for the car and skin buy buttons, found in Init among children of those
    /// buttons, inactive ones included.
    /// </summary>
    private MoneyVisual priceBuyCar;
    private MoneyVisual priceBuyScinCar;
    #endregion

    #region Звуки
    [Header("Звуки")]
    [SerializeField]
    private SoundName FineBuyCar;
    [SerializeField]
    private SoundName FineUpgrateCar;
    #endregion

    /// <summary>
    /// The one sequence that slides the three upgrade panels in or out. Show and close each kill it
    /// before starting a new one, so two slides never fight over the same panels. It is reset to
    /// null when it completes.
    /// </summary>
    Sequence animOpenClose;
    CameraMove cameraMove;

    /// <summary>
    /// The car and skin on screen, which may differ from PlayerData.IdActiveCar and its active skin
    /// until CloseWindow commits them.
    /// </summary>
    int idShowedCar;
    int idSkinShowedCar;

    /// <summary>
    /// One button per skin that has a preview, for every car. They are all built once in Init and
    /// shown or hidden per car by ShowSkins.
    /// </summary>
    List<bColorPreview> arrayPreviewButtons;

    /// <summary>
    /// Stores the camera used by the open and close tweens, then runs the normal Init. Use this
    /// overload when the window will move the camera.
    /// </summary>
    public void Init(CameraMove cameraMove)
    {
        this.cameraMove = cameraMove;
        Init();
    }

    public override void Init()
    {
        base.Init();

        // Preview buttons are created before any event wiring, because ShowSkins and ShowSkin
        // iterate arrayPreviewButtons.
        GeneratePreviewButtons();

        bShowSkin.ShowSkinsEvent += ShowSkins;

        paramSpeed.PressBuyNextLevelEvent += TryBuySpeed;
        paramPower.PressBuyNextLevelEvent += TryBuyPower;
        paramMobility.PressBuyNextLevelEvent += TryBuyMobility;

        priceBuyCar = bBuyCar.GetComponentInChildren<MoneyVisual>(true);
        priceBuyScinCar = bBuySkin.GetComponentInChildren<MoneyVisual>(true);

        // The assignments inside the arguments start browsing from the active car and its current
        // skin, and show that model on the platform.
        platform.ShowNewCar(idShowedCar = PlayerData.IdActiveCar, idSkinShowedCar = PlayerData.GetIdSkinOfBoughtCar(PlayerData.IdActiveCar));
    }

    /// <summary>
    /// A one-shot flag. SetCameraFreeze clears it for the next open or close only, and both reset
    /// it to true after a successful transition.
    /// </summary>
    bool _cameraWillMove = true;

    public void SetCameraFreeze()
    {
        _cameraWillMove = false;
    }

    /// <summary>
    /// Panels slide out only when BaseWindow accepts the close. If the close is refused, nothing is
    /// committed and the camera stays put.
    /// </summary>
    public override bool CloseWindow(float sec)
    {
        if (base.CloseWindow(sec))
        {
            CloseAllParams();

            if (_cameraWillMove)
            {
                // A null result means the browsed car is not owned.
                PlayerData.CarData carData = PlayerData.GetBoughtCar(idShowedCar);
                if (carData != null)
                {
                    PlayerData.IdActiveCar = idShowedCar;
                    // Equality with the shown skin is taken as ownership, the same test OpenWindow
                    // uses for the buy-skin button. An owned skin becomes active; otherwise the
                    // platform falls back to the car's stored skin.
                    if (idSkinShowedCar == PlayerData.GetIdBoughtSkinOfBoughtCar(idShowedCar, idSkinShowedCar))
                    {
                        carData.idActiveSkin = idSkinShowedCar;
                    }
                    else
                    {
                        idSkinShowedCar = PlayerData.GetIdSkinOfBoughtCar(idShowedCar);
                        ShowShineWithChangeCar(idShowedCar, idSkinShowedCar);
                    }
                }
                else
                {
                    // For an unowned car, browsing reverts to the active car and its active skin,
                    // and the model is swapped back under the shine.
                    idShowedCar = PlayerData.IdActiveCar;
                    idSkinShowedCar = PlayerData.GetBoughtCar(idShowedCar).idActiveSkin;
                    ShowShineWithChangeCar(idShowedCar, idSkinShowedCar);
                }

                // Moves the camera's local x from 5 back to 0 over 1 second. This is the reverse
                // of the slide in OpenWindow.
                DOVirtual.Float(5, 0, 1, (value) =>
                {
                    cameraMove.cameraTransform.localPosition = new Vector3(value, 0, 0);
                });
            }

            _cameraWillMove = true;
            return true;
        }
        else
            return false;

    }

    public override bool OpenWindow(float sec)
    {
        // Prev and next are hidden at the ends of the list. For example, with 5 cars, next is
        // hidden at id 4 and prev at id 0.
        bNextCar.SetActive(idShowedCar < CarsList.GetCountCar - 1);
        bPrevCar.SetActive(idShowedCar != 0);

        PlayerData.CarData carData = PlayerData.GetBoughtCar(idShowedCar);

        bool is_bought_car = carData != null;

        CarsList.CarItem carInfo = CarsList.GetCarInfo(idShowedCar);

        // Buying is offered only for an unowned car, and never for the last car in the list.
        bBuyCar.SetActive(!is_bought_car &&  idShowedCar != CarsList.GetCountCar - 1);
        priceBuyCar.SetMoneyType((carInfo.isDiamondPrice) ? TypeGoods.Diamonds : TypeGoods.Coins);
        // The price turns red when the player lacks enough of that currency, and white otherwise.
        priceBuyCar.SetValue(carInfo.price,
            (PlayerData.IsEnoughtMoneyForRemove(carInfo.price,(carInfo.isDiamondPrice) ? TypeGoods.Diamonds : TypeGoods.Coins)) ? Color.white : Color.red);

        // The skin toggle appears only for owned cars that have more than one skin.
        bShowSkin.gameObject.SetActive(is_bought_car && carInfo.skins.Length > 1);
        // The skin buy button appears when the shown skin fails the ownership test used in
        // CloseWindow.
        bBuySkin.SetActive(is_bought_car && (idSkinShowedCar != PlayerData.GetIdBoughtSkinOfBoughtCar(idShowedCar, idSkinShowedCar)));

        // The skin price is filled in even when its button is hidden, so idSkinShowedCar must be a
        // valid index into carInfo.skins.
        int priceSkin = carInfo.skins[idSkinShowedCar].price;
        bool isSkinDiamondPrice = carInfo.skins[idSkinShowedCar].isDiamondPrice;
        priceBuyScinCar.SetMoneyType((isSkinDiamondPrice) ? TypeGoods.Diamonds : TypeGoods.Coins);
        priceBuyScinCar.SetValue(priceSkin,
            (PlayerData.IsEnoughtMoneyForRemove(priceSkin, (isSkinDiamondPrice) ? TypeGoods.Diamonds : TypeGoods.Coins)) ? Color.white : Color.red);

        TextName.SetText(Translator.Translate(carInfo.name));

        // Buttons and labels above are refreshed on every call, but the panels are rebuilt and
        // slid in only when BaseWindow accepts the open.
        if (base.OpenWindow(sec))
        {
            UpdateAllParams(carInfo, carData);
            ShowAllParams();

            if (_cameraWillMove)
                DOVirtual.Float(0, 5, 1, (value)=> { cameraMove.cameraTransform.localPosition = new Vector3(value, 0, 0); });
            
            _cameraWillMove = true;
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// Fades the shine image to opaque in 0.4 s. While it fully covers the view, it runs the
    /// callback and swaps the model on the platform, then fades out over another 0.4 s.
    /// SetUpdate(true) keeps the fades running when the time scale is changed.
    /// </summary>
    public void ShowShineWithChangeCar(int IdCar, int IdSkinCar = 0, Action callback = null)
    {
        ShortcutExtensions46.DOFade(shineImage, 1, 0.4f).SetUpdate(true).SetEase(Ease.Linear).OnComplete(() =>
        {
            if (callback != null)
                callback();

            platform.ShowNewCar(IdCar, IdSkinCar);
            
            ShortcutExtensions46.DOFade(shineImage, 0, 0.4f).SetUpdate(true).SetEase(Ease.Linear);
        });
    }

    #region Обои

    /// <summary>
    /// Skins without a preview get no button, so each button stores its skin index n and car index
    /// i rather than relying on its position in the list. SetSiblingIndex(0) puts each new button
    /// first among its siblings, so the last one created ends up first in the hierarchy.
    /// </summary>
    private void GeneratePreviewButtons()
    {
        arrayPreviewButtons = new List<bColorPreview>();

        for (int i = 0; i < CarsList.GetCountCar; i++)
        {
            var car = CarsList.GetCarInfo(i);
            for (int n = 0; n < car.skins.Length; n++)
            {
                if (car.skins[n].skin.preview != null)
                {
                    var previewButton = Instantiate(PrefabColorPreview, ContextForColorPreview).GetComponent<bColorPreview>();
                    previewButton.transform.localScale = Vector3.one;
                    previewButton.transform.SetSiblingIndex(0);
                    previewButton.Init(car.skins[n].skin.preview, n, i);
                    previewButton.gameObject.SetActive(false);

                    // Clicking a preview routes to ShowSkin with that button's skin id.
                    previewButton.SkinSelectedEvent += ShowSkin;

                    arrayPreviewButtons.Add(previewButton);
                }
            }
        }

    }

    /// <summary>
    /// The purchase happens only when RemoveMoney succeeds in charging the price. The model is then
    /// re-shown with skin 0, the default parameter. If the charge fails, the no-money popup opens
    /// for the currency involved.
    /// </summary>
    public void TryBuyCar()
    {
        CarsList.CarItem carInfo = CarsList.GetCarInfo(idShowedCar);
        if (PlayerData.RemoveMoney(carInfo.price, (carInfo.isDiamondPrice) ? TypeGoods.Diamonds : TypeGoods.Coins))
        {
            Sounder.Play2D(FineBuyCar);
            PlayerData.BuyCar(idShowedCar);
            MainMenuController.current.ReopenGarage();
            #region Обои
            ShowShineWithChangeCar(idShowedCar);
            #endregion

            Analitics.BuyCar(idShowedCar);
        }
        else
        {
            MainMenuController.current.OpenNoMoneyPopup((carInfo.isDiamondPrice) ? TypeGoods.Diamonds : TypeGoods.Coins);
        }
    }

    /// <summary>
    /// Expects idShowedCar to be below the last index, which OpenWindow keeps by hiding bNextCar on
    /// the last car. The new car starts on the skin GetIdSkinOfBoughtCar reports.
    /// </summary>
    public void NextCar()
    {
        idShowedCar += 1;
        idSkinShowedCar = PlayerData.GetIdSkinOfBoughtCar(idShowedCar);
        MainMenuController.current.ReopenGarage();

        // Runs under full shine: the skin toggle is reset and all preview buttons are hidden, so
        // the old car's skins never show on the new model.
        ShowShineWithChangeCar(idShowedCar, idSkinShowedCar,() => {
            bShowSkin.SetDefault();
            ShowSkins(false);
        });
    }

    /// <summary>
    /// Mirrors NextCar. OpenWindow hides bPrevCar at id 0.
    /// </summary>
    public void PrevCar()
    {
        idShowedCar -= 1;
        idSkinShowedCar = PlayerData.GetIdSkinOfBoughtCar(idShowedCar);
        MainMenuController.current.ReopenGarage();

        ShowShineWithChangeCar(idShowedCar, idSkinShowedCar, () => {
            bShowSkin.SetDefault();
            ShowSkins(false);

        });
    }

    /// <summary>
    /// Pays for the next level: at nowSpeedLevel 2, it charges speed.prices[3] in the currency set
    /// by isDiamondPrice[3]. carData is used without a null check, so this expects an owned car;
    /// UpdateAllParams hides the upgrade buttons for unowned ones.
    /// </summary>
    private void TryBuySpeed()
    {
        CarsList.CarItem carInfo = CarsList.GetCarInfo(idShowedCar);
        PlayerData.CarData carData = PlayerData.GetBoughtCar(idShowedCar);

        int nowLevel = carData.nowSpeedLevel + 1;

        if (PlayerData.RemoveMoney(carInfo.speed.prices[nowLevel], (carInfo.speed.isDiamondPrice[nowLevel]) ? TypeGoods.Diamonds : TypeGoods.Coins))
        {
            carData.nowSpeedLevel += 1;
            Sounder.Play2D(FineUpgrateCar);
            // Redraws the panels so the new level, the next price and the affordability colours
            // all update.
            UpdateAllParams(carInfo, carData);

            Analitics.BuyUpgradeCar(idShowedCar, "Speed");
        }
        else
        {
            MainMenuController.current.OpenNoMoneyPopup((carInfo.speed.isDiamondPrice[nowLevel]) ? TypeGoods.Diamonds : TypeGoods.Coins);
        }
    }

    /// <summary>
    /// Same flow as TryBuySpeed, for the power parameter. It is reported to analytics under the
    /// label "Nitro".
    /// </summary>
    private void TryBuyPower()
    {
        CarsList.CarItem carInfo = CarsList.GetCarInfo(idShowedCar);
        PlayerData.CarData carData = PlayerData.GetBoughtCar(idShowedCar);

        int nowLevel = carData.nowPowerLevel + 1;

        if (PlayerData.RemoveMoney(carInfo.power.prices[nowLevel], (carInfo.power.isDiamondPrice[nowLevel]) ? TypeGoods.Diamonds : TypeGoods.Coins))
        {
            Sounder.Play2D(FineUpgrateCar);
            carData.nowPowerLevel += 1;
            UpdateAllParams(carInfo, carData);

            Analitics.BuyUpgradeCar(idShowedCar, "Nitro");
        }
        else
        {
            MainMenuController.current.OpenNoMoneyPopup((carInfo.power.isDiamondPrice[nowLevel]) ? TypeGoods.Diamonds : TypeGoods.Coins);
        }
    }

    /// <summary>
    /// Same flow as TryBuySpeed, for the mobility parameter.
    /// </summary>
    private void TryBuyMobility()
    {
        CarsList.CarItem carInfo = CarsList.GetCarInfo(idShowedCar);
        PlayerData.CarData carData = PlayerData.GetBoughtCar(idShowedCar);

        int nowLevel = carData.nowMobilityLevel + 1;

        if (PlayerData.RemoveMoney(carInfo.mobility.prices[nowLevel], (carInfo.mobility.isDiamondPrice[nowLevel]) ? TypeGoods.Diamonds : TypeGoods.Coins))
        {
            Sounder.Play2D(FineUpgrateCar);
            carData.nowMobilityLevel += 1;
            UpdateAllParams(carInfo, carData);

            Analitics.BuyUpgradeCar(idShowedCar, "Mobility");
        }
        else
        {
            MainMenuController.current.OpenNoMoneyPopup((carInfo.mobility.isDiamondPrice[nowLevel]) ? TypeGoods.Diamonds : TypeGoods.Coins);
        }
    }

    /// <summary>
    /// Slides a panel's anchored x from 400 to 0 over timeShow seconds and keeps its y.
    /// </summary>
    Tweener ShowParam(float timeShow, RectTransform parametrRect)
    {
        return DOVirtual.Float(400, 0, timeShow, (value) =>
        {
            parametrRect.anchoredPosition = new Vector2(value , parametrRect.anchoredPosition.y);
        });
    }

    /// <summary>
    /// The reverse of ShowParam: x goes from 0 to 400.
    /// </summary>
    Tweener CloseParam(float timeShow, RectTransform parametrRect)
    {
        return DOVirtual.Float(0, 400, timeShow, (value) =>
        {
            parametrRect.anchoredPosition = new Vector2(value, parametrRect.anchoredPosition.y);
        });
    }

    /// <summary>
    /// A close still running is killed and the panels snap to 400, so the slide always starts
    /// off-screen. Speed runs 0–0.15 s; power and mobility are delayed and run together 0.15–0.3 s.
    /// </summary>
    private void ShowAllParams()
    {
        // Snaps the panels off-screen first, so a close interrupted by the Kill below cannot leave
        // them part-way.
        paramSpeed.rectTranform.anchoredPosition = new Vector2(400, paramSpeed.rectTranform.anchoredPosition.y);
        paramPower.rectTranform.anchoredPosition = new Vector2(400, paramPower.rectTranform.anchoredPosition.y);
        paramMobility.rectTranform.anchoredPosition = new Vector2(400, paramMobility.rectTranform.anchoredPosition.y);

        animOpenClose.Kill();
        animOpenClose = DOTween.Sequence().SetUpdate(true);

        animOpenClose
            .Append(ShowParam(0.15f, paramSpeed.rectTranform).SetEase(Ease.Linear))
            .Join(ShowParam(0.15f, paramPower.rectTranform).SetEase(Ease.Linear).SetDelay(0.15f))
            .Join(ShowParam(0.15f, paramMobility.rectTranform).SetEase(Ease.Linear).SetDelay(0.15f))
            .OnComplete(() => animOpenClose = null);
    }

    /// <summary>
    /// Each panel gets the base value values[0], the current value, the car's maximum and the
    /// global maximum for scaling. An unowned car shows only its base values. For example, with
    /// speed values [100,110,125] and countLevels 3, level 1 shows 110 with a +15 step priced at
    /// prices[2]; level 2 makes nowLevel 3 equal countLevels, so the price shows as maxed.
    /// </summary>
    private void UpdateAllParams(CarsList.CarItem carInfo, PlayerData.CarData carData)
    {
        // Params
        float visualValue = (carData != null) ? carInfo.speed.values[carData.nowSpeedLevel] : carInfo.speed.values[0];
        paramSpeed.SetVisual(carInfo.speed.values[0], visualValue, carInfo.speed.GetMaxValue(), CarsList.maxSpeedValue);

        visualValue = (carData != null) ? carInfo.power.values[carData.nowPowerLevel] : carInfo.power.values[0];
        paramPower.SetVisual(carInfo.power.values[0], visualValue, carInfo.power.GetMaxValue(), CarsList.maxPowerValue);

        visualValue = (carData != null) ? carInfo.mobility.values[carData.nowMobilityLevel] : carInfo.mobility.values[0];
        paramMobility.SetVisual(carInfo.mobility.values[0], visualValue, carInfo.mobility.GetMaxValue(), CarsList.maxMobilityValue);

        if (carData != null)
        {
            // Stays true unless some diamond-priced next level is unaffordable. Coin-priced levels
            // never change it. When it ends up false, the top window shows its important icon.
            bool canUpgrate = true;
            // Gathers the panels whose next level the player can afford. After every important
            // icon is cleared, one of them is picked at random to show it.
            List<ParamGarageVisual> listHaveMoneyParametr = new List<ParamGarageVisual>();

            int nowLevel = carData.nowSpeedLevel + 1;
            paramSpeed.ShowPrice(true).ShowUpgrateButtom(true);
            if (nowLevel == carInfo.speed.countLevels)
            {
                paramSpeed.SetMaxPrice();
                paramSpeed.SetValuesNow(carData.nowSpeedLevel + 1, carInfo.speed.values[carData.nowSpeedLevel], Translator.Translate("km/h"));
            }
            else
            {
                bool isHaveMoney = PlayerData.IsEnoughtMoneyForRemove(carInfo.speed.prices[nowLevel], (carInfo.speed.isDiamondPrice[nowLevel]) ? TypeGoods.Diamonds : TypeGoods.Coins);
                #region
                if (isHaveMoney) listHaveMoneyParametr.Add(paramSpeed);

                paramSpeed.ShowIcoImportant(false);
                if (carInfo.speed.isDiamondPrice[nowLevel]) canUpgrate &= isHaveMoney;
                #endregion

                paramSpeed.SetPrice(carInfo.speed.prices[nowLevel], carInfo.speed.isDiamondPrice[nowLevel], isHaveMoney);

                float diferenceLevel = carInfo.speed.values[nowLevel] - carInfo.speed.values[carData.nowSpeedLevel];
                #region
                paramSpeed.SetValues(carData.nowSpeedLevel + 1, carInfo.speed.values[carData.nowSpeedLevel], diferenceLevel, Translator.Translate("km/h"));
                #endregion
            }

            nowLevel = carData.nowPowerLevel + 1;
            paramPower.ShowPrice(true).ShowUpgrateButtom(true);
            if (nowLevel == carInfo.power.countLevels)
            {
                paramPower.SetMaxPrice();
                paramPower.SetValuesNow(carData.nowPowerLevel + 1, carInfo.power.values[carData.nowPowerLevel], Translator.Translate("sec"));
            }
            else
            {
                bool isHaveMoney = PlayerData.IsEnoughtMoneyForRemove(carInfo.power.prices[nowLevel], (carInfo.power.isDiamondPrice[nowLevel]) ? TypeGoods.Diamonds : TypeGoods.Coins);
                #region
                if (isHaveMoney) listHaveMoneyParametr.Add(paramPower);

                paramPower.ShowIcoImportant(false);
                if (carInfo.power.isDiamondPrice[nowLevel]) canUpgrate &= isHaveMoney;
                #endregion

                paramPower.SetPrice(carInfo.power.prices[nowLevel], carInfo.power.isDiamondPrice[nowLevel], isHaveMoney);

                paramPower.SetValues(carData.nowPowerLevel + 1, carInfo.power.values[carData.nowPowerLevel],
                    carInfo.power.values[nowLevel] - carInfo.power.values[carData.nowPowerLevel], Translator.Translate("sec"));
            }

            nowLevel = carData.nowMobilityLevel + 1;
            paramMobility.ShowPrice(true).ShowUpgrateButtom(true);
            if (nowLevel == carInfo.mobility.countLevels)
            {
                paramMobility.SetMaxPrice();
                paramMobility.SetValuesNow(carData.nowMobilityLevel + 1, carInfo.mobility.values[carData.nowMobilityLevel], Translator.Translate("units"));
            }
            else
            {

                bool isHaveMoney = PlayerData.IsEnoughtMoneyForRemove(carInfo.mobility.prices[nowLevel], (carInfo.mobility.isDiamondPrice[nowLevel]) ? TypeGoods.Diamonds : TypeGoods.Coins);
                #region
                if (isHaveMoney) listHaveMoneyParametr.Add(paramMobility);

                paramMobility.ShowIcoImportant(false);
                if (carInfo.mobility.isDiamondPrice[nowLevel]) canUpgrate &= isHaveMoney;
                #endregion

                paramMobility.SetPrice(carInfo.mobility.prices[nowLevel], carInfo.mobility.isDiamondPrice[nowLevel], isHaveMoney);

                paramMobility.SetValues(carData.nowMobilityLevel + 1, carInfo.mobility.values[carData.nowMobilityLevel],
                    carInfo.mobility.values[nowLevel] - carInfo.mobility.values[carData.nowMobilityLevel], Translator.Translate("units"));
            }

            if(listHaveMoneyParametr.Count > 0)
                listHaveMoneyParametr[UnityEngine.Random.Range(0, listHaveMoneyParametr.Count)].ShowIcoImportant(true);

            MainMenuController.current.topWindow.ShowIcoImportant(!canUpgrate);
        }
        else
        {
            // An unowned car cannot be upgraded, so its prices and upgrade buttons are hidden.
            paramSpeed.ShowPrice(false).ShowUpgrateButtom(false);
            paramPower.ShowPrice(false).ShowUpgrateButtom(false);
            paramMobility.ShowPrice(false).ShowUpgrateButtom(false);
        }
    }

    /// <summary>
    /// Mobility slides out over 0 to 0.3 s, while power and speed are delayed and slide together
    /// over 0.15 to 0.3 s. Each tween starts from x = 0 rather than the panel's current position.
    /// </summary>
    private void CloseAllParams()
    {
        animOpenClose.Kill();
        animOpenClose = DOTween.Sequence().SetUpdate(true);
        animOpenClose
            .Append(CloseParam(0.3f, paramMobility.rectTranform).SetEase(Ease.Linear))
            .Join(CloseParam(0.15f, paramPower.rectTranform).SetEase(Ease.Linear).SetDelay(0.15f))
            .Join(CloseParam(0.15f, paramSpeed.rectTranform).SetEase(Ease.Linear).SetDelay(0.15f))
            .OnComplete(() => animOpenClose = null);
    }

    /// <summary>
    /// Обои
    /// </summary>
    /// <param name="id"> айди скина </param>
    private void ShowSkin(int id, bColorPreview item)
    {
        // Clears the selection on every preview button, not just this car's, then marks the
        // clicked one. The id is the skin index within the shown car.
        arrayPreviewButtons.ForEach((x) => { x.SetSelectedStatus(false); });
        item.SetSelectedStatus(true);
        idSkinShowedCar = id;

        MainMenuController.current.ReopenGarage();
        ShowShineWithChangeCar(idShowedCar, idSkinShowedCar);
    }

    /// <summary>
    /// true shows only the shown car's buttons and selects the one matching idSkinShowedCar; false
    /// hides them all.
    /// </summary>
    public void ShowSkins(bool value)
    {
        Action<bColorPreview> selecting = (bColorPreview item) => {
            bool is_this_car = item.IsIdCar(idShowedCar);
            item.SetSelectedStatus(is_this_car && item.IsIdSkin(idSkinShowedCar));
            item.gameObject.SetActive(is_this_car);
        };

        if (value)
        {
            arrayPreviewButtons.ForEach((bColorPreview x) =>
            {
                selecting(x);
            });
        }
        else
        {
            arrayPreviewButtons.ForEach((bColorPreview x) => { x.gameObject.SetActive(false); });
        }
    }

    /// <summary>
    /// Charges the shown skin's price. On success, the skin is added to the car's owned skins and
    /// made active at once, so no close is needed to apply it.
    /// </summary>
    public void TryBuySkin()
    {
        CarsList.CarItem carInfo = CarsList.GetCarInfo(idShowedCar);
        if (PlayerData.RemoveMoney(carInfo.skins[idSkinShowedCar].price, 
            (carInfo.skins[idSkinShowedCar].isDiamondPrice) ? TypeGoods.Diamonds : TypeGoods.Coins))
        {
            Sounder.Play2D(FineBuyCar);
            PlayerData.CarData currentCar = PlayerData.GetBoughtCar(idShowedCar);
            currentCar.BoughtSkins.Add(idSkinShowedCar);
            currentCar.idActiveSkin = idSkinShowedCar;

            MainMenuController.current.ReopenGarage();
            ShowShineWithChangeCar(idShowedCar, idSkinShowedCar);

            Analitics.BuyCarSkin(idShowedCar, currentCar.idActiveSkin);
        } else
        {
            MainMenuController.current.OpenNoMoneyPopup((carInfo.skins[idSkinShowedCar].isDiamondPrice) ? TypeGoods.Diamonds : TypeGoods.Coins);
        }
    }

    /// <summary>
    /// Steps to the next skin of the shown car without checking the upper bound, then redraws and
    /// swaps the model.
    /// </summary>
    public void NextSkinCar()
    {
        idSkinShowedCar += 1;
        MainMenuController.current.ReopenGarage();
        ShowShineWithChangeCar(idShowedCar, idSkinShowedCar);
    }

    /// <summary>
    /// Steps to the previous skin. The index is not clamped here either.
    /// </summary>
    public void PrevSkinCar()
    {
        idSkinShowedCar -= 1;
        MainMenuController.current.ReopenGarage();
        ShowShineWithChangeCar(idShowedCar, idSkinShowedCar);
    }
    #endregion
}
