/*
 * Awake finds the three state panels and the info widgets once, then wires the cancel and QR
 * buttons. InitItem shows only the panel that matches the state, and fills the info only when data
 * is given. type and playerNo are kept, so that Cancel can remove the player from the small-match
 * model or the month group's model. After that it broadcasts a redraw.
 */
using UnityEngine;

/// <summary>
/// One slot of a sign-in list (the small-match lobby, type SmallConnect, and a month-match group,
/// type MatchConnect). A slot with a player shows the number, the player and the top and can be
/// cancelled; the slot being connected offers a QR scan; the others stay empty.
/// </summary>
public class SmallPlayerInfo : MonoBehaviour
{
    private GameObject infoObj;
    private GameObject connectingObj;
    private GameObject unconnectedObj;

    private UILabel lblNo;
    private UISprite headIcon;
    private UILabel lblName;
    private UILabel lblTopName;
    private UILabel lblHunli;
    private UITexture topTexture;

    /// <summary>
    /// Holds a SmallPlayerInfoType as int; any other value makes Cancel remove nothing and only
    /// broadcast.
    /// </summary>
    private int type;
    /// <summary>
    /// Kept from the last data given; a call with null data leaves the previous number in place.
    /// </summary>
    private int playerNo;

    void Awake()
    {
        infoObj = GameUtility.FindDeepChild(gameObject, "Info").gameObject;
        connectingObj = GameUtility.FindDeepChild(gameObject, "Connecting").gameObject;
        unconnectedObj = GameUtility.FindDeepChild(gameObject, "Unconnected").gameObject;

        lblNo = GameUtility.FindDeepChild<UILabel>(gameObject, "Info/lblNo");
        headIcon = GameUtility.FindDeepChild<UISprite>(gameObject, "Info/headIcon");
        lblName = GameUtility.FindDeepChild<UILabel>(gameObject, "Info/lblName");
        lblTopName = GameUtility.FindDeepChild<UILabel>(gameObject, "Info/lblTopName");
        lblHunli = GameUtility.FindDeepChild<UILabel>(gameObject, "Info/lblHunli");
        topTexture = GameUtility.FindDeepChild<UITexture>(gameObject, "Info/topTexture");

        UIEventListener.Get(GameUtility.FindDeepChild(gameObject, "Info/btnCancel").gameObject).onClick = OnClickCancel;
        UIEventListener.Get(GameUtility.FindDeepChild(gameObject, "Connecting/btnQrCode").gameObject).onClick = OnClickQrCode;
    }

    /// <summary>
    /// type is a SmallPlayerInfoType, state a SmallPlayerInfoState; data is null for an empty slot.
    /// </summary>
    public void InitItem(int _type, int state, TakePartInData data)
    {
        type = _type;
        // A state matching none of the three values hides all three panels.
        infoObj.SetActive(state == (int)SmallPlayerInfoState.HaveInfo);
        connectingObj.SetActive(state == (int)SmallPlayerInfoState.Connecting);
        unconnectedObj.SetActive(state == (int)SmallPlayerInfoState.Unconnected);
        // An empty slot returns early, so the info labels keep whatever they showed before.
        if (data == null)
            return;

        playerNo = data.playerNo;
        lblNo.text = data.playerNo.ToString();
        // A missing char_name means no bound account, so the default head 1 and the not-bound text
        // are shown.
        if (data.playerInfo["char_name"] != null)
        {
            headIcon.spriteName = "X_touxiang" + data.playerInfo["char_icon"].AsInt().ToString();
            lblName.text = data.playerInfo["char_name"].AsString();
        }
        else
        {
            headIcon.spriteName = "X_touxiang1";
            lblName.text = OTManager.Get("text_not_binding_account");
        }
        lblTopName.text = data.playerInfo["top_name"].AsString();
        // top_hunli is shown as a number and also chooses the top's render texture.
        lblHunli.text = data.playerInfo["top_hunli"].AsInt().ToString();
        topTexture.mainTexture = ModelManager.Instance.GetTopRenderTexture(data.playerInfo["top_type"].AsInt(), data.playerInfo["top_hunli"].AsInt());
    }

    private void OnClickCancel(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        // The model chosen by type must match the list this slot belongs to, or the wrong player
        // number is removed.
        if (type == (int)SmallPlayerInfoType.SmallConnect)
        {
            GameData.model10v10Data.DeletePlayerInfoByNo(playerNo);
        }
        else if (type == (int)SmallPlayerInfoType.MatchConnect)
        {
            GameData.modelMonthMatchData.groupModelData.DeletePlayerInfoByNo(playerNo);
        }
        // The redraw message is sent for every type, even when nothing was removed.
        Facade.Instance.SendMessageCommand("small_match_player_info_delete");
    }

    private void OnClickQrCode(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        // Only starts the platform QR scan; this item does nothing with what is read.
        PlatformTools.StartQRCodeScan();
    }
}
