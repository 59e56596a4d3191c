/*
 * Runs the room window of a monthly match with two tabs. The all-matches tab shows a list
 * refreshed from the server. The my-match tab shows either the connect view, where players join by
 * NFC, QR code or a plate's BLE input, or the VS view once the group match starts. ShowWindow
 * registers the named UI messages, HideWindowDirectly removes them along with the reply handlers,
 * and OnMessage routes them into the views or into server requests. Replies arrive through
 * callbacks with a TimeCode and update the month match data in GameData before the next window
 * opens.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIMonthMatchRoom : UIBaseWindow
{
	GameObject btnClose;
	UILabel lblTitle;
	GameObject btnRefresh;
	GameObject btnAllMatch;
	GameObject btnMyMatch;

	GameObject hunliObj;
	UILabel lblHunli;

	GameObject allMatchObj;
	GameObject connectObj;
	GameObject vsObj;
	AllMatchView allMacthView;
	MonthConnectView connectView;
	MonthVSView vsView;
	GameObject titleSp;

	/// <summary>
	/// These are the UI messages this window reacts to. Each case in OnMessage has its name here,
	/// and the same list is registered on show and removed on hide.
	/// </summary>
	List<string> MessageList;

	public UIMonthMatchRoom()
	{
		MessageList = new List<string>{	"onclick_coach_item_start", "plate_disconnect", 
										"nfc_id_get", "qrcode_get", "ble_nfc_id_get", "nfc_enter_setting_false",
										"onclick_group_match_start", "update_month_vs_view", "enter_final_month_match",
										"send_group_match_to_server", "click_vs_group_item", "small_match_player_info_delete"};
	}

	/// <summary>
	/// windowID and the window data are set before base.InitWindowOnAwake runs. The lookups below
	/// depend on fixed child paths in the window's hierarchy.
	/// </summary>
	public override void InitWindowOnAwake()
	{
		windowID = WindowID.WindowID_MonthMatchRoom;
		
		InitWindowData();
		base.InitWindowOnAwake();

		btnClose = GameUtility.FindDeepChild(this.gameObject, "BasicContent/btnClose").gameObject;
		lblTitle = GameUtility.FindDeepChild<UILabel>(this.gameObject, "BasicContent/Title");
		btnRefresh = GameUtility.FindDeepChild(this.gameObject, "BasicContent/btnRefresh").gameObject;
		btnAllMatch = GameUtility.FindDeepChild(this.gameObject, "BasicContent/btnAllMatch").gameObject;
		btnMyMatch = GameUtility.FindDeepChild(this.gameObject, "BasicContent/btnMyMatch").gameObject;

		hunliObj = GameUtility.FindDeepChild(this.gameObject, "BasicContent/Hunli").gameObject;
		lblHunli = GameUtility.FindDeepChild<UILabel>(this.gameObject, "BasicContent/Hunli/lblHunli");
		allMatchObj = GameUtility.FindDeepChild(this.gameObject, "AllMatch").gameObject;
		allMacthView = allMatchObj.GetComponent<AllMatchView>();
		
		connectObj = GameUtility.FindDeepChild(this.gameObject, "Connect").gameObject;
		connectView = connectObj.GetComponent<MonthConnectView>();
		
		vsObj = GameUtility.FindDeepChild(this.gameObject, "VS").gameObject;
		vsView = vsObj.GetComponent<MonthVSView>();

		titleSp = GameUtility.FindDeepChild(this.gameObject, "titleSp").gameObject;

		UIEventListener.Get(btnClose).onClick = OnClickClose;
		UIEventListener.Get(btnRefresh).onClick = OnClickRefresh;
		UIEventListener.Get(btnAllMatch).onClick = OnClickAllMatch;
		UIEventListener.Get(btnMyMatch).onClick = OnClickMyMatch;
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

		// Messages are handled only while the window is shown: they are registered here and
		// removed in HideWindowDirectly.
		RegisterMessage(this, MessageList); 
		// The hunli badge shows only when the required hunli is positive. The same value is the
		// minimum top hunli accepted in Get_Top_Info_Callback.
		if(GameData.modelMonthMatchData.selectHunli > 0)
		{
			hunliObj.SetActive(true);
			lblHunli.text = GameData.modelMonthMatchData.selectHunli.ToString();
		}
		else
		{
			hunliObj.SetActive(false);
		}

		// Each show starts on the all-matches tab with the my-match tab hidden; that tab reappears
		// when a coach item start message arrives. OnClickAllMatch also plays the click sound and
		// sends a room data request.
		btnMyMatch.SetActive(false);
		OnClickAllMatch(btnAllMatch);

		titleSp.SetActive(GameData.isUsePlate);
		
		lblTitle.text = GameData.modelMonthMatchData.room_name;	

		// The level start event is sent only when this player owns the room.
		if(GameData.playerData.account == GameData.modelMonthMatchData.room_owner_account)
		{
			Umeng.GA.StartLevel("Level_Month");
		}
	}

	public override void HideWindowDirectly()
	{
		// Unregisters the UI messages and every reply handler this window passes to Message.Send.
		base.HideWindowDirectly();
		RemoveMessage(this, MessageList);
	
		ModelManager.Instance.HideAllRenderTexture();
		Message.RemoveProtocolCallback(MsgType.CG_GET_ROOM_DATA, Get_Room_Data_Callback);		
		Message.RemoveProtocolCallback(MsgType.CG_OUT_OF_ROOM, Out_Of_Room_Callback);		
		Message.RemoveProtocolCallback(MsgType.CG_GET_TOP_INFO, Get_Top_Info_Callback);		
		Message.RemoveProtocolCallback(MsgType.CG_ENTER_FINAL_MONTH_MATCH, Enter_Final_Month_Match_Callback);		
		Message.RemoveProtocolCallback(MsgType.CG_SET_GROUP_MATCH_RESULTE, Set_Group_Match_Callback);		
	}
	
	void OnClickClose(GameObject go)
	{
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);

		// The player's own group entry is looked up by display name.
		SpObject myGroupData = GameData.modelMonthMatchData.GetGroupDataByName(GameData.playerData.name);

		// With no group or match_status 0 every leaver is asked to confirm; once it is non-zero
		// only the owner is asked and anyone else leaves at once.
		if(myGroupData == null || myGroupData["match_status"].AsInt() == 0)
		{
			if(GameData.modelMonthMatchData.room_owner_account == GameData.playerData.account)
			{
				// Confirming sends the leave request with pk_key and account, then closes the box;
				// cancelling only closes it. The owner gets this owner prompt in both status
				// branches.
				UIManager.GetInstance().ShowMessageBox(OTManager.Get("tips_owner_out_of_room"), a => {
						SpObject request2 = new SpObject(SpObject.ArgType.Table, new object[]{"pk_key", GameData.modelMonthMatchData.pk_key,
																							  "account", GameData.playerData.account});
						Message.Send(MsgType.CG_OUT_OF_ROOM, request2, Out_Of_Room_Callback);
						UIManager.GetInstance().CloseMessageBox();
						}, a => {
						UIManager.GetInstance().CloseMessageBox();
						});
			}
			else
			{
				UIManager.GetInstance().ShowMessageBox(OTManager.Get("tips_if_out_of_room_or_not"), a => {
						SpObject request2 = new SpObject(SpObject.ArgType.Table, new object[]{"pk_key", GameData.modelMonthMatchData.pk_key,
																							  "account", GameData.playerData.account});
						Message.Send(MsgType.CG_OUT_OF_ROOM, request2, Out_Of_Room_Callback);
						UIManager.GetInstance().CloseMessageBox();
						}, a => {
						UIManager.GetInstance().CloseMessageBox();
						});
			}
		}
		else
		{
			if(GameData.modelMonthMatchData.room_owner_account == GameData.playerData.account)
			{
				UIManager.GetInstance().ShowMessageBox(OTManager.Get("tips_owner_out_of_room"), a => {
						SpObject request2 = new SpObject(SpObject.ArgType.Table, new object[]{"pk_key", GameData.modelMonthMatchData.pk_key,
																							  "account", GameData.playerData.account});
						Message.Send(MsgType.CG_OUT_OF_ROOM, request2, Out_Of_Room_Callback);
						UIManager.GetInstance().CloseMessageBox();
						}, a => {
						 UIManager.GetInstance().CloseMessageBox();
						});
			}
			else
			{
				SpObject request = new SpObject(SpObject.ArgType.Table, new object[]{"pk_key", GameData.modelMonthMatchData.pk_key,
																					 "account", GameData.playerData.account});
				Message.Send(MsgType.CG_OUT_OF_ROOM, request, Out_Of_Room_Callback);
			}
		}
	}
	
	/// <summary>
	/// A reply with ok false leaves the player in the room with no message. TimeDelay shows the
	/// network wait indicator and TimeOut only hides it; other codes do nothing.
	/// </summary>
	public void Out_Of_Room_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
	{
		if(timeCode == TimeCode.OK)
		{
			UIManager.GetInstance().HideNetDelay();
			if(response["ok"].AsBoolean())
			{
				UIManager.GetInstance().ShowWindow(WindowID.WindowID_MonthMatchHall);
			}
		}
		else if(timeCode == TimeCode.TimeDelay)
		{
			UIManager.GetInstance().ShowNetDelay();
		}
		else if(timeCode == TimeCode.TimeOut)
		{
			UIManager.GetInstance().HideNetDelay();
		}
	}

	void OnClickRefresh(GameObject go)
	{
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
		
		RefreshAllMatchView();
	}

	void OnClickAllMatch(GameObject go)
	{
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
		
		// On each tab button, child 0 is shown when that tab is selected and child 1 when it is
		// not, so the two children act as the tab's on and off looks.
		btnAllMatch.transform.GetChild(0).gameObject.SetActive(true);
		btnAllMatch.transform.GetChild(1).gameObject.SetActive(false);

		btnMyMatch.transform.GetChild(0).gameObject.SetActive(false);
		btnMyMatch.transform.GetChild(1).gameObject.SetActive(true);
		
		allMatchObj.SetActive(true);
		
		connectView.HideConnectView();
		vsObj.SetActive(false);
		btnRefresh.SetActive(true);

		// The list is first drawn from the cached group data, then drawn again when the room data
		// request below is answered with group_datas.
		allMacthView.RefreshView();
		RefreshAllMatchView();
	}
	
	void OnClickMyMatch(GameObject go)
	{
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);

		btnAllMatch.transform.GetChild(0).gameObject.SetActive(false);
		btnAllMatch.transform.GetChild(1).gameObject.SetActive(true);

		btnMyMatch.transform.GetChild(0).gameObject.SetActive(true);
		btnMyMatch.transform.GetChild(1).gameObject.SetActive(false);
		
		allMatchObj.SetActive(false);

		// A my_match_status of 1 shows the connect view and 2 shows the VS view. Any other value
		// leaves both as they were and only hides the all-matches panel.
		if(GameData.modelMonthMatchData.my_match_status == 1)
		{
			connectView.ShowConnectView();
			vsObj.SetActive(false);
		}
		else if(GameData.modelMonthMatchData.my_match_status == 2)
		{
			connectView.HideConnectView();
			vsView.ShowVSView();
		}
		
		btnRefresh.SetActive(false);
	}

	void RefreshAllMatchView()
	{
		SpObject request = new SpObject(SpObject.ArgType.Table, new object[]{"pk_key", GameData.modelMonthMatchData.pk_key});
		Message.Send(MsgType.CG_GET_ROOM_DATA, request, Get_Room_Data_Callback, false);
	}

	/// <summary>
	/// Only an OK reply is handled here: delay and timeout codes show no indicator, and a reply
	/// without group_datas keeps the cached list.
	/// </summary>
	public void Get_Room_Data_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
	{
		if(timeCode == TimeCode.OK)
		{
			UIManager.GetInstance().HideNetDelay();
			if(response != null && response["group_datas"] != null)
			{
				GameData.modelMonthMatchData.group_datas = response["group_datas"];
				allMacthView.RefreshView();
			}
		}
	}

	public override void OnMessage(IMessage message)
	{
		switch(message.Name)
		{
			// Reveals the my-match tab and switches to it, which shows the connect or VS view
			// depending on my_match_status.
			case "onclick_coach_item_start":
				btnMyMatch.SetActive(true);
				OnClickMyMatch(btnMyMatch);
				break;
			// Clears the plate flag. If the connect panel is up, a tip is shown and
			// ShowConnectView runs again with the flag now false.
			case "plate_disconnect":
				GameData.isUsePlate = false;
				if(connectObj.activeSelf)
				{
					UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_plate_disconnect_use_nfc_or_qr"));
					connectView.ShowConnectView();
				}
				break;
			// A top whose NFC id is already in the group is refused locally. Otherwise its info is
			// requested with type 1, the type used for NFC ids.
			case "nfc_id_get":
				string nfc_id = (string)message.Body;
				if(GameData.modelMonthMatchData.groupModelData.IsTopExistingByNfcId(nfc_id))
				{
					UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_top_exist"));
				}
				else
				{
					SpObject request1 = new SpObject(SpObject.ArgType.Table, new object[]{"type", 1, "id", nfc_id});
					Message.Send(MsgType.CG_GET_TOP_INFO, request1, Get_Top_Info_Callback);
				}
				break;
			// QR codes are looked up with type 2. The last connect type is recorded as QR code
			// even when the top is refused.
			case "qrcode_get":	
				GameData.playerData.lastConnectType = ConnectType.QrCode;
				string id = (string)message.Body;	
				if(GameData.modelMonthMatchData.groupModelData.IsTopExistingByQrCode(id))
				{
					UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_top_exist"));
				}
				else
				{
					SpObject request2 = new SpObject(SpObject.ArgType.Table, new object[]{"type", 2, "id", id});
					Message.Send(MsgType.CG_GET_TOP_INFO, request2, Get_Top_Info_Callback);
				}
				break;
			// This works like nfc_id_get, but BLE receive is switched off before the request.
			// Get_Top_Info_Callback switches it back on while the group still has room. A refused
			// duplicate leaves the flag unchanged.
			case "ble_nfc_id_get":
				string ble_nfc_id = (string)message.Body;
				if(GameData.modelMonthMatchData.groupModelData.IsTopExistingByNfcId(ble_nfc_id))
				{
					UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_top_exist"));
				}
				else
				{
					GameData.isReceiveBle = false;
					SpObject request3 = new SpObject(SpObject.ArgType.Table, new object[]{"type", 1, "id", ble_nfc_id});
					Message.Send(MsgType.CG_GET_TOP_INFO, request3, Get_Top_Info_Callback);
				}
				break;
			case "nfc_enter_setting_false":
				connectView.isUsedNFC = false;
				break;
			// Setting status 2 makes OnClickMyMatch show the VS view.
			case "onclick_group_match_start":
				GameData.modelMonthMatchData.my_match_status = 2;
				OnClickMyMatch(btnMyMatch);
				break;

			case "update_month_vs_view":
				vsView.UpdateSmallVSView();
				break;
			case "enter_final_month_match":
				SpObject enterFinalRequest = new SpObject(SpObject.ArgType.Table, new object[]{"pk_key", GameData.modelMonthMatchData.pk_key,
																					 "account", GameData.playerData.account});
				Message.Send(MsgType.CG_ENTER_FINAL_MONTH_MATCH, enterFinalRequest, Enter_Final_Month_Match_Callback);
				break;
			case "send_group_match_to_server":
				SendGroupResultToServer();
				break;
			case "click_vs_group_item":
				vsView.curSelect = (int)(message.Body);
				vsView.UpdateSmallVSView();
				break;
			case "small_match_player_info_delete":
				connectView.UpdateConnetView();
				break;
		}
	}
	
	/// <summary>
	/// Handles the reply to a top lookup, then decides whether scanning continues.
	/// </summary>
	public void Get_Top_Info_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
	{
		if(timeCode == TimeCode.OK)
		{
			UIManager.GetInstance().HideNetDelay();
			if(response != null)
			{
				// An err_code of 0 means the top exists, but it is still refused if its char_name
				// is already in the group or its top_hunli is below selectHunli. For example, with
				// selectHunli 100 and top_hunli 80, the tip is shown filled with 80.
				int err_code = response["err_code"].AsInt();
				if(err_code == 0)
				{
					if(response["char_name"] != null && GameData.modelMonthMatchData.groupModelData.IsPlayerExistingByName(response["char_name"].AsString()))
					{
						UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_one_player_one_top"));
					}
					else if(response["top_hunli"].AsInt() < GameData.modelMonthMatchData.selectHunli)
					{
						UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_hunli_not_enough_to_play", response["top_hunli"].AsInt().ToString()));
					}
					else
					{
						GameData.modelMonthMatchData.groupModelData.AddPlayer(response);
						connectView.UpdateConnetView();
						connectView.MoveScrollView();
					}
					
					// While the group is not full, scanning resumes after an accepted or refused
					// top: NFC after half a second, and plate input by re-enabling BLE receive. A
					// full group turns BLE receive off.
					if(!GameData.modelMonthMatchData.groupModelData.IsPlayerFull())
					{
						if(connectView.isUsedNFC)
						{
							// Invoke finds the method by its name string, so renaming
							// DelayStartNFCScan would break the delayed scan without a compile
							// error.
							Invoke("DelayStartNFCScan", 0.5f);
						}

						if(GameData.isUsePlate)
						{
							GameData.isReceiveBle = true;
						}
					}
					else
					{
						if(GameData.isUsePlate)
						{
							GameData.isReceiveBle = false;
						}
					}
				}
				else
				{
					// An unknown top resumes the same input channels so the player can try
					// another.
					UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_top_nonexistence"));
					if(connectView.isUsedNFC)
					{
						Invoke("DelayStartNFCScan", 0.5f);
					}
					if(GameData.isUsePlate)
					{
						GameData.isReceiveBle = true;
					}
				}
			}
		}
		else if(timeCode == TimeCode.TimeDelay)
		{
			UIManager.GetInstance().ShowNetDelay();
		}
		else if(timeCode == TimeCode.TimeOut)
		{
			UIManager.GetInstance().HideNetDelay();
			// On timeout the player may resend the same request to this callback. Declining
			// resumes input, with the plate taking precedence over NFC.
			UIManager.GetInstance().ShowMessageBox(OTManager.Get("tips_is_connect_again"), a => {
				Message.Send(MsgType.CG_GET_TOP_INFO, request, Get_Top_Info_Callback);
					UIManager.GetInstance().CloseMessageBox();
					},a =>
					{
						if(GameData.isUsePlate)
						{
							GameData.isReceiveBle = true;
						}
						else if(connectView.isUsedNFC)
						{
							PlatformTools.StartNFCScan();
						}
					UIManager.GetInstance().CloseMessageBox();
					});
		}
		else
		{
			// Any other code resumes input at once, plate before NFC, and starts the NFC scan with
			// no delay.
			if(GameData.isUsePlate)
			{
				GameData.isReceiveBle = true;
			}
			else if(connectView.isUsedNFC)
			{
				PlatformTools.StartNFCScan();
			}
		}
	}

	void DelayStartNFCScan()
	{
		PlatformTools.StartNFCScan();
	}

	/// <summary>
	/// A reply with ok false, or a timeout, leaves the room window as it is with no message.
	/// </summary>
	public void Enter_Final_Month_Match_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
	{
		if(timeCode == TimeCode.OK)
		{
			UIManager.GetInstance().HideNetDelay();
			if(response["ok"].AsBoolean())
			{
				GameData.modelMonthMatchData.final_member_infos = response["member_infos"];
				// The final member list is kept and loaded into the final model before the VS
				// window opens, which reads from that model. The model is emptied first, so a final
				// entered again holds each player once.
				GameData.modelMonthMatchData.finalModelData.ResetData();
				GameData.modelMonthMatchData.finalModelData.AddPlayers(GameData.modelMonthMatchData.final_member_infos);
				UIManager.GetInstance().ShowWindow(WindowID.WindowID_MonthFinalMatchVS);
			}
		}
		else if(timeCode == TimeCode.TimeDelay)
		{
			UIManager.GetInstance().ShowNetDelay();
		}
		else if(timeCode == TimeCode.TimeOut)
		{
			UIManager.GetInstance().HideNetDelay();
		}
	}

	/// <summary>
	/// Builds the group result by reading loseNoList back to front, so the last entry goes first.
	/// For example, a list of 3, 1, 2 is sent as player numbers 2, 1, 3, each paired with the top
	/// id found for that number.
	/// </summary>
	void SendGroupResultToServer()
	{
		SpObject player_infos = new SpObject();
		for(int i = GameData.modelMonthMatchData.groupModelData.loseNoList.Count - 1; i >= 0; i--)
		{
			SpObject player_info = new SpObject(SpObject.ArgType.Table, new object[]{"top_id", GameData.modelMonthMatchData.groupModelData.GetTopIDByNO(GameData.modelMonthMatchData.groupModelData.loseNoList[i]),
			                                                                                "player_no", GameData.modelMonthMatchData.groupModelData.loseNoList[i]});
			player_infos.Append(player_info);
		}

		SpObject request = new SpObject(SpObject.ArgType.Table, new object[]{"pk_key", GameData.modelMonthMatchData.pk_key,
																			 "account", GameData.playerData.account,
		                                                                     "player_infos", player_infos});
		Message.Send(MsgType.CG_SET_GROUP_MATCH_RESULTE, request, Set_Group_Match_Callback);
	}

	public void Set_Group_Match_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
	{
		if(timeCode == TimeCode.OK)
		{
			UIManager.GetInstance().HideNetDelay();
			// On ok, the my-match tab is hidden and match_type is set to 2 just before the rank
			// window opens; the group model then sends its data with 2 as well. If ok is false,
			// the tips_match_to_final_or_over tip is shown instead.
			if(response["ok"].AsBoolean())
			{
				btnMyMatch.SetActive(false);
				UISmallMacthRank.match_type = 2;
				UIManager.GetInstance().ShowWindow(WindowID.WindowID_SmallMatchRank);
				GameData.modelMonthMatchData.groupModelData.SendDataToUmeng(2);
			}
			else
			{
				UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_match_to_final_or_over"));
			}
		}
		else if(timeCode == TimeCode.TimeDelay)
		{
			UIManager.GetInstance().ShowNetDelay();
		}
		else if(timeCode == TimeCode.TimeOut)
		{
			UIManager.GetInstance().HideNetDelay();
		}
	}
}
