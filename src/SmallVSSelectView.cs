using UnityEngine;

/// <summary>
/// The pop-up in which the coach picks the winner of one pairing: left (winNo 1) or right
/// (winNo 2). matchType 1 is the small match, 2 a month-match group, 3 the month final; each has
/// its own model and its own redraw message.
/// </summary>
public class SmallVSSelectView : MonoBehaviour
{
    private int groupIndex;
    private int matchType;

    void Awake()
    {
        UIEventListener.Get(GameUtility.FindDeepChild(gameObject, "btnLeftWin").gameObject).onClick = OnClickLeftWin;
        UIEventListener.Get(GameUtility.FindDeepChild(gameObject, "btnRightWin").gameObject).onClick = OnClickRightWin;
        UIEventListener.Get(GameUtility.FindDeepChild(gameObject, "mask").gameObject).onClick = OnClickClose;
    }

    public void ShowSelectView(int _groupIndex, int _matchType)
    {
        groupIndex = _groupIndex;
        matchType = _matchType;
        gameObject.SetActive(true);
    }

    private void OnClickLeftWin(GameObject go)
    {
        SetWinner(1);
    }

    private void OnClickRightWin(GameObject go)
    {
        SetWinner(2);
    }

    private void OnClickClose(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        gameObject.SetActive(false);
    }

    private void SetWinner(int winNo)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        gameObject.SetActive(false);
        if (matchType == 1)
        {
            GameData.model10v10Data.curVSGroup[groupIndex].winNo = winNo;
            Facade.Instance.SendMessageCommand(NotiConst.UPDATE_SMALL_VS_VIEW);
        }
        else if (matchType == 2)
        {
            GameData.modelMonthMatchData.groupModelData.curVSGroup[groupIndex].winNo = winNo;
            Facade.Instance.SendMessageCommand(NotiConst.UPDATE_MONTH_VS_VIEW);
        }
        else if (matchType == 3)
        {
            GameData.modelMonthMatchData.finalModelData.curVSGroup[groupIndex].winNo = winNo;
            Facade.Instance.SendMessageCommand(NotiConst.UPDATE_MONTH_FINAL_MATCH_VS_VIEW);
        }
    }
}
