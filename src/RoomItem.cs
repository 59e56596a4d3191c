using UnityEngine;

/// <summary>
/// One room of the month-match hall; a click asks the hall to enter it.
/// </summary>
public class RoomItem : MonoBehaviour
{
    private UILabel lblName;
    private int index;

    void Awake()
    {
        lblName = GameUtility.FindDeepChild<UILabel>(gameObject, "lblName");
        UIEventListener.Get(gameObject).onClick = OnClickItem;
    }

    public void InitItem(string roomName, int _index)
    {
        lblName.text = roomName;
        index = _index;
    }

    private void OnClickItem(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        Facade.Instance.SendMessageCommand(NotiConst.ONCLICK_ROOM_ITEM, index);
    }
}
