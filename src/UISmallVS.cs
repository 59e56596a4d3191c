/*
 * Runs the 10v10 small-match bracket window: it lists the current round's pairings, shows both
 * sides of the selected pairing, and lets results be recorded and rounds advanced. Round state
 * lives in GameData.model10v10Data. The window reads curVSGroup, curVSIndex and loseNoList from
 * it, and changes it through InitWinList, RandomMatching and Settlement. curSelect picks the
 * pairing shown in the VS panel and is set by click_vs_group_item messages from the VSGroupItem
 * rows. When the last pairing is settled, the losers are sent to the server, and a successful
 * reply opens the rank window.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISmallVS : UIBaseWindow {
    //VSGroupItem模板
    public GameObject template;

    private GameObject btnClose;

    private UILabel lblTitle;
    private UIScrollView scrollView;
    private UIGrid grid;
    private List<VSGroupItem> itemList;

    private GameObject btnAgain;
    private GameObject btnNext;

    private GameObject leftBg1;
    private GameObject leftBg2;
    private UISprite leftHeadIcon;
    private UILabel lblLeftNo;
    private UILabel lblLeftName;
    private UITexture leftTopTexture;
    private UISprite leftResultSp;

    private GameObject rightBg1;
    private GameObject rightBg2;
    private UISprite rightHeadIcon;
    private UILabel lblRightNo;
    private UILabel lblRightName;
    private UITexture rightTopTexture;
    private UISprite rightResultSp;

    private GameObject btnResult;

    private SmallVSSelectView selectView;

    //当前选择的小局的索引
    private int curSelect = 0;

    private GameObject titleSp;

    /// <summary>
    /// These are the message names handled in OnMessage. ShowWindow registers this list and
    /// HideWindowDirectly removes it, so the window listens only while shown.
    /// </summary>
    private List<string> MessageList;

    public UISmallVS()
    {
        itemList = new List<VSGroupItem>();
        MessageList = new List<string>
        {
            "click_vs_group_item",
            "update_small_vs_view",
        };
    }

    public override void InitWindowOnAwake() {
        windowID = WindowID.WindowID_SmallVS;
        InitWindowData();
        base.InitWindowOnAwake();

        btnClose = (GameUtility.FindDeepChild(gameObject, "btnClose")).gameObject;

        lblTitle = GameUtility.FindDeepChild<UILabel>(gameObject, "Content/Title");
        scrollView = GameUtility.FindDeepChild<UIScrollView>(gameObject, "Content/ScrollView");
        grid = GameUtility.FindDeepChild<UIGrid>(gameObject, "Content/ScrollView/Grid");
        // Exactly ten rows are created, once. The code relies on a round having at most ten
        // pairings, because UpdateVSGroupList indexes itemList by pairing index.
        for (int i = 0; i < 10; i++) {
            NGUITools.AddChild(grid.gameObject,template);//把模板节点加入到Grid下作为子节点
        }             
        grid.Reposition();
        scrollView.ResetPosition();
        itemList.Clear();
        // After this loop, itemList[i] is the VSGroupItem on the grid's i-th child.
        for (int i = 0; i < 10; i++)
        {
            itemList.Add(grid.GetChild(i).gameObject.GetComponent<VSGroupItem>());
        }

        btnAgain = (GameUtility.FindDeepChild(gameObject, "Content/btnAgain")).gameObject;
        btnNext = (GameUtility.FindDeepChild(gameObject, "Content/btnNext")).gameObject;

        leftBg1 = (GameUtility.FindDeepChild(gameObject, "Content/VSShow/LeftMsg/bg1")).gameObject;
        leftBg2 = (GameUtility.FindDeepChild(gameObject, "Content/VSShow/LeftMsg/bg2")).gameObject;
        leftHeadIcon = GameUtility.FindDeepChild<UISprite>(gameObject, "Content/VSShow/LeftMsg/infoBg/headIcon");
        lblLeftNo = GameUtility.FindDeepChild<UILabel>(gameObject, "Content/VSShow/LeftMsg/infoBg/lblNo");
        lblLeftName = GameUtility.FindDeepChild<UILabel>(gameObject, "Content/VSShow/LeftMsg/infoBg/lblName");
        leftTopTexture = GameUtility.FindDeepChild<UITexture>(gameObject, "Content/VSShow/LeftMsg/topTexture");
        leftResultSp = GameUtility.FindDeepChild<UISprite>(gameObject, "Content/VSShow/LeftMsg/resultSp");

        rightBg1 = (GameUtility.FindDeepChild(gameObject, "Content/VSShow/RightMsg/bg1")).gameObject;
        rightBg2 = (GameUtility.FindDeepChild(gameObject, "Content/VSShow/RightMsg/bg2")).gameObject;
        rightHeadIcon = GameUtility.FindDeepChild<UISprite>(gameObject, "Content/VSShow/RightMsg/infoBg/headIcon");
        lblRightNo = GameUtility.FindDeepChild<UILabel>(gameObject, "Content/VSShow/RightMsg/infoBg/lblNo");
        lblRightName = GameUtility.FindDeepChild<UILabel>(gameObject, "Content/VSShow/RightMsg/infoBg/lblName");
        rightTopTexture = GameUtility.FindDeepChild<UITexture>(gameObject, "Content/VSShow/RightMsg/topTexture");
        rightResultSp = GameUtility.FindDeepChild<UISprite>(gameObject, "Content/VSShow/RightMsg/resultSp");

        btnResult = (GameUtility.FindDeepChild(gameObject, "Content/VSShow/btnResult")).gameObject;

        selectView = GameUtility.FindDeepChild<SmallVSSelectView>(gameObject, "SelectView");

        titleSp = (GameUtility.FindDeepChild(gameObject, "titleSp")).gameObject;

        UIEventListener.Get(btnClose).onClick = OnClickClose;
        UIEventListener.Get(btnAgain).onClick = OnClickAgain;
        UIEventListener.Get(btnNext).onClick = OnClickNext;
        UIEventListener.Get(btnResult).onClick = OnClickResult;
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

        RegisterMessage(this, MessageList);

        // Every show sets up a new match, with InitWinList then RandomMatching. This happens
        // before any row reads curVSGroup.
        GameData.model10v10Data.InitWinList();
        GameData.model10v10Data.RandomMatching();

        // ShowVSGroupList must run first because it resets curSelect to 0. UpdateShowVSView
        // indexes curVSGroup[curSelect], and an index left over from a larger earlier round would
        // be out of range. For example, 4 would fail when only 3 pairings exist.
        ShowVSGroupList();
        UpdateSmallVSView();
        titleSp.SetActive(GameData.isUsePlate);
    }

    public override void HideWindowDirectly()
    {
        base.HideWindowDirectly();
        RemoveMessage(this, MessageList);
        // This also removes the Set_10v10_Result_Callback registration for CG_SET_10V10_RESULT,
        // which was passed to Message.Send in SendResultToServer.
        Message.RemoveProtocolCallback(MsgType.CG_SET_10V10_RESULT, Set_10v10_Result_Callback);
    }

    #region 点击事件响应函数

    void OnClickClose(GameObject go) {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        // Confirming leaves the match by opening the match-type selection window. Cancelling only
        // closes the box.
        UIManager.GetInstance().ShowMessageBox(OTManager.Get("tips_is_exit_match"),((GameObject a) => {
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_MatchTypeSelect);
            UIManager.GetInstance().CloseMessageBox();
        }), ((GameObject a) => {
            UIManager.GetInstance().CloseMessageBox();
        }));
    }

    #endregion

    void ShowVSGroupList() {
        //更新小局比赛信息列表
        for (int i = 0; i < itemList.Count; i++) {
            // Rows beyond the current pairing count are hidden, not destroyed, so the same ten
            // rows serve every round. Match type 1 makes each row read its pairing from
            // model10v10Data.
            if (i < GameData.model10v10Data.curVSGroup.Count) {
                itemList[i].InitItem(i, 1);
                itemList[i].gameObject.SetActive(true);
            } else {
                itemList[i].gameObject.SetActive(false);
            }
        }
        // The grid is repositioned after rows are shown or hidden, so hidden rows leave no gaps.
        // The scroll view then goes back to its start position.
        grid.Reposition();
        scrollView.ResetPosition();

        curSelect = 0;
    }

    void UpdateSmallVSView() {
        //更新小局比赛信息列表
        UpdateVSGroupList();

        //更新当前小局的双方变量信息显示
        UpdateShowVSView();

        // The next button keeps its click handler in both states. IsCanSettlement only switches
        // the sprite and which child label is visible: child 0 when ready, child 1 when not.
        // OnClickNext checks it again.
        if (GameData.model10v10Data.IsCanSettlement())
        {
            btnNext.GetComponent<UISprite>().spriteName = "anniu";
            btnNext.transform.GetChild(0).gameObject.SetActive(true);
            btnNext.transform.GetChild(1).gameObject.SetActive(false);

            // The label says next play while more than one pairing remains, and settlement on the
            // last one. This matches the two paths in OnClickNext.
            if (GameData.model10v10Data.curVSGroup.Count > 1)
            {
                btnNext.transform.GetChild(0).gameObject.GetComponent<UILabel>().text = OTManager.Get("btn_next_play");
            }
            else
            {
                btnNext.transform.GetChild(0).gameObject.GetComponent<UILabel>().text = OTManager.Get("btn_settlement");
            }
        }
        else
        {
            btnNext.GetComponent<UISprite>().spriteName = "anniu_hui";
            btnNext.transform.GetChild(0).gameObject.SetActive(false);
            btnNext.transform.GetChild(1).gameObject.SetActive(true);

            if (GameData.model10v10Data.curVSGroup.Count > 1)
            {
                btnNext.transform.GetChild(1).gameObject.GetComponent<UILabel>().text = OTManager.Get("btn_next_play");
            }
            else
            {
                btnNext.transform.GetChild(1).gameObject.GetComponent<UILabel>().text = OTManager.Get("btn_settlement");
            }
        }
        // The title depends on the pairing count. More than 2 shows curVSIndex as the round
        // number, exactly 2 is the semifinal, and otherwise it is the final. For example, 4
        // pairings with curVSIndex 3 shows the small-game text plus the index text for 3. The
        // English branch only adds a colon between the parts.
        if (ConfigData.LANGUAGE == Language.ZH_CN)
        {
            if (GameData.model10v10Data.curVSGroup.Count > 2)
            {
                lblTitle.text = OTManager.Get("text_small_game") + OTManager.Get("text_game_index", GameData.model10v10Data.curVSIndex.ToString());
            }
            else if (GameData.model10v10Data.curVSGroup.Count == 2)
            {
                lblTitle.text = OTManager.Get("text_small_game") + OTManager.Get("text_semifinals");
            }
            else
            {
                lblTitle.text = OTManager.Get("text_small_game") + OTManager.Get("text_final_match");
            }
        }
        else if (ConfigData.LANGUAGE == Language.EN_US)
        {
            if (GameData.model10v10Data.curVSGroup.Count > 2)
            {
                lblTitle.text = OTManager.Get("text_small_game") + ":" + OTManager.Get("text_game_index", GameData.model10v10Data.curVSIndex.ToString());
            }
            else if (GameData.model10v10Data.curVSGroup.Count == 2)
            {
                lblTitle.text = OTManager.Get("text_small_game") + ":" + OTManager.Get("text_semifinals");
            }
            else
            {
                lblTitle.text = OTManager.Get("text_small_game") + ":" + OTManager.Get("text_final_match");
            }
        }
    }

    void UpdateVSGroupList() {
        for (int i = 0; i < GameData.model10v10Data.curVSGroup.Count; i++) {
            if (i == curSelect) {
                itemList[i].UpdateItem(true);
            } else {
                itemList[i].UpdateItem(false);
            }
        }
    }

    void UpdateShowVSView()
    {
        // curSelect must be a valid index into curVSGroup. ShowVSGroupList and the row clicks keep
        // it that way.
        VSGroup curGroup = GameData.model10v10Data.curVSGroup[curSelect];

        TakePartInData leftData = GameData.model10v10Data.GetDataByNo(curGroup.No1);
        lblLeftNo.text = leftData.playerNo.ToString();
        // A null char_name marks an unbound player, who gets head icon 1 and the placeholder name.
        // Otherwise the icon is built from char_icon; for example, char_icon 3 gives X_touxiang3.
        // The top texture comes from top_type and top_hunli in both cases.
        if (leftData.playerInfo["char_name"] != null)
        {
            leftHeadIcon.spriteName = "X_touxiang" + leftData.playerInfo["char_icon"].AsInt().ToString();
            lblLeftName.text = leftData.playerInfo["char_name"].AsString();
        }
        else
        {
            leftHeadIcon.spriteName = "X_touxiang1";
            lblLeftName.text = OTManager.Get("text_not_binding_account");
        }
        leftTopTexture.mainTexture = ModelManager.Instance.GetTopRenderTexture(leftData.playerInfo["top_type"].AsInt(), leftData.playerInfo["top_hunli"].AsInt());

        // An No2 of -1 means the left player has no opponent this round, so the right panel is
        // cleared.
        if (curGroup.No2 != -1)
        {
            TakePartInData rightData = GameData.model10v10Data.GetDataByNo(curGroup.No2);
            lblRightNo.text = rightData.playerNo.ToString();
            if (rightData.playerInfo["char_name"] != null)
            {
                rightHeadIcon.spriteName = "X_touxiang" + rightData.playerInfo["char_icon"].AsInt().ToString();
                lblRightName.text = rightData.playerInfo["char_name"].AsString();
            }
            else
            {
                rightHeadIcon.spriteName = "X_touxiang1";
                lblRightName.text = OTManager.Get("text_not_binding_account");
            }
            rightTopTexture.mainTexture = ModelManager.Instance.GetTopRenderTexture(rightData.playerInfo["top_type"].AsInt(), rightData.playerInfo["top_hunli"].AsInt());
        }
        else
        {
            lblRightNo.text = string.Empty;
            rightHeadIcon.spriteName = string.Empty;
            lblRightName.text = string.Empty;
            rightTopTexture.mainTexture = null;
        }

        // A winNo of -1 means undecided. No result sprites are shown, the result button is offered
        // and the again button is hidden.
        if (curGroup.winNo == -1)
        {
            leftResultSp.gameObject.SetActive(false);
            rightResultSp.gameObject.SetActive(false);

            btnResult.SetActive(true);
            btnAgain.SetActive(false);

            leftBg1.SetActive(true);
            leftBg2.SetActive(false);

            rightBg1.SetActive(true);
            rightBg2.SetActive(false);
        }
        else {
            btnResult.SetActive(false);

            // A winNo of 1 marks a left win, and any other decided value is drawn as a right win.
            // The losing side switches to its bg2 background. MakePixelPerfect resizes each sprite
            // to the image just assigned.
            if (curGroup.winNo == 1)
            {
                leftResultSp.gameObject.SetActive(true);
                if (ConfigData.LANGUAGE == Language.ZH_CN)
                {
                    leftResultSp.spriteName = "win_2_zh";
                }
                else if (ConfigData.LANGUAGE == Language.EN_US)
                {
                    leftResultSp.spriteName = "win_2_en";
                }
                leftResultSp.MakePixelPerfect();

                // On a bye there is no loser to mark and no match to replay, so the right result
                // sprite and the again button stay hidden.
                if (curGroup.No2 != -1)
                {
                    rightResultSp.gameObject.SetActive(true);
                    if (ConfigData.LANGUAGE == Language.ZH_CN)
                    {
                        rightResultSp.spriteName = "fail_2_zh";
                    }
                    else if (ConfigData.LANGUAGE == Language.EN_US)
                    {
                        rightResultSp.spriteName = "fail_2_en";
                    }
                    rightResultSp.MakePixelPerfect();

                    btnAgain.SetActive(true);
                }
                else
                {
                    rightResultSp.gameObject.SetActive(false);

                    btnAgain.SetActive(false);
                }

                leftBg1.SetActive(true);
                leftBg2.SetActive(false);

                rightBg1.SetActive(false);
                rightBg2.SetActive(true);
            }
            else {
                btnAgain.SetActive(true);

                leftResultSp.gameObject.SetActive(true);
                rightResultSp.gameObject.SetActive(true);

                if (ConfigData.LANGUAGE == Language.ZH_CN)
                {
                    leftResultSp.spriteName = "fail_2_zh";
                    rightResultSp.spriteName = "win_2_zh";

                }
                else if (ConfigData.LANGUAGE == Language.EN_US)
                {
                    leftResultSp.spriteName = "fail_2_en";
                    rightResultSp.spriteName = "win_2_en";
                }
                leftResultSp.MakePixelPerfect();
                rightResultSp.MakePixelPerfect();

                leftBg1.SetActive(false);
                leftBg2.SetActive(true);

                rightBg1.SetActive(true);
                rightBg2.SetActive(false);
            }
        }
    }

    public override void OnMessage(IMessage message)
    {
        string name = message.Name;
        switch (name)
        {
            case "click_vs_group_item":
                {
                    // The body is the row index sent by VSGroupItem.OnClickItem. The view redraws
                    // with that pairing selected.
                    curSelect = (int)message.Body;
                    UpdateSmallVSView();
                }
                break;
            case "update_small_vs_view":
                {
                    UpdateSmallVSView();
                }
                break;
        }
    }

    void OnClickResult(GameObject go) {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);

        // The result and again buttons both open the same select view for the selected pairing,
        // with the same arguments.
        selectView.ShowSelectView(curSelect,1);
    }

    void OnClickAgain(GameObject go) {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);

        selectView.ShowSelectView(curSelect,1);
    }

    void OnClickNext(GameObject go) {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);

        // Settlement happens only when IsCanSettlement is true. With more than one pairing, the
        // next round is matched and the list rebuilt, which resets curSelect to 0. With the last
        // pairing, the final result is sent to the server instead.
        if (GameData.model10v10Data.IsCanSettlement())
        {
            if (GameData.model10v10Data.curVSGroup.Count > 1)//切换到下一场比赛
            {
                GameData.model10v10Data.Settlement();

                GameData.model10v10Data.RandomMatching();
                ShowVSGroupList();
                UpdateSmallVSView();
            }
            else {
                GameData.model10v10Data.Settlement();
                SendResultToServer();
            }
        }
        else {
            UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_someone_has_not_settlement"));
        }
        
    }

    void SendResultToServer()
    {
        SpObject itemsData = new SpObject();
        // loseNoList is read from last to first, so losers are sent in reverse list order. For
        // example, [7, 3, 9] goes out as 9, 3, 7. Each entry carries that player's top id, player
        // number and the shared pk_key.
        for (int i = GameData.model10v10Data.loseNoList.Count - 1; i >= 0; i--)
        {
            SpObject item = new SpObject(SpObject.ArgType.Table, new object[]{//TakePart
                             "top_id",  GameData.model10v10Data.GetTopIDByNO(GameData.model10v10Data.loseNoList[i]),
                             "player_no", GameData.model10v10Data.loseNoList[i],
                             "small_key", GameData.model10v10Data.pk_key});

            itemsData.Append(item);
        }
        SpObject request = new SpObject(SpObject.ArgType.Table, new object[]{
            "player_infos", itemsData,
            "hunli", 0,
            "coach_account", GameData.playerData.account});
        Message.Send(MsgType.CG_SET_10V10_RESULT, request, Set_10v10_Result_Callback, true);
    }

    public void Set_10v10_Result_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
    {
        // OK hides the delay indicator. The rank window opens, with analytics recorded, only when
        // the reply's ok flag is true; if the flag is false, this window stays as it is. TimeDelay
        // shows the indicator and TimeOut only hides it.
        if (timeCode == TimeCode.OK)
        {
            UIManager.GetInstance().HideNetDelay();

            bool ok = response["ok"].AsBoolean();
            if (ok)
            {
                // This static field is set before the rank window is shown.
                UISmallMacthRank.match_type = 1;
                UIManager.GetInstance().ShowWindow(WindowID.WindowID_SmallMatchRank);

                Umeng.GA.FinishLevel("Level_10V10");
                GameData.model10v10Data.SendDataToUmeng(1);
            }
        }
        else if (timeCode == TimeCode.TimeDelay)
        {
            UIManager.GetInstance().ShowNetDelay();
        }
        else if (timeCode == TimeCode.TimeOut)
        {
            UIManager.GetInstance().HideNetDelay();
        }
    }
}
