/*
 * One clickable accessory entry: it keeps its list index and shows the name on two labels, one
 * visible when selected and one when not. A click sends "click_shop_accessory_name_item" with that
 * index instead of calling the panel directly.
 */
using UnityEngine;

public class AccessoryItem : MonoBehaviour
{

    private GameObject btn1;
    private GameObject btn2;

    private UILabel lblText1;
    private UILabel lblText2;

    private int accessory_index;

    void Awake()
    {
        lblText1 = GameUtility.FindDeepChild<UILabel>(gameObject, "text1");
        lblText2 = GameUtility.FindDeepChild<UILabel>(gameObject, "text2");
        UIEventListener.Get(gameObject).onClick = OnClickItem;
    }

    public void InitItem(int index,string acccessoryName)
    {
        accessory_index = index;
        lblText1.text = acccessoryName;
        lblText2.text = acccessoryName;
    }

    public void UpdateBtnStatus(bool isSelect)
    {
        lblText1.gameObject.SetActive(isSelect);
        lblText2.gameObject.SetActive(!isSelect);
    }

    private void OnClickItem(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        Facade.Instance.SendMessageCommand("click_shop_accessory_name_item", accessory_index);
    }
}
