/*
 * Renders one chat message as a bubble, using the "His" half when the sender name differs from the
 * local player's name and the "My" half otherwise. It sizes the bubble from the message length and
 * reports the resulting row height, which the chat list uses to stack rows. Awake must run before
 * InitItem, because it caches the child widgets and reads the real font size and width. For the
 * player's own messages, red and blue icons show the send status, and clicking the red icon posts
 * "resend_chat_msg" with this row's index.
 */
using UnityEngine;

public class ChatRecordItem : MonoBehaviour {
    private GameObject hisObj = null;
    private GameObject myObj = null;
    private UISprite hisBg = null;
    private UISprite myBg = null;
    private UILabel lblHisMsg = null;
    private UILabel lblMyMsg = null;
    private GameObject redIcon = null;
    private GameObject blueIcon = null;
    /// <summary>
    /// Background height plus a 6 px gap, written only by InitItem, so it reads 0 until the item
    /// has been initialised once.
    /// </summary>
    private int _curItemHeight = 0;
    public int curItemHeight {
        get { return _curItemHeight; }
    }

    /// <summary>
    /// Fallbacks only: Awake replaces both with the "His" label's font size and width, so both
    /// halves are measured against that label.
    /// </summary>
    private const int _FontSize = 18;
    private const int _MaxWidth = 450;
    private int fontSize = _FontSize;
    private int maxWidth = _MaxWidth;

    /// <summary>
    /// Row position given by the list; it is sent back with the resend message so the window knows
    /// which record to resend.
    /// </summary>
    private int index = 0;

    void Awake() {
        hisObj = GameUtility.FindDeepChild(gameObject, "His").gameObject;
        myObj = GameUtility.FindDeepChild(gameObject, "My").gameObject;
        hisBg = GameUtility.FindDeepChild<UISprite>(gameObject, "His");
        myBg = GameUtility.FindDeepChild<UISprite>(gameObject, "My");
        lblHisMsg = GameUtility.FindDeepChild<UILabel>(gameObject, "His/lblMsg");
        lblMyMsg = GameUtility.FindDeepChild<UILabel>(gameObject, "My/lblMsg");
        redIcon = GameUtility.FindDeepChild(gameObject, "My/red").gameObject;
        blueIcon = GameUtility.FindDeepChild(gameObject, "My/blue").gameObject;
        fontSize = lblHisMsg.fontSize;
        maxWidth = (int)lblHisMsg.localSize.x;
        UIEventListener.Get(redIcon).onClick = OnClickReSend;
    }

    public void InitItem(ChatRecordInfo info, int _index) {
        index = _index;
        // The sender name and a full-width colon are part of the shown text, so they count toward
        // the estimated width.
        string msg = info.name + "：" + info.msg;
        int bgLength = 0;
        // Width assumes every character is fontSize wide, plus 40 padding; e.g. size 18 with 10
        // chars gives 180 < 450, so 220; 30 chars gives 540, so it is capped at 490.
        if(fontSize * msg.Length < maxWidth)
            bgLength = fontSize * msg.Length + 40;
        else
            bgLength = maxWidth + 40;

        if(info.name != GameData.playerData.name) {
            hisObj.SetActive(true);
            myObj.SetActive(false);
            lblHisMsg.text = msg;
            hisBg.width = bgLength;
            // Read after the text is assigned, so the label height already includes any wrapped
            // lines; 32 is padding.
            hisBg.height = (int)lblHisMsg.localSize.y + 32;
            _curItemHeight = hisBg.height + 6;
        }
        else {
            hisObj.SetActive(false);
            myObj.SetActive(true);            
            lblMyMsg.text = msg;
            myBg.width = bgLength;
            myBg.height = (int)lblMyMsg.localSize.y + 32;
            _curItemHeight = myBg.height + 6;
            // A message that fits on one line is right-aligned; a wrapped one is left-aligned so
            // the lines start evenly.
            if(fontSize * msg.Length < maxWidth)
                lblMyMsg.alignment = NGUIText.Alignment.Right;
            else
                lblMyMsg.alignment = NGUIText.Alignment.Left;
            // Both icons sit to the left of the bubble at a distance of its width plus a small
            // margin, so they move with every re-init.
            redIcon.transform.localPosition = new Vector3(-bgLength - 30, 0, 0);
            blueIcon.transform.localPosition = new Vector3(-bgLength - 20, 0, 0);
            // 1 and 4 hide the icons, 2 shows blue and 3 shows red; any other value leaves the
            // icons as a previous InitItem set them.
            if(info.status == 1 || info.status == 4)
                HideIcon();
            else if(info.status == 2)
                ShowBlueIcon();
            else if(info.status == 3)
                ShowRedIcon();
        }
    }

    public void HideIcon() {
        redIcon.SetActive(false);
        blueIcon.SetActive(false);
    }

    public void ShowRedIcon() {
        redIcon.SetActive(true);
        blueIcon.SetActive(false);
    }

    public void ShowBlueIcon() {
        redIcon.SetActive(false);
        blueIcon.SetActive(true);
    }

    /// <summary>
    /// Wired only to the red icon; the window decides whether the resend is accepted.
    /// </summary>
    private void OnClickReSend(GameObject go) {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        Facade.Instance.SendMessageCommand("resend_chat_msg", index);
    }
}
