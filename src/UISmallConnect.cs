/*
 * Runs a lobby window where up to 20 players join a 10v10 small match before the host starts it.
 * Scans arrive as messages: NFC and plate IDs, or QR codes. Each is checked against players
 * already joined and then sent to the server as CG_GET_TOP_INFO. Get_Top_Info_Callback adds an
 * accepted player, redraws the slot grid through UpdateSmallConnectView and restarts scanning.
 * Scanning resumes by a delayed NFC scan or by setting GameData.isReceiveBle. Once the host
 * confirms with at least 8 players, a VS animation plays and the SmallVS window opens two seconds
 * later.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class UISmallConnect : UIBaseWindow
{
	public GameObject smallPlayerInfoTemplate;

	private GameObject btnClose;
	private UILabel lblCnt;
	private UILabel lblHunli;
	private GameObject btnModify;
	private UIScrollView scrollView;
	private UIGrid grid;
	private GameObject btnStartMatch;

	private GameObject changehunliObj;
	private UIInput input;
	private GameObject btnChange;
	private GameObject btnCloseChange;
	private GameObject titleSp;
	private GameObject vsEffect;

	/// <summary>
	/// One SmallPlayerInfo per grid child, filled once in InitWindowOnAwake; its index is the slot
	/// position that UpdateSmallConnectView assigns.
	/// </summary>
	private List<SmallPlayerInfo> itemScripts = new List<SmallPlayerInfo>();
	/// <summary>
	/// Set in ShowWindow and cleared by the nfc_enter_setting_false message; every restart or stop
	/// of NFC scanning in this class checks it first.
	/// </summary>
	private bool isUsedNFC = true;

	/// <summary>
	/// Message names this window listens for while shown; the same list is passed to
	/// RegisterMessage and RemoveMessage, so the two stay paired.
	/// </summary>
	private List<string> MessageList = new List<string>() {
		"plate_disconnect",
		"nfc_id_get",
		"qrcode_get",
		"ble_nfc_id_get",
		"nfc_enter_setting_false",
		"small_match_player_info_delete"
	};

	public override void InitWindowOnAwake()
	{
		this.windowID = WindowID.WindowID_SmallConnect;

		InitWindowData();
		base.InitWindowOnAwake ();

		btnClose = GameUtility.FindDeepChild (gameObject, "btnClose").gameObject;
		lblCnt = GameUtility.FindDeepChild<UILabel> (gameObject, "Content/TopMsgBg/lblCnt");
		lblHunli = GameUtility.FindDeepChild<UILabel> (gameObject, "Content/TopMsgBg/lblHunli");
		btnModify = GameUtility.FindDeepChild (gameObject, "Content/TopMsgBg/btnModify").gameObject;
		scrollView = GameUtility.FindDeepChild<UIScrollView> (gameObject, "Content/ScrollView");
		grid = GameUtility.FindDeepChild<UIGrid> (gameObject, "Content/ScrollView/Grid");
		btnStartMatch = GameUtility.FindDeepChild (gameObject, "Content/btnStartMatch").gameObject;

		changehunliObj = GameUtility.FindDeepChild (gameObject, "ChangeHunli").gameObject;
		input = GameUtility.FindDeepChild<UIInput> (gameObject, "ChangeHunli/BG/input");
		btnChange = GameUtility.FindDeepChild (gameObject, "ChangeHunli/BG/btnChange").gameObject;
		btnCloseChange = GameUtility.FindDeepChild (gameObject, "ChangeHunli/mask").gameObject;
		titleSp = GameUtility.FindDeepChild (gameObject, "titleSp").gameObject;
		vsEffect = GameUtility.FindDeepChild (gameObject, "VSEffect").gameObject;

		// Twenty slots are created up front to match the "/20" capacity shown in lblCnt, so later
		// updates only toggle and refill them.
		for (int i = 0; i < 20; i++) {
			NGUITools.AddChild (grid.gameObject, smallPlayerInfoTemplate);
		}
		itemScripts.Clear ();
		// Collects every child of the grid, including the 20 just added, so itemScripts and the
		// grid children share indices.
		for (int i = 0; i < grid.transform.childCount; i++) {
			GameObject itemObj = grid.transform.GetChild (i).gameObject;
			itemScripts.Add (itemObj.GetComponent<SmallPlayerInfo> ());
			itemObj.SetActive (true);
		}

		UIEventListener.Get (btnClose).onClick = OnClickClose;
		UIEventListener.Get (btnStartMatch).onClick = OnClickStartMatch;
		UIEventListener.Get (btnModify).onClick = OnClickModify;
		UIEventListener.Get (btnChange).onClick = OnClickChange;
		UIEventListener.Get (btnCloseChange).onClick = OnClickCloseChange;
	}

	public override void InitWindowData(){
		base.InitWindowData ();
		windowData.showMode = UIWindowShowMode.HideOther;
		windowData.windowType = UIWindowType.Normal;
	}

	public override void ShowWindow(){
		base.ShowWindow();

		// Registration happens on each show and is undone in HideWindowDirectly, so messages reach
		// the window only while it is visible.
		this.RegisterMessage(this, MessageList);

		changehunliObj.SetActive (false);

		titleSp.SetActive (GameData.isUsePlate);

		// NFC scanning is used only when no plate is in use and the device supports NFC; with a
		// plate, IDs come in as ble_nfc_id_get instead.
		if (!GameData.isUsePlate && GameData.isSupportNfc) {
			isUsedNFC = true;
			PlatformTools.StartNFCScan ();
		} else {
			isUsedNFC = false;
		}

		if (GameData.isUsePlate) {
			PlatformTools.StartBleWork ();
			GameData.isReceiveBle = true;
		}

		// Redrawing here also starts the first delayed NFC scan or enables plate input if the
		// match is not yet full.
		UpdateSmallConnectView ();

		scrollView.ResetPosition ();

		vsEffect.SetActive (false);

		//友盟统计添加(10v10开始界面)：
		Umeng.GA.StartLevel("Level_10V10");
	}

	IEnumerator Test(){
		int i = 25;
		while (i < 45) {
			SpObject rUseParam = new SpObject (SpObject.ArgType.Table, new object[]{
				"type", 2,
				"id", "qrcode0"+i.ToString()
			});
			Message.Send (MsgType.CG_GET_TOP_INFO, rUseParam, new Message.PtAction (Get_Top_Info_Callback),true);
			yield return new WaitForSeconds (0.5f);
			i++;
		}
	}
	

	/// <summary>
	/// 重载HideWindowDirectly (只限于该界面不需要退出动画 的情况下 才可以调用)
	/// </summary>
	public override void HideWindowDirectly()
	{
		base.HideWindowDirectly ();

		this.RemoveMessage(this, MessageList);

		ModelManager.Instance.HideAllRenderTexture();

		// Detaches Get_Top_Info_Callback from CG_GET_TOP_INFO, the protocol this window sends for
		// every scan.
		Message.RemoveProtocolCallback (MsgType.CG_GET_TOP_INFO,Get_Top_Info_Callback);

		// Stops accepting plate input once the window is gone, the counterpart of the flag set in
		// ShowWindow.
		GameData.isReceiveBle = false;
	}

	private void UpdateSmallConnectView(){
		// A full roster stops plate input; otherwise input is re-armed, and NFC gets a fresh scan
		// after 0.5 s.
		if (GameData.model10v10Data.IsPlayerFull ()) {
			if (GameData.isUsePlate) {
				GameData.isReceiveBle = false;
			}
		} else {
			if (isUsedNFC) {
				Invoke ("DelayStartNFCScan", 0.5f);
			}
			if (GameData.isUsePlate) {
				GameData.isReceiveBle = true;
			}
		}

		// Example: 9 joined players shows "9/20".
		lblCnt.text = GameData.model10v10Data.takePartInList.Count.ToString () + "/20";
		lblHunli.text = GameData.model10v10Data.selectHunli.ToString ();

		// Filled slots show players; past them, the first empty slot shows Connecting and the rest
		// Unconnected until index 6, after which hiding depends on whether the count is even.
		for (int i = 0; i < itemScripts.Count; i++) {
			// 第一行
			if (i < GameData.model10v10Data.takePartInList.Count) {
				itemScripts [i].gameObject.SetActive (true);
				itemScripts [i].InitItem ((int)SmallPlayerInfoType.SmallConnect, (int)SmallPlayerInfoState.HaveInfo, GameData.model10v10Data.takePartInList [i]);

			} else if (i >= 6) { // -> i > GameData.model10v10Data.takePartInList.Count. 第二行
				if (GameData.model10v10Data.takePartInList.Count % 2 == 0) {
					// 偶数的时候 当前第一行是满的，第二行开始不满
					if (i > GameData.model10v10Data.takePartInList.Count + 1) {
						itemScripts [i].gameObject.SetActive (false);
					} else {
						itemScripts [i].gameObject.SetActive (true);
						if (i == GameData.model10v10Data.takePartInList.Count) {
							itemScripts [i].InitItem ((int)SmallPlayerInfoType.SmallConnect, (int)SmallPlayerInfoState.Connecting, null);
						} else {
							itemScripts [i].InitItem ((int)SmallPlayerInfoType.SmallConnect, (int)SmallPlayerInfoState.Unconnected, null);
						}
					}
				} else {
					// Odd count: only the slot at the count itself shows Connecting. Example:
					// count 7 makes slot 7 Connecting and hides slots 8 and up. With count 3,
					// every slot from 6 up is hidden.
					if (i > GameData.model10v10Data.takePartInList.Count) {
						itemScripts [i].gameObject.SetActive (false);
					} else {
						itemScripts [i].gameObject.SetActive (true);
						itemScripts [i].InitItem ((int)SmallPlayerInfoType.SmallConnect, (int)SmallPlayerInfoState.Connecting, null);
					}
				}
			} else {
				// Slots below 6 that are past the joined players always stay visible. Example:
				// count 3 makes slot 3 Connecting and slots 4–5 Unconnected.
				itemScripts [i].gameObject.SetActive (true);
				if (i == GameData.model10v10Data.takePartInList.Count) {
					itemScripts [i].InitItem ((int)SmallPlayerInfoType.SmallConnect, (int)SmallPlayerInfoState.Connecting, null);
				} else {
					itemScripts [i].InitItem ((int)SmallPlayerInfoType.SmallConnect, (int)SmallPlayerInfoState.Unconnected, null);
				}
			}
		}

		// Reposition runs after the visibility changes so the grid closes the gaps left by hidden
		// slots.
		grid.Reposition ();

		// Starting needs at least 8 joined players. The button's first child is shown when it is
		// enabled and the second when it is disabled.
		if (GameData.model10v10Data.takePartInList.Count >= 8 ) {
			btnStartMatch.GetComponent<UIButton> ().isEnabled = true;
			btnStartMatch.transform.GetChild (0).gameObject.SetActive (true);
			btnStartMatch.transform.GetChild (1).gameObject.SetActive (false);
		} else {
			btnStartMatch.GetComponent<UIButton> ().isEnabled = false;
			btnStartMatch.transform.GetChild (0).gameObject.SetActive (false);
			btnStartMatch.transform.GetChild (1).gameObject.SetActive (true);
		}
	}

	private void OnClickClose(GameObject go){
		SoundManager.instance.PlayingSound (SoundType.BUTTON_CLICK);
		UIManager.GetInstance ().ShowMessageBox (OTManager.Get("tips_is_exit_match"),(GameObject obj)=>{
			UIManager.GetInstance().ShowWindow(WindowID.WindowID_MatchTypeSelect);
			UIManager.GetInstance().CloseMessageBox();

			// Pending delayed scans are cancelled before stopping, so a queued DelayStartNFCScan
			// cannot restart scanning after the player leaves.
			if(isUsedNFC) {
				CancelInvoke("DelayStartNFCScan");
				PlatformTools.StopNFCScan();
			}

		}, (GameObject obj)=> {
			UIManager.GetInstance().CloseMessageBox();
		});
	}

	private void OnClickStartMatch(GameObject go){
		SoundManager.instance.PlayingSound (SoundType.BUTTON_CLICK);
		UIManager.GetInstance ().ShowMessageBox (OTManager.Get("tips_start_match_with_current_cnt", GameData.model10v10Data.takePartInList.Count.ToString() ),(GameObject obj)=>{

			if(isUsedNFC) {
				CancelInvoke("DelayStartNFCScan");
				PlatformTools.StopNFCScan();
			}

			vsEffect.SetActive(true);
			// Both tweens are reset before playing so the VS animation restarts from its first
			// frame on every confirmation.
			GameUtility.FindDeepChild<TweenPosition>(vsEffect,"vs_v").ResetToBeginning();
			GameUtility.FindDeepChild<TweenPosition>(vsEffect,"vs_s").ResetToBeginning();
			GameUtility.FindDeepChild<TweenPosition>(vsEffect,"vs_v").PlayForward();
			GameUtility.FindDeepChild<TweenPosition>(vsEffect,"vs_s").PlayForward();
			SoundManager.instance.PlayingSound(SoundType.VS);

			UIManager.GetInstance().CloseMessageBox();

			// The SmallVS window opens 2 seconds later, after the VS animation and sound have had
			// time to play.
			Invoke("ShowSmallVSView",2);

		}, (GameObject obj)=> {
			UIManager.GetInstance().CloseMessageBox();
		});
	}

	private void ShowSmallVSView(){
		UIManager.GetInstance ().ShowWindow (WindowID.WindowID_SmallVS);
	}

	private void OnClickModify(GameObject go){
		SoundManager.instance.PlayingSound (SoundType.BUTTON_CLICK);
		changehunliObj.SetActive (true);
	}

	private void OnClickChange(GameObject go){
		SoundManager.instance.PlayingSound (SoundType.BUTTON_CLICK);
		// Empty input is rejected here; any other text that is not a whole number reads as 0 and is
		// rejected below.
		if (input.value == string.Empty) {
			UIManager.GetInstance ().ShowTipsView (OTManager.Get("tips_input_can_not_null"));
		} else {
			int newHunli;
			// TryParse leaves newHunli at 0 for non-numeric text, which the positive check below
			// then rejects.
			int.TryParse (input.value, out newHunli);
			// The power level must be a positive multiple of 100 and no joined player may fall below
			// it, so raising it cannot exclude someone already in.
			if (newHunli > 0 && newHunli % 100 == 0) {
				if (GameData.model10v10Data.IsHunliOfAllPlayerEnough (newHunli)) {
					GameData.model10v10Data.selectHunli = newHunli;
					lblHunli.text = GameData.model10v10Data.selectHunli.ToString ();
					changehunliObj.SetActive (false);
					UIManager.GetInstance ().ShowTipsView (OTManager.Get("tips_modify_success"));
				} else {
					UIManager.GetInstance ().ShowTipsView (OTManager.Get("tips_hunli_of_someone_not_enough"));
				}
			} else {
				UIManager.GetInstance ().ShowTipsView (OTManager.Get("tips_hunli_need_x100"));
			}
			// The field is cleared after every non-empty attempt, whether the value was accepted
			// or rejected.
			input.value = string.Empty;

		}
	}

	private void OnClickCloseChange(GameObject go){
		SoundManager.instance.PlayingSound (SoundType.BUTTON_CLICK);
		changehunliObj.SetActive (false);
	}

	private IEnumerator MoveScrollView(){
		// Eases the scroll view toward the target x over 30 frames in equal steps. Example: moving
		// from 0 to -600 shifts it by -20 each frame.
		float posX = GameData.model10v10Data.GetCurScrollViewMove ();
		float curPosX = scrollView.transform.localPosition.x;
		float frameX = (posX - curPosX) / 30;
		for (int i = 0; i < 30; i++) {
			scrollView.transform.localPosition = new Vector3 (scrollView.transform.localPosition.x + frameX, scrollView.transform.localPosition.y, scrollView.transform.localPosition.z);
			// The clip offset is set to the negated position so the panel's visible area stays in
			// place while the content moves.
			scrollView.gameObject.GetComponent<UIPanel> ().clipOffset = new Vector2 (-scrollView.transform.localPosition.x, 0);
			yield return new WaitForEndOfFrame ();
		}
	}

	#region implemented abstract members of UIBaseWindow

	public override void OnMessage (IMessage message)
	{
		string evt_type = message.Name;
		switch (evt_type) {
		// A lost plate turns plate mode off and sends a coach to the coach main window. Confirming
		// the box opens the Arena window.
		case "plate_disconnect":{
			GameData.isUsePlate = false;

			if(GameData.isCoachLogin) {
				UIManager.GetInstance().ShowWindow(WindowID.WindowID_MainCoach);
			}
			UIManager.GetInstance().ShowMessageBox(OTManager.Get("tips_plate_disconnect"),(GameObject obj)=>{
				UIManager.GetInstance().ShowWindow(WindowID.WindowID_Arena);

				UIManager.GetInstance().CloseMessageBox();
			},(GameObject obj)=> {
				UIManager.GetInstance().CloseMessageBox();
			});
			break;
		}
		case "nfc_id_get":{
			string nfcId = (string)message.Body;
			// Duplicates are caught locally before any request. NFC IDs are sent with type 1 and
			// QR codes with type 2.
			if (GameData.model10v10Data.IsTopExistingByNfcId (nfcId)) {
				UIManager.GetInstance ().ShowTipsView (OTManager.Get("tips_top_exist"));
			} else {
				SpObject rUseParam = new SpObject (SpObject.ArgType.Table, new object[]{
					"type", 1,
					"id", nfcId
				});
				Message.Send (MsgType.CG_GET_TOP_INFO, rUseParam, new Message.PtAction (Get_Top_Info_Callback),true);
			}
			break;
		}
		case "qrcode_get":{
				GameData.playerData.lastConnectType = ConnectType.QrCode;
			string qrCode = (string)message.Body;
			if (GameData.model10v10Data.IsTopExistingByQrCode (qrCode)) {
				UIManager.GetInstance ().ShowTipsView (OTManager.Get("tips_top_exist"));
			} else {
				SpObject rUseParam = new SpObject (SpObject.ArgType.Table, new object[]{
					"type", 2,
					"id", qrCode
				});
				Message.Send (MsgType.CG_GET_TOP_INFO, rUseParam, new Message.PtAction (Get_Top_Info_Callback),true);
			}
			break;
		}
		case "ble_nfc_id_get":{
			string nfcId = (string)message.Body;

			if (GameData.model10v10Data.IsTopExistingByNfcId (nfcId)) {
				UIManager.GetInstance ().ShowTipsView (OTManager.Get("tips_top_exist"));
			} else {
				// Plate input is paused while the lookup is pending. Get_Top_Info_Callback turns
				// it back on unless the roster is full.
				GameData.isReceiveBle = false;

				SpObject rUseParam = new SpObject (SpObject.ArgType.Table, new object[]{
					"type", 1,
					"id", nfcId
				});
				Message.Send (MsgType.CG_GET_TOP_INFO, rUseParam, new Message.PtAction (Get_Top_Info_Callback),true);
			}
			break;
		}
		case "nfc_enter_setting_false":{
			isUsedNFC = false;
			break;
		}
		case "small_match_player_info_delete":{
			// A removed player only needs a redraw; the roster data has already changed by the
			// time this message arrives.
			UpdateSmallConnectView();
			break;
		}
		}
	}
		
	#endregion

	public void Get_Top_Info_Callback(TimeCode timeCode, SpObject response = null, SpObject request=null )
	{
		if(timeCode == TimeCode.OK)
		{
			UIManager.GetInstance().HideNetDelay();
			if (response != null) {
				// err_code 0 means the server knows the ID. A player whose name is already joined,
				// or whose top_hunli is below selectHunli, is turned away with a tip.
				int err_code = response ["err_code"].AsInt ();
				if (err_code == 0) {
					if (response ["char_name"] != null && GameData.model10v10Data.IsPlayerExistingByName (response ["char_name"].AsString ())) {
						UIManager.GetInstance ().ShowTipsView (OTManager.Get("tips_one_player_one_top"));
					} else if (response ["top_hunli"].AsInt () < GameData.model10v10Data.selectHunli) {
						UIManager.GetInstance ().ShowTipsView (OTManager.Get("tips_hunli_not_enough_to_play",response ["top_hunli"].AsInt().ToString()));

					} else {
						// Only an accepted player is added. The grid is then redrawn and the
						// scroll view moved to the position GetCurScrollViewMove reports.
						GameData.model10v10Data.AddPlayer (response);
						UpdateSmallConnectView ();
						StartCoroutine ("MoveScrollView");
					}

					// Runs whether the player was accepted or turned away, so scanning always
					// resumes until the roster is full.
					if (GameData.model10v10Data.IsPlayerFull ()) {
						if (GameData.isUsePlate) {
							GameData.isReceiveBle = false;
						}
					} else {
						if(isUsedNFC) {
							Invoke ("DelayStartNFCScan",0.5f);
						}
						if (GameData.isUsePlate) {
							GameData.isReceiveBle = true;
						}
					}
				} else {
					// A nonzero err_code shows a tip and restarts input the same way, with no
					// player added.
					UIManager.GetInstance ().ShowTipsView (OTManager.Get("tips_top_nonexistence"));

					if(isUsedNFC) {
						Invoke ("DelayStartNFCScan",0.5f);
					}
					if (GameData.isUsePlate) {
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
			// Retry resends the same request. Cancel resumes input directly: plate input, or an
			// immediate NFC scan with no delay.
			UIManager.GetInstance().ShowMessageBox(OTManager.Get("tips_is_connect_again"), (GameObject obj)=>{
				Message.Send(MsgType.CG_GET_TOP_INFO, request, new Message.PtAction(Get_Top_Info_Callback), true);
				UIManager.GetInstance().CloseMessageBox();
			}, (GameObject obj)=>{
				if (GameData.isUsePlate) {
					GameData.isReceiveBle = true;
				} else {
					if(isUsedNFC) {
						PlatformTools.StartNFCScan ();
					}
				}
				UIManager.GetInstance().CloseMessageBox();
			});
		}
		else {
			// Any other time code only resumes input, so a failed lookup does not leave scanning
			// stopped.
			if (GameData.isUsePlate) {
				GameData.isReceiveBle = true;
			} else {
				if(isUsedNFC) {
					PlatformTools.StartNFCScan ();
				}
			}
		}
	}

	/// <summary>
	/// Called by name through Invoke, so the method name must match the strings used with Invoke
	/// and CancelInvoke.
	/// </summary>
	private void DelayStartNFCScan(){
		PlatformTools.StartNFCScan ();
	}

	/// <summary>
	/// On success it stores pk_key from the response and opens the SmallVS window. A nonzero
	/// err_code does nothing, and a timeout only hides the delay indicator.
	/// </summary>
	public void Set_10v10_Tops_Callback(TimeCode timeCode, SpObject response = null, SpObject request=null )
	{
		if(timeCode == TimeCode.OK)
		{
			UIManager.GetInstance().HideNetDelay();
			int err_code = response ["err_code"].AsInt();
			if (err_code == 0) {
				GameData.model10v10Data.pk_key = response ["pk_key"].AsString ();
				UIManager.GetInstance().ShowWindow(WindowID.WindowID_SmallVS);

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
