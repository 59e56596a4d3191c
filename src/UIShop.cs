using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The shop: the top cards, bought in the web shop (ShopTopItem), and the skins, halos and pets
/// a top buys with its hunli (AccessoryContent). It routes the messages its list items send to
/// AccessoryContent and sends an accessory purchase to the server.
/// </summary>
public class UIShop : UIBaseWindow
{
    public GameObject topItemTemplate;

    private GameObject btnClose;
    private GameObject btnTop;
    private GameObject btnSkin;
    private GameObject btnHalo;
    private GameObject btnPet;

    private GameObject topContent;
    private UIGrid topGrid;
    private AccessoryContent accessoryContent;

    private List<string> MessageList = new List<string>()
    {
        "click_shop_top_name_item",
        "click_shop_accessory_name_item",
        "buy_accessory",
        "exchange_hunli_success",
    };

    public override void InitWindowOnAwake()
    {
        windowID = WindowID.WindowID_Shop;
        InitWindowData();
        base.InitWindowOnAwake();

        btnClose = GameUtility.FindDeepChild(gameObject, "btnClose").gameObject;
        btnTop = GameUtility.FindDeepChild(gameObject, "BtnList/btnTop").gameObject;
        btnSkin = GameUtility.FindDeepChild(gameObject, "BtnList/btnSkin").gameObject;
        btnHalo = GameUtility.FindDeepChild(gameObject, "BtnList/btnHalo").gameObject;
        btnPet = GameUtility.FindDeepChild(gameObject, "BtnList/btnPet").gameObject;
        topContent = GameUtility.FindDeepChild(gameObject, "TopContent").gameObject;
        topGrid = GameUtility.FindDeepChild<UIGrid>(gameObject, "TopContent/ScrollView/Grid");
        accessoryContent = GameUtility.FindDeepChild<AccessoryContent>(gameObject, "AccessoryContent");

        UIEventListener.Get(btnClose).onClick = OnClickClose;
        UIEventListener.Get(btnTop).onClick = OnClickTop;
        UIEventListener.Get(btnSkin).onClick = go => OnClickAccessory(1);
        UIEventListener.Get(btnHalo).onClick = go => OnClickAccessory(2);
        UIEventListener.Get(btnPet).onClick = go => OnClickAccessory(3);
    }

    public override void InitWindowData()
    {
        base.InitWindowData();
        windowData.windowType = UIWindowType.Normal;
        windowData.showMode = UIWindowShowMode.HideOther;
    }

    /// <summary>
    /// Opens on the top cards. The accessory tabs need an activated top (AccessoryContent.ShowView
    /// selects the first one), so they show only when the player has one.
    /// </summary>
    public override void ShowWindow()
    {
        base.ShowWindow();
        UIManager.GetInstance().ShowBackgroundByType(BackgroundImgType.Shop_Act_Cycc_BG);
        RegisterMessage(this, MessageList);
        bool hasTop = GameData.playerData.activatedTops.Count > 0;
        btnSkin.SetActive(hasTop);
        btnHalo.SetActive(hasTop);
        btnPet.SetActive(hasTop);
        ShowTopView();
    }

    public override void HideWindow(Action action = null)
    {
        ModelManager.Instance.HideTopInShopUI();
        UIManager.GetInstance().ShowBackgroundByType(BackgroundImgType.Main_BG);
        RemoveMessage(this, MessageList);
        Message.RemoveProtocolCallback(MsgType.CG_BUY_ACCESSORY, Buy_Accessory_Callback);
        base.HideWindow(action);
    }

    private void ShowTopView()
    {
        ModelManager.Instance.HideTopInShopUI();
        accessoryContent.gameObject.SetActive(false);
        topContent.SetActive(true);
        List<TopConfig.TopStruct> configs = ConfigData.instance.topConfig.GetConfigs();
        while (topGrid.transform.childCount < configs.Count)
            NGUITools.AddChild(topGrid.gameObject, topItemTemplate);
        for (int i = 0; i < configs.Count; i++)
        {
            GameObject itemObj = topGrid.transform.GetChild(i).gameObject;
            itemObj.SetActive(true);
            itemObj.GetComponent<ShopTopItem>().InitItem(configs[i]);
        }
        topGrid.Reposition();
    }

    private void OnClickClose(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        UIManager.GetInstance().ReturnWindow();
    }

    private void OnClickTop(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        ShowTopView();
    }

    /// <summary>
    /// viewType 1 skins, 2 halos, 3 pets, as AccessoryContent.ShowView takes them.
    /// </summary>
    private void OnClickAccessory(int viewType)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        topContent.SetActive(false);
        accessoryContent.ShowView(viewType);
    }

    public override void OnMessage(IMessage message)
    {
        switch (message.Name)
        {
            case "click_shop_top_name_item":
                accessoryContent.TopNameClick((int)message.Body);
                break;
            case "click_shop_accessory_name_item":
                accessoryContent.AccessoryNameClick((int)message.Body);
                break;
            case "buy_accessory":
                Message.Send(MsgType.CG_BUY_ACCESSORY, (SpObject)message.Body, Buy_Accessory_Callback);
                break;
            case "exchange_hunli_success":
                // The hunli was added to the top that HunliAdd/btnAdd handed to the exchange.
                accessoryContent.TopNameClick(UIExchangeHunli.top_id);
                break;
        }
    }

    /// <summary>
    /// ok: the server took the price from the top's hunli and gave it the accessory; the local
    /// data follows (PlayerData.UpdateTopData) and the panel shows the new hunli and price state.
    /// </summary>
    public void Buy_Accessory_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
    {
        if (timeCode == TimeCode.Success)
        {
            UIManager.GetInstance().HideNetDelay();
            if (SOReader.ReadBool(response, "ok", false))
            {
                GameData.playerData.UpdateTopData(SOReader.ReadInt(request, "top_id", 0),
                    SOReader.ReadInt(request, "accessory_type", 0), SOReader.ReadInt(request, "time_type", 0));
                accessoryContent.UpdateViewAfterBuy();
            }
        }
        else if (timeCode == TimeCode.TimeDelay)
        {
            UIManager.GetInstance().ShowNetDelay();
        }
        else if (timeCode == TimeCode.TimeOut)
        {
            UIManager.GetInstance().HideNetDelay();
            UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_network_not_good"));
        }
    }
}
