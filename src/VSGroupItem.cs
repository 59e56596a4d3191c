/*
 * Draws one pairing row of a bracket list and reports clicks on it. InitItem stores the row index
 * and a match type, looks the pairing up in the data set chosen by that type, and fills both label
 * sets. UpdateItem later reads the same pairing again to switch between the undecided and decided
 * layouts and to set the selection frame. A click sends click_vs_group_item with the row index,
 * and UISmallVS uses that as its selected pairing.
 */
using UnityEngine;

public class VSGroupItem : MonoBehaviour {

    private GameObject btnItem;
    private GameObject selectSp;

    private GameObject state1;
    private GameObject state2;

    private GameObject settledSp;
    private GameObject byeSp;

    private UILabel lblS1No1;
    private UILabel lblS1No2;
    private UILabel lblS1Name1;
    private UILabel lblS1Name2;

    private UILabel lblS2No1;
    private UILabel lblS2No2;
    private UILabel lblS2Name1;
    private UILabel lblS2Name2;

    private int itemIndex = 0;

    /// <summary>
    /// This also chooses which GameData model InitItem and UpdateItem read. With the default 0
    /// neither method assigns a pairing, so InitItem has to be called with 1, 2 or 3 before
    /// UpdateItem.
    /// </summary>
    private int matchType = 0;//0=无模块，1=小局比赛，2=月赛小组模块，3=月赛总决赛模块

    void Awake()
    {
        btnItem = (GameUtility.FindDeepChild(gameObject, "bgSp")).gameObject;
        selectSp = (GameUtility.FindDeepChild(gameObject, "bgSp/selectSp")).gameObject;

        state1 = (GameUtility.FindDeepChild(gameObject, "state1")).gameObject;
        state2 = (GameUtility.FindDeepChild(gameObject, "state2")).gameObject;

        settledSp = (GameUtility.FindDeepChild(gameObject, "state2/yijiesuan")).gameObject;
        byeSp = (GameUtility.FindDeepChild(gameObject, "lunkong")).gameObject;

        lblS1No1 = GameUtility.FindDeepChild<UILabel>(gameObject, "state1/noBg1/lblNo");
        lblS1No2 = GameUtility.FindDeepChild<UILabel>(gameObject, "state1/noBg2/lblNo");
        lblS1Name1 = GameUtility.FindDeepChild<UILabel>(gameObject, "state1/lblName1");
        lblS1Name2 = GameUtility.FindDeepChild<UILabel>(gameObject, "state1/lblName2");

        lblS2No1 = GameUtility.FindDeepChild<UILabel>(gameObject, "state2/noBg1/lblNo");
        lblS2No2 = GameUtility.FindDeepChild<UILabel>(gameObject, "state2/noBg2/lblNo");
        lblS2Name1 = GameUtility.FindDeepChild<UILabel>(gameObject, "state2/lblName1");
        lblS2Name2 = GameUtility.FindDeepChild<UILabel>(gameObject, "state2/lblName2");

        UIEventListener.Get(btnItem).onClick = OnClickItem;
    }

