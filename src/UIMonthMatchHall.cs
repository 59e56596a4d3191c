/*
 * Shows a list of match rooms fetched from the server and lets the player create a room or join
 * one, then opens the room window once the server accepts. Showing the window registers for
 * room-item click messages and sends a rooms request. Its callback stores the list in room_infos
 * and starts a coroutine that sizes the grid to the list and labels each item with its index. A
 * clicked item sends that index back as a message, which sets selectIndex and either joins at once
 * or asks for a password. The enter and create callbacks fill GameData.modelMonthMatchData before
 * switching windows, so room_infos must be loaded before any item click or password check.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIMonthMatchHall : UIBaseWindow
{
    /// <summary>
    /// Cloned into the grid for each room beyond the existing children; it must carry a RoomItem
    /// component, because _UpdateHallView calls GetComponent&lt;RoomItem&gt;() on every child and
    /// then uses the result.
    /// </summary>
    public GameObject  itemTemplate;
    GameObject         btnClose;
    UIScrollView       scrollView;
    UIGrid             grid;
    GameObject         btnCreateRoom;
    GameObject         btnRefresh;
    GameObject         createRoomMask;
    GameObject         createRoom;
    GameObject         btnCreateOK;
    UIInput            inputName;
    UIInput            inputHunli;
    UIInput            inputPassword1;
    GameObject         enterRoom;
    GameObject         enterRoomMask;
    GameObject         btnEnterOK;
    UIInput            inputPassword2;
    GameObject         titleSp;
    /// <summary>
    /// Last room list received from the server, read by position for room_name, room_password and
    /// pk_key; it stays null until the first response that has room_infos, and each later one
    /// replaces it.
    /// </summary>
    SpObject           room_infos;
    /// <summary>
    /// Position of the chosen room within room_infos, taken from the click message body; ShowWindow
    /// resets it to 0.
    /// </summary>
    int                selectIndex;

    /// <summary>
    /// Message names this window listens for while shown; each must have a matching case in
    /// OnMessage.
    /// </summary>
    List<string> MessageList;

    public UIMonthMatchHall()
    {
        MessageList = new List<string>() { "onclick_room_item" };
    }

    /// <summary>
    /// Every child is found by a path under this window, so these paths must match the prefab
    /// hierarchy.
    /// </summary>
    public override void InitWindowOnAwake()
    {
        windowID = WindowID.WindowID_MonthMatchHall;
        InitWindowData();
        base.InitWindowOnAwake();

        btnClose         = GameUtility.FindDeepChild(gameObject, "btnClose").gameObject;
        scrollView       = GameUtility.FindDeepChild<UIScrollView>(gameObject, "Content/ScrollView");
        grid             = GameUtility.FindDeepChild<UIGrid>(gameObject, "Content/ScrollView/Grid");
        btnCreateRoom    = GameUtility.FindDeepChild(gameObject, "Content/btnCreate").gameObject;
        btnRefresh       = GameUtility.FindDeepChild(gameObject, "Content/btnRefresh").gameObject;
        createRoomMask   = GameUtility.FindDeepChild(gameObject, "CreateRoom/mask").gameObject;
        createRoom       = GameUtility.FindDeepChild(gameObject, "CreateRoom").gameObject;
        btnCreateOK      = GameUtility.FindDeepChild(gameObject, "CreateRoom/btnCreateOK").gameObject;
        inputName        = GameUtility.FindDeepChild<UIInput>(gameObject, "CreateRoom/InputName");
        inputHunli       = GameUtility.FindDeepChild<UIInput>(gameObject, "CreateRoom/InputHunli");
        inputPassword1   = GameUtility.FindDeepChild<UIInput>(gameObject, "CreateRoom/InputPassword");
        enterRoom        = GameUtility.FindDeepChild(gameObject, "EnterRoom").gameObject;
        enterRoomMask    = GameUtility.FindDeepChild(gameObject, "EnterRoom/mask").gameObject;
        btnEnterOK       = GameUtility.FindDeepChild(gameObject, "EnterRoom/btnEnterOK").gameObject;
        inputPassword2   = GameUtility.FindDeepChild<UIInput>(gameObject, "EnterRoom/InputPassword");
        titleSp          = GameUtility.FindDeepChild(gameObject, "titleSp").gameObject;

        UIEventListener.Get(btnClose).onClick            = OnClickClose;
        UIEventListener.Get(btnRefresh).onClick          = OnClickRefresh;
        // The create panel opens with all three inputs cleared, and the name placeholder is set to
        // localized text; OnClickCreateOK uses that placeholder as the room name if the field is
        // left empty.
        UIEventListener.Get(btnCreateRoom).onClick       = delegate(GameObject go){ createRoom.SetActive(true);
                                                                                    inputName.value         = string.Empty;
                                                                                    inputName.defaultText   = OTManager.Get("text_sf_hero_combat");
                                                                                    inputHunli.value        = string.Empty;
                                                                                    inputPassword1.value    = string.Empty;};
        // Clicking the mask closes the create panel without sending anything; the enter mask below
        // does the same for its panel.
        UIEventListener.Get(createRoomMask).onClick      = delegate(GameObject go){ createRoom.SetActive(false); };
        UIEventListener.Get(btnCreateOK).onClick         = OnClickCreateOK;
        UIEventListener.Get(enterRoomMask).onClick       = delegate(GameObject go){ enterRoom.SetActive(false); };
        UIEventListener.Get(btnEnterOK).onClick          = OnClickEnterOK;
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

        // Only coaches of level 2 or higher can create rooms; others can only join listed ones.
        if(GameData.playerData.coach_level >= 2)
        {
            btnCreateRoom.SetActive(true);
        }
        else
        {
            btnCreateRoom.SetActive(false);
        }

        // Selection and both popups are reset so a reopened window does not show an old panel, and
        // then the room list is requested.
        selectIndex = 0;
        createRoom.SetActive(false);
        enterRoom.SetActive(false);
        RefreshView();
        titleSp.SetActive(GameData.isUsePlate);
    }

    public override void HideWindowDirectly()
    {
        base.HideWindowDirectly();
        RemoveMessage(this, MessageList);
        // The response handlers passed to Message.Send are removed together with the message
        // registration when the window hides.
        Message.RemoveProtocolCallback (MsgType.CG_GET_ROOMS_INFO   , Get_Rooms_Info_Callback);
        Message.RemoveProtocolCallback (MsgType.CG_ENTER_ROOM       , Enter_Room_Callback);
        Message.RemoveProtocolCallback (MsgType.CG_CREATE_ROOM      , Create_Room_Callback);
    }

    void OnClickClose(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        // Closing leads to the match type selection window.
        UIManager.GetInstance().ShowWindow(WindowID.WindowID_MatchTypeSelect);
    }

    void OnClickRefresh(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        RefreshView();
    }

    void RefreshView()
    {
        // With an empty account no request is sent, so the grid keeps whatever it showed before.
        if(GameData.playerData.account != string.Empty)
        {
            SpObject send = new SpObject(SpObject.ArgType.Table,
                                             "account", GameData.playerData.account);
            Message.Send(MsgType.CG_GET_ROOMS_INFO, send, Get_Rooms_Info_Callback);
        }
    }

    /// <summary>
    /// Only the OK case is handled here, unlike the enter and create callbacks. A response without
    /// room_infos leaves the previous list and grid as they were.
    /// </summary>
    public void Get_Rooms_Info_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
    {
        if(timeCode == TimeCode.OK)
        {
            UIManager.GetInstance().HideNetDelay();

            if(response != null && response["room_infos"] != null)
            {
                room_infos = response["room_infos"];
                StartCoroutine("_UpdateHallView");
            }
        }
    }

    /// <summary>
    /// An empty name or hunli falls back to the field's defaultText. The hunli text is sent as an
    /// integer via int.Parse, so "300" becomes 300. The password is sent as typed; an empty one
    /// makes the room joinable without a prompt (see OnMessage).
    /// </summary>
    void OnClickCreateOK(GameObject go)
    {
        string name = inputName.value;
        string hunli = inputHunli.value;

        if(name == string.Empty)
        {
            name = inputName.defaultText;
        }

        if(hunli == string.Empty)
        {
            hunli = inputHunli.defaultText;
        }

        SpObject send = new SpObject(SpObject.ArgType.Table,
                                         "account"      , GameData.playerData.account,
                                         "room_name"    , name,
                                         "room_password", inputPassword1.value,
                                         "hunli"        , int.Parse(hunli));

        Message.Send(MsgType.CG_CREATE_ROOM, send, Create_Room_Callback);
    }

    void OnClickEnterOK(GameObject go)
    {
        // The password is checked on the client against the room_password in the listed data; the
        // enter request itself carries only the pk_key.
        if(inputPassword2.value == room_infos[selectIndex]["room_password"].AsString())
        {
            EnterRoom();
        }
        else
        {
            UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_password_error"));
        }
    }

    void EnterRoom()
    {
        SpObject send = new SpObject(SpObject.ArgType.Table,
                                         "account"  , GameData.playerData.account,
                                         "pk_key"   , room_infos[selectIndex]["pk_key"]);

        Message.Send(MsgType.CG_ENTER_ROOM, send, Enter_Room_Callback);
    }

    public void Enter_Room_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
    {
        if(timeCode == TimeCode.OK)
        {
            UIManager.GetInstance().HideNetDelay();

            // err_code 0 means joined, 1 shows the room-full tip and 2 the match-over tip; any
            // other value shows nothing. The room name is looked up in the current list by pk_key,
            // while the owner and hunli come from the response.
            if(response["err_code"].AsInt() == 0)
            {
                GameData.modelMonthMatchData.ResetData();
                GameData.modelMonthMatchData.room_name              = GetRoomName(request["pk_key"].AsString());
                GameData.modelMonthMatchData.pk_key                 = request["pk_key"].AsString();
                GameData.modelMonthMatchData.room_owner_account     = response["room_owner_account"].AsString();
                GameData.modelMonthMatchData.selectHunli            = response["hunli"].AsInt();

                UIManager.GetInstance().ShowWindow(WindowID.WindowID_MonthMatchRoom);
            }
            else if(response["err_code"].AsInt() == 1)
            {
                UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_month_match_full"));
            }
            else if(response["err_code"].AsInt() == 2)
            {
                UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_match_is_over"));
            }
        }
        else if(timeCode == TimeCode.TimeDelay)
        {
            // TimeDelay shows the network-delay indicator, which the OK and TimeOut branches hide
            // again.
            UIManager.GetInstance().ShowNetDelay();
        }
        else if(timeCode == TimeCode.TimeOut)
        {
            UIManager.GetInstance().HideNetDelay();
            UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_network_not_good"));
        }
    }

    public void Create_Room_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
    {
        if(timeCode == TimeCode.OK)
        {
            UIManager.GetInstance().HideNetDelay();

            if(response["err_code"].AsInt() == 0)
            {
                createRoom.SetActive(false);
                GameData.modelMonthMatchData.ResetData();
                // After creating, the name, owner and hunli are copied from the request that was
                // sent, so this player is recorded as owner; only the pk_key comes from the
                // response.
                GameData.modelMonthMatchData.room_name              = request["room_name"].AsString();
                GameData.modelMonthMatchData.pk_key                 = response["pk_key"].AsString();
                GameData.modelMonthMatchData.room_owner_account     = request["account"].AsString();
                GameData.modelMonthMatchData.selectHunli            = request["hunli"].AsInt();

                UIManager.GetInstance().ShowWindow(WindowID.WindowID_MonthMatchRoom);
            }
            else if(response["err_code"].AsInt() == 1)
            {
                UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_has_the_same_room_name"));
            }
        }
        else if(timeCode == TimeCode.TimeDelay)
        {
            UIManager.GetInstance().ShowNetDelay();
        }
        else if(timeCode == TimeCode.TimeOut)
        {
            UIManager.GetInstance().HideNetDelay();
            UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_network_not_good"));
        }
    }

    /// <summary>
    /// Matches the grid's child count to the room count and labels each child with its room name
    /// and index. Destroy takes effect at the end of the frame, so the wait lets childCount drop
    /// before the labeling loop. For example, with 5 children and 3 rooms, children 4 and 3 are
    /// destroyed and then 0 to 2 are labeled. With 2 children and 4 rooms, two clones are added and
    /// 0 to 3 are labeled.
    /// </summary>
    IEnumerator _UpdateHallView()
    {
        // With no list at all, every item is removed.
        if(room_infos == null)
        {
            for(int i = grid.transform.childCount - 1; i >= 0; i--)
            {
                Destroy(grid.transform.GetChild(i).gameObject);
            }
            yield return new WaitForEndOfFrame();
        }
        else
        {
            int memCnt = room_infos.GetCount();

            if(memCnt < grid.transform.childCount)
            {
                for(int i = grid.transform.childCount - 1; i > memCnt - 1; i--)
                {
                    Destroy(grid.transform.GetChild(i).gameObject);
                }
                yield return new WaitForEndOfFrame();
            }
            else
            {
                for(int i = grid.transform.childCount; i < memCnt; i++)
                {
                    NGUITools.AddChild(grid.gameObject, itemTemplate);
                }
            }

            for(int i = 0; i < grid.transform.childCount; i++)
            {
                GameObject itemObj = grid.transform.GetChild(i).gameObject;
                itemObj.SetActive(true);
                RoomItem itemScript = itemObj.GetComponent<RoomItem>();
                // The index given to each item is the one later sent back as the onclick_room_item
                // message body.
                itemScript.InitItem(  room_infos[i]["room_name"].AsString(),
                                      i);
            }
        }

        // The grid layout and scroll position are recomputed after the set of children changes.
        grid.Reposition();
        scrollView.ResetPosition();
    }
 
    public override void OnMessage(IMessage message)
    {
        switch (message.Name)
        {
            case "onclick_room_item":
                // The message body is cast to int and used as an index into the current
                // room_infos.
                selectIndex = (int)message.Body;
                // A room with an empty password is joined immediately; otherwise the password
                // panel opens with its input cleared.
                if(room_infos[selectIndex]["room_password"].AsString() == string.Empty)
                {
                    EnterRoom();
                }
                else
                {
                    enterRoom.SetActive(true);
                    inputPassword2.value = string.Empty;
                }
                break;
        }
    }

    /// <summary>
    /// Linear search over the current list; returns an empty string when no entry has the given
    /// pk_key.
    /// </summary>
    string GetRoomName(string pk_key)
    {
        for(int i = 0; i < room_infos.GetCount(); i++)
        {
            if(room_infos[i]["pk_key"].AsString() == pk_key)
            {
                return room_infos[i]["room_name"].AsString();
            }
        }
        return string.Empty;
    }
}
