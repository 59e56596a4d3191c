/*
 * Runs a five-tab competition window. Each tab button selects a panel in UpdateView, and some tabs
 * ask the server for data whose callbacks fill child list views. ShowWindow registers the message
 * names and opens tab 0. HideWindow unregisters them and detaches the three response handlers.
 * OnMessage handles requests coming from child views, such as opening a detail view or submitting
 * an application. It routes detail requests by viewIndex, the current tab that UpdateView also
 * uses to skip repeat clicks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UINationalCompetition : UIBaseWindow
{
	private GameObject btnClose;

	/// <summary>
	/// Holds the first five children of BtnList in child order; a button's list index is the tab
	/// index passed to UpdateView.
	/// </summary>
	private List<GameObject> btnList = new List<GameObject>();

	private GameObject matchReportObj;
	private UIScrollView reportScorll;

	private GameObject cityMatchObj;
	private MatchOrActList cityMatchScript;

	private GameObject matchInfoObj;
	private MatchOrActInfo matchInfoScript;

	private GameObject listContentObj;
	private PlayerListOfMacth listScript;

	private GameObject actInfoListObj;
	private MatchOrActList actInfoListScript;

	private GameObject actInfoObj;
	private MatchOrActInfo actInfoScript;

	private GameObject applyContent;
	private GameObject applyInfoObj;
	private CyccApply applyInfoScript;
	private GameObject btnApply;
	private GameObject btnApplied;
	private GameObject btnToRank;

	/// <summary>
	/// -1 means no tab is shown yet.
	/// </summary>
	private int viewIndex = -1;

	/// <summary>
	/// Names registered on show and removed on hide; each one needs a matching case in OnMessage.
	/// </summary>
	private List<string> MessageList = new List<string>{ 
		"open_cycc_match_or_act_info",
		"apply_for_cycc",
		"binding_player_info_success"
	};

	public UINationalCompetition()
	{
	}
		
	public override void InitWindowOnAwake()
	{
		// The window id and window data are set before the base initialisation runs.
		this.windowID = WindowID.WindowID_NatitionalCompetition;
		this.InitWindowData();
		base.InitWindowOnAwake();

		this.btnClose = GameUtility.FindDeepChild(this.gameObject, "BG/topright/btnClose").gameObject;
		Transform btns = GameUtility.FindDeepChild(this.gameObject, "BtnList");
		// BtnList must have at least five children, or GetChild throws.
		for (int i = 0; i < 5; i++) {
			this.btnList.Add(btns.GetChild(i).gameObject);
		}

		this.matchReportObj = GameUtility.FindDeepChild(this.gameObject, "MatchReport").gameObject;
		this.reportScorll = GameUtility.FindDeepChild<UIScrollView>(this.gameObject, "MatchReport/ScrollView");
		this.cityMatchObj = GameUtility.FindDeepChild(this.gameObject, "CityMatch").gameObject;
		this.cityMatchScript = GameUtility.FindDeepChild<MatchOrActList>(this.gameObject, "CityMatch");
		this.matchInfoObj = GameUtility.FindDeepChild(this.gameObject, "MatchInfo").gameObject;
		this.matchInfoScript = GameUtility.FindDeepChild<MatchOrActInfo>(this.gameObject, "MatchInfo");
		this.listContentObj = GameUtility.FindDeepChild(this.gameObject, "ListContent").gameObject;
		this.listScript = GameUtility.FindDeepChild<PlayerListOfMacth>(this.gameObject, "ListContent");
		this.actInfoListObj = GameUtility.FindDeepChild(this.gameObject, "ActInfoList").gameObject;
		this.actInfoListScript = GameUtility.FindDeepChild<MatchOrActList>(this.gameObject, "ActInfoList");
		this.actInfoObj = GameUtility.FindDeepChild(this.gameObject, "ActInfo").gameObject;
		this.actInfoScript = GameUtility.FindDeepChild<MatchOrActInfo>(this.gameObject, "ActInfo");
		this.applyContent = GameUtility.FindDeepChild(this.gameObject, "ApplyContent").gameObject;
		this.applyInfoObj = GameUtility.FindDeepChild(this.gameObject, "ApplyInfo").gameObject;
		this.applyInfoScript = GameUtility.FindDeepChild<CyccApply>(this.gameObject, "ApplyInfo");
		this.btnApply = GameUtility.FindDeepChild(this.gameObject, "ApplyContent/btnApply").gameObject;
		this.btnApplied = GameUtility.FindDeepChild(this.gameObject, "ApplyContent/btnApplied").gameObject;
		this.btnToRank = GameUtility.FindDeepChild(this.gameObject, "ApplyContent/btnToRank").gameObject;

		UIEventListener.Get(this.btnClose).onClick = this.OnClickClose;
		for (int i = 0; i < this.btnList.Count; i++) {
			UIEventListener.Get(this.btnList[i]).onClick = this.OnClickBtn;
		}
		UIEventListener.Get(this.btnApply).onClick = this.OnClickApply;
		UIEventListener.Get(this.btnToRank).onClick = this.OnClickToRank;
	}

	public override void InitWindowData()
	{
		base.InitWindowData();
		this.windowData.showMode = UIWindowShowMode.HideOther;
		this.windowData.windowType = UIWindowType.Normal;
	}

	public override void ShowWindow()
	{
		base.ShowWindow();

		this.RegisterMessage(this, this.MessageList);

		UIManager.GetInstance().ShowBackgroundByType(BackgroundImgType.Shop_Act_Cycc_BG);

		// Resetting viewIndex makes UpdateView rebuild tab 0 each time the window opens, even if
		// tab 0 was the last tab shown.
		this.viewIndex = -1;
		this.UpdateBtnList(this.btnList[0]);
	}

	public override void HideWindow(Action action = null)
	{
		base.HideWindow(action);
		
		this.RemoveMessage(this, this.MessageList);

		UIManager.GetInstance().ShowBackgroundByType(BackgroundImgType.Main_BG);

		// These are the handlers passed to Message.Send in UpdateView and OnMessage.
		Message.RemoveProtocolCallback(MsgType.CG_GET_CYCC_CITY_OR_ACT_LIST, this.Get_Cycc_City_Or_Act_Callback);
		Message.RemoveProtocolCallback(MsgType.CG_APPLY_FOR_NATIONAL_COMPETITION, this.Apply_For_National_Competition);
		Message.RemoveProtocolCallback(MsgType.CG_GET_CONTESTANTS, this.Get_Contestants_Callback);
    }

	private void OnClickClose(GameObject go)
	{
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
		UIManager.GetInstance().ReturnWindow();
	}
		
	private void OnClickBtn(GameObject go)
	{
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
		this.UpdateBtnList(go);
	}

	private void OnClickApply(GameObject go)
	{
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);

		// An empty real name leads to a confirm box: confirm opens the binding window, and cancel
		// just closes the box. A non-empty name opens the application form directly.
		if (GameData.playerData.real_name == string.Empty) {
			UIManager.GetInstance().ShowMessageBox(OTManager.Get("tips_if_bind_info_or_not"), delegate (GameObject obj) 
				{
					UIManager.GetInstance().CloseMessageBox();
					UIManager.GetInstance().ShowWindow(WindowID.WindowID_BindingInfo);
				}, delegate (GameObject obj)
				{
					UIManager.GetInstance().CloseMessageBox();
				});
		} else {
			this.applyInfoScript.OpenView();
		}
	}

	private void OnClickToRank(GameObject go)
	{
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
		// An empty account shows a login tip; otherwise the flag is set before the rank window is
		// shown.
		if (GameData.playerData.account != string.Empty) {
			GameData.isCyccToRank = true;
			UIManager.GetInstance().ShowWindow(WindowID.WindowID_Rank);
		} else {
			UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_please_login"));
		}
	}
		
	private void UpdateBtnList(GameObject go)
	{
		// Child 0 is the unselected look and child 1 the selected look. If go is not in the list,
		// every button is reset and the view does not change.
		for (int i = 0; i < this.btnList.Count; i++) {
			if (this.btnList[i] == go) {
				this.btnList[i].transform.GetChild(0).gameObject.SetActive(false);
				this.btnList[i].transform.GetChild(1).gameObject.SetActive(true);
				this.UpdateView(i);
			} else {
				this.btnList[i].transform.GetChild(0).gameObject.SetActive(true);
				this.btnList[i].transform.GetChild(1).gameObject.SetActive(false);
			}
		}
	}

	private void UpdateView(int index)
	{
		// Clicking the tab that is already active does nothing, so requests are not sent again.
		if (this.viewIndex != index) {
			this.viewIndex = index;

			// All eight panels are hidden first, including the detail and application panels, so
			// switching tabs closes any detail that is open.
			this.matchReportObj.SetActive(false);
			this.cityMatchObj.SetActive(false);
			this.matchInfoObj.SetActive(false);
			this.listContentObj.SetActive(false);
			this.actInfoListObj.SetActive(false);
			this.actInfoObj.SetActive(false);
			this.applyContent.SetActive(false);
			this.applyInfoObj.SetActive(false);

			if (this.viewIndex == 0) {
				this.matchReportObj.SetActive(true);
				// Tab 0 shows the report and scrolls it back to the top.
				this.reportScorll.ResetPosition();
			} else if (this.viewIndex == 1) {
				this.cityMatchObj.SetActive(true);
				SpObject so = new SpObject(SpObject.ArgType.Table, 
					"account", GameData.playerData.account,
					"get_type", (int)CYCCGetCityOrActsType.CGET_CITY);
				Message.Send(MsgType.CG_GET_CYCC_CITY_OR_ACT_LIST, so, this.Get_Cycc_City_Or_Act_Callback);
			} else if (this.viewIndex == 2) {
				this.listContentObj.SetActive(true);
				// Clearing the lists first runs the layout with empty text, so old names are not
				// shown while the reply is pending.
				this.listScript.UpdateContent(string.Empty, string.Empty, string.Empty);

				SpObject so = new SpObject(SpObject.ArgType.Table, 
					"account", GameData.playerData.account);
				Message.Send(MsgType.CG_GET_CONTESTANTS, so, this.Get_Contestants_Callback);
			} else if (this.viewIndex == 3) {
				this.actInfoListObj.SetActive(true);
				SpObject so = new SpObject(SpObject.ArgType.Table, 
					"account", GameData.playerData.account,
					"get_type", (int)CYCCGetCityOrActsType.CGET_ACT);
				// Tabs 1 and 3 share one message and differ only in get_type, which the callback
				// uses to pick the target list.
				Message.Send(MsgType.CG_GET_CYCC_CITY_OR_ACT_LIST, so, this.Get_Cycc_City_Or_Act_Callback);
			} else if (this.viewIndex == 4) {
				this.applyContent.SetActive(true);
				// Tab 4 shows either the apply button or the applied marker, chosen by the stored
				// flag.
				this.btnApply.SetActive(!GameData.playerData.is_apply_cycc);
				this.btnApplied.SetActive(GameData.playerData.is_apply_cycc);
			}
		}
	}

	/// <summary>
	/// get_type is read from the request, because the same handler serves both tabs. A reply with
	/// no data field or a non-zero err_code is dropped; a missing err_code reads as 0. Example: a
	/// request sent with CGET_ACT fills actInfoListScript.
	/// </summary>
	public void Get_Cycc_City_Or_Act_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
	{
		if (timeCode == TimeCode.OK && response != null) {
			if (response["cycc_city_or_act_datas"] != null) {
				int ret = SOReader.ReadInt(response, "err_code", 0);
				if (ret == 0) {
					int type = SOReader.ReadInt(request, "get_type", 0);
					if (type == (int)CYCCGetCityOrActsType.CGET_CITY) {
						this.cityMatchScript.InitView(response["cycc_city_or_act_datas"], type);
					} else if (type == (int)CYCCGetCityOrActsType.CGET_ACT) {
						this.actInfoListScript.InitView(response["cycc_city_or_act_datas"], type);
					}
				}
			}
		}
	}

	/// <summary>
	/// err_code 0 marks the player as applied, swaps the buttons and closes the form. 1 offers the
	/// binding window, and 2 shows an already-applied tip. Any other code shows nothing.
	/// </summary>
	public void Apply_For_National_Competition(TimeCode timeCode, SpObject response = null, SpObject request = null)
	{
		if (timeCode == TimeCode.OK && response != null) {
			int ret = SOReader.ReadInt(response, "err_code", 0);
			if (ret == 0) {
				UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_apply_success"));
				GameData.playerData.is_apply_cycc = true;
				this.btnApply.SetActive(!GameData.playerData.is_apply_cycc);
				this.btnApplied.SetActive(GameData.playerData.is_apply_cycc);
				this.applyInfoObj.SetActive(false);
			} else if (ret == 1) {
				UIManager.GetInstance().ShowMessageBox(OTManager.Get("tips_if_bind_info_or_not"), delegate (GameObject obj) 
					{
						UIManager.GetInstance().CloseMessageBox();
						UIManager.GetInstance().ShowWindow(WindowID.WindowID_BindingInfo);
					}, delegate (GameObject obj)
					{
						UIManager.GetInstance().CloseMessageBox();
					});
			} else if (ret == 2) {
				UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_has_applied"));
			}
		}
	}

	public void Get_Contestants_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
	{
		if (timeCode == TimeCode.OK && response != null) {
			int ret = SOReader.ReadInt(response, "err_code", 0);
			if (ret == 0) {
				// A missing list field is read as an empty string, so that block collapses to
				// padding only.
				this.listScript.UpdateContent(SOReader.ReadString(response, "list1", string.Empty), SOReader.ReadString(response, "list2", string.Empty), SOReader.ReadString(response, "list3", string.Empty));
			}
		}
	}

	public override void OnMessage(IMessage message)
	{
		string name = message.Name;
		switch (name) {
		case "open_cycc_match_or_act_info":
			// A detail request is opened only while tab 1 or tab 3 is active; otherwise it is
			// ignored.
			if (this.viewIndex == 1) {
				this.matchInfoScript.OpenView((SpObject)message.Body);
			} else if (this.viewIndex == 3) {
				this.actInfoScript.OpenView((SpObject)message.Body);
			}
			break;
		case "apply_for_cycc":
			SpObject so = (SpObject)message.Body;
			// The message body is sent unchanged as the request.
			Message.Send(MsgType.CG_APPLY_FOR_NATIONAL_COMPETITION, so, this.Apply_For_National_Competition);
			break;
		case "binding_player_info_success":
			// The form is refreshed only if it is open.
			if (this.applyInfoObj.activeSelf) {
				this.applyInfoScript.UpdatePlayerInfo();
			}
			break;
		}
	}
}
