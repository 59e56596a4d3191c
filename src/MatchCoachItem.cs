/*
 * Fills one coach slot of the monthly match from the group data for its position, and lets the
 * player start their own match. InitItem looks up the group numbered one more than the slot's
 * index. With no data, the slot shows only its tip. Otherwise it shows the coach number and name,
 * then either a start button, a matching mark or the winner. Awake must run before InitItem, which
 * uses the children it finds.
 */
using UnityEngine;

public class MatchCoachItem : MonoBehaviour
{
    private GameObject tipsObj;
    private GameObject contentObj;

    private UILabel lblNo;
    private UILabel lblName;
    private GameObject winObj;
    private UILabel lblWinName;
    private GameObject btnStart;
    private GameObject matching;

    private int index;
    private SpObject data;

    void Awake()
    {
        tipsObj = GameUtility.FindDeepChild(gameObject, "lblTips").gameObject;
        contentObj = GameUtility.FindDeepChild(gameObject, "Content").gameObject;

        lblNo = GameUtility.FindDeepChild<UILabel>(gameObject, "Content/lblNo");
        lblName = GameUtility.FindDeepChild<UILabel>(gameObject, "Content/lblName");

        winObj = GameUtility.FindDeepChild(gameObject, "Content/win").gameObject;
        lblWinName = GameUtility.FindDeepChild<UILabel>(gameObject, "Content/win/name");

        btnStart = GameUtility.FindDeepChild(gameObject, "btnStart").gameObject;
        matching = GameUtility.FindDeepChild(gameObject, "Content/matching").gameObject;

        UIEventListener.Get(btnStart).onClick = OnClickStart;
    }

    public void InitItem(int _index)
    {
        index = _index;
        // Slot indexes start at 0 and group numbers at 1, so slot 0 shows group 1.
        data = GameData.modelMonthMatchData.GetGroupDataByNO(index + 1);

        if (data != null)
        {
            tipsObj.SetActive(false);
            contentObj.SetActive(true);

            lblNo.text = OTManager.Get("text_coach_no", data["coach_no"].AsInt().ToString());
            lblName.text = data["coach_name"].AsString();

            // Any nonzero match_status shows the winner panel in place of the start button and the
            // matching mark.
            if (data["match_status"].AsInt() == 0)
            {
                winObj.SetActive(false);

                // 本机才能 开始
                if (data["coach_name"].AsString() == GameData.playerData.name && GameData.modelMonthMatchData.my_match_status == 0)
                {
                    // The button shows only on the slot whose coach name equals the player's name,
                    // and only while my_match_status is still 0. Every other pending slot shows
                    // the matching mark.
                    btnStart.SetActive(true);
                    matching.SetActive(false);
                }
                else
                {
                    btnStart.SetActive(false);
                    matching.SetActive(true);
                }
            }
            else
            {
                winObj.SetActive(true);
                btnStart.SetActive(false);
                matching.SetActive(false);

                lblWinName.text = data["win_name"].AsString();
                // An empty winner name is replaced by a localized text.
                if (lblWinName.text == string.Empty)
                {
                    lblWinName.text = OTManager.Get("text_not_binding_account");
                }
            }
        }
        else
        {
            tipsObj.SetActive(true);
            contentObj.SetActive(false);
        }
    }

    private void OnClickStart(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        // Setting my_match_status to 1 before sending the command means the next InitItem shows
        // the matching mark on this slot instead of the button.
        GameData.modelMonthMatchData.my_match_status = 1;
        Facade.Instance.SendMessageCommand("onclick_coach_item_start");
    }
}
