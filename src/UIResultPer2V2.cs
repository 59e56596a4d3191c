using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The team 2V2 result, opened by UIConnectPer2V2: a ResultItem row for each top, each side read
/// from its own result (modelPer2v2Data.leftResult, rightResult), the winning side marked, the exp
/// and hunli changes counted up over a second. Close leads back as in UIResult.
/// </summary>
public class UIResultPer2V2 : UIBaseWindow
{
    public GameObject itemTemplate;

    GameObject btnClose;
    GameObject leftWin;
    GameObject rightWin;
    List<ResultItem> items = new List<ResultItem>();

    public override void InitWindowOnAwake()
    {
        windowID = WindowID.WindowID_ResultPer2V2;

        InitWindowData();
        base.InitWindowOnAwake();

        btnClose = GameUtility.FindDeepChild(gameObject, "btnClose").gameObject;
        leftWin = GameUtility.FindDeepChild(gameObject, "Left/win").gameObject;
        rightWin = GameUtility.FindDeepChild(gameObject, "Right/win").gameObject;
        for (int i = 0; i < 4; i++)
        {
            GameObject grid = GameUtility.FindDeepChild(gameObject, i < 2 ? "Left/Grid" : "Right/Grid").gameObject;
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

        ModelPer2v2Data data = GameData.modelPer2v2Data;
        bool isLeftWin = data.IsLeftWin();
        leftWin.SetActive(isLeftWin);
        rightWin.SetActive(!isLeftWin);
        SpObject[] tops = new SpObject[] { data.leftTopMsg1, data.leftTopMsg2, data.rightTopMsg1, data.rightTopMsg2 };
        // Row i is seat i + 1; a side's result lists its tops in seat order.
        for (int i = 0; i < items.Count; i++)
        {
            if (i < 2)
            {
                items[i].InitPlayerInfo(tops[i], data.leftResult, isLeftWin, i);
            }
            else
            {
                items[i].InitPlayerInfo(tops[i], data.rightResult, !isLeftWin, i - 2);
            }
        }
        StartCoroutine(ShowChange());

        if (data.IsMyselfWin())
        {
            Umeng.GA.FinishLevel("Level_Per2V2");
        }
        else
        {
            Umeng.GA.FailLevel("Level_Per2V2");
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