    public void InitItem(int _itemIndex, int _matchType) {
        itemIndex = _itemIndex;
        matchType = _matchType;

        //展示小局的双方信息
        VSGroup group = null;
        TakePartInData leftData = null;
        TakePartInData rightData = null;

        // The three branches differ only in their source: 1 reads model10v10Data, 2 the month
        // match group model, and 3 its final model. The right player is looked up only when No2 is
        // not -1.
        if (matchType == 1)
        {
            group = GameData.model10v10Data.curVSGroup[itemIndex];
            leftData = GameData.model10v10Data.GetDataByNo(group.No1);
            if (group.No2 != -1)
            {
                rightData = GameData.model10v10Data.GetDataByNo(group.No2);
            }
        }
        else if (matchType == 2) {
            group = GameData.modelMonthMatchData.groupModelData.curVSGroup[itemIndex];
            leftData = GameData.modelMonthMatchData.groupModelData.GetDataByNo(group.No1);
            if (group.No2 != -1)
            {
                rightData = GameData.modelMonthMatchData.groupModelData.GetDataByNo(group.No2);
            }
        }
        else if (matchType == 3)
        {
            group = GameData.modelMonthMatchData.finalModelData.curVSGroup[itemIndex];
            leftData = GameData.modelMonthMatchData.finalModelData.GetDataByNo(group.No1);
            if (group.No2 != -1)
            {
                rightData = GameData.modelMonthMatchData.finalModelData.GetDataByNo(group.No2);
            }
        }

        // The same number and name go into both the state1 and state2 labels, so UpdateItem can
        // switch layouts without writing text again.
        if (leftData != null)
        {
            lblS1No1.text = leftData.playerNo.ToString();
            lblS2No1.text = leftData.playerNo.ToString();
            
            if (leftData.playerInfo["char_name"] != null)
            {
                lblS1Name1.text = leftData.playerInfo["char_name"].AsString();
                lblS2Name1.text = leftData.playerInfo["char_name"].AsString();
            }
            else
            {
                lblS1Name1.text = OTManager.Get("text_not_binding_account");
                lblS2Name1.text = OTManager.Get("text_not_binding_account");
            }
        }

        // On a bye (No2 of -1) the right labels are cleared in both layouts, so a reused row does
        // not keep an opponent from a previous round.
        if (group.No2 != -1)
        {
            if (rightData != null)
            {
                lblS1No2.text = rightData.playerNo.ToString();
                lblS2No2.text = rightData.playerNo.ToString();

                if (rightData.playerInfo["char_name"] != null)
                {
                    lblS1Name2.text = rightData.playerInfo["char_name"].AsString();
                    lblS2Name2.text = rightData.playerInfo["char_name"].AsString();
                }
                else
                {
                    lblS1Name2.text = OTManager.Get("text_not_binding_account");
                    lblS2Name2.text = OTManager.Get("text_not_binding_account");
                }
            }
        }
        else {
            lblS1No2.text = string.Empty;
            lblS2No2.text = string.Empty;

            lblS1Name2.text = string.Empty;
            lblS2Name2.text = string.Empty;
        }
    }

    /// <summary>
    /// The pairing is read again from the model on each call, so results recorded since InitItem
    /// are shown.
    /// </summary>
    public void UpdateItem(bool isSelect) {
        selectSp.SetActive(isSelect);//选中状态的紫色框
        VSGroup group = null;
        if (matchType == 1)
        {
            group = GameData.model10v10Data.curVSGroup[itemIndex];
        }
        else if (matchType == 2)
        {
            group = GameData.modelMonthMatchData.groupModelData.curVSGroup[itemIndex];
        }
        else if (matchType == 3)
        {
            group = GameData.modelMonthMatchData.finalModelData.curVSGroup[itemIndex];
        }

        // Undecided pairings use state1 with the kuang_putong frame. Decided ones use state2 with
        // the kuang_heibai frame, plus the settled mark if there was an opponent or the bye mark
        // if No2 is -1.
        if (group.winNo == -1)
        {
            state1.SetActive(true);//没分出结果
            state2.SetActive(false);

            btnItem.GetComponent<UISprite>().spriteName = "kuang_putong";
        }
        else {
            state1.SetActive(false);//分出结果
            state2.SetActive(true);

            btnItem.GetComponent<UISprite>().spriteName = "kuang_heibai";
            if (group.No2 != -1)
            {
                settledSp.SetActive(true);
                byeSp.SetActive(false);
            }
            else
            {
                settledSp.SetActive(false);
                byeSp.SetActive(true);
            }
        }
    }

    #region 点击事件响应函数

    void OnClickItem(GameObject go) {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);

        // Only the index is sent. UISmallVS sets curSelect from it and redraws, which calls
        // UpdateItem on each active row.
        Facade.Instance.SendMessageCommand("click_vs_group_item", itemIndex);
    }

    #endregion
}
