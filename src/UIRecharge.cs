/*
 * Lists the recharge packs and starts a payment for the chosen one. Tapping a pack stores its ID
 * and opens the pay-way panel. Alipay or WeChat then hides the panel and passes the account and
 * the stored ID to PlatformTools. Cancel only hides the panel. Close calls ReturnWindow; because
 * the window is NeedBack, that hides it and leaves its opener as it was.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The recharge packs (RechargeConfig: the default pack, or the goods the pay endpoint served).
/// Picking a pack and a way to pay asks the pay endpoint for an order and hands it to the phone's
/// pay SDK (PlatformTools). Gold comes from the server once an order is paid, never here.
/// </summary>
public class UIRecharge : UIBaseWindow
{
    public GameObject itemTemplate;

    private GameObject btnClose;
    private UIGrid grid;
    private GameObject payWay;
    private GameObject btnAlipay;
    private GameObject btnWechat;
    private GameObject btnCancel;

    /// <summary>
    /// Holds the ID of the last tapped pack until a pay button uses it. The pay buttons are
    /// reachable only after a tap has opened the panel.
    /// </summary>
    private int selectGoodId;

    public override void InitWindowOnAwake()
    {
        windowID = WindowID.WindowID_Recharge;
        InitWindowData();
        base.InitWindowOnAwake();

        btnClose = GameUtility.FindDeepChild(gameObject, "Content/btnClose").gameObject;
        grid = GameUtility.FindDeepChild<UIGrid>(gameObject, "Content/ScrollView/Grid");
        payWay = GameUtility.FindDeepChild(gameObject, "PayWay").gameObject;
        btnAlipay = GameUtility.FindDeepChild(gameObject, "PayWay/btnAlipay").gameObject;
        btnWechat = GameUtility.FindDeepChild(gameObject, "PayWay/btnWechat").gameObject;
        btnCancel = GameUtility.FindDeepChild(gameObject, "PayWay/btnCancel").gameObject;

        UIEventListener.Get(btnClose).onClick = OnClickClose;
        UIEventListener.Get(btnAlipay).onClick = OnClickAlipay;
        UIEventListener.Get(btnWechat).onClick = OnClickWechat;
        UIEventListener.Get(btnCancel).onClick = OnClickCancel;
    }

    public override void InitWindowData()
    {
        base.InitWindowData();
        windowData.windowType = UIWindowType.PopUp;
        windowData.showMode = UIWindowShowMode.NeedBack;
    }

    public override void ShowWindow()
    {
        base.ShowWindow();
        // The panel is hidden on each show, so a reopened window starts at the pack list.
        payWay.SetActive(false);
        UpdateList();
    }

    private void UpdateList()
    {
        List<RechargeConfig.RechargeStruct> configs = ConfigData.instance.rechargeConfig.GetConfigs();
        // Clones the template until there is one child per pack. Children are added but never
        // removed.
        while (grid.transform.childCount < configs.Count)
            NGUITools.AddChild(grid.gameObject, itemTemplate);
        // Children beyond the pack count stay hidden; for example, with 5 children and 3 packs,
        // children 3 and 4 are hidden.
        for (int i = 0; i < grid.transform.childCount; i++)
            grid.transform.GetChild(i).gameObject.SetActive(i < configs.Count);
        for (int i = 0; i < configs.Count; i++)
        {
            GameObject item = grid.transform.GetChild(i).gameObject;
            RechargeConfig.RechargeStruct config = configs[i];
            GameUtility.FindDeepChild<UISprite>(item, "icon").spriteName = "recharge_icon_" + config.iconId;
            GameUtility.FindDeepChild<UILabel>(item, "lblGold").text = OTManager.Get("text_recharge_gold", config.gold.ToString());
            UILabel lblExtra = GameUtility.FindDeepChild<UILabel>(item, "lblExtra");
            // The bonus label appears only when extra_gold is above zero, though its text is set
            // either way.
            lblExtra.gameObject.SetActive(config.extra_gold > 0);
            lblExtra.text = OTManager.Get("text_recharge_extra", config.extra_gold.ToString());
            GameUtility.FindDeepChild<UILabel>(item, "lblPrice").text = OTManager.Get("text_recharge_price", config.price.ToString());
            // config is declared inside the loop, so each item's handler keeps its own pack ID.
            // The handler is replaced on every refresh.
            UIEventListener.Get(item).onClick = go => OnClickItem(config.id);
        }
        grid.Reposition();
    }

    private void OnClickItem(int goodId)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        selectGoodId = goodId;
        payWay.SetActive(true);
    }

    private void OnClickAlipay(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        // The panel closes before the SDK call, so a second pay button cannot be pressed for the
        // same choice.
        payWay.SetActive(false);
        PlatformTools.GetMyAlipayAppPay(GameData.playerData.account, selectGoodId);
    }

    private void OnClickWechat(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        payWay.SetActive(false);
        PlatformTools.GetMyWechatAppPay(GameData.playerData.account, selectGoodId);
    }

    private void OnClickCancel(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        payWay.SetActive(false);
    }

    private void OnClickClose(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        // Pops this window's NeedBack entry, which hides it.
        UIManager.GetInstance().ReturnWindow();
    }
}
