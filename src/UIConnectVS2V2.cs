/*
 * Runs a 2-versus-2 match screen: four tops are registered by NFC, QR code or a BLE plate, a hunli
 * stake is chosen, a VS animation plays, and then a scanned top is submitted as the result.
 * GameData.playState decides which panel is visible. UpdateViewByState and ShowConnectState read
 * it together with the GameData flags isUsePlate, isSupportNfc and lastConnectType, and set up
 * panels and scanners to match. Scan events arrive as named messages in OnMessage, which sends
 * server requests. The three protocol callbacks then advance playState and refresh the view.
 * ShowWindow registers the messages, and HideWindowDirectly removes them and the callbacks, stops
 * NFC scanning and clears isReceiveBle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIConnectVS2V2 : UIBaseWindow
{
	private GameObject btnClose = null;
/// <summary>
/// Four player slots, filled in order from PlayerInfo_1 to PlayerInfo_4, so index 0 is
/// PlayerInfo_1; Get_Top_Info_Callback writes into slot SetPlayerInfo's result minus one.
/// </summary>
List<PlayerInfoItem> playerInfoList = null;


GameObject btnChange = null;
UILabel lblChange = null;

GameObject nfcObj = null;
GameObject qrCodeObj = null;
GameObject plateObj = null;
GameObject btnQrCode = null;






GameObject connectObj = null;
GameObject vsObj = null;
GameObject selectValueObj = null;
/// <summary>
/// Parallel lists where index i is the stake (i + 1) * 100; OnClickSelectValue and
/// SetSelectValuesColor both rely on this mapping.
/// </summary>
List<GameObject> btnSelectValues = null;
List<UILabel> lblSelectValues = null;
GameObject btnJiesuan = null;
UILabel lblJiesuan = null;

UILabel lblNfcTips = null;
UILabel lblqrcodeTips = null;
UILabel lblplateTips = null;

GameObject titleSp = null;

/// <summary>
/// Message names handled in OnMessage; they are registered while the window is shown and removed
/// when it is hidden.
/// </summary>
List<string> MessageList = null;
	public UIConnectVS2V2()
	{
	playerInfoList = new List<PlayerInfoItem>();
		btnSelectValues = new List<GameObject>();
		lblSelectValues = new List<UILabel>();
		MessageList = new List<string>(){ "nfc_not_support", "nfc_not_open", "nfc_id_get", "qrcode_get","ble_nfc_id_get","plate_disconnect", 
			"nfc_enter_setting_false", "vs_player_info_delete" };
	}
	
	/// <summary>
	/// windowID and the window data are set before the base initialisation runs; every child lookup
	/// after it dereferences the result, so each path must exist in the prefab.
	/// </summary>
	public override void InitWindowOnAwake()
	{
		windowID = WindowID.WindowID_ConnectVS2V2;
		InitWindowData();
		base.InitWindowOnAwake();
	btnClose = GameUtility.FindDeepChild(gameObject, "BtnClose").gameObject;
		for (int i = 1; i <= 4; i++)
		{
		playerInfoList.Add(GameUtility.FindDeepChild<PlayerInfoItem>(gameObject, "PlayerInfoList/PlayerInfo_" + i));
		}
		
		connectObj = GameUtility.FindDeepChild(gameObject, "Connect").gameObject;
		vsObj = GameUtility.FindDeepChild(gameObject, "VS").gameObject;
		selectValueObj = GameUtility.FindDeepChild(gameObject, "SelectValue").gameObject;
		
		btnChange = GameUtility.FindDeepChild(gameObject, "Connect/btnChange").gameObject;
		lblChange = GameUtility.FindDeepChild<UILabel>(gameObject, "Connect/btnChange/Label");
		nfcObj = GameUtility.FindDeepChild(gameObject, "Connect/ScanState/NFC").gameObject;
		qrCodeObj = GameUtility.FindDeepChild(gameObject, "Connect/ScanState/QRCode").gameObject;
		btnQrCode = GameUtility.FindDeepChild(gameObject, "Connect/ScanState/QRCode/btnqrcode").gameObject;
		plateObj = GameUtility.FindDeepChild(gameObject, "Connect/ScanState/Plate").gameObject;

		lblNfcTips = GameUtility.FindDeepChild<UILabel>(gameObject, "Connect/ScanState/NFC/nfcTips");
		lblqrcodeTips = GameUtility.FindDeepChild<UILabel>(gameObject, "Connect/ScanState/QRCode/qrcodeTips");
		lblplateTips = GameUtility.FindDeepChild<UILabel>(gameObject, "Connect/ScanState/Plate/plateTips");

		titleSp = GameUtility.FindDeepChild(gameObject, "titleSp").gameObject;

		// Each stake button shares one click handler, which finds its index by comparing the
		// clicked object against btnSelectValues.
		for (int i = 1; i <= 4; i++)
		{
			GameObject btnSelect = GameUtility.FindDeepChild(gameObject, "SelectValue/Value_" + i + "/btn").gameObject;
			btnSelectValues.Add(btnSelect);
			lblSelectValues.Add(GameUtility.FindDeepChild<UILabel>(gameObject, "SelectValue/Value_" + i + "/valueBg/Label"));
			UIEventListener.Get(btnSelect).onClick = OnClickSelectValue;
		}

		btnJiesuan = GameUtility.FindDeepChild(gameObject, "VS/btnJiesuan").gameObject;
		lblJiesuan = GameUtility.FindDeepChild<UILabel>(gameObject, "VS/btnJiesuan/Label");
		
		UIEventListener.Get(btnClose).onClick = OnClickClose;
		UIEventListener.Get(btnChange).onClick = OnClickChange;
		UIEventListener.Get(btnJiesuan).onClick = OnClickJiesuan;
		// Only starts the platform scanner; the scanned text comes back later as the "qrcode_get"
		// message.
		UIEventListener.Get(btnQrCode).onClick = delegate(GameObject go){
			SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
			PlatformTools.StartQRCodeScan();
		};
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

		// Any earlier registration is removed first, so showing the window again does not register
		// the same names a second time.
		RemoveMessage(this, MessageList);
		RegisterMessage(this, MessageList);

		ModelManager.Instance.ShowPedestal(2);
		ModelManager.Instance.SetVSCamera();
		UIManager.GetInstance().ShowBackgroundByType(BackgroundImgType.VS_BG);

		if (GameData.isUsePlate)
		{
			PlatformTools.StartBleWork();
		}

		// Devices without NFC are forced onto QR before UpdateViewByState reads lastConnectType.
		if (!GameData.isSupportNfc)
		{
			GameData.playerData.lastConnectType = ConnectType.QrCode;
		}

		UpdateViewByState();



		// All slots are cleared on every show, even though model2v2Data is not reset here.
		for (int i = 0; i < playerInfoList.Count; i++)
		{
			playerInfoList[i].HidePlayerInfo();
		}

		// Plate mode takes precedence over coach login when choosing the title text.
		if (GameData.isUsePlate)
		{
			titleSp.SetActive(true);
			GameUtility.FindDeepChild<UILabel>(titleSp, "text").text = OTManager.Get("title_mohuan_match");
		}
		else if (GameData.isCoachLogin)
		{
			titleSp.SetActive(true);
			GameUtility.FindDeepChild<UILabel>(titleSp, "text").text = OTManager.Get("title_coach_match");
		}
		else
		{
			titleSp.SetActive(false);
		}

		Umeng.GA.StartLevel("Level_2V2");
	}

	/// <summary>
	/// Undoes what ShowWindow set up: message registration, pedestal and VS models, background,
	/// pending protocol callbacks, NFC scanning and plate input.
	/// </summary>
	public override void HideWindowDirectly()
	{
		base.HideWindowDirectly();

		RemoveMessage(this, MessageList);

		ModelManager.Instance.HidePedestal();
		ModelManager.Instance.HideVSUI();
		UIManager.GetInstance().ShowBackgroundByType(BackgroundImgType.Main_BG);

		// Unregisters this window's callbacks for the three request types it sends.
		Message.RemoveProtocolCallback(MsgType.CG_GET_TOP_INFO, Get_Top_Info_Callback);
		Message.RemoveProtocolCallback(MsgType.CG_SET_2V2_RESULT, Set_2v2_Result_Callback);
		Message.RemoveProtocolCallback(MsgType.CG_SET_2V2_TOPS, Set_2v2_Tops_Callback);

		PlatformTools.StopNFCScan();

		// Clears the flag that ShowConnectState and the callbacks set to true while plate input is
		// awaited.
		GameData.isReceiveBle = false;
	}

	/// <summary>
	/// Leaves the match entirely: the 2v2 data and playState are reset, so reopening starts from an
	/// empty match.
	/// </summary>
	void OnClickClose(GameObject go)
	{
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
		UIManager.GetInstance().ShowWindow(WindowID.WindowID_SelectModel);
		GameData.model2v2Data.ResetData();
		GameData.playState = PlayState.None;

		Umeng.GA.FailLevel("Level_2V2");
	}

	/// <summary>
	/// Toggles between NFC and QR; any other stored type becomes NFC. ShowConnectState then swaps
	/// the panels and starts NFC scanning if needed.
	/// </summary>
	void OnClickChange(GameObject go)
	{
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
		if (GameData.playerData.lastConnectType == ConnectType.NFC)
		{
			GameData.playerData.lastConnectType = ConnectType.QrCode;
		}
		else
		{
			GameData.playerData.lastConnectType = ConnectType.NFC;
		}
		ShowConnectState();
	}

	/// <summary>
	/// Switches to result scanning; UpdateViewByState shows the connect panel again, but with
	/// cancel buttons hidden.
	/// </summary>
	void OnClickJiesuan(GameObject go)
	{
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
		GameData.playState = PlayState.Jiesuan;
		UpdateViewByState();
	}

	/// <summary>
	/// The clicked button's index gives the stake. For example, the third button (i = 2) gives 300.
	/// The request is sent only if IsAllTopHunliEnough accepts the stake; otherwise a tip is shown
	/// and the state is unchanged.
	/// </summary>
	void OnClickSelectValue(GameObject go)
	{
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
		for (int i = 0; i < btnSelectValues.Count; i++)
		{
			if (btnSelectValues[i] == go)
			{
				// The stake is stored in model2v2Data even when the check below fails.
				GameData.model2v2Data.selectHunli = (i + 1) * 100;
				if (GameData.model2v2Data.IsAllTopHunliEnough(GameData.model2v2Data.selectHunli))
				{
					SpObject obj = null;
					if (GameData.isCoachLogin)
					{
						// The four top ids go out as top_id1..top_id4 in the order leftMsg1,
						// leftMsg2, rightMsg1, rightMsg2; coach_account carries the account only
						// for coach login and is empty otherwise.
						obj = new SpObject(SpObject.ArgType.Table, 
							"top_id1", GameData.model2v2Data.leftMsg1["top_id"].AsInt(), 
							"top_id2", GameData.model2v2Data.leftMsg2["top_id"].AsInt(), 
							"top_id3", GameData.model2v2Data.rightMsg1["top_id"].AsInt(), 
							"top_id4", GameData.model2v2Data.rightMsg2["top_id"].AsInt(), 
							"hunli", GameData.model2v2Data.selectHunli, 
							"coach_account", GameData.playerData.account);
					}
					else
					{
						obj = new SpObject(SpObject.ArgType.Table, 
							"top_id1", GameData.model2v2Data.leftMsg1["top_id"].AsInt(), 
							"top_id2", GameData.model2v2Data.leftMsg2["top_id"].AsInt(), 
							"top_id3", GameData.model2v2Data.rightMsg1["top_id"].AsInt(), 
							"top_id4", GameData.model2v2Data.rightMsg2["top_id"].AsInt(), 
							"hunli", GameData.model2v2Data.selectHunli, 
							"coach_account", string.Empty);
					}
					// playState is set to None before sending, so all three panels stay hidden
					// until Set_2v2_Tops_Callback moves to VS or back to SelectValue.
					GameData.playState = PlayState.None;
					UpdateViewByState();
					Message.Send(MsgType.CG_SET_2V2_TOPS, obj, Set_2v2_Tops_Callback, true);
				}
				else
				{
					UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_hunli_not_enough"));
				}
				
				break;
			}
		}
	}

	/// <summary>
	/// Maps playState to panels. Connect and Jiesuan share the connect panel and differ only in
	/// cancel buttons. VS plays the intro and locks the result button. SelectValue shows the stake
	/// panel. Any other state, including None, hides all three panels.
	/// </summary>
	void UpdateViewByState()
	{
		if (GameData.playState == PlayState.Connect || GameData.playState == PlayState.Jiesuan)
		{
			connectObj.SetActive(true);
			vsObj.SetActive(false);
			selectValueObj.SetActive(false);
			ShowConnectState();

			if (GameData.playState == PlayState.Connect)
			{
				for (int i = 0; i < playerInfoList.Count; i++)
				{
					playerInfoList[i].SetCancelBtnActive(true);
				}
			}
			else
			{
				for (int i = 0; i < playerInfoList.Count; i++)
				{
					playerInfoList[i].SetCancelBtnActive(false);
				}
			}
		}
		else if (GameData.playState == PlayState.VS)
		{
			connectObj.SetActive(false);
			vsObj.SetActive(true);
			selectValueObj.SetActive(false);

			for (int i = 0; i < playerInfoList.Count; i++)
			{
				playerInfoList[i].SetCancelBtnActive(false);
			}

			// The tweens are reset before playing, so the VS animation restarts each time this
			// state is entered.
			GameUtility.FindDeepChild<TweenPosition>(vsObj, "vs_v").ResetToBeginning();
			GameUtility.FindDeepChild<TweenPosition>(vsObj, "vs_s").ResetToBeginning();
			GameUtility.FindDeepChild<TweenPosition>(vsObj, "vs_v").PlayForward();
			GameUtility.FindDeepChild<TweenPosition>(vsObj, "vs_s").PlayForward();
			SoundManager.instance.PlayingSound(SoundType.VS);

			ModelManager.Instance.AllVSTopStartAppear();

			// The result button stays disabled until the SetBtnJiesuanEnabled countdown finishes.
			btnJiesuan.GetComponent<UIButton>().isEnabled = false;
			
			// Started by name, so renaming the coroutine method breaks this call without a compile
			// error.
			StartCoroutine("SetBtnJiesuanEnabled");
		}
		else if (GameData.playState == PlayState.SelectValue)
		{

			connectObj.SetActive(false);
			vsObj.SetActive(false);
			selectValueObj.SetActive(true);

			for (int i = 0; i < playerInfoList.Count; i++)
			{
				playerInfoList[i].SetCancelBtnActive(true);
			}
			SetSelectValuesColor();
		}
		else
		{
			connectObj.SetActive(false);
			vsObj.SetActive(false);
			selectValueObj.SetActive(false);
		}
	}

	/// <summary>
	/// Counts down from 5. The label reads 5s, 4s, 3s, 2s, 1s, one second each, so the button
	/// enables about five seconds after VS starts. Grey colours are used while counting, and the
	/// normal colours and plain text are restored at the end.
	/// </summary>
	IEnumerator SetBtnJiesuanEnabled()
	{
		int curTime = 5;			
		lblJiesuan.color = new Color(0.753f, 0.753f, 0.753f);
		lblJiesuan.effectColor = new Color(0.227f, 0.227f, 0.227f);
		while (curTime > 0)
		{
			lblJiesuan.text = OTManager.Get("btn_jiesuan") + "(" + curTime + "s)";
			curTime--;
			
			yield return new WaitForSeconds(1);
		}
		
		lblJiesuan.color = new Color(0f, 1f, 0.965f);
		lblJiesuan.effectColor = new Color(0.027f, 0.298f, 0.345f);
		lblJiesuan.text = OTManager.Get("btn_jiesuan");
		btnJiesuan.GetComponent<UIButton>().isEnabled = true;
	}

	/// <summary>
	/// In plate mode, NFC, QR and the change button are hidden and plate reads are accepted.
	/// Otherwise the panel follows lastConnectType. Tip text is set only for Connect and Jiesuan;
	/// in other states the label keeps its old text.
	/// </summary>
	void ShowConnectState()
	{
		if (GameData.isUsePlate)
		{
			nfcObj.SetActive(false);
			qrCodeObj.SetActive(false);
			plateObj.SetActive(true);
			btnChange.SetActive(false);
			GameData.isReceiveBle = true;
			if (GameData.playState == PlayState.Connect)
			{
				lblplateTips.text = OTManager.Get("tips_plate_connect_top");
			}
			else if (GameData.playState == PlayState.Jiesuan)
			{
				lblplateTips.text = OTManager.Get("tips_plate_connect_win_head_top");
			}
		}
		else
		{
			plateObj.SetActive(false);
			// NFC mode restarts the NFC scanner on every call, including each state change through
			// UpdateViewByState.
			if (GameData.playerData.lastConnectType == ConnectType.NFC)
			{
				btnChange.SetActive(true);
				lblChange.text = OTManager.Get("btn_change_qrcode");
				nfcObj.SetActive(true);
				qrCodeObj.SetActive(false);
				PlatformTools.StartNFCScan();

				if (GameData.playState == PlayState.Connect)
				{
					lblNfcTips.text = OTManager.Get("tips_nfc_connect_top");
				}
				else if (GameData.playState == PlayState.Jiesuan)
				{
					lblNfcTips.text = OTManager.Get("tips_nfc_connect_win_head_top");
				}
			}
			else if (GameData.playerData.lastConnectType == ConnectType.QrCode)
			{
				// The change button is offered only if the device supports NFC, since switching
				// would otherwise lead nowhere.
				if (GameData.isSupportNfc)
				{
					btnChange.SetActive(true);
				}
				else
				{
					btnChange.SetActive(false);
				}
				lblChange.text = OTManager.Get("btn_change_nfc");
				nfcObj.SetActive(false);
				qrCodeObj.SetActive(true);

				if (GameData.playState == PlayState.Connect)
				{
					lblqrcodeTips.text = OTManager.Get("tips_qrcode_scan_top");
				}
				else if (GameData.playState == PlayState.Jiesuan)
				{
					lblqrcodeTips.text = OTManager.Get("tips_qrcode_scan_win_head_top");
				}
			}
			else
			{
				// Any other connect type is treated like NFC, but no tip text is set.
				btnChange.SetActive(true);
				lblChange.text = OTManager.Get("btn_change_qrcode");
				nfcObj.SetActive(true);
				qrCodeObj.SetActive(false);
				PlatformTools.StartNFCScan();
			}
		}

	}

	/// <summary>
	/// Uses the same (i + 1) * 100 mapping as OnClickSelectValue. For example, index 0 checks 100.
	/// Affordable stakes are yellow and the others red.
	/// </summary>
	void SetSelectValuesColor()
	{
		for (int i = 0; i < lblSelectValues.Count; i++)
		{
			if (GameData.model2v2Data.IsAllTopHunliEnough((i + 1) * 100))
			{
				lblSelectValues[i].color = new Color(1f, 0.941f, 0);
			}
			else
			{
				lblSelectValues[i].color = new Color(0.675f, 0.047f, 0.047f);
			}
		}
	}
	
	public override void OnMessage(IMessage message)
	{
		string message_name = message.Name;
		switch(message_name)
		{
		// Marks NFC as unsupported for the rest of the session and refreshes, which also hides the
		// change button.
		case "nfc_not_support":
			GameData.isSupportNfc = false;
			GameData.playerData.lastConnectType = ConnectType.QrCode;
			ShowConnectState();
			break;
		case "nfc_not_open":
			Debug.Log("NFC_not_open connectvs");
			break;
		// A scanned id means different things by state. In Connect it registers a top (request
		// type 1). In Jiesuan, SetWinTopId checks it: 0 sends the result with win_top_id and
		// pk_key; 1 or 2 shows a tip and restarts NFC scanning. Other states ignore the id.
		case "nfc_id_get":
			GameData.playerData.lastConnectType = ConnectType.NFC;
			string nfcid = (string)message.Body;
			if (GameData.playState == PlayState.Connect)
			{
				SpObject nfcRequest = new SpObject(SpObject.ArgType.Table, "type", 1, "id", nfcid);
				Message.Send(MsgType.CG_GET_TOP_INFO, nfcRequest, Get_Top_Info_Callback, true);
			}
			else if (GameData.playState == PlayState.Jiesuan)
			{
				// Result codes other than 0, 1 and 2 do nothing here, and scanning is not
				// restarted.
				int result = GameData.model2v2Data.SetWinTopId(nfcid);
				if (result == 0)
				{
					SpObject nfcResultRequest = new SpObject(SpObject.ArgType.Table, "top_id", GameData.model2v2Data.win_top_id, "pk_key", GameData.model2v2Data.pk_key);
					Message.Send(MsgType.CG_SET_2V2_RESULT, nfcResultRequest, Set_2v2_Result_Callback, true);
				}
				else if (result == 1)
				{
					UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_top_not_the_headman"));
					PlatformTools.StartNFCScan();
				}
				else if (result == 2)
				{
					UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_top_in_the_field"));
					PlatformTools.StartNFCScan();
				}
			}
		
			break;
		// Same flow as NFC but with request type 2. A rejected result does not restart anything;
		// the user presses the QR button again.
		case "qrcode_get":
			GameData.playerData.lastConnectType = ConnectType.QrCode;
			string qrcodeStr = (string)message.Body;
			if (GameData.playState == PlayState.Connect)
			{
				SpObject qrCodeRequest = new SpObject(SpObject.ArgType.Table, "type", 2, "id", qrcodeStr);
				Message.Send(MsgType.CG_GET_TOP_INFO, qrCodeRequest, Get_Top_Info_Callback, true);
			}
			else if (GameData.playState == PlayState.Jiesuan)
			{
				int result = GameData.model2v2Data.SetWinTopId(qrcodeStr);
				if (result == 0)
				{
					SpObject qrCodeResultRequest = new SpObject(SpObject.ArgType.Table, "top_id", GameData.model2v2Data.win_top_id, "pk_key", GameData.model2v2Data.pk_key);
					Message.Send(MsgType.CG_SET_2V2_RESULT, qrCodeResultRequest, Set_2v2_Result_Callback, true);
				}
				else if (result == 1)
				{
					UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_top_not_the_headman"));
				}
				else if (result == 2)
				{
					UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_top_in_the_field"));
				}
			}
			break;
		// Plate reads use request type 1 like NFC and leave lastConnectType alone. isReceiveBle is
		// cleared only when a request is actually sent, so a rejected winner keeps plate input
		// open.
		case "ble_nfc_id_get":
			string bleNfcId = (string)message.Body;
			if (GameData.playState == PlayState.Connect)
			{
				GameData.isReceiveBle = false;
				SpObject bleObj = new SpObject(SpObject.ArgType.Table, "type", 1, "id", bleNfcId);
				Message.Send(MsgType.CG_GET_TOP_INFO, bleObj, Get_Top_Info_Callback, true);
			}
			else if (GameData.playState == PlayState.Jiesuan)
			{
				int result = GameData.model2v2Data.SetWinTopId(bleNfcId);
				if (result == 0)
				{
					GameData.isReceiveBle = false;
					SpObject bleObj = new SpObject(SpObject.ArgType.Table, "top_id", GameData.model2v2Data.win_top_id, "pk_key", GameData.model2v2Data.pk_key);
					Message.Send(MsgType.CG_SET_2V2_RESULT, bleObj, Set_2v2_Result_Callback, true);
				}
				else if (result == 1)
				{
					UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_top_not_the_headman"));
				}
				else if (result == 2)
				{
					UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_top_in_the_field"));
				}
			}
			break;
		// Losing the plate abandons the match: data and state are reset, plate mode is turned off
		// and the matching main window opens. The message box's first button opens the Arena
		// window, and the second only closes the box.
		case "plate_disconnect":
			GameData.model2v2Data.ResetData();
			GameData.playState = PlayState.None;
			GameData.isUsePlate = false;

			if (GameData.isCoachLogin)
			{
				UIManager.GetInstance().ShowWindow(WindowID.WindowID_MainCoach);
			}
			else
			{
				UIManager.GetInstance().ShowWindow(WindowID.WindowID_Main);
			}

			UIManager.GetInstance().ShowMessageBox(OTManager.Get("tips_plate_disconnect"), delegate(GameObject btnGo) {
				UIManager.GetInstance().ShowWindow(WindowID.WindowID_Arena);
				UIManager.GetInstance().CloseMessageBox();
				
			}, delegate(GameObject btnGo) 
			{ 
				UIManager.GetInstance().CloseMessageBox();
			});
			break;
		// Falls back to QR and refreshes the panel.
		case "nfc_enter_setting_false":
			GameData.playerData.lastConnectType = ConnectType.QrCode;
			ShowConnectState();
			break;
		// Removing a player while the stake is being chosen returns to Connect; in other states
		// the deletion does not change the view.
		case "vs_player_info_delete":
			if (GameData.playState == PlayState.SelectValue)
			{
				GameData.playState = PlayState.Connect;
				UpdateViewByState();
			}
			break;
		}
	}

	/// <summary>
	/// Handles the top lookup. A timeout offers a retry or a resume, TimeDelay only shows the delay
	/// indicator, and any other failure code resumes input. An OK reply with a null response does
	/// nothing, so no scanner is restarted.
	/// </summary>
	public void Get_Top_Info_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
	{
		if (timeCode == TimeCode.OK)
		{

			UIManager.GetInstance().HideNetDelay();
			if (response != null)
			{
				int err_code = response["err_code"].AsInt();
				if (err_code == 0)
				{
					// A positive result is a slot number from 1 to 4; -1 means same account; any
					// other value is reported as a top that already exists.
					int addPlayerResult = GameData.model2v2Data.SetPlayerInfo(response);

					if (addPlayerResult > 0)
					{
						// For example, result 3 fills playerInfoList[2] with TopVSPosition cast
						// from 4.
						playerInfoList[addPlayerResult - 1].ShowPlayerInfo(response, PlayerInfoItemType.VS_2v2, (TopVSPosition)(addPlayerResult + 1));
					}
					else if (addPlayerResult == -1)
					{
						UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_same_account_can_not_pk"));
					}
					else
					{
						UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_top_exist"));
					}

					if (GameData.model2v2Data.IsPlayerFull())
					{
						GameData.playState = PlayState.SelectValue;
						UpdateViewByState();
					}
					else
					{
						// Input resumes only while slots remain: NFC after a short delay, or plate
						// reads by reopening isReceiveBle. QR needs the user to press the button.
						if (!GameData.isUsePlate && GameData.playerData.lastConnectType == ConnectType.NFC)
						{
							// Invoked by method name, which must match DelayStartNFCScan exactly.
							Invoke("DelayStartNFCScan", 0.5f);
						}

						if (GameData.isUsePlate)
						{
							GameData.isReceiveBle = true;
						}
					}
				}
				else
				{

					UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_top_nonexistence"));
					if (!GameData.isUsePlate && GameData.playerData.lastConnectType == ConnectType.NFC)
					{
						Invoke("DelayStartNFCScan", 0.5f);
					}
					if (GameData.isUsePlate)
					{
						GameData.isReceiveBle = true;
					}
				}
			}
		}
		else if (timeCode == TimeCode.TimeDelay)
		{
			UIManager.GetInstance().ShowNetDelay();
		}
		else if (timeCode == TimeCode.TimeOut)
		{
			UIManager.GetInstance().HideNetDelay();
			// Retry resends the same request object with this callback; cancel resumes input the
			// same way as a failed lookup.
			UIManager.GetInstance().ShowMessageBox(OTManager.Get("tips_is_connect_again"), delegate(GameObject btnGo) {
				Message.Send(MsgType.CG_GET_TOP_INFO, request, Get_Top_Info_Callback, true);
				UIManager.GetInstance().CloseMessageBox();
				
			}, delegate(GameObject btnGo) 
			{  
				if (!GameData.isUsePlate && GameData.playerData.lastConnectType == ConnectType.NFC)
				{
					PlatformTools.StartNFCScan();
				}
				if (GameData.isUsePlate)
				{
					GameData.isReceiveBle = true;
				}
				UIManager.GetInstance().CloseMessageBox();
			});
		}
		else
		{
			// Any other time code resumes input without showing a tip.
			if (!GameData.isUsePlate && GameData.playerData.lastConnectType == ConnectType.NFC)
			{
				PlatformTools.StartNFCScan();
			}

			if (GameData.isUsePlate)
			{
				GameData.isReceiveBle = true;
			}
			}
		}

		/// <summary>
		/// Target of the name-based Invoke above; renaming it silently breaks that call.
		/// </summary>
		void DelayStartNFCScan()
		{
			PlatformTools.StartNFCScan();
		}

		/// <summary>
		/// On success the pk_key is stored and the match goes to VS. An error code, a timeout or
		/// any other failure goes back to SelectValue so a stake can be picked again. TimeDelay
		/// only shows the indicator and leaves the state at None.
		/// </summary>
		public void Set_2v2_Tops_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
		{
			if (timeCode == TimeCode.OK)
			{
				UIManager.GetInstance().HideNetDelay();
				if (response != null)
				{
					int err_code = response["err_code"].AsInt();
				if (err_code == 0)
				{
					// pk_key is later sent with the result request to identify this match.
					GameData.model2v2Data.pk_key = response["pk_key"].AsString();
					GameData.playState = PlayState.VS;
					UpdateViewByState();
				}
				else
				{
					GameData.playState = PlayState.SelectValue;
					UpdateViewByState();
				}
			}
		}
		else if (timeCode == TimeCode.TimeOut)
		{
			UIManager.GetInstance().HideNetDelay();
			UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_network_not_good"));
			GameData.playState = PlayState.SelectValue;
			UpdateViewByState();
		}
		else if (timeCode == TimeCode.TimeDelay)
		{
			UIManager.GetInstance().ShowNetDelay();
		}
		else
		{
			GameData.playState = PlayState.SelectValue;
			UpdateViewByState();
		}
	}

	/// <summary>
	/// On success the response is kept in resultMsg and the result window opens. On any failure,
	/// plate mode reopens plate input and NFC restarts scanning; QR waits for the user's next scan.
	/// </summary>
	public void Set_2v2_Result_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
	{
		if (timeCode == TimeCode.OK)
		{
			UIManager.GetInstance().HideNetDelay();
			if (response != null)
			{
				int err_code = response["err_code"].AsInt();
				if (err_code == 0)
				{
					// playState is set to None before switching windows, so this window's panels
					// are hidden.
					GameData.model2v2Data.resultMsg = response;
					GameData.playState = PlayState.None;
					UpdateViewByState();
					UIManager.GetInstance().ShowWindow(WindowID.WindowID_Result2V2);
				}
				else if(GameData.isUsePlate)
				{
					GameData.isReceiveBle = true;
				}
				else if (GameData.playerData.lastConnectType == ConnectType.NFC)
				{
					PlatformTools.StartNFCScan();
				}
			}
		}
		else if (timeCode == TimeCode.TimeOut)
		{
			UIManager.GetInstance().HideNetDelay();
			UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_network_not_good"));

			if(GameData.isUsePlate)
			{
				GameData.isReceiveBle = true;
			}
			else if (GameData.playerData.lastConnectType == ConnectType.NFC)
			{
				PlatformTools.StartNFCScan();
			}
		}
		else if (timeCode == TimeCode.TimeDelay)
		{
			UIManager.GetInstance().ShowNetDelay();
		}
		else
		{

			if(GameData.isUsePlate)
			{
				GameData.isReceiveBle = true;
			}
			else if (GameData.playerData.lastConnectType == ConnectType.NFC)
			{
				PlatformTools.StartNFCScan();
			}
		}
	}

	/// <summary>
	/// When the app regains focus during Connect or Jiesuan, NFC scanning restarts, but only
	/// outside plate mode, with NFC selected, and with InternalMsgManager's isUseNFC set.
	/// </summary>
	void OnApplicationFocus(bool focusStatus)
	{
		if (focusStatus)
		{
			if (GameData.playState == PlayState.Connect || GameData.playState == PlayState.Jiesuan)
			{
				if (!GameData.isUsePlate && GameData.playerData.lastConnectType == ConnectType.NFC && InternalMsgManager.instance.isUseNFC)
				{
					PlatformTools.StartNFCScan();
				}
			}
		}
	}

	}
