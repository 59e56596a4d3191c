using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The 3V3 result, opened by UIConnectVS3v3 once CG_SET_3V3_RESULT is set: a ResultItem row for
/// each top in seat order (the left side's 3, then the right side's) read from model3v3Data, the
/// winning side marked, the exp and hunli changes counted up over a second. Close leads back as in
/// UIResult.
/// </summary>
public class UIResult3V3 : UIBaseWindow
{
    public GameObject itemTemplate;

    GameObject btnClose;
    GameObject leftWin;
    GameObject rightWin;
    List<ResultItem> items = new List<ResultItem>();

    public override void InitWindowOnAwake()
    {
        windowID = WindowID.WindowID_Result3V3;

        InitWindowData();
        base.InitWindowOnAwake();

        btnClose = GameUtility.FindDeepChild(gameObject, "btnClose").gameObject;
        leftWin = GameUtility.FindDeepChild(gameObject, "Left/win").gameObject;
        rightWin = GameUtility.FindDeepChild(gameObject, "Right/win").gameObject;
        for (int i = 0; i < 6; i++)
        {
            GameObject grid = GameUtility.FindDeepChild(gameObject, i < 3 ? "Left/Grid" : "Right/Grid").gameObject;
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

        Model3v3Data data = GameData.model3v3Data;
        bool isLeftWin = data.IsLeftWin();
        leftWin.SetActive(isLeftWin);
        rightWin.SetActive(!isLeftWin);
        // Row i is seat i + 1, and the i-th entry of the result's per-player lists.
        for (int i = 0; i < items.Count; i++)
        {
            items[i].InitPlayerInfo(data.GetPlayerInfoByIndex(i + 1), data.resultMsg, i < 3 ? isLeftWin : !isLeftWin, i);
        }
        StartCoroutine(ShowChange());

        if (data.IsMyselfWin())
        {
            Umeng.GA.FinishLevel("Level_3V3");
        }
        else
        {
            Umeng.GA.FailLevel("Level_3V3");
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
