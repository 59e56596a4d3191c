/*
 * One entry in the top-name strip: it keeps a top id and shows btn1 when selected, btn2 otherwise.
 * A click sends "click_shop_top_name_item" with the id, and GetTopId lets the panel match items to
 * tops.
 */
using UnityEngine;

public class ShopTopNameItem : MonoBehaviour
{
    private GameObject btn1;
    private GameObject btn2;

    private UILabel lblText1;
    private UILabel lblText2;

    private int top_id;

    void Awake()
    {
        btn1 = GameUtility.FindDeepChild(gameObject, "btn1").gameObject;
        btn2 = GameUtility.FindDeepChild(gameObject, "btn2").gameObject;

        lblText1 = GameUtility.FindDeepChild<UILabel>(gameObject, "btn1/text");
        lblText2 = GameUtility.FindDeepChild<UILabel>(gameObject, "btn2/text");
        UIEventListener.Get(gameObject).onClick = OnClickItem;
    }

    public void InitItem(int id,string topName)
    {
        top_id = id;
        
        // Both labels get the name so that switching state never shows stale text.
        lblText1.text = topName;
        lblText2.text = topName;
    }

    public void UpdateBtnStatus(bool isSelect)
    {
        btn1.SetActive(isSelect);
        btn2.SetActive(!isSelect);
        
    }

    public int GetTopId()
    {
        return top_id;
    }

    private void OnClickItem(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        Facade.Instance.SendMessageCommand("click_shop_top_name_item", top_id);
    }
}
