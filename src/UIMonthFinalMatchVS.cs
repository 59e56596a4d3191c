/*
 * Runs the month match final while the window is shown. Each show rebuilds the win list, draws a
 * random first round, and asks the VS view to draw it. Messages carry the selected group and
 * update requests into that view, and they are listened for only between show and hide. Closing
 * asks for confirmation first and then returns to the month match room.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The final of a month match, opened by the room's owner once the group winners are in
/// finalModelData: each show draws the first round, and MonthVSView plays the rounds through to
/// the final's results.
/// </summary>
public class UIMonthFinalMatchVS : UIBaseWindow
{
    private GameObject btnClose;
    private MonthVSView vsView;

    private List<string> MessageList = new List<string>() {
        "click_vs_group_item",
        "update_month_final_match_vs_view"
    };

    public override void InitWindowOnAwake()
    {
        windowID = WindowID.WindowID_MonthFinalMatchVS;
        InitWindowData();
        base.InitWindowOnAwake();

        btnClose = GameUtility.FindDeepChild(gameObject, "btnClose").gameObject;
        vsView = GameUtility.FindDeepChild<MonthVSView>(gameObject, "VS");

        UIEventListener.Get(btnClose).onClick = OnClickClose;
    }

    public override void InitWindowData()
    {
        base.InitWindowData();
        windowData.showMode = UIWindowShowMode.HideOther;
        windowData.windowType = UIWindowType.Normal;
    }

    public override void ShowWindow()
    {
        base.ShowWindow();
        // Registered on every show and removed in HideWindowDirectly, so messages arrive only
        // while the window is shown.
        RegisterMessage(this, MessageList);

        // Order matters here: the win list is built first, then the pairing is drawn from it, then
        // the view shows the result.
        GameData.modelMonthMatchData.finalModelData.InitWinList();
        GameData.modelMonthMatchData.finalModelData.RandomMatching();
        vsView.ShowVSView();
    }

    public override void HideWindowDirectly()
    {
        base.HideWindowDirectly();
        RemoveMessage(this, MessageList);
        ModelManager.Instance.HideAllRenderTexture();
    }

    public override void OnMessage(IMessage message)
    {
        switch (message.Name)
        {
            case "click_vs_group_item":
                // The message body is the index of the clicked group. It is stored as the
                // selection before the small view is redrawn.
                vsView.curSelect = (int)message.Body;
                vsView.UpdateSmallVSView();
                break;
            case "update_month_final_match_vs_view":
                vsView.UpdateSmallVSView();
                break;
        }
    }

    private void OnClickClose(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        // The left button returns to the room and then closes the box. The right button only
        // closes the box, so the final stays open.
        UIManager.GetInstance().ShowMessageBox(OTManager.Get("tips_is_exit_match"), (GameObject a) => {
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_MonthMatchRoom);
            UIManager.GetInstance().CloseMessageBox();
        }, (GameObject a) => {
            UIManager.GetInstance().CloseMessageBox();
        });
    }
}
