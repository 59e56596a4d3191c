using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The 1v1 result, opened by UIConnectVS once CG_SET_1V1_RESULT is set: a ResultItem row for each
/// top (left, then right) read from model1v1Data, the winning side marked, the exp and hunli
/// changes counted up over a second. Close leads back as the small match's result does: a coach to
/// match type select, a player home.
/// </summary>
public class UIResult : UIBaseWindow
{
    public GameObject itemTemplate;

    GameObject btnClose;
    GameObject leftWin;
    GameObject rightWin;
    List<ResultItem> items = new List<ResultItem>();

    public override void InitWindowOnAwake()
    {
        windowID = WindowID.WindowID_Result;

        InitWindowData();
        base.InitWindowOnAwake();

        btnClose = GameUtility.FindDeepChild(gameObject, "btnClose").gameObject;
        leftWin = GameUtility.FindDeepChild(gameObject, "Left/win").gameObject;
        rightWin = GameUtility.FindDeepChild(gameObject, "Right/win").gameObject;
        items.Add(NGUITools.AddChild(GameUtility.FindDeepChild(gameObject, "Left/Grid").gameObject, itemTemplate).GetComponent<ResultItem>());
        items.Add(NGUITools.AddChild(GameUtility.FindDeepChild(gameObject, "Right/Grid").gameObject, itemTemplate).GetComponent<ResultItem>());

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

        Model1v1Data data = GameData.model1v1Data;
        bool isLeftWin = SOReader.ReadInt(data.leftMsg, "top_id") == data.win_top_id;
        leftWin.SetActive(isLeftWin);
        rightWin.SetActive(!isLeftWin);
        items[0].InitPlayerInfo(data.leftMsg, data.resultMsg, isLeftWin, 0);
        items[1].InitPlayerInfo(data.rightMsg, data.resultMsg, !isLeftWin, 1);
        StartCoroutine(ShowChange());

        // The level the table started ends here: finished when the player won it.
        if (data.IsMyselfWin())
        {
            Umeng.GA.FinishLevel("Level_1V1");
        }
        else
        {
            Umeng.GA.FailLevel("Level_1V1");
        }
        data.SendTopUsedToUmeng();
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
