using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Popup that offers to share to QZone. Its opener sends update_share_to_qzone_ui with what to
/// share (UIMain does after a top is activated on an account that had tops); the share button
/// hands that to ShareSDKManager, and the QQ-share reward can then be claimed on the home screen
/// (share_qzone_reward).
/// </summary>
public class UIShareToQZone : UIBaseWindow
{
    private GameObject btnShare;
    private GameObject btnClose;

    private ShareToQZoneData shareData;

    private List<string> MessageList = new List<string>() { "update_share_to_qzone_ui" };

    public override void InitWindowOnAwake()
    {
        windowID = WindowID.WindowID_ShareToQZone;
        InitWindowData();
        base.InitWindowOnAwake();

        btnShare = GameUtility.FindDeepChild(gameObject, "Content/btnShare").gameObject;
        btnClose = GameUtility.FindDeepChild(gameObject, "Content/btnClose").gameObject;

        UIEventListener.Get(btnShare).onClick = OnClickShare;
        UIEventListener.Get(btnClose).onClick = OnClickClose;
    }

    public override void InitWindowData()
    {
        base.InitWindowData();
        windowData.showMode = UIWindowShowMode.NeedBack;
        windowData.windowType = UIWindowType.PopUp;
    }

    public override void ShowWindow()
    {
        base.ShowWindow();
        shareData = null;
        RegisterMessage(this, MessageList);
    }

    public override void HideWindow(Action action = null)
    {
        base.HideWindow(action);
        RemoveMessage(this, MessageList);
    }

    public override void OnMessage(IMessage message)
    {
        if (message.Name == "update_share_to_qzone_ui")
        {
            shareData = (ShareToQZoneData)message.Body;
        }
    }

    private void OnClickShare(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        // Nothing to share until the opener has sent it.
        if (shareData == null)
        {
            return;
        }
        ShareSDKManager.Instance.ShareToQZone(shareData);
        GameData.isCanGetShareReward = true;
        Facade.Instance.SendMessageCommand("share_qzone_reward");
        UIManager.GetInstance().ReturnWindow();
    }

    private void OnClickClose(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        UIManager.GetInstance().ReturnWindow();
    }
}
