/*
 * Shows one clickable address entry whose text color reflects whether it is selected, and on click
 * posts "Onclick_Address_Select_Item" through Facade. Entries given an ID send a [name, id] string
 * array, and entries with an empty ID send only the name.
 */
using UnityEngine;

public class AddressSelectItem : MonoBehaviour
{
    private UILabel lblAddrName;
    private string addrName;
    private string addrID;

    void Awake()
    {
        lblAddrName = gameObject.GetComponent<UILabel>();
        UIEventListener.Get(gameObject).onClick = OnClickItem;
    }

    private void OnClickItem(GameObject go)
    {
		SoundManager.instance.PlayingSound (SoundType.BUTTON_CLICK);
        if(addrID == string.Empty)
        {
            Facade.Instance.SendMessageCommand("Onclick_Address_Select_Item",addrName);
        }
        else
        {
            string[] addr = new string[2];
            addr[0] = addrName;
            addr[1] = addrID;
            Facade.Instance.SendMessageCommand("Onclick_Address_Select_Item",addr);
        }
    }

    /// <summary>
    /// Must run after Awake, because it writes to the label that Awake looks up. The default empty
    /// ID selects the name-only message.
    /// </summary>
    public void InitItem(string name,bool isSelect = false,string addrid = "")
    {
        addrName = name;
        addrID = addrid;
        if(isSelect)
        {
            lblAddrName.text = "[ffd633]" + name;
        }
        else
        {
            lblAddrName.text = "[00fcff]" + name;
        }
    }
}
