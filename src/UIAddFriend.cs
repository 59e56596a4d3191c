/*
 * Runs a popup window where the player looks up other players and sends them friend requests. On
 * show, the window sends either a general search or a same-city search, chosen by the static
 * openType. Its buttons look players up by name, by numeric ID or by city. Callbacks store a list
 * result in seach_datas (showType 1) or a single-player result in find_data (showType 2), and
 * UpdateAddFriendView fills four fixed item slots from whichever is current. An Add click records
 * its slot in addIndex so Friend_Add_Callback can name the player and mark that slot, and
 * HideWindow unregisters all five callbacks.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIAddFriend : UIBaseWindow
{
	private GameObject btnClose;
	private GameObject btnSearch;
	private GameObject btnSearchID;
	private GameObject btnSameCity;
	private UIInput input;
	/// <summary>
	/// These three lists are parallel and indexed by slot 0 to 3. They are filled in the same order
	/// in InitWindowOnAwake, so index i in each refers to the same item row.
	/// </summary>
	private List<GameObject> itemObjs = new List<GameObject>();
	private List<GameObject> btnAddList = new List<GameObject>();
	private List<GameObject> btnAddedList = new List<GameObject>();
	private UILabel lblTips;
	/// <summary>
	/// seach_datas holds the list from a search or same-city response. find_data holds the whole
	/// response of a name or ID lookup.
	/// </summary>
	private SpObject seach_datas;
	private SpObject find_data;
	/// <summary>
	/// A value of 1 means seach_datas is displayed and 2 means find_data is displayed. It stays 0
	/// until a successful response, and at 0 neither UpdateAddFriendView nor OnClickAdd does
	/// anything.
	/// </summary>
	private int showType;
	/// <summary>
	/// Read on every ShowWindow: 1 selects CG_FRIEND_SEARCH, and any other value selects
	/// CG_FRIEND_SEARCH_SAME_CITY.
	/// </summary>
	public static int openType = 1;

	/// <summary>
	/// Slot of the most recent Add click. Friend_Add_Callback reads it to pick the name for the tip
	/// and the buttons to swap.
	/// </summary>
	private int addIndex;

	public override void InitWindowOnAwake ()
	{
		windowID = WindowID.WindowID_AddFriend;
		// Called before the base initialisation so windowID and windowData are already set when
		// base.InitWindowOnAwake runs.
		InitWindowData ();
		base.InitWindowOnAwake ();
		
		btnClose = GameUtility.FindDeepChild(gameObject, "BG/btnClose").gameObject;
		btnSearch = GameUtility.FindDeepChild(gameObject, "BG/btnSearch").gameObject;
		btnSearchID = GameUtility.FindDeepChild(gameObject, "BG/btnSearchID").gameObject;
		btnSameCity = GameUtility.FindDeepChild(gameObject, "BG/btnSameCity").gameObject;
		input = GameUtility.FindDeepChild<UIInput>(gameObject, "BG/input");

		// Hierarchy items AddFriendItem1 to AddFriendItem4 are stored at indices 0 to 3. Every add
		// button shares OnClickAdd, which tells them apart by reference.
		for (int i = 1; i <= 4; i++) {
			GameObject itemObj = GameUtility.FindDeepChild(gameObject, "BG/Grid/AddFriendItem"+i).gameObject;
			GameObject btnAdd = GameUtility.FindDeepChild(gameObject, "BG/Grid/AddFriendItem"+i+"/btnAdd").gameObject;
			GameObject btnAdded = GameUtility.FindDeepChild(gameObject, "BG/Grid/AddFriendItem"+i+"/btnAdded").gameObject;
			itemObjs.Add(itemObj);
			UIEventListener.Get(btnAdd).onClick = OnClickAdd;
			btnAddList.Add(btnAdd);
			btnAddedList.Add(btnAdded);
		}

		lblTips = GameUtility.FindDeepChild<UILabel>(gameObject, "BG/Grid/Tips");

		UIEventListener.Get(btnClose).onClick = OnClickClose;
		UIEventListener.Get(btnSearch).onClick = OnClickSearch;
		UIEventListener.Get(btnSearchID).onClick = OnClickSearchID;
		UIEventListener.Get(btnSameCity).onClick = OnClickSameCity;
	}
	
	public override void InitWindowData ()
	{
		base.InitWindowData ();
		windowData.showMode = UIWindowShowMode.NeedBack;
		windowData.windowType = UIWindowType.PopUp;
	}
	
	public override void ShowWindow ()
	{
		base.ShowWindow ();

		input.defaultText = OTManager.Get ("friend_find_tips");
		
		// Slots and the tip label stay hidden until a response arrives, so rows from an earlier
		// opening are not shown.
		for (int i = 0; i < itemObjs.Count; i++) {
			itemObjs[i].SetActive(false);
		}
		lblTips.gameObject.SetActive(false);

		// An empty account is treated as not logged in, and no request is sent.
		if (GameData.playerData.account == string.Empty) {
			UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_please_login"));
		} else {
			if(openType == 1) {
				SpObject requestData = new SpObject(SpObject.ArgType.Table, new object[] {
					"account", GameData.playerData.account
				});
				Message.Send(MsgType.CG_FRIEND_SEARCH, requestData, Friend_Search_Callback);
			} else {
				SpObject requestData = new SpObject(SpObject.ArgType.Table, new object[] {
					"account", GameData.playerData.account
				});
				Message.Send(MsgType.CG_FRIEND_SEARCH_SAME_CITY, requestData, Friend_Search_Callback);
			}
		}
	}
	
	/// <summary>
	/// The find-by-ID and same-city requests report to Friend_Find_By_ID_Callback and
	/// Friend_Search_Callback, removed here too.
	/// </summary>
	public override void HideWindow (System.Action action = null)
	{
		base.HideWindow (action);
		Message.RemoveProtocolCallback(MsgType.CG_FRIEND_SEARCH, Friend_Search_Callback);
		Message.RemoveProtocolCallback(MsgType.CG_FRIEND_SEARCH_SAME_CITY, Friend_Search_Callback);
		Message.RemoveProtocolCallback(MsgType.CG_FRIEND_FIND_BY_ID, Friend_Find_By_ID_Callback);
		Message.RemoveProtocolCallback(MsgType.CG_FRIEND_ADD, Friend_Add_Callback);
		Message.RemoveProtocolCallback(MsgType.CG_FRIEND_FIND, Friend_Find_Callback);
	}
	
	void OnClickClose (GameObject go)
	{
		SoundManager.instance.PlayingSound();
		UIManager.GetInstance().ReturnWindow();
	}
	
	/// <summary>
	/// Serves both the general and the same-city search. TimeDelay shows the network-delay
	/// indicator, and Response or TimeOut hides it. If search_datas is null, showType and the slots
	/// are left as they were.
	/// </summary>
	public void Friend_Search_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null) {
		if (timeCode == TimeCode.Response) {
			UIManager.GetInstance().HideNetDelay();
			seach_datas = response["search_datas"];
			if(seach_datas != null) {
				showType = 1;
				lblTips.gameObject.SetActive(false);
				UpdateAddFriendView();
			}
		} else if (timeCode == TimeCode.TimeDelay) {
			UIManager.GetInstance().ShowNetDelay();
		} else if (timeCode == TimeCode.TimeOut) {
			UIManager.GetInstance().HideNetDelay();
			UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_network_not_good"));
		}
	}
	
	public void Friend_Find_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null) {
		if (timeCode == TimeCode.Response) {
			UIManager.GetInstance().HideNetDelay();
			// err_code 0 means a player was found and 1 means none was found; any other code
			// changes nothing.
			int errCode = response["err_code"].AsInt();
			if(errCode == 0) {
				// The whole response is kept, because name, exp, hunli and account are read from
				// its top level.
				find_data = response;
				showType = 2;
				lblTips.gameObject.SetActive(false);
				UpdateAddFriendView();
			} else if(errCode == 1) {
				for (int i = 0; i < itemObjs.Count; i++) {
					itemObjs[i].SetActive(false);
				}
				lblTips.gameObject.SetActive(true);
				lblTips.text = OTManager.Get("tips_not_find_friend");
			}
		} else if (timeCode == TimeCode.TimeDelay) {
			UIManager.GetInstance().ShowNetDelay();
		} else if (timeCode == TimeCode.TimeOut) {
			UIManager.GetInstance().HideNetDelay();
			UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_network_not_good"));
		}
	}
	
	public void Friend_Add_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null) {
		if (timeCode == TimeCode.Response) {
			UIManager.GetInstance().HideNetDelay();
			int errCode = response["err_code"].AsInt();
			if(errCode == 0) {
				// In list mode addIndex indexes seach_datas. In single mode only slot 0 is shown,
				// so the name comes from find_data.
				if(showType == 1) {
					UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_send_add_friend_success", seach_datas[addIndex]["name"].AsString()));
				} else if(showType == 2) {
					UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_send_add_friend_success", find_data["name"].AsString()));
				}
				// Swapping to the added marker stops a second request from that row. The next
				// UpdateAddFriendView resets both buttons.
				btnAddList[addIndex].SetActive(false);
				btnAddedList[addIndex].SetActive(true);
			} else if(errCode == 1) {
				UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_your_friend_full"));
			} else if(errCode == 2) {
				UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_his_friend_full"));
			} else if(errCode == 3) {
				UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_is_your_friend"));
			}
		} else if (timeCode == TimeCode.TimeDelay) {
			UIManager.GetInstance().ShowNetDelay();
		} else if (timeCode == TimeCode.TimeOut) {
			UIManager.GetInstance().HideNetDelay();
			UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_network_not_good"));
		}
	}
	
	void UpdateAddFriendView() {
		if(showType == 1) {
			for (int i = 0; i < itemObjs.Count; i++) {
				// With 2 results, slots 0 and 1 are filled and slots 2 and 3 hidden. With more
				// than four results, only the first four are shown.
				if(i < seach_datas.GetCount()) {
					itemObjs[i].SetActive(true);
					GameUtility.FindDeepChild<UILabel>(itemObjs[i], "name").text = seach_datas[i]["name"].AsString();
					// The level label shows the grade name derived from exp through gradeConfig.
					// The hunli label is the localized prefix followed by the integer value.
					GameUtility.FindDeepChild<UILabel>(itemObjs[i], "level").text = ConfigData.instance.gradeConfig.GetGradeNameByExp(seach_datas[i]["exp"].AsInt());
					GameUtility.FindDeepChild<UILabel>(itemObjs[i], "hunli").text = OTManager.Get("text_top_all_hunli") + seach_datas[i]["hunli"].AsInt();
					btnAddList[i].SetActive(true);
					btnAddedList[i].SetActive(false);
				} else {
					itemObjs[i].SetActive(false);
				}
			}
		} else if(showType == 2) {
			for (int i = 0; i < itemObjs.Count; i++) {
				// A single lookup result always goes in slot 0, so OnClickAdd sees addIndex 0 in
				// this mode.
				if(i == 0) {
					itemObjs[i].SetActive(true);
					GameUtility.FindDeepChild<UILabel>(itemObjs[i], "name").text = find_data["name"].AsString();
					GameUtility.FindDeepChild<UILabel>(itemObjs[i], "level").text = ConfigData.instance.gradeConfig.GetGradeNameByExp(find_data["exp"].AsInt());
					GameUtility.FindDeepChild<UILabel>(itemObjs[i], "hunli").text = OTManager.Get("text_top_all_hunli") + find_data["hunli"].AsInt();
					btnAddList[i].SetActive(true);
					btnAddedList[i].SetActive(false);
				} else {
					itemObjs[i].SetActive(false);
				}
			}
		}
	}
	
	void OnClickAdd (GameObject go) {
		SoundManager.instance.PlayingSound();
		for (int i = 0; i < btnAddList.Count; i++) {
			// The clicked GameObject is compared by reference with each stored add button to find
			// its slot index.
			if(go == btnAddList[i]) {
				addIndex = i;
				if(showType == 1) {
					SpObject requestData = new SpObject(SpObject.ArgType.Table, new object[] {
						"account", GameData.playerData.account,
						"friend_account", seach_datas[i]["account"].AsString()
					});
					Message.Send(MsgType.CG_FRIEND_ADD, requestData, Friend_Add_Callback);
				} else if(showType == 2) {
					// Only single-result mode checks for the player's own account; list mode sends
					// the request without this check.
					if(GameData.playerData.account == find_data["account"].AsString()) {
						UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_can_not_add_self"));
					} else {
						SpObject requestData = new SpObject(SpObject.ArgType.Table, new object[] {
							"account", GameData.playerData.account,
							"friend_account", find_data["account"].AsString()
						});
						Message.Send(MsgType.CG_FRIEND_ADD, requestData, Friend_Add_Callback);
					}
				}
				break;
			}
		}
	}
	
	void OnClickSearch (GameObject go) {
		SoundManager.instance.PlayingSound();
		if(input.value != string.Empty) {
			if (GameData.playerData.account == string.Empty) {
				UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_please_login"));
			} else {
				SpObject requestData = new SpObject(SpObject.ArgType.Table, new object[] {
					"account", GameData.playerData.account,
					"friend_name", input.value
				});
				Message.Send(MsgType.CG_FRIEND_FIND, requestData, Friend_Find_Callback);
				// The field is cleared after sending, and the query survives only inside
				// requestData.
				input.value = string.Empty;
			}
		} else {
			UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_please_input_player_name"));
		}
	}
	void OnClickSearchID (GameObject go) {
		SoundManager.instance.PlayingSound();
		if(input.value != string.Empty) {
			// Only input that Util.isNumber accepts reaches int.Parse below. An empty field is
			// caught earlier with its own tip.
			if(!Util.isNumber(input.value)) {
				UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_player_id_is_number"));
			} else {
				if (GameData.playerData.account == string.Empty) {
					UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_please_login"));
				} else {
					SpObject requestData = new SpObject(SpObject.ArgType.Table, new object[] {
						"account", GameData.playerData.account,
						"friend_id", int.Parse(input.value)
					});
					Message.Send(MsgType.CG_FRIEND_FIND_BY_ID, requestData, Friend_Find_By_ID_Callback);
					input.value = string.Empty;
				}
			}
		} else {
			UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_please_input_player_ID"));
		}
	}

	/// <summary>
	/// Handles the ID lookup the same way Friend_Find_Callback handles a name lookup: err_code 0
	/// shows the single result in slot 0, and 1 hides all slots and shows the not-found tip.
	/// </summary>
	public void Friend_Find_By_ID_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null) {
		if (timeCode == TimeCode.Response) {
			UIManager.GetInstance().HideNetDelay();
			int errCode = response["err_code"].AsInt();
			if(errCode == 0) {
				find_data = response;
				showType = 2;
				lblTips.gameObject.SetActive(false);
				UpdateAddFriendView();
			} else if(errCode == 1) {
				for (int i = 0; i < itemObjs.Count; i++) {
					itemObjs[i].SetActive(false);
				}
				lblTips.gameObject.SetActive(true);
				lblTips.text = OTManager.Get("tips_not_find_friend");
			}
		} else if (timeCode == TimeCode.TimeDelay) {
			UIManager.GetInstance().ShowNetDelay();
		} else if (timeCode == TimeCode.TimeOut) {
			UIManager.GetInstance().HideNetDelay();
			UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_network_not_good"));
		}
	}

	void OnClickSameCity (GameObject go) {
		SoundManager.instance.PlayingSound();
		if (GameData.playerData.account == string.Empty) {
			UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_please_login"));
		} else {
			// With an empty real_name no request is sent. The first message-box delegate closes
			// the box and opens the BindingInfo window, and the second only closes it.
			if(GameData.playerData.real_name == string.Empty) {
				UIManager.GetInstance().ShowMessageBox(OTManager.Get("tips_can_not_find_same_city_friend"), delegate(GameObject btn) {
					UIManager.GetInstance().CloseMessageBox();
					UIManager.GetInstance().ShowWindow(WindowID.WindowID_BindingInfo);
				}, delegate(GameObject btn) {
					UIManager.GetInstance().CloseMessageBox();
				});
			} else {
				SpObject requestData = new SpObject(SpObject.ArgType.Table, new object[] {
					"account", GameData.playerData.account
				});
				Message.Send(MsgType.CG_FRIEND_SEARCH_SAME_CITY, requestData, Friend_Search_Callback);
			}
		}
	}
}
