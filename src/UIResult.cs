using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The 1v1 result, opened by UIConnectVS once CG_SET_1V1_RESULT is set: a ResultItem row for each
/// top (left, then right) read from model1v1Data, the winning side marked, the exp and hunli
/// changes counted up over a second. Close leads back as the small match's result does: a coach to
/// match type select, a player home. The other tables' results are this window with more seats.
/// </summary>
public class UIResult : UIBaseWindow
{
    public GameObject itemTemplate;

    GameObject btnClose;
    GameObject leftWin;
    GameObject rightWin;
    protected List<ResultItem> items = new List<ResultItem>();

    protected virtual int seats { get { return 2; } }
    protected virtual string level { get { return "Level_1V1"; } }

    public override void InitWindowOnAwake()
    {
        windowID = WindowID.WindowID_Result;

        InitWindowData();
        base.InitWindowOnAwake();

        btnClose = GameUtility.FindDeepChild(gameObject, "btnClose").gameObject;
        leftWin = GameUtility.FindDeepChild(gameObject, "Left/win").gameObject;
        rightWin = GameUtility.FindDeepChild(gameObject, "Right/win").gameObject;
        for (int i = 0; i < seats; i++)
        {
            GameObject grid = GameUtility.FindDeepChild(gameObject, i < seats / 2 ? "Left/Grid" : "Right/Grid").gameObject;
            items.Add(NGUITools.AddChild(grid, itemTemplate).GetComponent<ResultItem>());
        }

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

        bool isMyselfWin = ShowResult();
        StartCoroutine(ShowChange());

        // The level the table started ends here: finished when the player won it.
        if (isMyselfWin)
        {
            Umeng.GA.FinishLevel(level);
        }
        else
        {
            Umeng.GA.FailLevel(level);
        }
    }

    /// <summary>
    /// Fills the rows from the table's model and marks the winning side; tells whether the player
    /// won.
    /// </summary>
    protected virtual bool ShowResult()
    {
        Model1v1Data data = GameData.model1v1Data;
        bool isLeftWin = SOReader.ReadInt(data.leftMsg, "top_id") == data.win_top_id;
        MarkWinner(isLeftWin);
        items[0].InitPlayerInfo(data.leftMsg, data.resultMsg, isLeftWin, 0);
        items[1].InitPlayerInfo(data.rightMsg, data.resultMsg, !isLeftWin, 1);
        data.SendTopUsedToUmeng();
        return data.IsMyselfWin();
    }

    protected void MarkWinner(bool isLeftWin)
    {
        leftWin.SetActive(isLeftWin);
        rightWin.SetActive(!isLeftWin);
    }

    IEnumerator ShowChange()
    {
        int frameCnt = 30;
        for (int i = 1; i <= frameCnt; i++)
        {
            for (int j = 0; j < items.Count; j++)
            {
                items[j].DelayShow(i, frameCnt);
            }
            yield return null;
        }
    }

    void OnClickClose(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        if (GameData.isCoachLogin)
        {
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_MatchTypeSelect);
        }
        else
        {
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_Main);
        }
    }
}
