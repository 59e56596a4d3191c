/*
 * Runs a tabbed activity window with four panels: daily sign-in, a weekly contest with ticket
 * codes, a ranking draw and a sprint task set with a medal. ShowWindow picks the first open
 * activity, and each Show…View method hides the other panels, records its tab in showViewIndex and
 * refreshes the tab bar through UpdateBtn. Clicks send CG_GET_ACTIVITY_REWARD,
 * CG_SET_ACTIVITY_WIN_TEL or CG_GET_SPRINT_MEDAL requests. Their callbacks write the results into
 * GameData.activityData and GameData.playerData and then update the visible widgets. A shared info
 * panel collects or shows prize delivery details, and the routed messages in MessageList let other
 * code trigger reward requests and refreshes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 签到活动界面
/// </summary>
public class UIActivity : UIBaseWindow {
	/// <summary>
	/// Prefab cloned by both ticket-list coroutines whenever a grid has fewer children than there
	/// are ticket codes to show.
	/// </summary>
	public GameObject		ticketItemTemplate;
	
	// 按钮
	private GameObject 		btnClose;
	/// <summary>
	/// Tab bar grid. UpdateBtn repositions it after hiding the tabs of closed activities, so the
	/// visible tabs close up.
	/// </summary>
	private UIGrid			gridBtn;
	private GameObject		btnSign;
	private GameObject		btnVS;
	private GameObject		btnHero;
	private GameObject		btnSprint;
	// 签到界面
	private GameObject 		signContent;
	private GameObject		infoContent;
	private GameObject      vsContent;
	private GameObject      luckyPlate;
	/// <summary>
	/// Spinner shown for the sign-in and ranking draws. Its isStart flag is cleared here whenever a
	/// reward request fails, times out or ends in another time code.
	/// </summary>
	private LuckyPlateView  luckyPlateView;
	private GameObject		btnWatch;
	private GameObject      btnGetTop;				//签到活动冠军领取信息按钮
    /// <summary>
    /// Seven day icons filled in order, so index i is Day_(i+1). The signData activity_id minus one
    /// picks today's icon.
    /// </summary>
    private List<UISprite>  signIconList = new List<UISprite>();

	// 芳华赛对战
	private List<UISprite>  vsIconList = new List<UISprite>();	//芳华赛活动图标列表
	private List<UILabel>	vsActDescList = new List<UILabel>();//芳华赛活动描述
	private List<UILabel>	vsProList = new List<UILabel>();	//芳华赛活动进度
	private UILabel			lblVSCode;							//芳华赛获取的排行版号
	private UILabel			lblVSName;							//芳华赛排行版审核名字
	private UILabel			lblVSTips;							//芳华赛未获胜提示信息
	private GameObject		btnLastWeek;						//芳华赛显示上周获得的排行版按钮
	private GameObject		btnGetReward;						//领取芳华赛奖品按钮
	private UIScrollView    vsScrollView;
	private UIGrid			vsGrid;
	/// <summary>
	/// Overlay that lists last week's codes. btnLastWeek opens it, and a click on lastWeekMask
	/// closes it.
	/// </summary>
	private GameObject		lastWeekMsg;
	private UIScrollView	lastWeekScrollView;
	private UIGrid			lastWeekGrid;
	private GameObject		lastWeekMask;

	// 填写信息界面
	private UILabel			lblInfoTitle;
	/// <summary>
	/// The info panel has two pages. infoContent1 is shown while the player has no real_name and
	/// offers binding; infoContent2 shows the delivery details with modify, submit and return
	/// buttons.
	/// </summary>
	private GameObject		infoContent1;
	private GameObject		infoContent2;
	/// <summary>
	/// btnBindInfo and btnBindInfo2 both open the binding window through OnClickBindInfo.
	/// </summary>
	private GameObject		btnBindInfo;
	private GameObject		btnBindInfo2;
	private GameObject		btnInfoOK;
	private GameObject		btnInfoReturn1;
	private GameObject     	btnInfoReturn2;
	private UILabel			lblName;
	private UILabel			lblTel;
	private UILabel			lblAddr;

	// 武神天榜
	private GameObject		heroContent;
	private UILabel			lblMyRank;
	private UILabel			lblMyHunli;
	private UILabel			lblMinHunli;
	/// <summary>
	/// Child 0 is the active look and child 1 the greyed look. ShowHeroView turns on exactly one of
	/// them and sets the label inside it.
	/// </summary>
	private GameObject		btnStartGet;
	private GameObject		tips2Obj;
	private GameObject		btnGetIpad;

	// 冲刺活动
	private GameObject sprintContent;			//冲刺活动面板
	private UIScrollView	sprintScrollView;	//冲刺活动scrollview
	private UILabel		lblTaskDesc1;			//冲刺活动任务描述
	private UILabel		lblTaskDesc2;			//冲刺活动任务描述
	private UILabel		lblTaskPro1;			//冲刺活动进度描述
	private UILabel		lblTaskPro2;			//冲刺活动进度描述
	private GameObject	btnGetTask1;			//冲刺活动获取级数礼品按钮
	private GameObject	btnGetTask2;			//冲刺活动获取破阵进度礼品按钮

	// 荣誉勋章
	private GameObject iconObj;
	/// <summary>
	/// Fade tween on the medal icon. It is enabled and played only when the medal has just been
	/// won, and disabled when the medal was already owned.
	/// </summary>
	private TweenAlpha twAlphaIcon;
	private GameObject btnGetMedal;				//冲刺活动勋章按钮

	// 显示当前界面
	private int             showViewIndex = 0;	// 1签到，2芳活赛，3武神天榜，4冲刺活动
	
	// UI界面消息注册路由
	private List<string>    MessageList = new List<string>() { 
		"get_activity_sign_reward",
		"get_activity_hero_reward",
		"update_activity_view",
		"open_activity_vs_view",
		"binding_player_info_success",
	};
	
	/// <summary>
	/// Sets windowID and windowData before the base initialization runs. It then looks up every
	/// widget by its path under this object and wires the click handlers.
	/// </summary>
	public override void InitWindowOnAwake(){
		windowID = WindowID.WindowID_Activity;
		InitWindowData();
		base.InitWindowOnAwake();
		
		// 查找
		btnClose = GameUtility.FindDeepChild(gameObject, "BG/topright/btnClose").gameObject;
		gridBtn = GameUtility.FindDeepChild<UIGrid>(gameObject, "BtnList");
		btnSign = GameUtility.FindDeepChild(gameObject, "BtnList/btnSign").gameObject;
		btnVS = GameUtility.FindDeepChild(gameObject, "BtnList/btnVS").gameObject;
		btnHero = GameUtility.FindDeepChild(gameObject, "BtnList/btnHero").gameObject;
		btnSprint = GameUtility.FindDeepChild(gameObject, "BtnList/btnSprint").gameObject;

		// 签到界面控件
		signContent = GameUtility.FindDeepChild(gameObject, "SignContent").gameObject;
		infoContent = GameUtility.FindDeepChild(gameObject, "InfoContent").gameObject;
		vsContent = GameUtility.FindDeepChild(gameObject, "VSContent").gameObject;
		luckyPlate = GameUtility.FindDeepChild(gameObject, "LuckyPlate").gameObject;
		luckyPlateView = GameUtility.FindDeepChild<LuckyPlateView>(gameObject, "LuckyPlate");
		btnWatch = GameUtility.FindDeepChild(gameObject, "btnWatch").gameObject;
		btnGetTop = GameUtility.FindDeepChild(gameObject, "SignContent/btnGetTop").gameObject;
		signIconList.Clear();
		// Day_1 to Day_7 are added in order, which keeps list index and day number one apart.
		for( int i = 1; i <= 7; ++i ) {
			signIconList.Add(GameUtility.FindDeepChild<UISprite>(gameObject, "SignContent/SignList/Day_" + i + "/Icon"));
		}
		
		// 芳华赛界面
		vsIconList.Clear();
		vsActDescList.Clear();
		vsProList.Clear();
		// Three contest rows. Icon, description and progress label of one row share the same
		// index.
		for (int i = 1; i <= 3; ++i) {
			vsIconList.Add(GameUtility.FindDeepChild<UISprite>(gameObject, "VSContent/ScrollView/activityList/act_" + i + "/Icon"));
			vsActDescList.Add(GameUtility.FindDeepChild<UILabel>(gameObject, "VSContent/ScrollView/activityList/act_" + i + "/desc"));
			vsProList.Add(GameUtility.FindDeepChild<UILabel>(gameObject, "VSContent/ScrollView/activityList/act_" + i + "/pro"));
		}
		lblVSCode = GameUtility.FindDeepChild<UILabel>(gameObject, "VSContent/ScrollView/rewardInfo/lblCode");
		lblVSName = GameUtility.FindDeepChild<UILabel>(gameObject, "VSContent/ScrollView/rewardInfo/lblName");
		lblVSTips = GameUtility.FindDeepChild<UILabel>(gameObject, "VSContent/ScrollView/rewardInfo/tips");
		btnLastWeek = GameUtility.FindDeepChild(gameObject, "VSContent/ScrollView/rewardInfo/btnLastWeek").gameObject;
		btnGetReward = GameUtility.FindDeepChild(gameObject, "VSContent/ScrollView/rewardInfo/btnGetReward").gameObject;
		vsScrollView = GameUtility.FindDeepChild<UIScrollView>(gameObject, "VSContent/ScrollView");
		vsGrid = GameUtility.FindDeepChild<UIGrid>(gameObject, "VSContent/ScrollView/Grid");
		lastWeekMsg = GameUtility.FindDeepChild(gameObject, "VSContent/LastWeekMsg").gameObject;
		lastWeekScrollView = GameUtility.FindDeepChild<UIScrollView>(gameObject, "VSContent/LastWeekMsg/ScrollView");
		lastWeekGrid = GameUtility.FindDeepChild<UIGrid>(gameObject, "VSContent/LastWeekMsg/ScrollView/Grid");
		lastWeekMask = GameUtility.FindDeepChild(gameObject, "VSContent/LastWeekMsg/mask").gameObject;

		// 填写信息界面
		lblInfoTitle = GameUtility.FindDeepChild<UILabel>(gameObject, "InfoContent/titlebg/Label");
		infoContent1 = GameUtility.FindDeepChild(gameObject, "InfoContent/content1").gameObject;
		infoContent2 = GameUtility.FindDeepChild(gameObject, "InfoContent/content2").gameObject;
		btnBindInfo = GameUtility.FindDeepChild(gameObject, "InfoContent/content1/btnOK").gameObject;
		btnBindInfo2 = GameUtility.FindDeepChild(gameObject, "InfoContent/content2/btnModify").gameObject;
		btnInfoOK = GameUtility.FindDeepChild(gameObject, "InfoContent/content2/btnOK").gameObject;
		btnInfoReturn1 = GameUtility.FindDeepChild(gameObject, "InfoContent/content1/btnReturn").gameObject;
		btnInfoReturn2 = GameUtility.FindDeepChild(gameObject, "InfoContent/content2/btnReturn").gameObject;
		lblName = GameUtility.FindDeepChild<UILabel>(gameObject, "InfoContent/content2/infoName/lblName");
		lblTel = GameUtility.FindDeepChild<UILabel>(gameObject, "InfoContent/content2/infoTel/lblPhone");
		lblAddr = GameUtility.FindDeepChild<UILabel>(gameObject, "InfoContent/content2/infoAddress/lblAddress");

		// 武神天榜界面
		heroContent = GameUtility.FindDeepChild(gameObject, "HeroContent").gameObject;
		lblMyRank = GameUtility.FindDeepChild<UILabel>(gameObject, "HeroContent/lblMyRank");
		lblMyHunli = GameUtility.FindDeepChild<UILabel>(gameObject, "HeroContent/lblMyHunli");
		lblMinHunli = GameUtility.FindDeepChild<UILabel>(gameObject, "HeroContent/lblMinHunli");
		btnStartGet = GameUtility.FindDeepChild(gameObject, "HeroContent/btnStartGet").gameObject;
		tips2Obj = GameUtility.FindDeepChild(gameObject, "HeroContent/tips2").gameObject;
		btnGetIpad = GameUtility.FindDeepChild(gameObject, "HeroContent/btnGetIpad").gameObject;
		
		// 冲刺活动界面
		sprintContent = GameUtility.FindDeepChild(gameObject, "SprintContent").gameObject;
		sprintScrollView = GameUtility.FindDeepChild<UIScrollView>(gameObject, "SprintContent/ScrollView");
		lblTaskDesc1 = GameUtility.FindDeepChild<UILabel>(gameObject, "SprintContent/ScrollView/Content/taskDesc1");
		lblTaskDesc2 = GameUtility.FindDeepChild<UILabel>(gameObject, "SprintContent/ScrollView/Content/taskDesc2");
		lblTaskPro1 = GameUtility.FindDeepChild<UILabel>(gameObject, "SprintContent/ScrollView/Content/taskPro1");
		lblTaskPro2 = GameUtility.FindDeepChild<UILabel>(gameObject, "SprintContent/ScrollView/Content/taskPro2");
		btnGetTask1 = GameUtility.FindDeepChild(gameObject, "SprintContent/ScrollView/Content/btnGetTask1").gameObject;
		btnGetTask2 = GameUtility.FindDeepChild(gameObject, "SprintContent/ScrollView/Content/btnGetTask2").gameObject;
		iconObj = GameUtility.FindDeepChild(gameObject, "SprintContent/ScrollView/Content/medalIconBg/Icon").gameObject;
		twAlphaIcon = GameUtility.FindDeepChild<TweenAlpha>(gameObject, "SprintContent/ScrollView/Content/medalIconBg/Icon");
		btnGetMedal = GameUtility.FindDeepChild(gameObject, "SprintContent/ScrollView/Content/btnGetMedal").gameObject;
		
		// 增加监听
		UIEventListener.Get(btnClose).onClick = OnClickClose;
		UIEventListener.Get(btnSign).onClick = OnClickSign;
		UIEventListener.Get(btnVS).onClick = OnClickVS;
		UIEventListener.Get(btnHero).onClick = OnClickHero;
		UIEventListener.Get(btnSprint).onClick = OnClickSprint;
		UIEventListener.Get(btnGetTop).onClick = OnClickGetTop;

		// All seven day icons share one handler, which compares the clicked object with today's
		// icon.
		for (int i = 0; i < signIconList.Count; ++i) {
			UIEventListener.Get(signIconList[i].gameObject).onClick = OnClickDaySign;
		}
		// All three contest icons share one handler, which finds the clicked row by reference.
		for (int i = 0; i < vsIconList.Count; ++i) {
			UIEventListener.Get(vsIconList[i].gameObject).onClick = OnClickVsActivity;
		}
		UIEventListener.Get(btnLastWeek).onClick = OnClickLastWeek;
		UIEventListener.Get(lastWeekMask).onClick = OnClickLastWeekMask;
		UIEventListener.Get(btnInfoReturn1).onClick = OnClickInfoReturn;
		UIEventListener.Get(btnInfoReturn2).onClick = OnClickInfoReturn;
		UIEventListener.Get(btnInfoOK).onClick = OnClickInfoOK;
		UIEventListener.Get(btnGetReward).onClick = OnClickGetReward;
		UIEventListener.Get(btnWatch).onClick = OnClickWatch;
		UIEventListener.Get(btnBindInfo).onClick = OnClickBindInfo;
		UIEventListener.Get(btnBindInfo2).onClick = OnClickBindInfo;
		UIEventListener.Get(btnStartGet).onClick = OnClickStartGet;
		UIEventListener.Get(btnGetIpad).onClick = OnClickGetIpad;

		// Both task buttons and the medal button share OnClickSprintBtns, which tells them apart
		// by comparing references.
		UIEventListener.Get(btnGetTask1).onClick = OnClickSprintBtns;
		UIEventListener.Get(btnGetTask2).onClick = OnClickSprintBtns;
		UIEventListener.Get(btnGetMedal).onClick = OnClickSprintBtns;
	}

	public override void InitWindowData(){
		// The base call runs first, and only then are showMode and windowType overridden on
		// windowData.
		base.InitWindowData ();
		windowData.showMode = UIWindowShowMode.HideOther;
		windowData.windowType = UIWindowType.Normal;
	}
	
	// 窗口显示
	public override void ShowWindow(){
		base.ShowWindow();
		// Model rotation is turned off while this window is open, and HideWindow turns it back on.
		ModelManager.Instance.SetIsCanRotation(false);

		UIManager.GetInstance().ShowBackgroundByType(BackgroundImgType.Shop_Act_Cycc_BG);

		// Messages are registered before any view is built. The first open activity is then chosen
		// in the order sprint, ranking, sign-in, contest.
		RegisterMessage(this, MessageList);
		// Reset so a tab from an earlier opening does not linger. If no activity is open, it stays
		// 0 and no panel is switched.
		showViewIndex = 0;
		if (GameData.activityData.IsSprintActivityOpen()) {
			ShowSprintView();
		} else if (GameData.activityData.IsHeroActivityOpen()) {
			ShowHeroView();
		} else if (GameData.activityData.IsSignActivityOpen()) {
			ShowSignView();
		} else if (GameData.activityData.IsVSActivityOpen()) {
			ShowVSView();
		}
	}

	// 隐藏界面
	public override void HideWindow(System.Action action = null){
		// Restores rotation and the main background. It detaches the three callbacks this window
		// passes to Message.Send and unregisters its routed messages.
		base.HideWindow(action);
		ModelManager.Instance.SetIsCanRotation(true);
		UIManager.GetInstance().ShowBackgroundByType(BackgroundImgType.Main_BG);
		
		Message.RemoveProtocolCallback(MsgType.CG_SET_ACTIVITY_WIN_TEL, Set_Activity_Win_Tel_Callback);
		Message.RemoveProtocolCallback(MsgType.CG_GET_ACTIVITY_REWARD, Get_Activity_Reward_Callback);
		Message.RemoveProtocolCallback(MsgType.CG_GET_SPRINT_MEDAL, Get_Sprint_Medal_Callback);

		RemoveMessage(this, MessageList);
	}

	// 更新界面
	void UpdateActivityView() {
		// Rebuilds the panel of the current tab. Only tabs 1 to 3 are rebuilt; with 0 or 4 nothing
		// changes.
		if (showViewIndex == 1) {
			ShowSignView();
		} else if (showViewIndex == 2) {
			ShowVSView();
		} else if (showViewIndex == 3) {
			ShowHeroView();
		}
	}

	// 显示签到界面
	void ShowSignView() {
		// Each Show…View method turns on its own panel and turns off the other four, including the
		// info panel and the lucky plate. It then records the tab and refreshes the tab bar.
		signContent.SetActive(true);
		vsContent.SetActive(false);
		heroContent.SetActive(false);
		infoContent.SetActive(false);
		luckyPlate.SetActive(false);
		sprintContent.SetActive(false);
		showViewIndex = 1;
		UpdateBtn(showViewIndex);
		// The champion prize button is visible only while is_win_top is set.
		btnGetTop.SetActive(GameData.activityData.is_win_top);
		// Icon state comes from signData's activity_id (today, counted from 1) and its
		// reward_status. Example: with activity_id 3 and reward_status 0, indices 0 and 1 get
		// D_he3, index 2 gets D_he2 with its TweenRotation running, and indices 3 to 6 get D_he1.
		// With reward_status 1, index 2 becomes D_he3 as well. With no signData, every icon is
		// D_he3.
		for (int i = 0; i < signIconList.Count; ++i) {
			if (GameData.activityData.signData != null) {
				if (i < GameData.activityData.signData["activity_id"].AsInt() - 1) {
					signIconList[i].spriteName = "D_he3";
					signIconList[i].gameObject.GetComponent<TweenRotation>().enabled = false;
				} else if (i == GameData.activityData.signData["activity_id"].AsInt() - 1) {
					if (GameData.activityData.signData["reward_status"].AsInt() == 0) {
						signIconList[i].spriteName = "D_he2";
						signIconList[i].gameObject.GetComponent<TweenRotation>().enabled = true;
					} else {
						signIconList[i].spriteName = "D_he3";
						signIconList[i].gameObject.GetComponent<TweenRotation>().enabled = false;
					}
				} else {
					signIconList[i].spriteName = "D_he1";
					signIconList[i].gameObject.GetComponent<TweenRotation>().enabled = false;
				}
			} else {
				signIconList[i].spriteName = "D_he3";
				signIconList[i].gameObject.GetComponent<TweenRotation>().enabled = false;
			}
			// MakePixelPerfect resets the size to the new sprite before the scale is applied.
			// Indices 3 and 6 (Day_4 and Day_7) keep full size, and the rest are shrunk to 0.8.
			signIconList[i].MakePixelPerfect();
			if (i == 3 || i == 6) {
				signIconList[i].gameObject.transform.localScale = new Vector3(1, 1, 1);
			} else {
				signIconList[i].gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 1);
			}
		}
	}

	// 显示芳华赛界面
	void ShowVSView() {
		signContent.SetActive(false);
		vsContent.SetActive(true);
		heroContent.SetActive(false);
		infoContent.SetActive(false);
		luckyPlate.SetActive(false);
		sprintContent.SetActive(false);
		showViewIndex = 2;
		UpdateBtn(showViewIndex);

		// Server data is used only when exactly three entries exist, one per row, and each entry's
		// activity_id picks its config. xiang3 marks a claimed reward, xiang2 a reached but
		// unclaimed one, and xiang1 one not yet reached. Example: activity_value 2 against a
		// target of 5 shows (2/5) with xiang1.
		if (GameData.activityData.vsDatas.Count == 3) {
			for (int i = 0; i < vsIconList.Count; ++i) {
				ActivityConfig.VSStruct vsConfig = ConfigData.instance.activityConfig.GetVSConfig(GameData.activityData.vsDatas[i]["activity_id"].AsInt());
				vsActDescList[i].text = vsConfig.desc;
				vsProList[i].text = "(" + GameData.activityData.vsDatas[i]["activity_value"].AsInt().ToString() + "/" + vsConfig.activityValue.ToString() + ")";
				if (GameData.activityData.vsDatas[i]["reward_status"].AsInt() == 0) {
					if (GameData.activityData.vsDatas[i]["activity_value"].AsInt() >= vsConfig.activityValue) {
						vsIconList[i].spriteName = "xiang2";
					} else {
						vsIconList[i].spriteName = "xiang1";
					}
				} else {
					vsIconList[i].spriteName = "xiang3";
				}
				vsIconList[i].MakePixelPerfect();
			}
		} else {
			// With any other count, the rows show configs 1 to 3 with zero progress and the
			// unreached sprite. OnClickVsActivity only sends for xiang2, so clicks on these rows
			// send nothing.
			for (int i = 0; i < vsIconList.Count; ++i) {
				ActivityConfig.VSStruct vsConfig = ConfigData.instance.activityConfig.GetVSConfig(i + 1);
				vsActDescList[i].text = vsConfig.desc;
				vsProList[i].text = "(" + 0 + "/" + vsConfig.activityValue.ToString() + ")";
				vsIconList[i].spriteName = "xiang1";
			}
		}
		// The winner's code and name are shown whether or not this player won. The claim button
		// and the tip text depend on is_win_phone.
		lblVSCode.text = GameData.activityData.win_phone_ticket.ToString();
		lblVSName.text = GameData.activityData.win_phone_player_name;
		btnGetReward.SetActive(GameData.activityData.is_win_phone);
		if (GameData.activityData.is_win_phone) {
			lblVSTips.text = OTManager.Get("tips_congratulation_win");
		} else {
			lblVSTips.text = OTManager.Get("tips_you_has_not_win");
		}
		// The ticket list is refilled only when this week has codes; with none, the grid is left
		// as it is.
		if (GameData.activityData.this_week_tickets != null && GameData.activityData.this_week_tickets.GetCount() > 0) {
			StartCoroutine("_FillThisWeekTicket");
		}
	}

	// 显示武神天榜界面
	void ShowHeroView() {
		signContent.SetActive(false);
		vsContent.SetActive(false);
		heroContent.SetActive(true);
		infoContent.SetActive(false);
		luckyPlate.SetActive(false);
		sprintContent.SetActive(false);
		showViewIndex = 3;
		UpdateBtn(showViewIndex);

		// A rank of 0 or less is shown as unranked.
		if (GameData.activityData.last_week_hero_myrank > 0) {
			lblMyRank.text = OTManager.Get("text_rank_th", GameData.activityData.last_week_hero_myrank.ToString());
		} else {
			lblMyRank.text = OTManager.Get("tips_not_rank");
		}
		lblMyHunli.text = GameData.activityData.last_week_hero_myhunli.ToString();
		lblMinHunli.text = GameData.activityData.last_week_50rank_hunli.ToString();
		// When heroData's activity_value reads 1, tips2 is hidden. Then reward_status 0 shows the
		// active draw button. Otherwise either the claim button replaces it, when the player's win
		// flag is set, or the greyed button shows the started text. Any other activity_value shows
		// tips2 and a greyed draw button. SOReader returns 0 for missing keys, so missing data
		// takes the last branch.
		if (SOReader.ReadInt(GameData.activityData.heroData, "activity_value", 0) == 1) {
			tips2Obj.SetActive(false);
			if (SOReader.ReadInt(GameData.activityData.heroData, "reward_status", 0) == 0) {
				btnStartGet.SetActive(true);
				btnGetIpad.SetActive(false);
				btnStartGet.transform.GetChild(0).gameObject.SetActive(true);
				btnStartGet.transform.GetChild(1).gameObject.SetActive(false);
				btnStartGet.transform.GetChild(0).GetChild(0).gameObject.GetComponent<UILabel>().text = OTManager.Get("btn_start_lucky_draw");
			} else {
				if (GameData.activityData.is_win_ipad) {
					btnStartGet.SetActive(false);
					btnGetIpad.SetActive(true);
				} else {
					btnStartGet.SetActive(true);
					btnGetIpad.SetActive(false);
					btnStartGet.transform.GetChild(0).gameObject.SetActive(false);
					btnStartGet.transform.GetChild(1).gameObject.SetActive(true);
					btnStartGet.transform.GetChild(1).GetChild(0).gameObject.GetComponent<UILabel>().text = OTManager.Get("btn_started_lucky_draw");
				}
			}
		} else {
			tips2Obj.SetActive(true);
			btnStartGet.SetActive(true);
			btnGetIpad.SetActive(false);
			btnStartGet.transform.GetChild(0).gameObject.SetActive(false);
			btnStartGet.transform.GetChild(1).gameObject.SetActive(true);
			btnStartGet.transform.GetChild(1).GetChild(0).gameObject.GetComponent<UILabel>().text = OTManager.Get("btn_start_lucky_draw");
		}
	}

	// 显示冲刺活动界面
	void ShowSprintView() {
		signContent.SetActive(false);
		vsContent.SetActive(false);
		heroContent.SetActive(false);
		infoContent.SetActive(false);
		luckyPlate.SetActive(false);
		sprintContent.SetActive(true);
		showViewIndex = 4;
		UpdateBtn(showViewIndex);

		// Uses the first two sprint configs and the first two sprintDatas entries, so both lists
		// need at least two items. Progress reads like (3/5) for activity_value 3 against a target
		// of 5.
		List<ActivityConfig.SprintStruct> config = ConfigData.instance.activityConfig.GetSprintConfigs();
		lblTaskDesc1.text = config[0].desc;
		lblTaskDesc2.text = config[1].desc;
		lblTaskPro1.text = "(" + SOReader.ReadInt(GameData.activityData.sprintDatas[0], "activity_value", 0).ToString() + "/" + config[0].activityValue + ")";
		lblTaskPro2.text = "(" + SOReader.ReadInt(GameData.activityData.sprintDatas[1], "activity_value", 0).ToString() + "/" + config[1].activityValue + ")";
		// Each task button has three states. Target reached and reward_status 0 shows child 0 with
		// the claim text. Reached and claimed shows child 1 with the claimed text. Not reached
		// shows the greyed child 1 with the claim text.
		if (SOReader.ReadInt(GameData.activityData.sprintDatas[0], "activity_value", 0) >= config[0].activityValue) {
			if (SOReader.ReadInt(GameData.activityData.sprintDatas[0], "reward_status", 0) == 0) {
				btnGetTask1.transform.GetChild(0).gameObject.SetActive(true);
				btnGetTask1.transform.GetChild(1).gameObject.SetActive(false);
				btnGetTask1.transform.GetChild(0).GetChild(0).GetComponent<UILabel>().text = OTManager.Get("btn_get_reward");
			} else {
				btnGetTask1.transform.GetChild(0).gameObject.SetActive(false);
				btnGetTask1.transform.GetChild(1).gameObject.SetActive(true);
				btnGetTask1.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = OTManager.Get("btn_has_got_reward");
			}
		} else {
			btnGetTask1.transform.GetChild(0).gameObject.SetActive(false);
			btnGetTask1.transform.GetChild(1).gameObject.SetActive(true);
			btnGetTask1.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = OTManager.Get("btn_get_reward");
		}

		if (SOReader.ReadInt(GameData.activityData.sprintDatas[1], "activity_value", 0) >= config[1].activityValue) {
			if (SOReader.ReadInt(GameData.activityData.sprintDatas[1], "reward_status", 0) == 0) {
				btnGetTask2.transform.GetChild(0).gameObject.SetActive(true);
				btnGetTask2.transform.GetChild(1).gameObject.SetActive(false);
				btnGetTask2.transform.GetChild(0).GetChild(0).GetComponent<UILabel>().text = OTManager.Get("btn_get_reward");
			} else {
				btnGetTask2.transform.GetChild(0).gameObject.SetActive(false);
				btnGetTask2.transform.GetChild(1).gameObject.SetActive(true);
				btnGetTask2.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = OTManager.Get("btn_has_got_reward");
			}
		} else {
			btnGetTask2.transform.GetChild(0).gameObject.SetActive(false);
			btnGetTask2.transform.GetChild(1).gameObject.SetActive(true);
			btnGetTask2.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = OTManager.Get("btn_get_reward");
		}

		// sprint_medal 2 means the medal is owned, and the icon is shown without the fade. Only 1
		// puts child 0 on the medal button; every other value leaves child 1 on.
		if (GameData.activityData.sprint_medal == 2) {		// 已获得
			iconObj.SetActive(true);
			twAlphaIcon.enabled = false;
		} else {
			iconObj.SetActive(false);
		}
		if (GameData.activityData.sprint_medal == 1) {		// 显示可以获得
			btnGetMedal.transform.GetChild(0).gameObject.SetActive(true);
			btnGetMedal.transform.GetChild(1).gameObject.SetActive(false);
		} else {
			btnGetMedal.transform.GetChild(0).gameObject.SetActive(false);
			btnGetMedal.transform.GetChild(1).gameObject.SetActive(true);
		}
	}
	
	// 填充玩家芳华赛排行版信息
	IEnumerator _FillThisWeekTicket() {
		// Resizes vsGrid to one child per ticket code, then writes each code. Example: 5 children
		// and 3 codes destroys children 4 and 3, leaving 0 to 2. 2 children and 5 codes adds 3
		// clones of ticketItemTemplate. Equal counts change nothing.
		int cnt = 0;
		int allCnt = GameData.activityData.this_week_tickets.GetCount();
		if (allCnt < vsGrid.transform.childCount) {
			cnt = vsGrid.transform.childCount - 1;
			while (cnt > allCnt - 1) {
				GameObject.Destroy(vsGrid.transform.GetChild(cnt).gameObject);
				--cnt;
			}
			// Destroy takes effect only after the current update, so waiting for the end of the
			// frame lets childCount drop before the loop below indexes codes by child.
			yield return new WaitForEndOfFrame();
		} else {
			cnt = vsGrid.transform.childCount;
			while (cnt < allCnt) {
				NGUITools.AddChild(vsGrid.gameObject, ticketItemTemplate);
				++cnt;
			}
		}

		// childCount now equals the code count, so every index i is valid in this_week_tickets.
		// Clones are activated in case the template is inactive.
		for (int i = 0; i < vsGrid.transform.childCount; ++i) {
			GameObject itemObj = vsGrid.transform.GetChild(i).gameObject;
			itemObj.SetActive(true);
			GameUtility.FindDeepChild<UILabel>(itemObj, "lblCode").text = GameData.activityData.this_week_tickets[i].AsInt().ToString();
		}
		// Reposition lays out the rows, and ResetPosition scrolls the view back to its start.
		vsGrid.Reposition();
		vsScrollView.ResetPosition();
		yield return 0;
	}

	// 更新按钮面板
	void UpdateBtn(int index) {
		// Child 2 of each tab is a marker shown while that activity has something to claim. The
		// chosen tab is always shown in its active look (child 1). Every other tab is shown in its
		// inactive look (child 0) only if its activity is open, and hidden otherwise. An index
		// outside 1 to 4 updates only the markers.
		btnSign.transform.GetChild(2).gameObject.SetActive(GameData.activityData.IsSignHasReward());
		btnVS.transform.GetChild(2).gameObject.SetActive(GameData.activityData.IsVSHasReward());
		btnHero.transform.GetChild(2).gameObject.SetActive(GameData.activityData.IsHeroHasReward());
		btnSprint.transform.GetChild(2).gameObject.SetActive(GameData.activityData.IsSprintHasReward());
		if (index == 1) {
			btnSign.SetActive(true);
			btnSign.transform.GetChild(0).gameObject.SetActive(false);			// 未激活按钮
			btnSign.transform.GetChild(1).gameObject.SetActive(true);			// 已激活按钮
			if (GameData.activityData.IsVSActivityOpen()) {
				btnVS.SetActive(true);
				btnVS.transform.GetChild(0).gameObject.SetActive(true);		// 未激活按钮
				btnVS.transform.GetChild(1).gameObject.SetActive(false);		// 已激活按钮
			} else {
				btnVS.SetActive(false);
			}
			if (GameData.activityData.IsHeroActivityOpen()) {
				btnHero.SetActive(true);
				btnHero.transform.GetChild(0).gameObject.SetActive(true);		// 未激活按钮
				btnHero.transform.GetChild(1).gameObject.SetActive(false);		// 已激活按钮
			} else {
				btnHero.SetActive(false);
			}
			if (GameData.activityData.IsSprintActivityOpen()) {
				btnSprint.SetActive(true);
				btnSprint.transform.GetChild(0).gameObject.SetActive(true);		// 未激活按钮
				btnSprint.transform.GetChild(1).gameObject.SetActive(false);	// 已激活按钮
			} else {
				btnSprint.SetActive(false);
			}
		} else if (index == 2) {
			btnVS.SetActive(true);
			btnVS.transform.GetChild(0).gameObject.SetActive(false);			// 未激活按钮
			btnVS.transform.GetChild(1).gameObject.SetActive(true);				// 已激活按钮
			if (GameData.activityData.IsSignActivityOpen()) {
				btnSign.SetActive(true);
				btnSign.transform.GetChild(0).gameObject.SetActive(true);		// 未激活按钮
				btnSign.transform.GetChild(1).gameObject.SetActive(false);		// 已激活按钮
			} else {
				btnSign.SetActive(false);
			}
			if (GameData.activityData.IsHeroActivityOpen()) {
				btnHero.SetActive(true);
				btnHero.transform.GetChild(0).gameObject.SetActive(true);		// 未激活按钮
				btnHero.transform.GetChild(1).gameObject.SetActive(false);		// 已激活按钮
			} else {
				btnHero.SetActive(false);
			}
			if (GameData.activityData.IsSprintActivityOpen()) {
				btnSprint.SetActive(true);
				btnSprint.transform.GetChild(0).gameObject.SetActive(true);		// 未激活按钮
				btnSprint.transform.GetChild(1).gameObject.SetActive(false);	// 已激活按钮
			} else {
				btnSprint.SetActive(false);
			}
		} else if (index == 3) {
			btnHero.SetActive(true);
			btnHero.transform.GetChild(0).gameObject.SetActive(false);			// 未激活按钮
			btnHero.transform.GetChild(1).gameObject.SetActive(true);			// 已激活按钮
			if (GameData.activityData.IsSignActivityOpen()) {
				btnSign.SetActive(true);
				btnSign.transform.GetChild(0).gameObject.SetActive(true);		// 未激活按钮
				btnSign.transform.GetChild(1).gameObject.SetActive(false);		// 已激活按钮
			} else {
				btnSign.SetActive(false);
			}
			if (GameData.activityData.IsVSActivityOpen()) {
				btnVS.SetActive(true);
				btnVS.transform.GetChild(0).gameObject.SetActive(true);		// 未激活按钮
				btnVS.transform.GetChild(1).gameObject.SetActive(false);		// 已激活按钮
			} else {
				btnVS.SetActive(false);
			}
			if (GameData.activityData.IsSprintActivityOpen()) {
				btnSprint.SetActive(true);
				btnSprint.transform.GetChild(0).gameObject.SetActive(true);		// 未激活按钮
				btnSprint.transform.GetChild(1).gameObject.SetActive(false);	// 已激活按钮
			} else {
				btnSprint.SetActive(false);
			}
		} else if (index == 4) {
			btnSprint.SetActive(true);
			btnSprint.transform.GetChild(0).gameObject.SetActive(false);		// 未激活按钮
			btnSprint.transform.GetChild(1).gameObject.SetActive(true);			// 已激活按钮
			if (GameData.activityData.IsSignActivityOpen()) {
				btnSign.SetActive(true);
				btnSign.transform.GetChild(0).gameObject.SetActive(true);		// 未激活按钮
				btnSign.transform.GetChild(1).gameObject.SetActive(false);		// 已激活按钮
			} else {
				btnSign.SetActive(false);
			}
			if (GameData.activityData.IsVSActivityOpen()) {
				btnVS.SetActive(true);
				btnVS.transform.GetChild(0).gameObject.SetActive(true);		// 未激活按钮
				btnVS.transform.GetChild(1).gameObject.SetActive(false);		// 已激活按钮
			} else {
				btnVS.SetActive(false);
			}
			if (GameData.activityData.IsHeroActivityOpen()) {
				btnHero.SetActive(true);
				btnHero.transform.GetChild(0).gameObject.SetActive(true);		// 未激活按钮
				btnHero.transform.GetChild(1).gameObject.SetActive(false);		// 已激活按钮
			} else {
				btnHero.SetActive(false);
			}
		}
		// Lays the tab grid out again after tabs have been shown or hidden.
		gridBtn.Reposition();
	}

	// 点击关闭按钮
	void OnClickClose(GameObject go) {
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
		UIManager.GetInstance().ReturnWindow();
	}

	// 点击签到按钮
	void OnClickSign(GameObject go) {
		// Ignored while the activity is closed or its tab is already current, so repeated clicks
		// neither rebuild nor play a sound. The other three tab handlers follow the same rule.
		if (GameData.activityData.IsSignActivityOpen() && showViewIndex != 1) {
			ShowSignView();
			SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
		}
	}

	// 点击芳活赛按钮
	void OnClickVS(GameObject go) {
		if (GameData.activityData.IsVSActivityOpen() && showViewIndex != 2) {
			ShowVSView();
			SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
		}
	}

	// 点击武神天榜按钮
	void OnClickHero(GameObject go) {
		if (GameData.activityData.IsHeroActivityOpen() && showViewIndex != 3) {
			ShowHeroView();
			SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
		}
	}

	// 点击冲刺活动按钮
	void OnClickSprint(GameObject go) {
		if (GameData.activityData.IsSprintActivityOpen() && showViewIndex != 4) {
			ShowSprintView();
			SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
		}
	}

	// 点击每日签到项目
	void OnClickDaySign(GameObject go) {
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
		// With no signData, any day click shows the over tip and stops.
		if (GameData.activityData.signData == null) {
			UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_activity_is_over"));
			return;
		}
		// Acts only on today's icon, found by activity_id minus one, and only while a sign-in
		// reward is pending. Clicks on other days do nothing beyond the sound.
		if (signIconList[GameData.activityData.signData["activity_id"].AsInt() - 1].gameObject == go && GameData.activityData.IsSignHasReward()) {
			// With no activated tops, the draw is not opened. The message box's first button
			// records an analytics event and calls PlatformTools.ShopJump, and the second button
			// only closes the box.
			if (GameData.playerData.activatedTops.Count == 0) {
				UIManager.GetInstance().ShowMessageBox(OTManager.Get("tips_need_at_least_one_top"), delegate(GameObject a){
					SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
					Umeng.Analytics.Event("click_act_sign_shop");
					PlatformTools.ShopJump("540755758824", "https://item.taobao.com/item.htm?spm=686.1000925.0.0.zpCmsq&id=540755758824");
					UIManager.GetInstance().CloseMessageBox();
				}, delegate(GameObject a){
					SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
					UIManager.GetInstance().CloseMessageBox();
				});
			} else {
				// Opens the spinner in mode 1 with today's activity_id. The ranking draw uses mode
				// 3.
				luckyPlate.SetActive(true);
				luckyPlateView.ShowLuckyPlateView(1, GameData.activityData.signData["activity_id"].AsInt());
			}
		}
	}

	// 服务器返回领取活动奖励
	public void Get_Activity_Reward_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null) {
		// Handles replies to CG_GET_ACTIVITY_REWARD for all four activities. It dispatches on the
		// activity_type in the original request, not on anything in the reply, and err_code 0
		// means success in every branch.
		if (timeCode == TimeCode.END) {
			UIManager.GetInstance().HideNetDelay();
			if (response != null) {
				int errCode = response["err_code"].AsInt();
				int activityType = SOReader.ReadInt(request, "activity_type", 0);
				// On success, the reply goes to the spinner and today's reward is marked as taken
				// locally. The marker and today's icon are then patched without a full rebuild. On
				// failure, isStart is cleared on the spinner.
				if (activityType == 1) {			// 每日签到
					if (errCode == 0) {
                        luckyPlateView.PlateStartRun(response);
						GameData.activityData.signData.Insert("reward_status", 1);
						btnSign.transform.GetChild(2).gameObject.SetActive(GameData.activityData.IsSignHasReward());
						signIconList[GameData.activityData.signData["activity_id"].AsInt() - 1].spriteName = "D_he3";
						signIconList[GameData.activityData.signData["activity_id"].AsInt() - 1].gameObject.GetComponent<TweenRotation>().enabled = false;
					} else if (errCode == 1) {
						UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_this_day_sign_time_out"));
						luckyPlateView.isStart = false;
					} else {
						UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_activity_is_over"));
						luckyPlateView.isStart = false;
					}
				} else if (activityType == 2) {		// 芳华赛
					// Adds the configured exp, then appends the reply's tickets to this week's
					// list, or adopts them as the list when none exists. Every vsDatas entry with
					// the same activity_id is marked as claimed, and the current tab is rebuilt,
					// which also refills the ticket grid when the contest tab is showing.
					if (errCode == 0) {
						ActivityConfig.VSStruct vsConfig = ConfigData.instance.activityConfig.GetVSConfig(request["activity_id"].AsInt());
						UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_get_vs_activity_reward", vsConfig.reward_exp.ToString(), vsConfig.ticketCnt.ToString()));
						GameData.playerData.exp += vsConfig.reward_exp;
						if (GameData.activityData.this_week_tickets == null) {
							GameData.activityData.this_week_tickets = response["tickets"];
						} else {
							for (int i = 0; i < response["tickets"].GetCount(); ++i) {
								GameData.activityData.this_week_tickets.Append(response["tickets"][i]);
							}
						}
						for (int i = 0; i < GameData.activityData.vsDatas.Count; ++i) {
							if (GameData.activityData.vsDatas[i]["activity_id"].AsInt() == request["activity_id"].AsInt()) {
								GameData.activityData.vsDatas[i].Insert("reward_status", 1);
							}
						}
						btnVS.transform.GetChild(2).gameObject.SetActive(GameData.activityData.IsVSHasReward());
						UpdateActivityView();
					} else if (errCode == 1) {
						UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_this_activity_not_finish"));
					} else {
						UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_activity_is_over"));
					}
				} else if (activityType == 3) {		// 武神天榜
					// On success, the reply goes to the spinner and heroData is marked as claimed.
					// Any error clears isStart.
					if (errCode == 0) {
						luckyPlateView.PlateStartRun(response);
						GameData.activityData.heroData.Insert("reward_status", 1);
						btnHero.transform.GetChild(2).gameObject.SetActive(GameData.activityData.IsHeroHasReward());
					} else {
						UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_this_activity_is_over"));
						luckyPlateView.isStart = false;
					}
				} else if (activityType == 4) {		// 冲刺活动
					// reward_id in the reply counts from 1: 1 maps to sprintDatas[0] and
					// btnGetTask1, and any other value to btnGetTask2. The config's gold is added
					// locally and shown as a single RewardData built with 1 and that amount.
					if (errCode == 0) {
						int rewardId = SOReader.ReadInt(response, "reward_id", 0);
						GameData.activityData.sprintDatas[rewardId - 1].Insert("reward_status", 1);
						if (rewardId == 1) {
							btnGetTask1.transform.GetChild(0).gameObject.SetActive(false);
							btnGetTask1.transform.GetChild(1).gameObject.SetActive(true);
							btnGetTask1.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = OTManager.Get("btn_has_got_reward");
						} else {
							btnGetTask2.transform.GetChild(0).gameObject.SetActive(false);
							btnGetTask2.transform.GetChild(1).gameObject.SetActive(true);
							btnGetTask2.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = OTManager.Get("btn_has_got_reward");
						}
						btnSprint.transform.GetChild(2).gameObject.SetActive(GameData.activityData.IsSprintHasReward());
						ActivityConfig.SprintStruct config = ConfigData.instance.activityConfig.GetSprintConfig(rewardId);
						GameData.playerData.gold += config.reward_gold;
						List<RewardData> list = new List<RewardData>();
						RewardData rd = new RewardData(1, config.reward_gold);
						list.Add(rd);
						UIManager.GetInstance().ShowRewards(list, OTManager.Get("tips_rank_reward_get_success"));
					} else if (errCode == 1) {
						UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_you_have_not_finish_task"));
					} else if (errCode == 4) {
						UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_you_have_got_reward"));
						int rewardId = SOReader.ReadInt(response, "reward_id", 0);
						GameData.activityData.sprintDatas[rewardId - 1].Insert("reward_status", 1);
						if (rewardId == 1) {
							btnGetTask1.transform.GetChild(0).gameObject.SetActive(false);
							btnGetTask1.transform.GetChild(1).gameObject.SetActive(true);
							btnGetTask1.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = OTManager.Get("btn_has_got_reward");
						} else {
							btnGetTask2.transform.GetChild(0).gameObject.SetActive(false);
							btnGetTask2.transform.GetChild(1).gameObject.SetActive(true);
							btnGetTask2.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = OTManager.Get("btn_has_got_reward");
						}
						btnSprint.transform.GetChild(2).gameObject.SetActive(GameData.activityData.IsSprintHasReward());
					} else {
						UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_activity_time_out"));
					}
				}
			}
		} else if (timeCode == TimeCode.TimeDelay) {
			UIManager.GetInstance().ShowNetDelay();
		} else if (timeCode == TimeCode.TimeOut) {
			UIManager.GetInstance().HideNetDelay();
			UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_network_not_good"));
			// The spinner is reset only if it is on screen. Any other time code not handled above
			// does the same.
			if (luckyPlate.activeSelf) {
				luckyPlateView.isStart = false;
			}
		} else {
			if (luckyPlate.activeSelf) {
				luckyPlateView.isStart = false;
			}
		}
	}

	// 服务器返回获得冲刺活动勋章
	public void Get_Sprint_Medal_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null) {
		// Only the END state with a reply is handled, so delay and timeout states show nothing for
		// this request.
		if (timeCode == TimeCode.END && response != null) {
			int errCode = SOReader.ReadInt(response, "err_code", 0);
			// Success sets sprint_medal to 2, enables and plays the fade-in on the icon, and
			// switches the medal button to child 1. err_code 3 reaches the same state without the
			// fade.
			if (errCode == 0) {		// 获得勋章
				GameData.activityData.sprint_medal = 2;
				twAlphaIcon.enabled = true;
				iconObj.SetActive(true);
				twAlphaIcon.PlayForward();
				btnGetMedal.transform.GetChild(0).gameObject.SetActive(false);
				btnGetMedal.transform.GetChild(1).gameObject.SetActive(true);
				btnSprint.transform.GetChild(2).gameObject.SetActive(GameData.activityData.IsSprintHasReward());
			} else if (errCode == 1) {		// 未填写信息
				// err_code 1 offers the binding window. Codes 2 and 4 only show tips.
				UIManager.GetInstance().ShowMessageBox(OTManager.Get("tips_can_not_get_sprint_medal_no_bindinfo"), delegate(GameObject a){
					UIManager.GetInstance().CloseMessageBox();
					UIManager.GetInstance().ShowWindow(WindowID.WindowID_BindingInfo);
				}, delegate(GameObject a){
					UIManager.GetInstance().CloseMessageBox();
				});
			} else if (errCode == 2) {		// 未完成任务
				UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_you_have_not_finish_sprint_task"));
			} else if (errCode == 3) {		// 已经获得勋章
				GameData.activityData.sprint_medal = 2;
				iconObj.SetActive(true);
				twAlphaIcon.enabled = false;
				btnGetMedal.transform.GetChild(0).gameObject.SetActive(false);
				btnGetMedal.transform.GetChild(1).gameObject.SetActive(true);
				btnSprint.transform.GetChild(2).gameObject.SetActive(GameData.activityData.IsSprintHasReward());
			} else if (errCode == 4) {		// 时间结束
				UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_activity_time_out"));
			}
		}
	}

	// 点击领取冠军礼品
	void OnClickGetTop(GameObject go) {
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
		// Opens the shared info panel for the champion prize. Without a real_name, the binding
		// page is shown. Otherwise an empty get_top_tel means nothing has been submitted yet, so
		// the player's bound details appear with modify and submit buttons. A stored get_top_tel
		// shows the submitted details read-only, with only the return button. A null string is not
		// equal to string.Empty, so a null name or tel takes the second branch.
		infoContent.SetActive(true);
		if (GameData.playerData.real_name == string.Empty) {
			infoContent1.SetActive(true);
			infoContent2.SetActive(false);
		} else {
			infoContent1.SetActive(false);
			infoContent2.SetActive(true);
			if (GameData.activityData.get_top_tel == string.Empty) {
				btnBindInfo2.SetActive(true);
				btnInfoOK.SetActive(true);
				btnInfoReturn2.SetActive(false);
				lblTel.text = GameData.playerData.tel;
				lblAddr.text = GameData.playerData.addr;
				lblName.text = GameData.playerData.real_name;
			} else {
				btnBindInfo2.SetActive(false);
				btnInfoOK.SetActive(false);
				btnInfoReturn2.SetActive(true);
				lblTel.text = GameData.activityData.get_top_tel;
				lblAddr.text = GameData.activityData.get_top_addr;
				lblName.text = GameData.activityData.get_top_name;
			}
		}
		lblInfoTitle.text = OTManager.Get("title_congratulation_win_top");
	}

	// 关闭填写信息页面
	void OnClickInfoReturn(GameObject go) {
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
		infoContent.SetActive(false);
	}

    // 提交领取礼品信息
    void OnClickInfoOK(GameObject go) {
		// Submits the player's bound tel, address and name, with activity_type set to the current
		// tab. The callback then files them under get_top_*, get_phone_* or get_ipad_* for tabs 1,
		// 2 or 3.
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
		SpObject data = new SpObject(SpObject.ArgType.Table,
		                             "account", GameData.playerData.account,
		                             "activity_type", showViewIndex,
		                             "tel", GameData.playerData.tel,
		                             "address", GameData.playerData.addr,
		                             "name", GameData.playerData.real_name
		                             );
		Message.Send(MsgType.CG_SET_ACTIVITY_WIN_TEL, data, Set_Activity_Win_Tel_Callback);
	}

	// 点击绑定信息按钮
	void OnClickBindInfo(GameObject go) {
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
		UIManager.GetInstance().ShowWindow(WindowID.WindowID_BindingInfo);
	}

	// 服务器返回设置获取礼品的收件信息
	public void Set_Activity_Win_Tel_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null) {
		// On success, closes the info panel and copies the values from the request, not the reply,
		// into the fields for that type. The next opening of the panel then shows them read-only.
		// Any other type stores nothing.
		if (timeCode == TimeCode.END) {
			UIManager.GetInstance().HideNetDelay();
			if (response != null) {
				if (response["err_code"].AsInt() == 0) {
					UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_tel_input_success"));
					infoContent.SetActive(false);
					int activityType = SOReader.ReadInt(request, "activity_type", 0);
					if (activityType == 1) {
						GameData.activityData.get_top_tel = request["tel"].AsString();
						GameData.activityData.get_top_addr = request["address"].AsString();
						GameData.activityData.get_top_name = request["name"].AsString();
					} else if (activityType == 2) {
						GameData.activityData.get_phone_tel = request["tel"].AsString();
						GameData.activityData.get_phone_addr = request["address"].AsString();
						GameData.activityData.get_phone_name = request["name"].AsString();
					} else if (activityType == 3) {
						GameData.activityData.get_ipad_tel = request["tel"].AsString();
						GameData.activityData.get_ipad_address = request["address"].AsString();
						GameData.activityData.get_ipad_name = request["name"].AsString();
					}
				} else {
					UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_get_reward_time_out"));
				}
			}
		} else if (timeCode == TimeCode.TimeDelay) {
			UIManager.GetInstance().ShowNetDelay();
		} else if (timeCode == TimeCode.TimeOut) {
			UIManager.GetInstance().HideNetDelay();
			UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_network_not_good"));
		}
	}

	// 点击芳华赛活动
	void OnClickVsActivity(GameObject go) {
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
		// With no contest data, every row click shows the over tip.
		if (GameData.activityData.vsDatas.Count == 0) {
			UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_activity_is_over"));
			return;
		}
		for (int i = 0; i < vsIconList.Count; ++i) {
			// The icon's sprite doubles as its state. Only a row showing xiang2, which ShowVSView
			// sets for reached but unclaimed entries, sends a claim, and it uses the same index i
			// into vsDatas.
			if (vsIconList[i].gameObject == go && vsIconList[i].spriteName == "xiang2") {		// 目前图标显示状态为可以点击领取奖励
				SpObject data = new SpObject(SpObject.ArgType.Table,
				                             "account", GameData.playerData.account,
				                             "activity_type", GameData.activityData.vsDatas[i]["activity_type"].AsInt(),
				                             "activity_id", GameData.activityData.vsDatas[i]["activity_id"].AsInt()
				                             );
				Message.Send(MsgType.CG_GET_ACTIVITY_REWARD, data, Get_Activity_Reward_Callback);
			}
		}
	}
	
	// 查看上周获胜排行版
	void OnClickLastWeek(GameObject go) {
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
		lastWeekMsg.SetActive(true);
		// The overlay opens even with no codes. The grid is refilled only when last week has
		// codes.
		if (GameData.activityData.last_week_tickets != null && GameData.activityData.last_week_tickets.GetCount() > 0) {
			StartCoroutine("_FillLastWeekTicket");
		}
	}
	
	// 填充玩家上周排行版信息
	IEnumerator _FillLastWeekTicket() {
		// Same resize-and-fill steps as _FillThisWeekTicket, applied to lastWeekGrid and
		// last_week_tickets.
		int cnt = 0;
		int allCnt = GameData.activityData.last_week_tickets.GetCount();
		if (allCnt < lastWeekGrid.transform.childCount) {
			cnt = lastWeekGrid.transform.childCount - 1;
			while (cnt > allCnt - 1) {
				GameObject.Destroy(lastWeekGrid.transform.GetChild(cnt).gameObject);
				--cnt;
			}
			yield return new WaitForEndOfFrame();
		} else {
			cnt = lastWeekGrid.transform.childCount;
			while (cnt < allCnt) {
				NGUITools.AddChild(lastWeekGrid.gameObject, ticketItemTemplate);
				++cnt;
			}
		}
		
		for (int i = 0; i < lastWeekGrid.transform.childCount; ++i) {
			GameObject itemObj = lastWeekGrid.transform.GetChild(i).gameObject;
			itemObj.SetActive(true);
			GameUtility.FindDeepChild<UILabel>(itemObj, "lblCode").text = GameData.activityData.last_week_tickets[i].AsInt().ToString();
		}
		lastWeekGrid.Reposition();
		lastWeekScrollView.ResetPosition();
		yield return 0;
	}
	
	// 点击上周获胜排行版的遮罩层
	void OnClickLastWeekMask(GameObject go) {
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
		lastWeekMsg.SetActive(false);
	}
	
	// 点击领取芳华赛奖品按钮
	void OnClickGetReward(GameObject go) {
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
		// Same panel logic as OnClickGetTop, keyed on get_phone_tel and the get_phone_* fields,
		// with the contest title.
		infoContent.SetActive(true);
		if (GameData.playerData.real_name == string.Empty) {
			infoContent1.SetActive(true);
			infoContent2.SetActive(false);
		} else {
			infoContent1.SetActive(false);
			infoContent2.SetActive(true);
			if (GameData.activityData.get_phone_tel == string.Empty) {
				btnBindInfo2.SetActive(true);
				btnInfoOK.SetActive(true);
				btnInfoReturn2.SetActive(false);
				lblTel.text = GameData.playerData.tel;
				lblAddr.text = GameData.playerData.addr;
				lblName.text = GameData.playerData.real_name;
			} else {
				btnBindInfo2.SetActive(false);
				btnInfoOK.SetActive(false);
				btnInfoReturn2.SetActive(true);
				lblTel.text = GameData.activityData.get_phone_tel;
				lblAddr.text = GameData.activityData.get_phone_addr;
				lblName.text = GameData.activityData.get_phone_name;
			}
		}
		lblInfoTitle.text = OTManager.Get("title_congratulation_win_phone");
	}

	// 查看直播赛事
	void OnClickWatch(GameObject go) {
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
		// Opens an external page through Application.OpenURL.
		Application.OpenURL("http://live.example/?m=War&a=index&id=3");
	}

	// 点击开始抽奖按钮
	void OnClickStartGet(GameObject go) {
		// Opens the spinner in mode 3 only while IsHeroHasReward holds; otherwise the click is
		// silent.
		if (GameData.activityData.IsHeroHasReward()) {
			SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
			luckyPlate.SetActive(true);
			luckyPlateView.ShowLuckyPlateView(3, GameData.activityData.heroData["activity_id"].AsInt());
		}
	}

	// 领取ipad按钮
	void OnClickGetIpad(GameObject go) {
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
		// Same panel logic as OnClickGetTop, keyed on get_ipad_tel and its matching fields, with
		// its own title.
		infoContent.SetActive(true);
		if (GameData.playerData.real_name == string.Empty) {
			infoContent1.SetActive(true);
			infoContent2.SetActive(false);
		} else {
			infoContent1.SetActive(false);
			infoContent2.SetActive(true);
			if (GameData.activityData.get_ipad_tel == string.Empty) {
				btnBindInfo2.SetActive(true);
				btnInfoOK.SetActive(true);
				btnInfoReturn2.SetActive(false);
				lblTel.text = GameData.playerData.tel;
				lblAddr.text = GameData.playerData.addr;
				lblName.text = GameData.playerData.real_name;
			} else {
				btnBindInfo2.SetActive(false);
				btnInfoOK.SetActive(false);
				btnInfoReturn2.SetActive(true);
				lblTel.text = GameData.activityData.get_ipad_tel;
				lblAddr.text = GameData.activityData.get_ipad_address;
				lblName.text = GameData.activityData.get_ipad_name;
			}
		}
		lblInfoTitle.text = OTManager.Get("title_congratulation_win_iPad");
	}

	// 点击冲刺活动按钮
	void OnClickSprintBtns(GameObject go) {
		// The task buttons repeat ShowSprintView's checks locally. Below target shows the
		// unfinished tip, and already claimed shows the claimed tip. Otherwise a claim is sent
		// with that entry's activity_type and activity_id.
		List<ActivityConfig.SprintStruct> config = ConfigData.instance.activityConfig.GetSprintConfigs();
		if (go == btnGetTask1) {
			SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
			if (SOReader.ReadInt(GameData.activityData.sprintDatas[0], "activity_value", 0) >= config[0].activityValue) {
				if (SOReader.ReadInt(GameData.activityData.sprintDatas[0], "reward_status", 0) == 0) {
					SpObject data = new SpObject(SpObject.ArgType.Table,
					                             "account", GameData.playerData.account,
					                             "activity_type", SOReader.ReadInt(GameData.activityData.sprintDatas[0], "activity_type", 0),
					                             "activity_id", SOReader.ReadInt(GameData.activityData.sprintDatas[0], "activity_id", 0)
					                             );
					Message.Send(MsgType.CG_GET_ACTIVITY_REWARD, data, Get_Activity_Reward_Callback);
				} else {
					UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_you_have_got_reward"));
				}
			} else {
				UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_you_have_not_finish_task"));
			}
		} else if (go == btnGetTask2) {
			SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
			if (SOReader.ReadInt(GameData.activityData.sprintDatas[1], "activity_value", 0) >= config[1].activityValue) {
				if (SOReader.ReadInt(GameData.activityData.sprintDatas[1], "reward_status", 0) == 0) {
					SpObject data = new SpObject(SpObject.ArgType.Table,
					                             "account", GameData.playerData.account,
					                             "activity_type", SOReader.ReadInt(GameData.activityData.sprintDatas[1], "activity_type", 0),
					                             "activity_id", SOReader.ReadInt(GameData.activityData.sprintDatas[1], "activity_id", 0)
					                             );
					Message.Send(MsgType.CG_GET_ACTIVITY_REWARD, data, Get_Activity_Reward_Callback);
				} else {
					UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_you_have_got_reward"));
				}
			} else {
				UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_you_have_not_finish_task"));
			}
		} else if (go == btnGetMedal) {
			// In medal state 1, sprintDatas[0] must have activity_status 1 and the player must
			// have a real_name before CG_GET_SPRINT_MEDAL is sent. Without a name, the binding
			// prompt is offered instead. State 0 shows the unfinished tip, and state 2 does
			// nothing, not even a sound.
			if (GameData.activityData.sprint_medal == 1) {
				SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
				if (SOReader.ReadInt(GameData.activityData.sprintDatas[0], "activity_status", 0) == 1) {
					if (GameData.playerData.real_name != string.Empty) {
						SpObject data = new SpObject(SpObject.ArgType.Table, "account", GameData.playerData.account);
						Message.Send(MsgType.CG_GET_SPRINT_MEDAL, data, Get_Sprint_Medal_Callback);
					} else {
						UIManager.GetInstance().ShowMessageBox(OTManager.Get("tips_can_not_get_sprint_medal_no_bindinfo"), delegate(GameObject a){
							UIManager.GetInstance().CloseMessageBox();
							UIManager.GetInstance().ShowWindow(WindowID.WindowID_BindingInfo);
						}, delegate(GameObject a){
							UIManager.GetInstance().CloseMessageBox();
						});
					}
				} else {
					UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_activity_time_out"));
				}
			} else if (GameData.activityData.sprint_medal == 0) {
				SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
				UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_you_have_not_finish_sprint_task"));
			}
		}
	}

	// 消息处理
	public override void OnMessage(IMessage message){
		// The two reward messages build a claim from signData or heroData and share
		// Get_Activity_Reward_Callback. Indexing signData or heroData here requires them to be
		// non-null.
		switch (message.Name) {
		case "get_activity_sign_reward":
			SpObject signRequest = new SpObject(SpObject.ArgType.Table,
			                                   "account", GameData.playerData.account,
			                                   "activity_type", GameData.activityData.signData["activity_type"].AsInt(),
			                                   "activity_id", GameData.activityData.signData["activity_id"].AsInt()
			                                   );
			Message.Send(MsgType.CG_GET_ACTIVITY_REWARD, signRequest, Get_Activity_Reward_Callback);
			break;
		case "get_activity_hero_reward":
			SpObject heroRequest = new SpObject(SpObject.ArgType.Table,
			                                   "account", GameData.playerData.account,
			                                   "activity_type", GameData.activityData.heroData["activity_type"].AsInt(),
			                                   "activity_id", GameData.activityData.heroData["activity_id"].AsInt()
			                                   );
			Message.Send(MsgType.CG_GET_ACTIVITY_REWARD, heroRequest, Get_Activity_Reward_Callback);
			break;
		case "update_activity_view":
			UpdateActivityView();
			// After the refresh, a Body of 11 opens the champion info panel and 35 opens the
			// ranking prize panel. Body must be a boxed int, or the cast throws.
			if ((int)message.Body == 11) {
				OnClickGetTop(btnGetTop);
			} else if ((int)message.Body == 35) {
				OnClickGetIpad(btnGetIpad);
			}
			break;
		case "open_activity_vs_view":
			ShowVSView();
			break;
		case "binding_player_info_success":			// 绑定个人信息成功
			// If the binding page is showing, the panel moves on to the details page. The labels
			// are then filled with the newly bound tel, address and name.
			if (infoContent1.activeSelf) {
				infoContent1.SetActive(false);
				infoContent2.SetActive(true);
			}
			lblTel.text = GameData.playerData.tel;
			lblAddr.text = GameData.playerData.addr;
			lblName.text = GameData.playerData.real_name;
			break;
		default:
			break;
		}
	}
}
