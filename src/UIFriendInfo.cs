/*
 * Shows a friend's profile. ShowWindow requests the character info for the static friendAccount,
 * and Char_Info_Callback fills the header and the player win-rate panel, then starts _FillTopItem
 * to build one button per top. Clicking a top button builds a TopData from the stored tops array,
 * hands it to ModelManager for display and fills the per-top win-rate labels. The left and right
 * buttons slide the grid one cell at a time through a shared TweenPosition; isFinishClick blocks
 * clicks until the tween ends, and curIndex tracks the scroll step. When isShowDeleteBtn is true
 * the window also shows a delete button and a message board, which is fetched, filled and fetched
 * again after a message is left.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using config;

/// <summary>
/// 好友信息
/// </summary>
public class UIFriendInfo : UIBaseWindow
{
	//陀螺按钮模版
	public GameObject btnTopTemplate;
	//留言项模版
	public GameObject leaveMsgItemTemplate;

	//-----------------------------------------------------------
	private GameObject btnClose;//关闭按钮

	//左右调节换陀螺按钮
	private GameObject btnLeft;
	private GameObject btnRight;
	//滑动条
	private UIGrid grid;
	private UIScrollView scrollView;
	private TweenPosition twPos;
	//===============Msg信息==================
	//头像
	private UISprite headIcon;
	//经验条
	private UIProgressBar expProBar;
	//等级名称
	private UILabel lblLevelName;
	//等级图标
	private UISprite levelIcon;
	//玩家名字
	private UILabel lblPlayerName;
	//魂力值
	private UILabel lblHunli;
	//陀螺名称
	private UILabel lblTopName;
	//陀螺数量
	private UILabel lblTopCnt;
	
	//删除按钮
	private GameObject btnDelete;

	//ID
	private UILabel lblID;

	//===============显示战绩界面==================
	//查看陀螺胜率按钮
	private GameObject btnTopWinRate;
	//查看玩家胜率按钮
	private GameObject btnPlayerWinRate;
	//陀螺胜率
	private UILabel lblBtnTopWinRate;
	//玩家胜率
	private UILabel lblBtnPlayerWinRate;

	//陀螺胜率界面
	private GameObject topWinRateView;
	//玩家胜率界面
	private GameObject playerWinRateView;

	//陀螺胜出
	private UILabel lblTopWinCnt;
	//陀螺总场次
	private UILabel lblTopAllCnt;
	//陀螺半圆进度
	private UISprite topWinRateSp;
	//陀螺胜率
	private UILabel lblTopWinRate;
	//陀螺战绩遮罩CD
	private GameObject topRateMask;

	//玩家胜出
	private UILabel lblPlayerWinCnt;
	//玩家总场次
	private UILabel lblPlayerAllCnt;
	//玩家半圆进度
	private UISprite playerWinRateSp;
	//玩家胜率
	private UILabel lblPlayerWinRate;
	//玩家战绩遮罩CD
	private GameObject playerRateMask;

	//=============留言板Record========================
	//留言板根节点
	private GameObject messageBoardObj;
	//留言记录节点
	private GameObject msgShowObj;
	//没有留言提示节点
	private GameObject noMsgTipsObj;
	//留言记录滑动节点
	private UIScrollView msgScrollView;
	//留言记录内容
	private UIGrid msgGrid;
	//输入留言
	private UIInput inputMsg;
	//留言按钮
	private GameObject btnLeaveMsg;

	//-----------------------------------------------------------

	private List<GameObject> btnTops = new List<GameObject>();

	/// <summary>
	/// Tops array from the char info response. Index i here matches the i-th child of grid and the
	/// i-th entry of btnTops.
	/// </summary>
	private SpObject tops;
	//展示的陀螺索引
	private int curShowIndex = 0;
	
	/// <summary>
	/// Gate for the left and right buttons. It is false while a slide tween plays or the list is
	/// being built, and is set true by the tween's finish callback and at the end of _FillTopItem.
	/// </summary>
	private bool isFinishClick = false;
	/// <summary>
	/// Scroll step counter read by UpdateLeftAndRightBtn. It restarts at 3 whenever there are more
	/// than five tops and moves by one per left or right click.
	/// </summary>
	private int curIndex = 3;
	/// <summary>
	/// Last non-empty message list taken from a board response.
	/// </summary>
	private SpObject leave_msg_datas;

		

	/// <summary>
	/// Account whose profile is shown. The caller sets it before the window is shown, because
	/// ShowWindow and every request here read it.
	/// </summary>
	public static string friendAccount = string.Empty;
	/// <summary>
	/// Besides the delete button, this flag decides whether the message board is shown and fetched.
	/// </summary>
	public static bool isShowDeleteBtn = true;

	/// <summary>
	/// Looks up each child widget by path once, adds the slide tween to the grid and wires the
	/// click handlers. The window ID and window data are set before the base initialization runs.
	/// </summary>
	public override void InitWindowOnAwake ()
	{
		windowID = WindowID.WindowID_FriendInfo;
		InitWindowData ();
		
		base.InitWindowOnAwake ();


		
		btnClose = GameUtility.FindDeepChild (gameObject, "btnClose").gameObject;
		btnLeft = GameUtility.FindDeepChild (gameObject, "btnLeft").gameObject;
		btnRight = GameUtility.FindDeepChild (gameObject, "btnRight").gameObject;
		grid = GameUtility.FindDeepChild<UIGrid> (gameObject, "ScrollView/Grid");
		scrollView = GameUtility.FindDeepChild<UIScrollView> (gameObject, "ScrollView");
		// A single tween is reused for every slide; MoveContent gives it new endpoints and replays
		// it.
		twPos = grid.gameObject.AddComponent<TweenPosition> ();
		
		headIcon = GameUtility.FindDeepChild<UISprite> (gameObject, "HeadMsg/HeadIcon");
		expProBar = GameUtility.FindDeepChild<UIProgressBar> (gameObject, "HeadMsg/Msg/ExpBg");
		lblLevelName = GameUtility.FindDeepChild<UILabel> (gameObject, "HeadMsg/Msg/lblLevelName");
		levelIcon = GameUtility.FindDeepChild<UISprite> (gameObject, "HeadMsg/Msg/levelIcon");
		lblPlayerName = GameUtility.FindDeepChild<UILabel> (gameObject, "HeadMsg/Msg/lblPlayerName");
		lblHunli = GameUtility.FindDeepChild<UILabel> (gameObject, "Hunli/valuebg/hunliValue");
		lblTopName = GameUtility.FindDeepChild<UILabel> (gameObject, "topName");
		lblTopCnt = GameUtility.FindDeepChild<UILabel> (gameObject, "topCntSp/cnt");

		btnDelete = GameUtility.FindDeepChild (gameObject, "btnDelete").gameObject;
		lblID = GameUtility.FindDeepChild<UILabel> (gameObject, "HeadMsg/idbg/lblID");
		//胜率界面
		btnTopWinRate = GameUtility.FindDeepChild (gameObject, "btnTopWinRate").gameObject;
		btnPlayerWinRate = GameUtility.FindDeepChild (gameObject, "btnPlayerWinRate").gameObject;
		lblBtnTopWinRate = GameUtility.FindDeepChild<UILabel> (gameObject, "btnTopWinRate/winRate");
		lblBtnPlayerWinRate = GameUtility.FindDeepChild<UILabel> (gameObject, "btnPlayerWinRate/winRate");

		topWinRateView = GameUtility.FindDeepChild (gameObject, "topWinRateView").gameObject;
		playerWinRateView = GameUtility.FindDeepChild (gameObject, "playerWinRateView").gameObject;

		lblTopWinCnt = GameUtility.FindDeepChild<UILabel> (gameObject, "topWinRateView/winCnt");
		lblTopAllCnt = GameUtility.FindDeepChild<UILabel> (gameObject, "topWinRateView/allCnt");
		topWinRateSp = GameUtility.FindDeepChild<UISprite> (gameObject, "topWinRateView/winRateSp");
		lblTopWinRate = GameUtility.FindDeepChild<UILabel> (gameObject, "topWinRateView/winRateSp/winRate");
		topRateMask = GameUtility.FindDeepChild (gameObject, "topWinRateView/mask").gameObject;
		
		lblPlayerWinCnt = GameUtility.FindDeepChild<UILabel> (gameObject, "playerWinRateView/winCnt");
		lblPlayerAllCnt = GameUtility.FindDeepChild<UILabel> (gameObject, "playerWinRateView/allCnt");
		playerWinRateSp = GameUtility.FindDeepChild<UISprite> (gameObject, "playerWinRateView/winRateSp");
		lblPlayerWinRate = GameUtility.FindDeepChild<UILabel> (gameObject, "playerWinRateView/winRateSp/winRate");
		playerRateMask = GameUtility.FindDeepChild (gameObject, "playerWinRateView/mask").gameObject;

		messageBoardObj = GameUtility.FindDeepChild (gameObject, "MessageBoard").gameObject;
		msgShowObj = GameUtility.FindDeepChild (gameObject, "MessageBoard/Show").gameObject;
		noMsgTipsObj = GameUtility.FindDeepChild (gameObject, "MessageBoard/tips").gameObject;
		msgScrollView = GameUtility.FindDeepChild<UIScrollView> (gameObject, "MessageBoard/Show/ScrollView");
		msgGrid = GameUtility.FindDeepChild<UIGrid> (gameObject, "MessageBoard/Show/ScrollView/Grid");
		inputMsg = GameUtility.FindDeepChild<UIInput> (gameObject, "MessageBoard/LeaveMsg/inputbg");
		btnLeaveMsg = GameUtility.FindDeepChild (gameObject, "MessageBoard/LeaveMsg/btnLeaveMsg").gameObject;

		// Re-enables the arrow buttons once a slide has finished.
		twPos.SetOnFinished (delegate {
			isFinishClick = true;
		});


		UIEventListener.Get(btnClose).onClick = OnClickClose;
		UIEventListener.Get(btnLeft).onClick = OnClickLeft;
		UIEventListener.Get(btnRight).onClick = OnClickRight;
		UIEventListener.Get(btnDelete).onClick = OnClickDelete;

		// Each win-rate panel is opened by its button and closed by a click on its mask.
		UIEventListener.Get(btnTopWinRate).onClick = delegate{
			topWinRateView.SetActive(true);
		};
		UIEventListener.Get(topRateMask).onClick = delegate{
			topWinRateView.SetActive(false);
		};

		UIEventListener.Get(btnPlayerWinRate).onClick = delegate{
			playerWinRateView.
				SetActive(true);
		};
		UIEventListener.Get(playerRateMask).onClick = delegate{
			playerWinRateView.SetActive(false);
		};

		UIEventListener.Get (btnLeaveMsg).onClick = OnClickLeaveMsg;
	}
	
	public override void InitWindowData ()
	{
		base.InitWindowData ();
		
		windowData.showMode = UIWindowShowMode.HideOther;
		windowData.windowType = UIWindowType.Normal;
	}
	
	/// <summary>
	/// Resets per-show state, then requests the friend's character info; the tops list and most
	/// labels are filled only when that reply arrives. btnTops is cleared here because _FillTopItem
	/// appends to it.
	/// </summary>
	public override void ShowWindow ()
	{
		base.ShowWindow ();
		
		ModelManager.Instance.SetIsCanRotation (true);
		ModelManager.Instance.SetMainCamera ();

		curShowIndex = 0;

		isFinishClick = false;
		
		btnTops.Clear ();
		
		btnDelete.SetActive (isShowDeleteBtn);
		//默认隐藏留言显示，点账号按钮显示留言信息接口
		noMsgTipsObj.SetActive (false);
		msgShowObj.SetActive (false);

		//获取英雄信息
		SpObject request = new SpObject (SpObject.ArgType.Table, "account", friendAccount);
		Message.Send (MsgType.CG_CHAR_INFO, request, Char_Info_Callback);

		messageBoardObj.SetActive (isShowDeleteBtn);

		if (isShowDeleteBtn) {
			//引导界面不用获取留言板
			inputMsg.value = string.Empty;
			// The board request is sent right after the char info request, and the two replies are
			// handled independently.
			GetMsgBoard ();
		}
	}

	/// <summary>
	/// Requests the message board for friendAccount. It is also called after a message is left, so
	/// the new message appears.
	/// </summary>
	private void GetMsgBoard ()
	{
		SpObject request = new SpObject (SpObject.ArgType.Table, "account", friendAccount);
		Message.Send (MsgType.CG_GET_MESSAGE_BOARD, request, Get_Message_Board_Callback);
	}

	/// <summary>
	/// Stops top rotation, hides the top model and removes the callbacks for the four request types
	/// this window sends.
	/// </summary>
	public override void HideWindowDirectly ()
	{
		base.HideWindowDirectly ();
		
		ModelManager.Instance.SetIsCanRotation (false);
		ModelManager.Instance.HideTopInFriendInfoUI ();

	
		Message.RemoveProtocolCallback (MsgType.CG_CHAR_INFO, Char_Info_Callback);
		Message.RemoveProtocolCallback (MsgType.CG_FRIEND_DELETE, Friend_Delete_Callback);
		Message.RemoveProtocolCallback (MsgType.CG_GET_MESSAGE_BOARD, Get_Message_Board_Callback);
		Message.RemoveProtocolCallback (MsgType.CG_LEAVE_A_MESSAGE_TO_FRIEND, Leave_A_Message_To_Friend_Callback);
	}
	
	/// <summary>
	/// Where the window returns depends on the login mode and on GameData.lastView. Coach logins go
	/// to the coach main window; otherwise Rank or Friend reopens the main window plus that list,
	/// and any other lastView value shows no window.
	/// </summary>
	private void OnClickClose (GameObject go)
	{
		SoundManager.instance.PlayingSound (SoundType.BUTTON_CLICK);

		if(GameData.isCoachLogin)
		{
			UIManager.GetInstance().ShowWindow(WindowID.WindowID_MainCoach);
		}
		else
		{
			if(GameData.lastView == LastView.Rank)
			{
				UIManager.GetInstance().ShowWindow(WindowID.WindowID_Main);
				UIManager.GetInstance().ShowWindow(WindowID.WindowID_Rank);
			}
			else if(GameData.lastView == LastView.Friend)
			{
				UIManager.GetInstance().ShowWindow(WindowID.WindowID_Main);
				UIManager.GetInstance().ShowWindow(WindowID.WindowID_Friend);
			}
		}
	}
	
	/// <summary>
	/// Slides the grid one cell right (offset +1) and steps curIndex back. The click is ignored
	/// while a slide is running.
	/// </summary>
	private void OnClickLeft (GameObject go)
	{
		SoundManager.instance.PlayingSound (SoundType.BUTTON_CLICK);

		if (isFinishClick) 
		{
			isFinishClick = false;
			
			MoveContent (1);
			curIndex--;
			UpdateLeftAndRightBtn ();
		}
	}
	
	/// <summary>
	/// Slides the grid one cell left (offset -1) and steps curIndex forward, mirroring OnClickLeft.
	/// </summary>
	private void OnClickRight (GameObject go)
	{
		SoundManager.instance.PlayingSound (SoundType.BUTTON_CLICK);

		if (isFinishClick) 
		{
			isFinishClick = false;
		
			MoveContent (-1);
			curIndex++;
			UpdateLeftAndRightBtn ();
		}
	}

	/// <summary>
	/// Brings the grid's child count to the tops count, either by destroying extra children from
	/// the end or by adding template copies, then binds each child to its top. Unity defers Destroy
	/// to the end of the frame, so the yield lets the removed children leave childCount before the
	/// loop reads it.
	/// </summary>
	IEnumerator _FillTopItem ()
	{
		int cnt = 0;
		if (tops.GetCount () < grid.transform.childCount) {
			cnt = grid.transform.childCount - 1;
			while (cnt > (tops.GetCount () - 1)) {
				Destroy(grid.transform.GetChild(cnt).gameObject);
				cnt--;
			}
			yield return new WaitForEndOfFrame();
		} else {
			cnt = grid.transform.childCount;
			while (cnt < tops.GetCount ()) {
				NGUITools.AddChild (grid.gameObject, btnTopTemplate);
				cnt++;
			}
		}

		int i = 0;
		// Iterates childCount rather than the top count, so it relies on the trim above having
		// taken effect.
		while(i < grid.transform.childCount)
		{
			GameObject itemObj = grid.transform.GetChild(i).gameObject;
			itemObj.SetActive(true);

			UIEventListener.Get(itemObj).onClick = OnClickTopIcon;

			// The icon sprite is picked by top type; for example, type 2 gives "topicon_2".
			GameUtility.FindDeepChild<UISprite>(itemObj, "icon").spriteName = "topicon_" + tops[i]["type"].AsInt().ToString();
			
			// btnTops keeps the same order as the grid children, which OnClickTopIcon relies on to
			// index tops.
			btnTops.Add(itemObj);
			
			i++;
		}
		grid.Reposition();
		
		// With more than five tops, the grid is shifted by half the width of the extra cells. For
		// example, 7 tops with cellWidth 100 give x = 100 * 2 * 0.5 = 100.
		if (tops.GetCount () > 5) {
			grid.transform.localPosition = new Vector3(grid.cellWidth * (tops.GetCount () - 5) * 0.5f , 0f, 0f);
			twPos.from = grid.transform.localPosition;
			twPos.to = grid.transform.localPosition;
			
			btnLeft.SetActive(false);
			btnRight.SetActive(true);
			// Only the right button is on at the start. For 7 tops, two right clicks bring
			// curIndex to 5, where the count-minus-2 test hides the right button, matching the two
			// extra cells.
			curIndex = 3;
			
		} else {
			grid.transform.localPosition = Vector3.zero;
			btnLeft.SetActive(false);
			btnRight.SetActive(false);
		}
		
		// Selects the top at curShowIndex, which ShowWindow resets to 0, so the first top is shown
		// by default.
		if (btnTops.Count > 0)
			OnClickTopIcon (btnTops[curShowIndex]);

		// Arrow clicks are enabled only after the list and the first selection are in place.
		isFinishClick = true;
	}
	
	/// <summary>
	/// Tweens the grid from its current position by moveOffset cells along its arrangement axis, at
	/// 0.3 s per cell; an offset of 0 does nothing. For a horizontal grid, offset -1 with cellWidth
	/// 100 moves x from 100 to 0 over 0.3 s. Any other arrangement keeps the previous target.
	/// </summary>
	private void MoveContent (int moveOffset)
	{
		if (moveOffset == 0) {
			return;
		}
		
		float interval = 0.3f;
		
		twPos.from = grid.transform.localPosition;
		
		if (grid.arrangement == UIGrid.Arrangement.Horizontal) {
			twPos.to = grid.transform.localPosition + new Vector3(grid.cellWidth * moveOffset, 0f, 0f);
		} else if (grid.arrangement == UIGrid.Arrangement.Vertical) {
			twPos.to = grid.transform.localPosition + new Vector3(0f, grid.cellHeight * moveOffset, 0f);
		}
		twPos.duration = interval * Mathf.Abs (moveOffset);
		
		// ResetToBeginning comes before PlayForward, so the already finished tween plays again
		// from the new start.
		twPos.ResetToBeginning ();
		twPos.PlayForward ();
	}
	//点击陀螺图标
	private void OnClickTopIcon (GameObject go)
	{
		// Finds the clicked object in btnTops by reference. The match is drawn at full scale with
		// its second child shown; every other button is drawn at 0.9 with that child hidden. An
		// object that is not in btnTops leaves every button shrunk and shows no top.
		SoundManager.instance.PlayingSound (SoundType.BUTTON_CLICK);

		for (int i = 0; i < btnTops.Count; i++) {
			if (go == btnTops[i]) {
				curShowIndex = i;
				btnTops [i].transform.localScale = new Vector3 (1f, 1f, 1f);
				btnTops [i].transform.GetChild (1).gameObject.SetActive (true);
				
				// Copies the selected top's type, hunli, name and accessory list into a TopData
				// for ModelManager. Missing accessory fields default to 0 or false through
				// SOReader.
				TopData topData = new TopData();
				topData.type = tops[i]["type"].AsInt();
				topData.hunli = tops[i]["hunli"].AsInt();
				topData.topName = tops[i]["name"].AsString();
				for(int j = 0; j < tops[i]["accessory_datas"].GetCount(); j++)
				{
					AccessoryData accessoryData = new AccessoryData();
					accessoryData.type = SOReader.ReadInt(tops[i]["accessory_datas"][j], "type", 0);
					accessoryData.left_time = SOReader.ReadInt(tops[i]["accessory_datas"][j], "left_time", 0);//时间
					accessoryData.left_cnt = SOReader.ReadInt(tops[i]["accessory_datas"][j], "left_cnt", 0);
					accessoryData.is_use = SOReader.ReadBool(tops[i]["accessory_datas"][j], "is_use", false);
					
					topData.accessories.Add(accessoryData);
				}
				ModelManager.Instance.ShowTopInFriendInfoUI(topData);
				
				lblHunli.text = OTManager.Get("top_hunli_value") + topData.hunli.ToString();
				lblTopName.text = topData.topName;

				// The rate is computed only when win_cnt > 0, so zero wins show 0.0%. For example,
				// 3 wins out of 4 games give 0.75, which shows as "75.0%" and a three-quarter
				// fill.
				float winRate = 0f;
				if(tops[i]["win_cnt"].AsInt() > 0)
				{
					winRate = (float)tops[i]["win_cnt"].AsInt() / (float)tops[i]["all_cnt"].AsInt();
				}
				lblBtnTopWinRate.text = OTManager.Get("text_win_cnt") + tops[i]["win_cnt"].AsInt().ToString();
				lblTopWinRate.text = (winRate * 100f).ToString("0.0") + "%";
				topWinRateSp.fillAmount = winRate;
				lblTopWinCnt.text = tops[i]["win_cnt"].AsInt().ToString();
				lblTopAllCnt.text = tops[i]["all_cnt"].AsInt().ToString();
			} else {
				btnTops [i].transform.localScale = new Vector3 (0.9f, 0.9f, 0.9f);
				btnTops [i].transform.GetChild (1).gameObject.SetActive (false);
			}
		}
	}
	//左右调节换陀螺按钮更新
	private void UpdateLeftAndRightBtn ()
	{
		// Left shows once curIndex has moved past its start value of 3. Right shows while curIndex
		// is below the top count minus 2.
		if (curIndex > 3) {
			btnLeft.SetActive(true);
		} else {
			btnLeft.SetActive(false);
		}
		if (curIndex < (tops.GetCount () - 2)) {
			btnRight.SetActive(true);
		} else {
			btnRight.SetActive(false);
		}
	}

	/// <summary>
	/// Handles the char info reply. OK fills the profile and starts building the top list;
	/// TimeDelay shows the network delay indicator; TimeOut hides it and shows a tip; any other
	/// code is ignored.
	/// </summary>
	public void Char_Info_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
	{
		if (timeCode == TimeCode.OK) {
			UIManager.GetInstance().HideNetDelay();

			headIcon.spriteName = "touxiang" + response["icon"].AsInt ().ToString ();

			// The bar progress, level name and level icon are all derived from the one exp value
			// through gradeConfig.
			expProBar.value = ConfigData.instance.gradeConfig.GetValueToNextLevelName(response["exp"].AsInt());
			//玩家名字
			lblPlayerName.text = response["name"].AsString();
			lblLevelName.text = ConfigData.instance.gradeConfig.GetGradeNameByExp(response["exp"].AsInt());
			levelIcon.spriteName = "huizhang_" + ConfigData.instance.gradeConfig.GetGradeLevelByExp(response["exp"].AsInt());

			// Stored for OnClickTopIcon and the arrow logic, which read it after this reply.
			tops = response["tops"];
			lblTopCnt.text = OTManager.Get("text_top_cnt") + " " + tops.GetCount ().ToString ();
			
			float winRate = 0f;
			if(response["win_cnt"].AsInt() > 0)
			{
				// The same zero-win rule as the per-top rate applies to the player's overall rate.
				winRate = (float)response["win_cnt"].AsInt() / (float)response["all_cnt"].AsInt();
			}
			lblBtnPlayerWinRate.text = OTManager.Get("text_win_cnt") + response["win_cnt"].AsInt().ToString();
			lblPlayerWinRate.text = (winRate * 100f).ToString("0.0") + "%";
			playerWinRateSp.fillAmount = winRate;
			lblPlayerWinCnt.text = response["win_cnt"].AsInt().ToString();
			lblPlayerAllCnt.text = response["all_cnt"].AsInt().ToString();
			lblID.text = "ID:" + SOReader.ReadInt(response, "userid", 0).ToString();
			// Started after tops is assigned, because the coroutine reads it.
			StartCoroutine("_FillTopItem");
		} else if (timeCode == TimeCode.TimeDelay) {
			UIManager.GetInstance().ShowNetDelay();
		} else if (timeCode == TimeCode.TimeOut) {
			UIManager.GetInstance().HideNetDelay();		
			UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_network_not_good"));
		}
	}

	/// <summary>
	/// Asks for confirmation first. Only the confirm delegate sends the delete request, and both
	/// buttons close the message box.
	/// </summary>
	private void OnClickDelete(GameObject go)
	{
		SoundManager.instance.PlayingSound (SoundType.BUTTON_CLICK);
		UIManager.GetInstance().ShowMessageBox(OTManager.Get("tips_if_delete_the_friend_or_not"), delegate{
			SoundManager.instance.PlayingSound (SoundType.BUTTON_CLICK);
			//发送删除请求
			SpObject request = new SpObject (SpObject.ArgType.Table, "account", GameData.playerData.account, "friend_account", friendAccount);
			Message.Send (MsgType.CG_FRIEND_DELETE, request, Friend_Delete_Callback);
			
			UIManager.GetInstance ().CloseMessageBox ();
		}, delegate {
			SoundManager.instance.PlayingSound (SoundType.BUTTON_CLICK);
			UIManager.GetInstance ().CloseMessageBox ();
		});
	}

	/// <summary>
	/// After a successful delete, the char info callback is dropped, this window is returned from,
	/// the friend list window is shown and a command carrying friendAccount is sent. A reply with
	/// ok false only shows a failure tip.
	/// </summary>
	public void Friend_Delete_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
	{
		if (timeCode == TimeCode.OK) {
			bool ok = response["ok"].AsBoolean();
			if(ok)
			{
				Message.RemoveProtocolCallback (MsgType.CG_CHAR_INFO, Char_Info_Callback);

				UIManager.GetInstance ().ReturnWindow ();
				UIManager.GetInstance ().ShowWindow (WindowID.WindowID_Friend);

				//从好友列表删除
				Facade.Instance.SendMessageCommand("delete_friend_update_friend_view", friendAccount);
			}
			else
			{
				UIManager.GetInstance().ShowTipsView(OTManager.Get("friend_delete_fail"));
			}
		} else if (timeCode == TimeCode.TimeDelay) {
			UIManager.GetInstance().ShowNetDelay();
		} else if (timeCode == TimeCode.TimeOut) {
			UIManager.GetInstance().HideNetDelay();
			UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_network_not_good"));
		}
	}

	/// <summary>
	/// Any non-OK code, or a missing or empty list, shows the no-message tip. Only a non-empty list
	/// is stored and built into items.
	/// </summary>
	public void Get_Message_Board_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
	{
		if (timeCode == TimeCode.OK) {
			if(response != null && response["leave_msg_datas"] != null && response["leave_msg_datas"].GetCount() > 0)
			{
				leave_msg_datas = response["leave_msg_datas"];

				msgShowObj.SetActive(true);
				noMsgTipsObj.SetActive(false);
				StartCoroutine(_FillMessageItem(leave_msg_datas));
			}
			else 
			{
				msgShowObj.SetActive(false);
				noMsgTipsObj.SetActive(true);
			}
		} else{
			msgShowObj.SetActive(false);
			noMsgTipsObj.SetActive(true);
		}
	}
	
	/// <summary>
	/// Uses the same resize pattern as _FillTopItem, but the binding loop runs to the message
	/// count. After binding, the grid is repositioned and the scroll view is reset.
	/// </summary>
	IEnumerator _FillMessageItem (SpObject leaveMsgDatas)
	{
		int cnt = 0;
		int membsCnt = leaveMsgDatas.GetCount();
		
		if (membsCnt < msgGrid.transform.childCount) {
			cnt = msgGrid.transform.childCount - 1;
			while (cnt > membsCnt - 1) {
				Destroy(msgGrid.transform.GetChild(cnt).gameObject);
				cnt--;
			}
			yield return new WaitForEndOfFrame();
		} else {
			cnt = msgGrid.transform.childCount;
			while (cnt < membsCnt) {
				NGUITools.AddChild (msgGrid.gameObject, leaveMsgItemTemplate);
				cnt++;
			}
		}
		
		int i = 0;
		while(i < membsCnt)
		{
			GameObject itemObj = msgGrid.transform.GetChild(i).gameObject;
			itemObj.SetActive(true);
			
			LeaveMsgItem itemScript = itemObj.GetComponent<LeaveMsgItem>();
			// Each item's LeaveMsgItem component renders one entry of the list.
			itemScript.InitItem(leaveMsgDatas[i]);
		
			i++;
		}
		msgGrid.Reposition();
		msgScrollView.ResetPosition();
	}
	
	/// <summary>
	/// Sends the typed text with both accounts. Only an exactly empty string is refused; any other
	/// text, spaces included, is sent as it is.
	/// </summary>
	private void OnClickLeaveMsg(GameObject go)
	{
		SoundManager.instance.PlayingSound (SoundType.BUTTON_CLICK);

		string str = inputMsg.value;
		if (str != string.Empty) { //不能发送空留言
			SpObject request = new SpObject (SpObject.ArgType.Table, "account", GameData.playerData.account, "friend_account", friendAccount, "msg", str);
			Message.Send (MsgType.CG_LEAVE_A_MESSAGE_TO_FRIEND, request, Leave_A_Message_To_Friend_Callback);
		} else {
			UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_leave_msg_can_not_null"));				
		}
	}

	/// <summary>
	/// 是否已经留过言 如只能留一条
	/// </summary>
	/// <returns>The has message before.</returns>
	private bool IsHasMsgBefore()
	{
		if (leave_msg_datas != null) {
			for(int i = 0 ; i < leave_msg_datas.GetCount() ; i ++)
			{
				if(GameData.playerData.account == SOReader.ReadString(leave_msg_datas[i],"f_account",string.Empty))
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Only an OK reply with ok true reloads the board and clears the input; any other outcome
	/// leaves the typed text in place.
	/// </summary>
	public void Leave_A_Message_To_Friend_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
	{
		if (timeCode == TimeCode.OK) {
			bool ok = SOReader.ReadBool(response, "ok", false);
			if(ok)
			{
				GetMsgBoard ();
				inputMsg.value = string.Empty;
			}
		}
	}
}
