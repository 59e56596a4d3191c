/*
 * Chat popup for one conversation, chosen by GameData.chatData.curFriendAccout. ShowWindow
 * registers "resend_chat_msg", decides whether input is allowed, draws the stored records and
 * starts GetChatMsg, which polls the server for new messages every 5 seconds. Sending first
 * appends the message to chatData and redraws, then sends it. The callback maps the result to a
 * record status (1 sending, 4 delivered, 2 delayed, 3 failed) in both chatData and the matching
 * ChatRecordItem. isCanSend is shared by sending, resending and polling, so only one send is in
 * flight at a time. HideWindow unregisters everything, stops polling and destroys all rows.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class UIChat : UIBaseWindow {
    /// <summary>
    /// Prefab cloned once for each chat record.
    /// </summary>
    public GameObject itemTemplate = null;
    private GameObject btnClose = null;
    private UILabel lblTitle = null;
    private UIInput input = null;
    private GameObject btnSend = null;
    private GameObject notSend = null;
    private UIScrollView scrollView = null;
    private GameObject records = null;

    /// <summary>
    /// Index into the conversation's record list and also the child index in records; the two match
    /// because _FillChatRecordItem keeps one row per record in the same order.
    /// </summary>
    private int curSendIndex = 0;
    /// <summary>
    /// False while a send awaits its reply; new sends, resends and polling all wait on it.
    /// </summary>
    private bool isCanSend = true;

    /// <summary>
    /// While true, _FillChatRecordItem scrolls to the newest rows even when the row count did not
    /// change.
    /// </summary>
    private bool isNewOpen = true; 
    
    private List<string> MessageList = new List<string>{
        "resend_chat_msg"
    };

    public override void InitWindowOnAwake() {
        windowID = WindowID.WindowID_Chat;
        InitWindowData();
        base.InitWindowOnAwake();

        btnClose = GameUtility.FindDeepChild(gameObject, "Content/btnClose").gameObject;
        lblTitle = GameUtility.FindDeepChild<UILabel>(gameObject, "Content/title");
        input = GameUtility.FindDeepChild<UIInput>(gameObject, "Content/input");
        btnSend = GameUtility.FindDeepChild(gameObject, "Content/btnSend").gameObject;
        notSend = GameUtility.FindDeepChild(gameObject, "Content/notSend").gameObject;
        scrollView = GameUtility.FindDeepChild<UIScrollView>(gameObject, "Content/Records/ScrollView");
        records = GameUtility.FindDeepChild(gameObject, "Content/Records/ScrollView/records").gameObject;

        UIEventListener.Get(btnClose).onClick = OnClickClose;
        UIEventListener.Get(btnSend).onClick = OnClickSend;
    }

    public override void InitWindowData() {
        base.InitWindowData();

        windowData.showMode = UIWindowShowMode.NeedBack;
        windowData.windowType = UIWindowType.PopUp;
    }

    public override void ShowWindow() {
        base.ShowWindow();

        RegisterMessage(this, MessageList);

        lblTitle.text = OTManager.Get("text_chat_title", GameData.chatData.curFriendName);

        // acc_type 3 marks the system conversation (see FriendItem); the player may only write
        // there when logged in as the system account itself.
        if(GameData.chatData.acc_type == 3 && GameData.playerData.account != GameData.chatData.systemAcc) {
            notSend.SetActive(true);
            btnSend.SetActive(false);
            // Turning off the collider stops taps from focusing the input field.
            input.gameObject.GetComponent<BoxCollider>().enabled = false;
        }
        else {
            notSend.SetActive(false);
            btnSend.SetActive(true);
            input.gameObject.GetComponent<BoxCollider>().enabled = true;
        }
        
        // Reset on every open, in case the window was hidden with a send still pending.
        isCanSend = true;

        isNewOpen = true;
        UpdateMsgView();        
        // Started by name so that HideWindow can stop it with the same string.
        StartCoroutine("GetChatMsg");
    }

    public override void HideWindow(System.Action action = null) {
        base.HideWindow(action);

        RemoveMessage(this, MessageList);
        Message.RemoveProtocolCallback(MsgType.CG_SEND_CHAT_MSG, Send_Chat_Msg_Callback);
        Message.RemoveProtocolCallback(MsgType.CG_RECEIVE_CHAT_MSG, Receive_Chat_Msg_Callback);
        StopCoroutine("GetChatMsg");

        // Every row is destroyed, so the next open rebuilds rows from chatData, possibly for
        // another conversation.
        for(int i = records.transform.childCount - 1;i >= 0;i--)
            Destroy(records.transform.GetChild(i).gameObject);
    }

    private void OnClickClose(GameObject go) {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        // Runs only for the close button, not for other ways the window may be hidden.
        GameData.chatData.ResetRecordStatus(GameData.chatData.curFriendAccout);
        UIManager.GetInstance().ReturnWindow();
    }

    private void OnClickSend(GameObject go) {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        // An empty input or a send in flight ignores the click, although the click sound still
        // plays.
        if(input.value != string.Empty && isCanSend) {
            // The returned index is the new record's position; it becomes the target for the
            // status updates that follow.
            curSendIndex = GameData.chatData.SetChatMsgByAccount(GameData.chatData.curFriendAccout, GameData.playerData.name, input.value);
            // StartCoroutine runs _FillChatRecordItem up to its first yield at once, and the
            // add-rows branch has no yield, so the new row exists before UpdateRecordItemStatus.
            UpdateMsgView();
            UpdateRecordItemStatus(1);
            input.value = string.Empty;
            SendMsgToServer();
        }
    }

    private void SendMsgToServer() {
        List<ChatRecordInfo> msgs = GameData.chatData.GetChatMsgByAccount(GameData.chatData.curFriendAccout);
        // Skips sending when the index no longer points into the record list.
        if(curSendIndex < msgs.Count) {
            // The sender's type: 1 for a coach login, 2 for a player, and 3 when the player is the
            // system account.
            int acc_type = (GameData.isCoachLogin ? 1 : 2);
            if(GameData.playerData.account == GameData.chatData.systemAcc)
                acc_type = 3;
            ChatRecordInfo info = msgs[curSendIndex];
            SpObject request = new SpObject(SpObject.ArgType.Table,
                "account", GameData.playerData.account,
                "acc_type", acc_type,
                "friend_account", GameData.chatData.curFriendAccout,
                "friend_acc_type", GameData.chatData.acc_type,
                "chat_msg", info.msg);
            // The record is marked 1 (sending) before the request goes out; the callback then
            // moves it to 4, 2 or 3.
            GameData.chatData.ChangeRecordStatus(GameData.chatData.curFriendAccout, curSendIndex, 1);
            isCanSend = false;
            Message.Send(MsgType.CG_SEND_CHAT_MSG, request, Send_Chat_Msg_Callback, true);
        }
    }

    /// <summary>
    /// On OK, the "ok" flag picks delivered (4) or failed (3). On TimeDelay the record becomes 2
    /// and isCanSend stays false, so sending and polling stay blocked until a later callback. Any
    /// other code marks the record failed and unblocks sending.
    /// </summary>
    public void Send_Chat_Msg_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null) {
        if(timeCode == TimeCode.OK) {
            isCanSend = true;
            UIManager.GetInstance().HideNetDelay();
            bool is_ok = SOReader.ReadBool(response, "ok", false);
            if(is_ok) {
                UpdateRecordItemStatus(1);
                GameData.chatData.ChangeRecordStatus(GameData.chatData.curFriendAccout, curSendIndex, 4);
                // Counted in analytics only for sends the server accepted.
                Umeng.Analytics.Event("chat_send_count");
            }
            else {
                UpdateRecordItemStatus(3);
                GameData.chatData.ChangeRecordStatus(GameData.chatData.curFriendAccout, curSendIndex, 3);
            }
        }
        else if(timeCode == TimeCode.TimeDelay) {
            UpdateRecordItemStatus(2);
            GameData.chatData.ChangeRecordStatus(GameData.chatData.curFriendAccout, curSendIndex, 2);
        }
        else {
            UpdateRecordItemStatus(3);
            GameData.chatData.ChangeRecordStatus(GameData.chatData.curFriendAccout, curSendIndex, 3);
            isCanSend = true;
        }
    }

    /// <summary>
    /// Maps a status to the row's icons; an index past the last row does nothing, and statuses
    /// other than 1–3 change nothing.
    /// </summary>
    private void UpdateRecordItemStatus(int status) {
        if(curSendIndex < records.transform.childCount) {
            GameObject item = records.transform.GetChild(curSendIndex).gameObject;
            ChatRecordItem info = item.GetComponent<ChatRecordItem>();
            if(status == 1)
                info.HideIcon();
            else if(status == 2)
                info.ShowBlueIcon();
            else if(status == 3)
                info.ShowRedIcon();
        }
    }

    /// <summary>
    /// Unlike SendMsgToServer, acc_type here is fixed at 1 or 2 when the coroutine starts and never
    /// becomes 3.
    /// </summary>
    private IEnumerator GetChatMsg() {
        int acc_type = (GameData.isCoachLogin ? 1 : 2);
        while(true) {
            // Checks once per frame until the pending send is resolved.
            while(!isCanSend) {
                yield return new WaitForEndOfFrame();
            }
            SpObject request = new SpObject(SpObject.ArgType.Table,
                "account", GameData.playerData.account,
                "acc_type", acc_type,
                "friend_account", GameData.chatData.curFriendAccout,
                "friend_acc_type", GameData.chatData.acc_type);
            Message.Send(MsgType.CG_RECEIVE_CHAT_MSG, request, Receive_Chat_Msg_Callback, true);
            // The 5 s interval counts from when the request is sent, not from when its reply
            // arrives.
            yield return new WaitForSeconds(5);
        }
    }

    /// <summary>
    /// Friend messages are stored with the friend's name as sender, so ChatRecordItem draws them on
    /// the "His" side; in the system conversation the whole list goes to SetSystemMsg instead.
    /// RemoveTipsAccount runs on every OK reply, even an empty one.
    /// </summary>
    public void Receive_Chat_Msg_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null) {
        if(timeCode == TimeCode.OK) {
            UIManager.GetInstance().HideNetDelay();
            if(response != null && response["chat_msg_list"] != null && response["chat_msg_list"].GetCount() > 0) {
                if(GameData.chatData.curFriendAccout != GameData.chatData.systemAcc) {
                    for(int i = 0;i < response["chat_msg_list"].GetCount();i++) {
                        GameData.chatData.SetChatMsgByAccount(GameData.chatData.curFriendAccout, GameData.chatData.curFriendName, response["chat_msg_list"][i].AsString());
                    }
                }
                else {
                    GameData.chatData.SetSystemMsg(response["chat_msg_list"]);
                }
                
                UpdateMsgView();
            }
            GameData.chatData.RemoveTipsAccount(GameData.chatData.curFriendAccout);
        }
    }

    private void UpdateMsgView() {
        StartCoroutine("_FillChatRecordItem");
    }

    /// <summary>
    /// Brings the row count in line with the record count, by destroying surplus rows or cloning
    /// the template, then re-inits every row and stacks the rows downward. Each row's centre sits
    /// half its height below the previous bottom; e.g. heights 60 and 80 put rows at -30 and -100,
    /// leaving curHeight at -140.
    /// </summary>
    private IEnumerator _FillChatRecordItem() {
        List<ChatRecordInfo> msgs = GameData.chatData.GetChatMsgByAccount(GameData.chatData.curFriendAccout);
        if(msgs != null) {
            bool isMove = false;
            int memCnt = msgs.Count;
            int cnt = 0;

            if(memCnt < records.transform.childCount) {
                cnt = records.transform.childCount - 1;
                while(cnt > memCnt - 1) {
                    // 先将未显示的item删掉
                    Destroy(records.transform.GetChild(cnt).gameObject);
                    cnt--;
                }
                isMove = true;
                // Destroy takes effect at the end of the frame; waiting lets childCount drop
                // before the loop below indexes children and msgs.
                yield return new WaitForEndOfFrame();
            }
            else {
                cnt = records.transform.childCount;
                while(cnt < memCnt) {
                    // 再创建item
                    NGUITools.AddChild(records, itemTemplate);
                    isMove = true;
                    cnt++;
                }
            }

            // 刷新每一项
            int curHeight = 0;
            for(int i = 0;i < records.transform.childCount;i++) {
                GameObject itemObj = records.transform.GetChild(i).gameObject;
                itemObj.SetActive(true);
                ChatRecordItem itemScript = itemObj.GetComponent<ChatRecordItem>();
                // After the reconciliation the child count equals msgs.Count, so msgs[i] is in
                // range.
                itemScript.InitItem(msgs[i], i);
                curHeight -= itemScript.curItemHeight / 2;
                itemObj.transform.localPosition = new Vector3(0, curHeight, 0);
                curHeight -= itemScript.curItemHeight / 2;
            }
            if(isNewOpen || isMove) {
                // Content more than 360 tall is shifted so its bottom shows; e.g. a total of 500
                // gives moveHeight 140, the panel moves up 140 and its clip offset moves down 140.
                // Shorter content stays at the top.
                int moveHeight = -curHeight - 360;
                if(moveHeight < 0)
                    moveHeight = 0;
                scrollView.transform.localPosition = new Vector3(scrollView.transform.localPosition.x, -6.5f + moveHeight, scrollView.transform.localPosition.z);
                scrollView.gameObject.GetComponent<UIPanel>().clipOffset = new Vector2(0, -moveHeight);
            }
            // The backing collider and sprite span the content height, at least 360, with the
            // collider centred halfway down so it runs from 0 to -height; the width is fixed at
            // 620.
            int boxColliderHeight = -curHeight;
            if(boxColliderHeight < 360)
                boxColliderHeight = 360;
            records.GetComponent<BoxCollider>().size = new Vector3(620, boxColliderHeight, 1);
            records.GetComponent<BoxCollider>().center = new Vector3(0, -boxColliderHeight / 2, 0);
            records.GetComponent<UISprite>().height = boxColliderHeight;
        }
    }

    public override void OnMessage(IMessage message) {
        switch(message.Name) {
            case "resend_chat_msg": {
                // The body is the row index sent by ChatRecordItem; a resend made while another
                // send is pending is dropped.
                if(isCanSend) {
                    curSendIndex = (int)message.Body;
                    UpdateRecordItemStatus(1);
                    SendMsgToServer();
                }
            }
            break;
        }
    }
}
