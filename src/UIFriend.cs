/*
 * Shows the friend list popup and holds the row components it and related windows use. On show,
 * UIFriend requests the list, and _FillFriendItem resizes the grid to one row each for the coach,
 * the system account and the friends, then initialises each row through FriendItem. Likes travel
 * through messages: a row posts "click_btn_like", the window sends CG_FRIEND_LIKE and, on success,
 * bumps that row's count. "delete_friend_update_friend_view" removes a row by account.
 * FriendRequestItem and LeaveMsgItem are simple rows, and MoveGrid tweens a UIGrid by whole cells.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 社区: the player's coach, the system account and the friends, most hunli first. A popup over
/// the home screen; the rows open the friend info and the chat.
/// </summary>
public class UIFriend : UIBaseWindow
{
	/// <summary>
	/// Prefab cloned for each row; rows are reused across openings.
	/// </summary>
	public GameObject friendItemTemplate;

	private GameObject btnClose;
	private GameObject btnAddFriend;
	private UIScrollView scrollView;
	private UIGrid grid;

	/// <summary>
	/// Registered while shown and removed in HideWindow.
	/// </summary>
	private List<string> MessageList = new List<string> {
		"click_btn_like",
		"delete_friend_update_friend_view"
	};

	public override void InitWindowOnAwake ()
	{
		windowID = WindowID.WindowID_Friend;
		InitWindowData ();
		base.InitWindowOnAwake ();

		btnClose = GameUtility.FindDeepChild (gameObject, "BG/btnClose").gameObject;
		btnAddFriend = GameUtility.FindDeepChild (gameObject, "BG/btnAddFriend").gameObject;
		scrollView = GameUtility.FindDeepChild<UIScrollView> (gameObject, "BG/ScrollView");
		grid = GameUtility.FindDeepChild<UIGrid> (gameObject, "BG/ScrollView/Grid");

		UIEventListener.Get (btnClose).onClick = delegate {
			SoundManager.instance.PlayingSound (SoundType.BUTTON_CLICK);
			UIManager.GetInstance ().ReturnWindow ();
		};
		UIEventListener.Get (btnAddFriend).onClick = delegate {
			SoundManager.instance.PlayingSound (SoundType.BUTTON_CLICK);
			UIManager.GetInstance ().ShowWindow (WindowID.WindowID_AddFriend);
		};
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
		RegisterMessage (this, MessageList);

		SpObject request = new SpObject (SpObject.ArgType.Table, "account", GameData.playerData.account);
		// The reply goes to Get_Friend_List_Callback; HideWindow removes that callback and the
		// like callback.
		Message.Send (MsgType.CG_GET_FRIEND_LIST, request, Get_Friend_List_Callback);
	}

	public override void HideWindow (Action action = null)
	{
		base.HideWindow (action);
		RemoveMessage (this, MessageList);
		Message.RemoveProtocolCallback (MsgType.CG_GET_FRIEND_LIST, Get_Friend_List_Callback);
		Message.RemoveProtocolCallback (MsgType.CG_FRIEND_LIKE, Friend_Like_Callback);
	}

	public void Get_Friend_List_Callback (TimeCode timeCode, SpObject response = null, SpObject request = null)
	{
		if (timeCode == TimeCode.OK) {
			UIManager.GetInstance ().HideNetDelay ();
			// Filling runs as a coroutine because shrinking the grid has to wait a frame.
			StartCoroutine (_FillFriendItem (response));
		} else if (timeCode == TimeCode.TimeDelay) {
			UIManager.GetInstance ().ShowNetDelay ();
		} else if (timeCode == TimeCode.TimeOut) {
			UIManager.GetInstance ().HideNetDelay ();
			UIManager.GetInstance ().ShowTipsView (OTManager.Get ("tips_network_not_good"));
		}
	}

	IEnumerator _FillFriendItem (SpObject data)
	{
		// An empty coach account means no coach row, so the system row comes first.
		string coachAccount = SOReader.ReadString (data, "coach_account", string.Empty);
		SpObject friends = data ["friend_datas"];
		// A missing friend list counts as zero friends; the system row is still shown.
		int friendCnt = (friends == null ? 0 : friends.GetCount ());
		// The coach row (when the player has a coach), the system row, then one row a friend.
		int membsCnt = (coachAccount == string.Empty ? 0 : 1) + 1 + friendCnt;

		int cnt = 0;
		// For example, 5 existing rows and 3 needed destroys children 4 and 3, then waits a frame
		// so that childCount is 3 before rows are indexed.
		if (membsCnt < grid.transform.childCount) {
			cnt = grid.transform.childCount - 1;
			while (cnt > membsCnt - 1) {
				Destroy (grid.transform.GetChild (cnt).gameObject);
				cnt--;
			}
			yield return new WaitForEndOfFrame ();
		} else {
			cnt = grid.transform.childCount;
			while (cnt < membsCnt) {
				NGUITools.AddChild (grid.gameObject, friendItemTemplate);
				cnt++;
			}
		}

		int i = 0;
		// Rows run coach, system, then friends in reply order, each friend ranked j + 1.
		if (coachAccount != string.Empty) {
			GetItem (i).InitCoachItem (SOReader.ReadString (data, "coach_name", string.Empty), SOReader.ReadInt (data, "coach_level", 0),
				coachAccount, GameData.chatData.IsHasTipsByAccount (coachAccount));
			i++;
		}
		GetItem (i).InitSystemItem ();
		i++;
		for (int j = 0; j < friendCnt; j++, i++) {
			FriendItem item = GetItem (i);
			// Type 1 later lets the friend-info window show its delete button.
			item.InitItem (friends [j], 1, j + 1, GameData.chatData.IsHasTipsByAccount (SOReader.ReadString (friends [j], "account", string.Empty)));
			item.InitLikeMsg (friends [j]);
		}
		// Each row is named after its account.
		for (i = 0; i < membsCnt; i++) {
			grid.transform.GetChild (i).name = GetItem (i).friendAccount;
		}
		// Lays out the rows and returns the scroll view to its start.
		grid.Reposition ();
		scrollView.ResetPosition ();
	}

	/// <summary>
	/// Activates the row, which may be an inactive clone, and returns its FriendItem; index must be
	/// below childCount.
	/// </summary>
	private FriendItem GetItem (int index)
	{
		GameObject itemObj = grid.transform.GetChild (index).gameObject;
		itemObj.SetActive (true);
		return itemObj.GetComponent<FriendItem> ();
	}

	/// <summary>
	/// Linear search over all rows, including the coach and system rows; returns null if no row
	/// matches.
	/// </summary>
	private FriendItem GetItemByAccount (string account)
	{
		foreach (Transform child in grid.transform) {
			FriendItem item = child.GetComponent<FriendItem> ();
			if (item.friendAccount == account)
				return item;
		}
		return null;
	}

	public override void OnMessage (IMessage message)
	{
		switch (message.Name) {
		case "click_btn_like":
			// The body is the friend's account, posted by FriendItem.OnClickLike.
			SpObject request = new SpObject (SpObject.ArgType.Table,
			                                 "account", GameData.playerData.account,
			                                 "friend_account", (string)message.Body);
			Message.Send (MsgType.CG_FRIEND_LIKE, request, Friend_Like_Callback);
			break;
		case "delete_friend_update_friend_view":
			FriendItem item = GetItemByAccount ((string)message.Body);
			if (item != null) {
				// Detaching first removes the row from the grid's children at once, since Destroy
				// is deferred, so Reposition does not lay it out.
				item.transform.parent = null;
				Destroy (item.gameObject);
				grid.Reposition ();
			}
			break;
		}
	}

	public void Friend_Like_Callback (TimeCode timeCode, SpObject response = null, SpObject request = null)
	{
		if (timeCode == TimeCode.OK) {
			UIManager.GetInstance ().HideNetDelay ();
			// The account is read back from the echoed request; the count rises only if the server
			// says ok and the row still exists.
			FriendItem item = GetItemByAccount (request ["friend_account"].AsString ());
			if (SOReader.ReadBool (response, "ok", false) && item != null) {
				item.AddLikeCnt ();
			}
		} else if (timeCode == TimeCode.TimeDelay) {
			UIManager.GetInstance ().ShowNetDelay ();
		} else if (timeCode == TimeCode.TimeOut) {
			UIManager.GetInstance ().HideNetDelay ();
			UIManager.GetInstance ().ShowTipsView (OTManager.Get ("tips_network_not_good"));
		}
	}
}


/// <summary>
/// One list row for the coach, the system account or a friend. Each Init method sets the account,
/// acc_type and name that the chat button copies into chatData.
/// </summary>
public class FriendItem : MonoBehaviour {
    private UISprite headIcon = null;
    private UILabel lbltext = null;
    private UILabel lblPlayerName = null;
    private UILabel lblPlayerLevel = null;
    private GameObject dengjiTextObj = null;
    private GameObject btnChat1 = null;
    private GameObject btnChat2 = null;
    private GameObject bg3 = null;
    private UISprite rankIcon = null;
    private UILabel lblRank = null;
    private GameObject hunliTextObj = null;
    private UILabel lblHunli = null;
    private GameObject likeMsgObj = null;
    private GameObject btnLike = null;
    private UILabel lblLikeCnt = null;
    private GameObject likedIcon = null;
    
    /// <summary>
    /// Set only by InitItem; OnClickItem reads it only when isPlayer is true.
    /// </summary>
    private SpObject friendData = null;
    
    /// <summary>
    /// True only for friend rows, so only those open the friend-info window on click.
    /// </summary>
    private bool isPlayer = false;
    /// <summary>
    /// Type given by UIFriend; 1 makes the delete button visible in friend info.
    /// </summary>
    private int itemType = 0;
    private string account = string.Empty;
    private int acc_type = 0;        // 1: 教练， 2：玩家， 3：系统
    /// <summary>
    /// Inside this class, name means this field, which hides the inherited Object.name; UIFriend
    /// names the row's GameObject through its transform.
    /// </summary>
    private string name = string.Empty;

    public string friendAccount {
        get { return account; }
    }

    void Awake() {
        headIcon = GameUtility.FindDeepChild<UISprite>(gameObject, "headbg/headIcon");
        lbltext = GameUtility.FindDeepChild<UILabel>(gameObject, "Player/mingzi");
        lblPlayerName = GameUtility.FindDeepChild<UILabel>(gameObject, "Player/lblPlayerName");
        lblPlayerLevel = GameUtility.FindDeepChild<UILabel>(gameObject, "Player/lblPlayerLevel");
        dengjiTextObj = GameUtility.FindDeepChild(gameObject, "Player/dengji").gameObject;
        btnChat1 = GameUtility.FindDeepChild(gameObject, "Player/btnChat1").gameObject;
        btnChat2 = GameUtility.FindDeepChild(gameObject, "Player/btnChat2").gameObject;
        bg3 = GameUtility.FindDeepChild(gameObject, "bg3").gameObject;
        rankIcon = GameUtility.FindDeepChild<UISprite>(gameObject, "rankIcon");
        lblRank = GameUtility.FindDeepChild<UILabel>(gameObject, "lblRank");
        hunliTextObj = GameUtility.FindDeepChild(gameObject, "Player/hunli").gameObject;
        lblHunli = GameUtility.FindDeepChild<UILabel>(gameObject, "Player/lblHunli");
        likeMsgObj = GameUtility.FindDeepChild(gameObject, "LikeMsg").gameObject;
        btnLike = GameUtility.FindDeepChild(gameObject, "LikeMsg/btnLike").gameObject;
        lblLikeCnt = GameUtility.FindDeepChild<UILabel>(gameObject, "LikeMsg/lblLikeCnt");
        likedIcon = GameUtility.FindDeepChild(gameObject, "LikeMsg/likedIcon").gameObject;

        // The whole row is clickable; the chat and like buttons have their own handlers.
        UIEventListener.Get(gameObject).onClick = OnClickItem;
        UIEventListener.Get(btnChat1).onClick = OnClickChat;
        UIEventListener.Get(btnChat2).onClick = OnClickChat;
        UIEventListener.Get(btnLike).onClick = OnClickLike;
    }

    public void InitCoachItem(string _name, int level, string _account, bool isHasMsg = false) {
        isPlayer = false;

        account = _account;
        acc_type = 1;
        name = _name;

        lbltext.text = OTManager.Get("text_jiaolian");
        lblPlayerName.text = name;
        dengjiTextObj.SetActive(true);
        // The level name is looked up by a key built from the numeric level.
        lblPlayerLevel.text = OTManager.Get("coach_level_name_" + level);
        headIcon.spriteName = "X_touxiang9";
        hunliTextObj.SetActive(false);
        lblHunli.text = string.Empty;
        bg3.SetActive(true);
        // Exactly one chat button is visible: btnChat1 when the account has tips, btnChat2
        // otherwise.
        btnChat1.SetActive(isHasMsg);
        btnChat2.SetActive(!isHasMsg);
        rankIcon.gameObject.SetActive(false);
        lblRank.gameObject.SetActive(false);
        likeMsgObj.SetActive(false);
    }

    public void InitSystemItem() {
        isPlayer = false;
        
        // The system row always targets chatData.systemAcc.
        account = GameData.chatData.systemAcc;
        acc_type = 3;
        name = OTManager.Get("text_system_name");
        lbltext.text = OTManager.Get("text_mingzi");
        bool isHasMsg = GameData.chatData.IsHasTipsByAccount(account);

        headIcon.spriteName = "xitong";
        lblPlayerName.text = name;
        dengjiTextObj.SetActive(false);
        lblPlayerLevel.text = string.Empty;
        hunliTextObj.SetActive(false);
        lblHunli.text = string.Empty;
        bg3.SetActive(false);
        btnChat1.SetActive(isHasMsg);
        btnChat2.SetActive(!isHasMsg);
        rankIcon.gameObject.SetActive(false);
        lblRank.gameObject.SetActive(false);
        likeMsgObj.SetActive(false);
    }

    public void InitItem(SpObject data, int type, int rankNum, bool isHasMsg = false) {
        isPlayer = true;
        itemType = type;
        friendData = data;

        account = SOReader.ReadString(friendData, "account", string.Empty);
        acc_type = 2;
        name = SOReader.ReadString(friendData, "name", string.Empty);

        lbltext.text = OTManager.Get("text_mingzi");
        // The icon number is appended to the sprite prefix; a missing icon gives "X_touxiang0".
        headIcon.spriteName = "X_touxiang" + SOReader.ReadInt(friendData, "icon", 0);
        lblPlayerName.text = name;
        dengjiTextObj.SetActive(true);
        // The grade name is derived from experience, not stored in the reply.
        lblPlayerLevel.text = ConfigData.instance.gradeConfig.GetGradeNameByExp(SOReader.ReadInt(friendData, "exp", 0));
        hunliTextObj.SetActive(true);
        lblHunli.text = SOReader.ReadInt(friendData, "hunli", 0).ToString();
        bg3.SetActive(true);
        btnChat1.SetActive(isHasMsg);
        btnChat2.SetActive(!isHasMsg);

        // Ranks 1–3 use a sprite, e.g. rank 2 shows "f_rank_2"; rank 4 and above show the number
        // as text.
        if(rankNum <= 3) {
            rankIcon.gameObject.SetActive(true);
            lblRank.gameObject.SetActive(false);
            rankIcon.spriteName = "f_rank_" + rankNum;
        }
        else {
            rankIcon.gameObject.SetActive(false);
            lblRank.gameObject.SetActive(true);
            lblRank.text = rankNum.ToString();
        }
        // The like area starts hidden; InitLikeMsg must run after this to show it.
        likeMsgObj.SetActive(false);
    }

    /// <summary>
    /// Reads like_cnt and is_like_today from the same friend entry; only one of the like button and
    /// the liked icon is shown.
    /// </summary>
    public void InitLikeMsg(SpObject likeInfo) {
        likeMsgObj.SetActive(true);
        lblLikeCnt.text = SOReader.ReadInt(likeInfo, "like_cnt", 0).ToString();
        bool is_like_today = SOReader.ReadBool(likeInfo, "is_like_today", false);
        btnLike.SetActive(!is_like_today);
        likedIcon.SetActive(is_like_today);
    }

    public void AddLikeCnt() {
        // Parses the label text, which InitLikeMsg wrote as an integer string, and switches to the
        // liked state.
        lblLikeCnt.text = (int.Parse(lblLikeCnt.text) + 1).ToString();
        btnLike.SetActive(false);
        likedIcon.SetActive(true);
    }

    private void OnClickItem(GameObject go) {
        if(isPlayer) {
            SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
            // The static fields are set before ShowWindow, which the friend-info window reads when
            // it opens.
            UIFriendInfo.friendAccount = friendData["account"].AsString();
            UIFriendInfo.isShowDeleteBtn = (itemType == 1 ? true : false);
            GameData.lastView = LastView.Friend;
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_FriendInfo);
        }
    }

    /// <summary>
    /// The target is written into the shared chatData before ShowWindow, because UIChat reads it
    /// when it opens.
    /// </summary>
    private void OnClickChat(GameObject go) {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        GameData.chatData.curFriendAccout = account;
        GameData.chatData.acc_type = acc_type;
        GameData.chatData.curFriendName = name;
        UIManager.GetInstance().ShowWindow(WindowID.WindowID_Chat);
    }

    private void OnClickLike(GameObject go) {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        Facade.Instance.SendMessageCommand("click_btn_like", friendAccount);
    }
}

/// <summary>
/// Row for a pending friend request; the index given to InitItem is sent with the accept or refuse
/// message so the listener knows which request was answered.
/// </summary>
public class FriendRequestItem : MonoBehaviour {
    private UILabel lblName = null;
    private GameObject btnAccept = null;
    private GameObject btnRefuse = null;

    private int index = 0;

    void Awake() {
        lblName = GameUtility.FindDeepChild<UILabel>(gameObject, "name");
        btnAccept = GameUtility.FindDeepChild(gameObject, "btnAccept").gameObject;
        btnRefuse = GameUtility.FindDeepChild(gameObject, "btnRefuse").gameObject;

        UIEventListener.Get(btnAccept).onClick = (click_go) => {
            Facade.Instance.SendMessageCommand("friend_add_reply_ok", index);
        };
        UIEventListener.Get(btnRefuse).onClick = (click_go) => {
            Facade.Instance.SendMessageCommand("friend_add_reply_not_ok", index);
        };
    }

    public void InitItem(int _index, string _name) {
        lblName.text = _name;
        index = _index;
    }
}

/// <summary>
/// Row for a left message: sender icon and name, text, and the date it was left.
/// </summary>
public class LeaveMsgItem : MonoBehaviour {
    private UISprite headIcon = null;
    private UILabel lblName = null;
    private UILabel lblTime = null;
    private UILabel lblMsg = null;

    void Awake() {
        headIcon = GameUtility.FindDeepChild<UISprite>(gameObject, "headbg/headIcon");
        lblName = GameUtility.FindDeepChild<UILabel>(gameObject, "lblName");
        lblTime = GameUtility.FindDeepChild<UILabel>(gameObject, "lblTime");
        lblMsg = GameUtility.FindDeepChild<UILabel>(gameObject, "lblMsg");
    }

    public void InitItem(SpObject data) {
        headIcon.spriteName = "X_touxiang" + SOReader.ReadInt(data, "icon", 0);
        lblName.text = SOReader.ReadString(data, "name", string.Empty);
        lblMsg.text = SOReader.ReadString(data, "msg", string.Empty);
        // The stored time is read as an int, passed to Util.GetTime as a string, and shown in the
        // current culture's short date format.
        DateTime leave_time = Util.GetTime(SOReader.ReadInt(data, "leave_time", 0).ToString());
        lblTime.text = leave_time.ToShortDateString();
    }
}

/// <summary>
/// Tweens a UIGrid's position by whole cells, using a TweenPosition added at Awake.
/// </summary>
public class MoveGrid : MonoBehaviour {
    private UIGrid grid = null;
    private TweenPosition twPos = null;
    private float dur = 1.0f;

    void Awake() {
        grid = gameObject.GetComponent<UIGrid>();
        twPos = gameObject.AddComponent<TweenPosition>();
    }

    /// <summary>
    /// Moves by moveOffset cells from the current position, taking 1 s per cell; e.g. a horizontal
    /// grid with 200-wide cells and offset -2 tweens 400 left over 2 s. An offset of 0 does
    /// nothing.
    /// </summary>
    public void MoveContent(int moveOffset) {
        if(moveOffset == 0)
            return;
        twPos.from = gameObject.transform.localPosition;
        if(grid.arrangement == UIGrid.Arrangement.Horizontal) {
            twPos.to = gameObject.transform.localPosition + new Vector3(grid.cellWidth * moveOffset, 0, 0);
        }
        else if(grid.arrangement == UIGrid.Arrangement.Vertical) {
            twPos.to = gameObject.transform.localPosition + new Vector3(0, grid.cellHeight * moveOffset, 0);
        }
        twPos.duration = dur * Mathf.Abs(moveOffset);
        // Resetting first makes the tween replay from the newly set start rather than where the
        // last run ended.
        twPos.ResetToBeginning();
        twPos.PlayForward();
    }
}
