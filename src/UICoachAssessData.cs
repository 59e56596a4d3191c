/*
 * Popup showing the player's coach statistics. ShowWindow stamps the current date, blanks every
 * value label and requests CG_GET_COACH_ASSESS_DATA for the player's account.
 * Get_Coach_Assess_Data fills the labels from the reply. The union count is taken from the locally
 * held playerData.union_list rather than from the reply.
 */
using UnityEngine;
using System;

public class UICoachAssessData : UIBaseWindow {
    private GameObject btnClose = null;
    private UILabel lblTime = null;
    private UILabel lbl1v1Cnt = null;
    private UILabel lbl2v2Cnt = null;
    private UILabel lbl3v3Cnt = null;
    private UILabel lblTopCnt1 = null;
    private UILabel lbl10v10Cnt = null;
    private UILabel lblTopCnt2 = null;
    private UILabel lblUnionCnt = null;
    private UILabel lblUnionMemCnt = null;

    public override void InitWindowOnAwake() {
        windowID = WindowID.WindowID_CoachAssessData;
        InitWindowData();
        base.InitWindowOnAwake();

        btnClose = GameUtility.FindDeepChild(gameObject, "Content/btnClose").gameObject;
        lblTime = GameUtility.FindDeepChild<UILabel>(gameObject, "Content/lblTime");
        lbl1v1Cnt = GameUtility.FindDeepChild<UILabel>(gameObject, "Content/BG/BG1/m1v1/lbl1v1Cnt");
        lbl2v2Cnt = GameUtility.FindDeepChild<UILabel>(gameObject, "Content/BG/BG1/m2v2/lbl2v2Cnt");
        lbl3v3Cnt = GameUtility.FindDeepChild<UILabel>(gameObject, "Content/BG/BG1/m3v3/lbl3v3Cnt");
        lblTopCnt1 = GameUtility.FindDeepChild<UILabel>(gameObject, "Content/BG/BG2/lblTopCnt1");
        lbl10v10Cnt = GameUtility.FindDeepChild<UILabel>(gameObject, "Content/BG/BG2/lbl10v10Cnt");
        lblTopCnt2 = GameUtility.FindDeepChild<UILabel>(gameObject, "Content/BG/BG2/lblTopCnt2");
        lblUnionCnt = GameUtility.FindDeepChild<UILabel>(gameObject, "Content/BG/BG2/lblUnionCnt");
        lblUnionMemCnt = GameUtility.FindDeepChild<UILabel>(gameObject, "Content/BG/BG2/lblUnionMemCnt");

        UIEventListener.Get(btnClose).onClick = OnClickClose;
    }

    public override void InitWindowData() {
        base.InitWindowData();

        // Shown as a popup that the back/return flow can close.
        windowData.showMode = UIWindowShowMode.NeedBack;
        windowData.windowType = UIWindowType.PopUp;
    }

    public override void ShowWindow() {
        base.ShowWindow();

        // The "d" format is the current culture's short date pattern.
        lblTime.text = OTManager.Get("text_deadline", DateTime.Now.ToString("d"));

        // Blanked so that values from the previous opening do not show while the request is
        // pending.
        lbl1v1Cnt.text = string.Empty;
        lbl2v2Cnt.text = string.Empty;
        lbl3v3Cnt.text = string.Empty;
        lblTopCnt1.text = string.Empty;
        lbl10v10Cnt.text = string.Empty;
        lblTopCnt2.text = string.Empty;
        lblUnionCnt.text = string.Empty;
        lblUnionMemCnt.text = string.Empty;

        SpObject request = new SpObject(SpObject.ArgType.Table,
            "account", GameData.playerData.account);
        Message.Send(MsgType.CG_GET_COACH_ASSESS_DATA, request, Get_Coach_Assess_Data, true);
    }

    private void OnClickClose(GameObject go) {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        UIManager.GetInstance().ReturnWindow();
    }

    /// <summary>
    /// On OK the labels are filled, with missing keys read as 0. TimeDelay shows the network-delay
    /// indicator, and TimeOut hides it and leaves the labels blank. Other codes change nothing.
    /// </summary>
    public void Get_Coach_Assess_Data(TimeCode timeCode, SpObject response = null, SpObject request = null) {
        if(timeCode == TimeCode.OK) {
            UIManager.GetInstance().HideNetDelay();

            lbl1v1Cnt.text = SOReader.ReadInt(response, "m1v1_cnt", 0).ToString();
            lbl2v2Cnt.text = SOReader.ReadInt(response, "m2v2_cnt", 0).ToString();
            lbl3v3Cnt.text = SOReader.ReadInt(response, "m3v3_cnt", 0).ToString();
            // A weighted sum of the three match counts: 1v1 ×2, 2v2 ×4 and 3v3 ×6; e.g. counts 3,
            // 2 and 1 give 6 + 8 + 6 = 20.
            lblTopCnt1.text = (SOReader.ReadInt(response, "m1v1_cnt", 0) * 2 + SOReader.ReadInt(response, "m2v2_cnt", 0) * 4 + SOReader.ReadInt(response, "m3v3_cnt", 0) * 6).ToString();
            lbl10v10Cnt.text = SOReader.ReadInt(response, "m10v10_cnt", 0).ToString();
            lblTopCnt2.text = SOReader.ReadInt(response, "m10v10_top_cnt", 0).ToString();
            // Comes from local player data, so it reflects the last time union_list was loaded.
            lblUnionCnt.text = GameData.playerData.union_list.Count.ToString();
            lblUnionMemCnt.text = SOReader.ReadInt(response, "union_member_cnt", 0).ToString();
        }
        else if(timeCode == TimeCode.TimeDelay) {
            UIManager.GetInstance().ShowNetDelay();
        }
        else if(timeCode == TimeCode.TimeOut) {
            UIManager.GetInstance().HideNetDelay();
        }
    }
}
