/*
 * Shows one store product and starts its purchase. SetAsExample binds a key and clears the texts,
 * then fills them from the store once it is initialized; Buy runs a paid purchase or, for free
 * items, a rewarded video, and the startbuy flag blocks repeat taps until the store raises its
 * purchase-end event.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GoodsItem : MonoBehaviour {

    [SerializeField] Text title;
    [SerializeField] Image ico;
    [SerializeField] Text descriptions;
    [SerializeField] Text price;
    [SerializeField] TypeGoods typeGoods;

    [SerializeField] public StoreGoodsKey Key;
    [SerializeField] bool isFreeGood;

    [SerializeField] GameObject ButtonBuyVideoUnvailable;

    bool startbuy = false;

    void Awake()
    {
        // Fits the icon's width to the sprite's aspect at the current height: a 200×100 sprite at
        // height 50 gets width 100.
        var rectSize = ico.sprite.textureRect.size;
        ico.rectTransform.sizeDelta = new Vector2(rectSize.x /
            rectSize.y * ico.rectTransform.sizeDelta.y, ico.rectTransform.sizeDelta.y);
    }

    public void SetAsExample(StoreItems.StoreItem item)
    {
        Key = item.key;
        typeGoods = item.typeGoods;
        title.text = price.text = descriptions.text = string.Empty;
        if (Store.IsInitialized())
        {
            RefreshText();
        }
        else
        {
            // RefreshText unsubscribes itself, so this runs once when the store finishes
            // initializing.
            Store.InitedEvent += RefreshText;
        }
    }

    public void RefreshText()
    {
        Store.InitedEvent -= RefreshText;//singleshot
        StoreItems.StoreItem storeItem = StoreItems.Get(Key);

        ico.sprite = storeItem.ico;
        // Re-runs the aspect fit for the new sprite.
        Awake();
        if (storeItem.productType != MyProductType.Free)
        {
            title.text = Store.GetProductLocalizedTitleByID(Key).ToUpper();
            descriptions.text = Store.GetProductLocalizedDescriptionByID(Key);
            price.text = Store.GetProductLocalizedPriceByID(Key);
        }
        else
        {
            // A free item costs a video; its text also lets Buy through.
            price.text = Translator.Translate("FREE");
        }
    }

    public void OnEnable()
    {
        // Free goods show the unavailable overlay whenever no rewarded video is ready.
        if (isFreeGood)
            ButtonBuyVideoUnvailable.SetActive(!AdData.RewardVideoReady());
    }


    public TypeGoods GetTypeGoods
    {
        get
        {
            return typeGoods;
        }
    }

    public void Buy()
    {

        if (startbuy)
            return;

        // Empty price text means the item is not filled in yet.
        if (price.text == string.Empty)
            return;

        startbuy = true;
        Store.BuyProcedureEndEvent += BuyProcedureEndHandler;
        StoreItems.StoreItem storeItem = StoreItems.Get(Key);
        if (storeItem.productType != MyProductType.Free)
        {
            Store.BuyGoods(Key);
        }
        else
        {
            if (!AdData.RewardVideoReady())
            {
                MainMenuController.current.OpenNoRewardPopup();
                // Ends the procedure here so startbuy clears and the button works again.
                BuyProcedureEndHandler();
                return;
            }
            AdData.ShowVideoAd(Key,
            (value) =>
            {
                Store.BuyComplite(value);
            },
            null);
        }
    }

    void BuyProcedureEndHandler()
    {
        Store.BuyProcedureEndEvent -= BuyProcedureEndHandler;
        startbuy = false;
    }
}
