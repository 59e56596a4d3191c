/*
 * Awake finds the widgets once and makes ten pairing rows. After that, every value is read through
 * Model, which returns the final's data or the group's data according to matchType. ShowVSView
 * rebuilds the rows and then draws the selected pairing. A winner is picked in SmallVSSelectView,
 * which writes winNo into that same model. Next settles the round, draws new pairings and redraws,
 * or ends the match once a single pairing is left.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The rounds of a month match, as UISmallVS plays the small match: the pairings of the round, the
/// selected pairing's two players and its result, and the next round until one pairing is left.
/// On "VS" of UIMonthMatchRoom it plays the coach's group (matchType 2) and, when its last round
/// is settled, asks the room to send the group's result; in UIMonthFinalMatchVS it plays the final
/// (matchType 3) and opens the final's results. The pairings are drawn before it is shown.
/// </summary>
public class MonthVSView : MonoBehaviour
{
    //VSGroupItem模板
    public GameObject template;
    /// <summary>
    /// 3 reads the final's data; any other value, 2 included, reads the group's.
    /// </summary>
    public int matchType = 2;

    //当前选择的小局的索引
    public int curSelect = 0;

    private UILabel lblTitle;
    private UIScrollView scrollView;
    private UIGrid grid;
    private List<VSGroupItem> itemList = new List<VSGroupItem>();

    private GameObject btnAgain;
    private GameObject btnNext;
    private GameObject btnResult;
    private SmallVSSelectView selectView;

    private Transform leftMsg;
    private Transform rightMsg;

    void Awake()
    {
        lblTitle = GameUtility.FindDeepChild<UILabel>(gameObject, "Title");
        scrollView = GameUtility.FindDeepChild<UIScrollView>(gameObject, "ScrollView");
        grid = GameUtility.FindDeepChild<UIGrid>(gameObject, "ScrollView/Grid");
        // The rows are made once; a round uses the first curVSGroup.Count rows, and the rest are
        // hidden.
        for (int i = 0; i < 10; i++)
        {
            itemList.Add(NGUITools.AddChild(grid.gameObject, template).GetComponent<VSGroupItem>());
        }

        btnAgain = GameUtility.FindDeepChild(gameObject, "btnAgain").gameObject;
        btnNext = GameUtility.FindDeepChild(gameObject, "btnNext").gameObject;
        btnResult = GameUtility.FindDeepChild(gameObject, "VSShow/btnResult").gameObject;
        selectView = GameUtility.FindDeepChild<SmallVSSelectView>(gameObject, "SelectView");
        leftMsg = GameUtility.FindDeepChild(gameObject, "VSShow/LeftMsg");
        rightMsg = GameUtility.FindDeepChild(gameObject, "VSShow/RightMsg");

        UIEventListener.Get(btnAgain).onClick = OnClickResult;
        UIEventListener.Get(btnResult).onClick = OnClickResult;
        UIEventListener.Get(btnNext).onClick = OnClickNext;
    }

    Model10v10Data Model
    {
        // Every read goes through this property, so matchType must be set before the view is
        // shown.
        get { return matchType == 3 ? GameData.modelMonthMatchData.finalModelData : GameData.modelMonthMatchData.groupModelData; }
    }

    public void ShowVSView()
    {
        gameObject.SetActive(true);
        ShowVSGroupList();
        UpdateSmallVSView();
    }

    void ShowVSGroupList()
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            if (i < Model.curVSGroup.Count)
            {
                itemList[i].InitItem(i, matchType);
                itemList[i].gameObject.SetActive(true);
            }
            else
            {
                itemList[i].gameObject.SetActive(false);
            }
        }
        grid.Reposition();
        scrollView.ResetPosition();
        // The selection goes back to the first pairing on every rebuild, including after each new
        // round is drawn.
        curSelect = 0;
    }

    public void UpdateSmallVSView()
    {
        for (int i = 0; i < Model.curVSGroup.Count; i++)
        {
            itemList[i].UpdateItem(i == curSelect);
        }

        // There must be at least one pairing, because curSelect indexes the list.
        VSGroup curGroup = Model.curVSGroup[curSelect];
        // result: winNo -1 gives 0 to both sides. winNo 1 gives left 1 (win) and right 2 (loss).
        // winNo 2 gives left 2 and right 1.
        ShowPlayer(leftMsg, Model.GetDataByNo(curGroup.No1), curGroup.winNo == -1 ? 0 : (curGroup.winNo == 1 ? 1 : 2));
        // No2 of -1 is a bye; the right side is drawn empty.
        ShowPlayer(rightMsg, curGroup.No2 == -1 ? null : Model.GetDataByNo(curGroup.No2), curGroup.winNo == -1 ? 0 : (curGroup.winNo == 1 ? 2 : 1));
        // Result shows only while the pairing is unsettled. Again shows once it is settled and not
        // a bye. Both open the same selector, so the winner can be changed.
        btnResult.SetActive(curGroup.winNo == -1);
        btnAgain.SetActive(curGroup.winNo != -1 && curGroup.No2 != -1);

        // The next button reads "next" while more than one pairing is left, then "settle".
        bool canSettle = Model.IsCanSettlement();
        // Only one of the two label children is visible, and the text goes on that one.
        btnNext.GetComponent<UISprite>().spriteName = canSettle ? "anniu" : "anniu_hui";
        btnNext.transform.GetChild(0).gameObject.SetActive(canSettle);
        btnNext.transform.GetChild(1).gameObject.SetActive(!canSettle);
        btnNext.transform.GetChild(canSettle ? 0 : 1).GetComponent<UILabel>().text = OTManager.Get(Model.curVSGroup.Count > 1 ? "btn_next_play" : "btn_settlement");

        // The group's rounds are titled as the group's, the final's by the room's name.
        string title = matchType == 3 ? GameData.modelMonthMatchData.room_name : OTManager.Get("text_group_match");
        // With 4 pairings the title gets the round index; with 2 it gets the semifinal text; with
        // 1 the final text.
        if (Model.curVSGroup.Count > 2)
        {
            lblTitle.text = title + OTManager.Get("text_game_index", Model.curVSIndex.ToString());
        }
        else
        {
            lblTitle.text = title + OTManager.Get(Model.curVSGroup.Count == 2 ? "text_semifinals" : "text_final_match");
        }
    }

    /// <summary>
    /// One side of the pairing; data is null on the empty side of a bye. result 0 is none yet,
    /// 1 a win, 2 a loss.
    /// </summary>
    void ShowPlayer(Transform side, TakePartInData data, int result)
    {
        UISprite headIcon = GameUtility.FindDeepChild<UISprite>(side.gameObject, "infoBg/headIcon");
        UILabel lblNo = GameUtility.FindDeepChild<UILabel>(side.gameObject, "infoBg/lblNo");
        UILabel lblName = GameUtility.FindDeepChild<UILabel>(side.gameObject, "infoBg/lblName");
        UITexture topTexture = GameUtility.FindDeepChild<UITexture>(side.gameObject, "topTexture");
        UISprite resultSp = GameUtility.FindDeepChild<UISprite>(side.gameObject, "resultSp");

        // bg2 is shown only for the losing side; bg1 covers both unsettled and winning.
        GameUtility.FindDeepChild(side.gameObject, "bg1").gameObject.SetActive(result != 2);
        GameUtility.FindDeepChild(side.gameObject, "bg2").gameObject.SetActive(result == 2);
        // The sprite is hidden on an empty side and while unsettled, even though its name is still
        // set to the fail sprite there.
        resultSp.gameObject.SetActive(data != null && result != 0);
        // The sprite suffix is "en" only for EN_US; every other language uses "zh".
        resultSp.spriteName = (result == 1 ? "win_2_" : "fail_2_") + (ConfigData.LANGUAGE == Language.EN_US ? "en" : "zh");

        if (data == null)
        {
            lblNo.text = string.Empty;
            headIcon.spriteName = string.Empty;
            lblName.text = string.Empty;
            topTexture.mainTexture = null;
            return;
        }
        lblNo.text = data.playerNo.ToString();
        // A missing char_name means the top is bound to no account, so the default head 1 and the
        // not-bound text are shown.
        if (data.playerInfo["char_name"] != null)
        {
            headIcon.spriteName = "X_touxiang" + data.playerInfo["char_icon"].AsInt().ToString();
            lblName.text = data.playerInfo["char_name"].AsString();
        }
        else
        {
            headIcon.spriteName = "X_touxiang1";
            lblName.text = OTManager.Get("text_not_binding_account");
        }
        // The top's picture is picked by its type and its hunli value.
        topTexture.mainTexture = ModelManager.Instance.GetTopRenderTexture(data.playerInfo["top_type"].AsInt(), data.playerInfo["top_hunli"].AsInt());
    }

    void OnClickResult(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        selectView.ShowSelectView(curSelect, matchType);
    }

    void OnClickNext(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        // Next refuses while the model reports the round cannot be settled, and shows a tip
        // instead.
        if (!Model.IsCanSettlement())
        {
            UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_someone_has_not_settlement"));
            return;
        }
        // Settling then drawing again makes the next round; ShowVSGroupList resets the selection
        // to 0 before the redraw.
        if (Model.curVSGroup.Count > 1)
        {
            Model.Settlement();
            Model.RandomMatching();
            ShowVSGroupList();
            UpdateSmallVSView();
        }
        else
        {
            Model.Settlement();
            if (matchType == 2)
            {
                Facade.Instance.SendMessageCommand(NotiConst.SEND_GROUP_MATCH_RESULT_TO_SERVER);
            }
            else
            {
                UISmallMacthRank.match_type = 3;
                UIManager.GetInstance().ShowWindow(WindowID.WindowID_SmallMatchRank);
                Umeng.GA.FinishLevel("Level_Month");
                Model.SendDataToUmeng(3);
            }
        }
    }
}
