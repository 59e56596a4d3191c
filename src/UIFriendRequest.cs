/*
 * Lists pending friend requests from GameData.friendTipsList in a popup, one item per entry. Item
 * clicks arrive as the accept or refuse messages registered on show, each carrying the item's
 * index, and OnMessage sends a reply request with op 1 or 2. The reply callback drops the answered
 * entry by account, then rebuilds the list; when no entries are left, it hides the request button
 * and closes the popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class UIFriendRequest : UIBaseWindow 
{
	public GameObject requestItemTemplate;

	//-----------------------------------------------------------
	private GameObject btnClose;
	private UIScrollView scrollView;
	private UIGrid grid;
	


	/// <summary>
	/// Message names this window listens for while shown. ShowWindow registers this list and
	/// HideWindow removes the same list.
	/// </summary>
	private List<string> MessageList = new List<string>();
	
	/// <summary>
	/// Index into friendTipsList taken from the last message body.
	/// </summary>
	private int replyIndex;

	public UIFriendRequest()
	{
		MessageList.Add("friend_add_reply_ok");
		MessageList.Add("friend_add_reply_not_ok");
	}
	
	public override void InitWindowOnAwake ()
	{
		windowID = WindowID.WindowID_FriendRequest;
		InitWindowData ();
		
		base.InitWindowOnAwake ();
		
		btnClose = GameUtility.FindDeepChild(gameObject, "BG/btnClose").gameObject;
		scrollView = GameUtility.FindDeepChild<UIScrollView>(gameObject, "BG/ScrollView");
		grid = GameUtility.FindDeepChild<UIGrid>(gameObject, "BG/ScrollView/Grid");


		UIEventListener.Get (btnClose).onClick = delegate {
			SoundManager.instance.PlayingSound (SoundType.BUTTON_CLICK);
			UIManager.GetInstance ().ReturnWindow ();
		};
	}
	
	public override void InitWindowData ()
	{
		base.InitWindowData ();
		
		windowData.showMode = UIWindowShowMode.NeedBack;
		windowData.windowType = UIWindowType.PopUp;
	}
	
	/// <summary>
	/// replyIndex restarts at 0, and items are built only when there are pending requests.
	/// </summary>
	public override void ShowWindow ()
	{
		base.ShowWindow ();
		
		RegisterMessage (this, MessageList);

		replyIndex = 0;

		if (GameData.friendTipsList.Count > 0) {
			StartCoroutine("_FillRequestItem");
		}
	}
	
	/// <summary>
	/// Removes the message registration and the reply callback that this window set up.
	/// </summary>
	public override void HideWindow (System.Action action = null)
	{
		base.HideWindow (action);
		
		RemoveMessage (this, MessageList);
		Message.RemoveProtocolCallback (MsgType.CG_FRIEND_ADD_REPLY, Friend_Add_Reply_Callback);
	}

	/// <summary>
	/// Resizes the grid to the request count. The yield lets destroyed children leave the grid
	/// before the loop, and each item then gets its index and the requester's name.
	/// </summary>
	IEnumerator _FillRequestItem ()
	{
		int cnt = 0;
		int membsCnt = GameData.friendTipsList.Count;
		
		if (membsCnt < grid.transform.childCount) {
			cnt = grid.transform.childCount - 1;
			while (cnt > membsCnt - 1) {
				Destroy(grid.transform.GetChild(cnt).gameObject);
				cnt--;
			}
			yield return new WaitForEndOfFrame();
		} else {
			cnt = grid.transform.childCount;
			while (cnt < membsCnt) {
				NGUITools.AddChild (grid.gameObject, requestItemTemplate);
				cnt++;
			}
		}
		
		int i = 0;
		while(i < grid.transform.childCount)
		{
			GameObject itemObj = grid.transform.GetChild(i).gameObject;
			itemObj.SetActive(true);
			
			FriendRequestItem itemScript = itemObj.GetComponent<FriendRequestItem>();
			// The index passed here is the one that later comes back as the message body.
			itemScript.InitItem(i, GameData.friendTipsList[i].name);
			
			i++;
		}
		grid.Reposition();
		scrollView.ResetPosition();
		yield return 0;
	}

	public override void OnMessage (IMessage message)
	{
		string messageName = message.Name;
		// The body is the index of the item clicked in friendTipsList; the reply removes the entry
		// by the account it was sent for, as the list may change before it comes back.
		replyIndex = (int)message.Body;
		switch (messageName) {
		case "friend_add_reply_ok":
			//同意
			SpObject request1 = new SpObject (SpObject.ArgType.Table, 
			                                  "account", GameData.playerData.account,
			                                  "friend_account", GameData.friendTipsList[replyIndex].account,
			                                  "op", 1);
			Message.Send (MsgType.CG_FRIEND_ADD_REPLY, request1, Friend_Add_Reply_Callback);
			break;
		case "friend_add_reply_not_ok":
			//拒绝
			SpObject request2 = new SpObject (SpObject.ArgType.Table, 
			                                  "account", GameData.playerData.account,
			                                  "friend_account", GameData.friendTipsList[replyIndex].account,
			                                  "op", 2);
			Message.Send (MsgType.CG_FRIEND_ADD_REPLY, request2, Friend_Add_Reply_Callback);
			break;
		}
	}
	
	public void Friend_Add_Reply_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
	{
		if (timeCode == TimeCode.OK) {
			UIManager.GetInstance().HideNetDelay();

			// Every entry with the replied account is removed, whatever the error code. For
			// example, after the only request is answered the list is empty, so the button is
			// hidden and the popup returns.
			GameData.friendTipsList.RemoveAll(tips => tips.account == request["friend_account"].AsString());
			if (GameData.friendTipsList.Count > 0) {
				StartCoroutine ("_FillRequestItem");
			} else {
				//隐藏按钮的代理
				Facade.Instance.SendMessageCommand ("hide_btn_friend_request");
				UIManager.GetInstance ().ReturnWindow ();
			}

			// err_code 0 shows a success tip only for accepts (op 1). Codes 1 and 2 report that
			// one of the two friend lists is full, and any other code shows nothing.
			int errorCode = response["err_code"].AsInt();
			if (errorCode == 0) {
				if (request["op"].AsInt() == 1) {
					UIManager.GetInstance ().ShowTipsView (OTManager.Get("tips_friend_add_success"));
				}
			} else if (errorCode == 1) {
				UIManager.GetInstance ().ShowTipsView (OTManager.Get("tips_your_friend_full"));
			} else if (errorCode == 2) {
				UIManager.GetInstance ().ShowTipsView (OTManager.Get("tips_his_friend_full"));
			}
		} else if (timeCode == TimeCode.TimeDelay) {
			UIManager.GetInstance().ShowNetDelay();
		} else if (timeCode == TimeCode.TimeOut) {
			UIManager.GetInstance().HideNetDelay();		
			UIManager.GetInstance ().ShowTipsView(OTManager.Get("tips_network_not_good"));
		}
	}
}
