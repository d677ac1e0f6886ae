/*
 * Builds the item shop: a Shop object with an AudioSource, six item models, a shop camera, and a
 * separate ShopCanvas holding the purchase and lottery panels, all assigned to the Shop
 * component's fields. The Shop root and the canvas are created inactive and switched on only at
 * the end, after every field is set. The models, the camera, both panels and the lottery item
 * panel stay inactive after the build. Child parents each new object without keeping its world
 * position, and the other helpers build on it.
 */
using UnityEngine;
using UnityEngine.UI;
using TallaFen.Tools.Shop;
using TallaFen.Tools.Shop.View;

// The item shop's objects in the game's scene (TallaFen.Tools.Shop), as the scene held them.
public static class ShopScene
{
    public static void Build()
    {
        var shopObj = new GameObject("Shop");
        shopObj.SetActive(false);
        shopObj.AddComponent<AudioSource>();
        var shop = shopObj.AddComponent<Shop>();
        shop.m_NoadsID_Android = "noads";
        shop.m_AppName_Android = "Game";
        shop.m_AppID_Android = "game";
        shop.m_ButtonAudioClip = Resources.Load<AudioClip>("Shop/ShopButton");

        // Each model is a child of ShopItems whose component type comes from the type parameter;
        // only Crown carries an Android item id.
        var models = Child(shopObj, "ShopItems").AddComponent<ShopItems>();
        Item<DefaultTridShopItem>(models, "Classic", ItemUnlockType.Other, null);
        Item<TridShopItem>(models, "Star", ItemUnlockType.Lottery, null);
        Item<TridShopItem>(models, "Moon", ItemUnlockType.Lottery, null);
        Item<TridShopItem>(models, "Thumb", ItemUnlockType.Facebook, null);
        Item<TridShopItem>(models, "Crown", ItemUnlockType.Money, "item.crown");
        Item<RandomTridShopItem>(models, "Random", ItemUnlockType.RandomItem, null);
        shop.m_ItemModels = models;

        // The camera is left inactive; both item containers point at it.
        var camObj = Child(shopObj, "ShopCamera");
        camObj.transform.position = new Vector3(0f, 1f, -10f);
        var cam = camObj.AddComponent<Camera>();
        cam.orthographic = true;
        cam.orthographicSize = 5f;
        camObj.SetActive(false);
        shop.m_Camera = cam;

        // ShopCanvas is a root of its own, not a child of Shop, and carries a Canvas, which is
        // what Program's show needs to list its texts and images.
        var canvas = new GameObject("ShopCanvas");
        canvas.SetActive(false);
        canvas.AddComponent<Canvas>();

        var purchaseObj = Panel(canvas, "PurchasePanel");
        var purchase = purchaseObj.AddComponent<PurchasePanel>();
        purchase.m_ItemContainer = Container(purchaseObj, cam);
        purchase.m_TitileUI = Label(purchaseObj, "Title");
        purchase.m_DescriptionUI = Label(purchaseObj, "Description");
        purchase.m_ItemCountUI = Label(purchaseObj, "ItemCount");
        purchase.m_BackBtn = Btn(purchaseObj, "BackBtn", "Shop/btn_back");
        purchase.m_ConfirmBtn = Btn(purchaseObj, "ConfirmBtn", "Shop/btn_enabled");
        purchase.m_ConfirmBtnText = Label(purchase.m_ConfirmBtn.gameObject, "Text");
        // The confirm button's own Image starts as btn_enabled; ConfirmBtnSprites holds the
        // alternatives.
        var sprites = purchase.m_ConfirmBtn.gameObject.AddComponent<ConfirmBtnSprites>();
        sprites.m_EnabledSprite = Resources.Load<Sprite>("Shop/btn_enabled");
        sprites.m_NotEnabledSprite = Resources.Load<Sprite>("Shop/btn_not_enabled");
        sprites.m_BuyWithMoneySprite = Resources.Load<Sprite>("Shop/btn_buy_money");
        sprites.m_BuyWithVirtualMoneySprite = Resources.Load<Sprite>("Shop/btn_buy_virtual");
        sprites.m_FacebookSprite = Resources.Load<Sprite>("Shop/btn_facebook");
        sprites.m_TwitterSprite = Resources.Load<Sprite>("Shop/btn_twitter");
        shop.m_PurchaseUI = purchase;

        var lotteryObj = Panel(canvas, "LotteryPanel");
        var lottery = lotteryObj.AddComponent<LotteryPanel>();
        lottery.m_ItemContainer = Container(lotteryObj, cam);
        var itemPanel = Child(lotteryObj, "ItemPanel");
        itemPanel.AddComponent<Image>().sprite = Resources.Load<Sprite>("Shop/item_panel");
        // The lottery buttons get their listeners here, while the purchase panel's back and
        // confirm buttons get none in this build.
        Btn(itemPanel, "ConfirmBtn", "Shop/btn_enabled").onClick.AddListener(lottery.ConfirmBtn_OnClick);
        Btn(itemPanel, "ShareBtn", "Shop/btn_share").onClick.AddListener(lottery.ShareBtn_OnClick);
        Btn(itemPanel, "CancelBtn", "Shop/btn_back").onClick.AddListener(lottery.CancelBtn_OnClick);
        // Hidden after its buttons are made, which hides them with it.
        itemPanel.SetActive(false);
        lottery.m_ItemPanel = itemPanel.transform;
        lottery.m_ItemName = Label(lotteryObj, "ItemName");
        lottery.m_NewItemLabel = Label(lotteryObj, "NewLabel");
        lottery.m_NewItemLabel.text = "NEW";
        // The NEW label's text is set, but the label starts hidden.
        lottery.m_NewItemLabel.gameObject.SetActive(false);
        shop.m_LotteryUI = lottery;

        shopObj.SetActive(true);
        canvas.SetActive(true);
    }

    private static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>
    /// The constraint to TridShopItem lets the unlock type and Android id be set on any of the
    /// three item classes; each model starts inactive.
    /// </summary>
    private static void Item<T>(ShopItems models, string name, ItemUnlockType type, string id) where T : TridShopItem
    {
        var go = Child(models.gameObject, name);
        var item = go.AddComponent<T>();
        item.m_UnlockType = type;
        item.m_ItemID_Android = id;
        go.SetActive(false);
    }

    private static GameObject Panel(GameObject parent, string name)
    {
        var go = Child(parent, name);
        go.SetActive(false);
        return go;
    }

    private static ListControl Container(GameObject panel, Camera cam)
    {
        var go = Child(panel, "ItemContainer");
        // At (0, 1, 0) the container sits straight ahead of the shop camera at (0, 1, -10), ten
        // units along its view.
        go.transform.position = new Vector3(0f, 1f, 0f);
        var list = go.AddComponent<ListControl>();
        list.m_Camera = cam;
        return list;
    }

    private static Text Label(GameObject parent, string name)
    {
        return Child(parent, name).AddComponent<Text>();
    }

    private static Button Btn(GameObject parent, string name, string sprite)
    {
        var go = Child(parent, name);
        go.AddComponent<Image>().sprite = Resources.Load<Sprite>(sprite);
        return go.AddComponent<Button>();
    }
}
