/*
 * Drives the top bar that holds the settings button and the money and diamond counters. Opening
 * slides the bar from y = 150 down to 0 and closing slides it back, each over 0.3 s on unscaled
 * time. AddMoneyHandler and RemoveMoneyHandler refresh the counters from PlayerData, float a green
 * "+N" or red "-N" label by the matching counter, then destroy it. Init must run before the
 * four-argument OpenWindow, which uses the Button references Init caches.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TopWindow : BaseWindow
{
    private Sequence animOpenClose;
    private RectTransform rectTransform;
    [SerializeField] private GameObject bSetting;
    [SerializeField] private MoneyVisual bMoney;
    [SerializeField] private MoneyVisual bDiamond;
    [SerializeField] private GameObject bMoneyPlus;
    [SerializeField] private GameObject bDiamondPlus;
    [SerializeField] private GameObject prefabAnimateMoney;
    [SerializeField] private GameObject icoImportant;

    private Button bMoneyComponent;
    private Button bDiamondComponent;

    public override void Init()
    {
        base.Init();

        // These references are cached for the slide tweens and the button toggling, and they stay
        // null until Init runs.
        rectTransform = GetComponent<RectTransform>();
        bMoneyComponent = bMoney.GetComponent<Button>();
        bDiamondComponent = bDiamond.GetComponent<Button>();
    }

    public override bool CloseWindow(float sec)
    {
        if(base.CloseWindow(sec))
        {
            // The icon is hidden on every accepted close. Within this class, only ShowIcoImportant
            // can show it again.
            ShowIcoImportant(false);

            animOpenClose = DOTween.Sequence();
            animOpenClose.SetUpdate(true);
            animOpenClose.Append(DOVirtual.Float(0f, 150, 0.3f, (value) => {
                rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, value);
            }).SetEase(Ease.Linear));

            animOpenClose.OnComplete(() => {
                animOpenClose = null;
            });

            return true;
        }

        return false;
    }


    /// <param name="WithSetting">С динамиком</param>
    /// <param name="WithStoreButtons">С кнопками магазина</param>
    /// <param name="buttonsIsActive">Кнопки алмаза и денег сделать активными</param>
    public void OpenWindow(float sec, bool WithSetting, bool WithStoreButtons, bool buttonsIsActive = true)
    {
        // One flag drives both the counters' Button components and their plus icons. With
        // buttonsIsActive false, the counters stay visible but cannot be clicked.
        bMoneyComponent.enabled = bDiamondComponent.enabled = buttonsIsActive;
        bMoneyPlus.SetActive(buttonsIsActive);
        bDiamondPlus.SetActive(buttonsIsActive);

        UpdateValueMoney();
        bSetting.SetActive(WithSetting);
        bMoney.gameObject.SetActive(WithStoreButtons);
        bDiamond.gameObject.SetActive(WithStoreButtons);

        // Everything above is applied even if the base class refuses to open, since the result of
        // this call is ignored.
        OpenWindow(sec);
    }

    public override bool OpenWindow(float sec)
    {
        if(base.OpenWindow(sec))
        {
            animOpenClose = DOTween.Sequence();
            animOpenClose.SetUpdate(true);
            animOpenClose.Append(DOVirtual.Float(150, 0f, 0.3f, (value) => {
                rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, value);
            }).SetEase(Ease.Linear));

            animOpenClose.OnComplete(() => {
                animOpenClose = null;
            });

            return true;
        }

        return false;
    }

    public void UpdateValueMoney()
    {
        bMoney.SetValue(PlayerData.GetNowMoney());
        bDiamond.SetValue(PlayerData.GetNowDiamond());
    }

    public void AddMoneyHandler(int count, TypeGoods typeGoods)
    {
        // While StoreWindow's buy procedure runs, the whole handler is skipped.
        // StoreWindow.TakeGoods clears the flag and calls here to show the gain.
        if(MainMenuController.current.storeWindow.ProcedureBuyMoney == false)
        {
            UpdateValueMoney();

            //Анимация +Деньги или +Бонусы
            GameObject animateMoney = Instantiate(prefabAnimateMoney);

            // Money and Diamond attach the label to their own counter; no other type gets a parent
            // here.
            switch (typeGoods)
            {
                case TypeGoods.Money:
                {
                        animateMoney.transform.SetParent(bMoney.transform); break;
                }
                case TypeGoods.Diamond:
                {
                        animateMoney.transform.SetParent(bDiamond.transform); break;
                }
            }

            animateMoney.transform.localScale = Vector3.one;
            RectTransform animateMoneyRect = animateMoney.GetComponent<RectTransform>();
            // The label starts at (50, 50) inside its counter and slides to y = 0 over 1 s, 50
            // units down, while the sequence fades it in for 0.5 s and out for 0.5 s. These tweens
            // use DOTween's default scaled time, unlike the bar's slide.
            animateMoneyRect.anchoredPosition = new Vector2(50, 50);
            CanvasGroup animateMoneyCanvasGroup = animateMoney.GetComponent<CanvasGroup>();
            animateMoneyCanvasGroup.alpha = 0f;
            MoneyVisual animateMoneyVisual = animateMoney.GetComponentInChildren<MoneyVisual>(true);
            animateMoneyVisual.SetValue("+" + count);
            animateMoneyVisual.SetColorText(Color.green);
            animateMoneyVisual.SetMoneyType(typeGoods, true);

            animateMoneyRect.DOAnchorPosY(0, 1f).SetEase(Ease.Linear);

            Sequence animMoney = DOTween.Sequence();
            animMoney.Append(animateMoneyCanvasGroup.DOFade(1, 0.5f).SetEase(Ease.OutQuad));
            animMoney.Append(animateMoneyCanvasGroup.DOFade(0, 0.5f).SetEase(Ease.OutQuad));
            animMoney.SetEase(Ease.Linear).OnComplete(() => {
                // Destroy waits a further 0.1 s after the 1 s fade ends.
                Destroy(animateMoney, 0.1f);
            });
        }
    }
    /// <summary>
    /// Unlike AddMoneyHandler, this method is not gated by the store's buy procedure, so every call
    /// refreshes the counters and shows a label.
    /// </summary>
    public void RemoveMoneyHandler(int count, TypeGoods typeGoods)
    {
        UpdateValueMoney();

        //Анимация -Деньги или -Бонусы
        GameObject animateMoney = Instantiate(prefabAnimateMoney);

        switch (typeGoods)
        {
            case TypeGoods.Money:
                {
                    animateMoney.transform.SetParent(bMoney.transform); break;
                }
            case TypeGoods.Diamond:
                {
                    animateMoney.transform.SetParent(bDiamond.transform); break;
                }
        }

        animateMoney.transform.localScale = Vector3.one;
        RectTransform animateMoneyRect = animateMoney.GetComponent<RectTransform>();
        // The label starts at (50, -30) and moves to y = -50, drifting 20 units down while it
        // fades in and out over the same 1 s.
        animateMoneyRect.anchoredPosition = new Vector2(50, -30);
        CanvasGroup animateMoneyCanvasGroup = animateMoney.GetComponent<CanvasGroup>();
        animateMoneyCanvasGroup.alpha = 0f;
        MoneyVisual animateMoneyVisual = animateMoney.GetComponentInChildren<MoneyVisual>(true);
        animateMoneyVisual.SetValue("-" + count);
        animateMoneyVisual.SetColorText(Color.red);
        animateMoneyVisual.SetMoneyType(typeGoods, true);

        animateMoneyRect.DOAnchorPosY(-50, 1f).SetEase(Ease.Linear);

        Sequence animMoney = DOTween.Sequence();
        animMoney.Append(animateMoneyCanvasGroup.DOFade(1, 0.5f).SetEase(Ease.OutQuad));
        animMoney.Append(animateMoneyCanvasGroup.DOFade(0, 0.5f).SetEase(Ease.OutQuad));
        animMoney.SetEase(Ease.Linear).OnComplete(() => {
            Destroy(animateMoney, 0.1f);
        });
    }

    public void ShowIcoImportant(bool value)
    {
        icoImportant.SetActive(value);
    }
}
