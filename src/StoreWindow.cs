/*
 * Runs the store screen. Init builds a purchase button for each non-free store item, gathers the
 * goods and category triggers and wires up Store and the top-up popup. Opening and closing animate
 * the goods panel, the restore panel and the triggers with DOTween sequences, and picking a
 * category shows only goods of that TypeGoods. Crediting goods takes two steps: OpenTakeMoneyPopup
 * credits PlayerData and raises ProcedureBuyMoney, then TakeGoods clears the flag and lets
 * TopWindow animate the gain.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class StoreWindow : BaseWindow
{
    private Sequence animOpenClose;
    [SerializeField] private RectTransform panelBRestore;
    [SerializeField] private RectTransform panelGoods;
    [SerializeField] private Transform parentGoodsItem;
    [SerializeField] private Transform parentTrigger;
    [SerializeField] private GameObject prefabGoods;
    [SerializeField] private GameObject noAdsInfo;
    [SerializeField] private NoMoneyPopupWindow addMoneyPopupWindow;
    [SerializeField] private GameObject manikinFreeGood;

    private GoodsItem[] arrayGoods;
    private StoreTrigger[] arrayTrigger;
    private RectTransform[] arrayRectTriggers;

    #region
    [Header("Звуки")]
    [SerializeField] private SoundName FineBuySound;
    [SerializeField] private SoundName BadBuySound;
    [SerializeField] private SoundName moneyCashSound;
    #endregion

    public override void Init()
    {
        base.Init();

        ////Заполняем кнопки покупки
        GenerateButtonsOfGoods();

        // GenerateButtonsOfGoods must run first so the new items are found here. Passing true also
        // collects inactive children.
        arrayGoods = parentGoodsItem.GetComponentsInChildren<GoodsItem>(true);
        arrayTrigger = parentTrigger.GetComponentsInChildren<StoreTrigger>(true);
        arrayRectTriggers = new RectTransform[arrayTrigger.Length];

        for (int i = 0; i < arrayTrigger.Length; i++)
        {
            arrayRectTriggers[i] = arrayTrigger[i].gameObject.GetComponent<RectTransform>();
        }

        Store.Init();
        Store.SoundFine = FineBuySound;
        Store.SoundFatal = BadBuySound;
        addMoneyPopupWindow.Init();
    }

    public override bool CloseWindow(float sec)
    {
        if(base.CloseWindow(sec))
        {
            animOpenClose = DOTween.Sequence();
            animOpenClose.SetUpdate(true);
            // Raising offsetMin.x and lowering offsetMax.x by the same value insets both side
            // edges equally. At 600 the panel is pulled 600 units in from each side.
            animOpenClose.Append(DOVirtual.Float(0f, 600, 0.4f, (value) => {
                panelGoods.offsetMin = new Vector2(value, 0);
                panelGoods.offsetMax = new Vector2(-value, 0);
            }).SetEase(Ease.Linear));
            animOpenClose.Join(DOVirtual.Float(0f, -400, 0.15f, (value) => {
                panelBRestore.anchoredPosition = new Vector2(panelBRestore.anchoredPosition.x, value);
            }).SetEase(Ease.Linear).SetDelay(0.15f));

            // Every trigger tween is joined at the same point with the same 0.05 s delay. All
            // triggers therefore rise to y = 200 together, and the reversed loop order does not
            // change timing.
            for (int i = arrayRectTriggers.Length - 1; i >= 0; i--)
            {
                int nowTrigger = i;
                animOpenClose.Join(DOVirtual.Float(0f, 200, 0.15f, (value) => {
                    arrayRectTriggers[nowTrigger].anchoredPosition = new Vector2(arrayRectTriggers[nowTrigger].anchoredPosition.x, value);
                }).SetEase(Ease.Linear).SetDelay(0.05f));
            }

            animOpenClose.OnComplete(() => {
                animOpenClose = null;
            });
            return true;
        }

        return false;
    }

    /// <summary>
    /// Opens through the virtual OpenWindow and, only if that succeeds, casts typeGoods to
    /// TypeGoods and selects that category. Unlike the StoreTrigger overload, it leaves
    /// manikinFreeGood as it was.
    /// </summary>
    public bool OpenWindow(float sec, int typeGoods)
    {
        if(OpenWindow(sec))
        {
            ChooseNewTypeGoods((TypeGoods)typeGoods);
            return true;
        }

        return false;
    }

    public override bool OpenWindow(float sec)
    {
        if(base.OpenWindow(sec))
        {
            //Скрываем ссылки для покупки Remove ADs
            if (PlayerData.NoAds == true)
            {
                noAdsInfo.SetActive(false);
            }

            // The start pose is applied at once, so the first frame shows the panel inset 600 on
            // each side and the restore panel at y = -400.
            panelGoods.offsetMin = new Vector2(600, 0);
            panelGoods.offsetMax = new Vector2(-600, 0);
            panelBRestore.anchoredPosition = new Vector2(panelBRestore.anchoredPosition.x, -400);


            animOpenClose = DOTween.Sequence();
            animOpenClose.SetUpdate(true);
            animOpenClose.Append(DOVirtual.Float(600, 0f, 0.4f, (value) => {
                panelGoods.offsetMin = new Vector2(value, 0);
                panelGoods.offsetMax = new Vector2(-value, 0);
            }).SetEase(Ease.Linear).SetDelay(0.15f));
            animOpenClose.Join(DOVirtual.Float(-400, 0, 0.15f, (value) => {
                panelBRestore.anchoredPosition = new Vector2(panelBRestore.anchoredPosition.x, value);
            }).SetEase(Ease.Linear).SetDelay(0.15f));

            for (int i = 0; i < arrayRectTriggers.Length; i++)
            {
                int nowTrigger = i;
                // Each trigger is placed at y = 200 before its tween, so it drops in from there
                // after a 0.1 s delay.
                arrayRectTriggers[nowTrigger].anchoredPosition = new Vector2(arrayRectTriggers[nowTrigger].anchoredPosition.x, 200);
                animOpenClose.Join(DOVirtual.Float(200, 0, 0.15f, (value) => {
                    arrayRectTriggers[nowTrigger].anchoredPosition = new Vector2(arrayRectTriggers[nowTrigger].anchoredPosition.x, value);
                }).SetEase(Ease.OutCubic).SetDelay(0.1f));
            }

            animOpenClose.OnComplete(() => {
                animOpenClose = null;
            });

            return true;
        }

        return false;
    }

    /// <summary>
    /// Category switch coming from a trigger. For Manikin it also shows manikinFreeGood only while
    /// PlayerData.GetNowManikin() is at most 5: a count of 5 shows it, 6 hides it.
    /// </summary>
    public void ChooseNewTypeGoods(StoreTrigger storeTrigger)
    {
        ChooseNewTypeGoods(storeTrigger.GetTypeGoods);
        
        if(storeTrigger.GetTypeGoods == TypeGoods.Manikin)
        {
            manikinFreeGood.SetActive(PlayerData.GetNowManikin() <= 5);
        }
    }

    /// <summary>
    /// Each trigger receives the chosen type through NowActive. Each goods item stays active only
    /// when its type matches, so items of every other type are hidden.
    /// </summary>
    private void ChooseNewTypeGoods(TypeGoods typeGoods)
    {
        for (int i = 0; i < arrayTrigger.Length; i++)
        {
            arrayTrigger[i].NowActive(typeGoods);
        }
        for (int i = 0; i < arrayGoods.Length; i++)
        {
            arrayGoods[i].gameObject.SetActive(arrayGoods[i].GetTypeGoods == typeGoods);
        }
    }

    /// <summary>
    /// Walks StoreItems by index and skips Free items. Every other item gets a prefab instance
    /// under parentGoodsItem, forced to unit scale and filled by SetAsExample.
    /// </summary>
    private void GenerateButtonsOfGoods()
    {
        for (int i = 0; i < StoreItems.GetCountItems; i++)
        {
            StoreItems.StoreItem storeItem = StoreItems.Get(i);

            //Проверяем, является ли данный товар бесполатным
            //Данный товар будет генерироваться отдельно
            if (storeItem.productType == MyProductType.Free)
                continue;

            //Создаем покупной итем
            GoodsItem templateGoods = GameObject.Instantiate(prefabGoods, parentGoodsItem).GetComponent<GoodsItem>();
            templateGoods.transform.localScale = Vector3.one;
            templateGoods.SetAsExample(storeItem);
        }
    }
    #region Добавляем деньги
    /// <summary>
    /// True between OpenTakeMoneyPopup and TakeGoods. TopWindow.AddMoneyHandler does nothing while
    /// it is set.
    /// </summary>
    private bool ActiveProcedureBuyMoney = false;
    public bool ProcedureBuyMoney { get { return ActiveProcedureBuyMoney; } }
    private int nowMoney;
    private TypeGoods nowTypeGoods;
    public void OpenTakeMoneyPopup(int countMoney, TypeGoods typeGoods)
    {
        ActiveProcedureBuyMoney = true;

        addMoneyPopupWindow.OpenWindow(0.5f);
        addMoneyPopupWindow.typeGoods = nowTypeGoods = typeGoods;
        // The assignment inside the expression stores countMoney in nowMoney while building the
        // label, so 100 gives "+100".
        addMoneyPopupWindow.Value = "+" + (nowMoney = countMoney);

        // PlayerData is credited as soon as the popup opens. The top bar shows the gain only once
        // TakeGoods runs.
        PlayerData.AddMoney(nowMoney, nowTypeGoods); 

        if(typeGoods == TypeGoods.Manikin)
        {
            manikinFreeGood.SetActive(PlayerData.GetNowManikin() <= 5);
        }
    }
    public void TakeGoods()
    {
        // The flag is cleared before AddMoneyHandler is called; otherwise that handler would skip
        // the counter refresh and the floating label.
        ActiveProcedureBuyMoney = false;

        addMoneyPopupWindow.CloseWindow(0.5f);
        MainMenuController.current.topWindow.AddMoneyHandler(nowMoney, nowTypeGoods);

        Sounder.Play2D(moneyCashSound);
    }
    #endregion
}
