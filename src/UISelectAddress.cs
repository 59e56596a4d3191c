/*
 * Runs a three-level province, city and area picker inside a popup window. ShowWindow resets the
 * shared static selection and draws the first level. Each list click comes back as an
 * "Onclick_Address_Select_Item" message; OnMessage stores the choice and moves one level deeper,
 * and UpdateView rebuilds the breadcrumb labels and the item list for the current level. The
 * breadcrumb labels let the user jump back to an earlier level. Picking an area sends
 * "Area_Address_Select" with the joined name and the area ID, then closes the window.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISelectAddress : UIBaseWindow
{
    /// <summary>
    /// Prefab cloned into the grid when the current level needs more rows than the grid holds. It
    /// must carry an AddressSelectItem, because UpdateView calls into that component on every
    /// active row.
    /// </summary>
    public GameObject addressSelectItemTemplate;
    // selectType: 1 province, 2 city, 3 area
    private static int selectType = 1;
    // selectResult: 0 nothing selected yet, otherwise the last level that was selected
    private static int selectResult;
    /// <summary>
    /// The chosen names are static, so they outlive any one window instance. InitSelectData clears
    /// them each time the window is shown.
    /// </summary>
    private static string selectProvince = string.Empty;
    private static string selectCity = string.Empty;
    private static string selectArea = string.Empty;
    private static string selectAddrID = string.Empty;
    private UILabel lblSelect1;
    private UILabel lblSelect2;
    private UILabel lblSelect3;
    private UIScrollView scrollView;
    private UIGrid grid;
    private GameObject mask;

    /// <summary>
    /// Message names are registered in ShowWindow and removed in HideWindow, so list clicks are
    /// handled only between those two calls.
    /// </summary>
    private List<string> MessageList;

    public UISelectAddress()
    {
        MessageList = new List<string>(){
            "Onclick_Address_Select_Item"
        };
    }

    public override void InitWindowOnAwake()
    {
        windowID = WindowID.WindowID_SelectAddress;
        InitWindowData();
        base.InitWindowOnAwake();
        lblSelect1 = GameUtility.FindDeepChild<UILabel>(gameObject, "content/selectAddr/select1");
        lblSelect2 = GameUtility.FindDeepChild<UILabel>(gameObject, "content/selectAddr/select2");
        lblSelect3 = GameUtility.FindDeepChild<UILabel>(gameObject, "content/selectAddr/select3");
        scrollView = GameUtility.FindDeepChild<UIScrollView>(gameObject, "content/ScrollView");
        grid = GameUtility.FindDeepChild<UIGrid>(gameObject, "content/ScrollView/Grid");
        mask = GameUtility.FindDeepChild(gameObject, "mask").gameObject;

        UIEventListener.Get(mask).onClick = OnClickClose;
        UIEventListener.Get(lblSelect1.gameObject).onClick = OnClickSelect;
        UIEventListener.Get(lblSelect2.gameObject).onClick = OnClickSelect;
        UIEventListener.Get(lblSelect3.gameObject).onClick = OnClickSelect;
    }

    public override void InitWindowData()
    {
        base.InitWindowData();
        windowData.showMode = UIWindowShowMode.NeedBack;
        windowData.windowType = UIWindowType.PopUp;
    }

    public override void ShowWindow()
    {
        base.ShowWindow();
        RegisterMessage(this, MessageList);
        // State is reset before UpdateView, so a reopened picker starts at the province list with
        // nothing selected.
        InitSelectData();
        UpdateView();
    }

    private void InitSelectData()
    {
        selectProvince = string.Empty;
        selectCity = string.Empty;
        selectArea = string.Empty;
        selectType = 1;
        selectResult = 0;
        selectAddrID = string.Empty;
    }

    public override void HideWindow(System.Action action = null)
    {
        base.HideWindow(action);
        RemoveMessage(this, MessageList);
    }

    void OnClickClose(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        UIManager.GetInstance().ReturnWindow();
    }

    /// <summary>
    /// Draws the breadcrumb. The label for the level being browsed is underlined and uses the
    /// highlight color, and the others use the plain color. The level right after the last
    /// selection shows the localized please-select text.
    /// </summary>
    private void UpdateBtn()
    {
        if(selectResult == 0)
        {
            lblSelect1.text = "[u][ffd633]" + OTManager.Get("text_please_select");
            Vector2 local1 = lblSelect1.localSize;
            // The collider is resized to the label's current width so the clickable area matches
            // the text. Centering it at half the width makes it span from the label's origin
            // across that width, and its height stays at 30. The same sizing is repeated in each
            // branch.
            lblSelect1.gameObject.GetComponent<BoxCollider>().center = new Vector3(local1.x/2,0,0);
            lblSelect1.gameObject.GetComponent<BoxCollider>().size = new Vector3(local1.x,30,0);
            lblSelect2.gameObject.SetActive(false);
            lblSelect3.gameObject.SetActive(false);
        }
        else if(selectResult == 1)
        {
            // With one level chosen, the second label shows please-select and the third stays
            // hidden, so the area level cannot be reached before a city is picked.
            lblSelect2.gameObject.SetActive(true);
            if(selectType == 1)
            {
                lblSelect1.text = "[u][ffd633]" + selectProvince;
                lblSelect2.text = "[00fcff]" + OTManager.Get("text_please_select");
            }
            else if(selectType == 2)
            {
                lblSelect1.text = "[00fcff]" + selectProvince;
                lblSelect2.text = "[u][ffd633]" + OTManager.Get("text_please_select");
            }
            Vector2 local1 = lblSelect1.localSize;
            lblSelect1.gameObject.GetComponent<BoxCollider>().center = new Vector3(local1.x/2,0,0);
            lblSelect1.gameObject.GetComponent<BoxCollider>().size = new Vector3(local1.x,30,0);
            Vector2 local2 = lblSelect2.localSize;
            lblSelect2.gameObject.GetComponent<BoxCollider>().center = new Vector3(local2.x/2,0,0);
            lblSelect2.gameObject.GetComponent<BoxCollider>().size = new Vector3(local2.x,30,0);
            // Labels are laid out left to right with a 10-unit gap, so the second label starts at
            // the first label's width plus 10.
            lblSelect2.gameObject.transform.localPosition = new Vector3(local1.x + 10,0,0);
            lblSelect3.gameObject.SetActive(false);
        }
        else
        {
            lblSelect2.gameObject.SetActive(true);
            lblSelect3.gameObject.SetActive(true);
            if(selectType == 1)
            {
                lblSelect1.text = "[u][ffd633]" + selectProvince;
                lblSelect2.text = "[00fcff]" + selectCity;
                if(selectResult == 2)
                {
                    lblSelect3.text = "[00fcff]" + OTManager.Get("text_please_select");
                }
                else
                {
                    lblSelect3.text = "[00fcff]" + selectArea;
                }
            }
            else if(selectType == 2)
            {
                lblSelect1.text = "[00fcff]" + selectProvince;
                lblSelect2.text = "[u][ffd633]" + selectCity;
                if(selectResult == 2)
                {
                    lblSelect3.text = "[00fcff]" + OTManager.Get("text_please_select");
                }
                else
                {
                    lblSelect3.text = "[00fcff]" + selectArea;
                }
            }
            else
            {
                lblSelect1.text = "[00fcff]" + selectProvince;
                lblSelect2.text = "[00fcff]" + selectCity;
                if(selectResult == 2)
                {
                    lblSelect3.text = "[u][ffd633]" + OTManager.Get("text_please_select");
                }
                else
                {
                    lblSelect3.text = "[u][ffd633]" + selectArea;
                }
            }
            Vector2 local1 = lblSelect1.localSize;
            lblSelect1.gameObject.GetComponent<BoxCollider>().center = new Vector3(local1.x/2,0,0);
            lblSelect1.gameObject.GetComponent<BoxCollider>().size = new Vector3(local1.x,30,0);
            Vector2 local2 = lblSelect2.localSize;
            lblSelect2.gameObject.GetComponent<BoxCollider>().center = new Vector3(local2.x/2,0,0);
            lblSelect2.gameObject.GetComponent<BoxCollider>().size = new Vector3(local2.x,30,0);
            Vector2 local3 = lblSelect3.localSize;
            lblSelect3.gameObject.GetComponent<BoxCollider>().center = new Vector3(local3.x/2,0,0);
            lblSelect3.gameObject.GetComponent<BoxCollider>().size = new Vector3(local3.x,30,0);
            lblSelect2.gameObject.transform.localPosition = new Vector3(local1.x + 10,0,0);
            // The third label sits after both widths plus two gaps. For example, widths of 80 and
            // 60 give an x of 160.
            lblSelect3.gameObject.transform.localPosition = new Vector3(local1.x + local2.x + 20,0,0);
        }
    }

    /// <summary>
    /// Rebuilds the list for the current level and scrolls so the selected entry is in view. Item
    /// rows are pooled and are never destroyed here.
    /// </summary>
    private void UpdateView()
    {
        UpdateBtn();
        List<string> itemList = new List<string>();
        List<string> addrIDList = new List<string>();
        string select = string.Empty;
        if(selectType == 1)
        {
            itemList = ConfigData.instance.areaConfig.GetProvinceList();
            select = selectProvince;
        }
        else if(selectType == 2)
        {
            itemList = ConfigData.instance.areaConfig.GetCityList(selectProvince);
            select = selectCity;
        }
        else
        {
            // Only the area level fetches IDs. The loop below indexes addrIDList with the same
            // index as itemList, so the two lists must line up one to one.
            itemList = ConfigData.instance.areaConfig.GetAreaList(selectProvince,selectCity);
            addrIDList = ConfigData.instance.areaConfig.GetAddrIDList(selectProvince,selectCity);
            select = selectArea;
        }

        // Grows the grid to at least the item count. Extra rows left over from a longer earlier
        // list are kept and hidden below.
        if(itemList.Count > grid.transform.childCount)
        {
            for(int i = grid.transform.childCount; i < itemList.Count; i++)
            {
                NGUITools.AddChild(grid.gameObject,addressSelectItemTemplate);
            }
        }
        // Holds the index of the entry matching the current selection. It stays 0 when nothing
        // matches, for instance on a first visit to a level.
        int alignCount = 0;
        for (int i = 0; i < grid.transform.childCount; i++)
        {
            GameObject go = grid.transform.GetChild(i).gameObject;
            if(i < itemList.Count)
            {
                go.SetActive(true);
                AddressSelectItem addrItemData = go.GetComponent<AddressSelectItem>();
                if(itemList[i] == select)
                {
                    if(selectType == 3)
                        addrItemData.InitItem(itemList[i],true,addrIDList[i]);
                    else
                        addrItemData.InitItem(itemList[i],true);
                    alignCount = i;
                }
                else
                {
                    if(selectType == 3)
                        addrItemData.InitItem(itemList[i],false,addrIDList[i]);
                    else
                        addrItemData.InitItem(itemList[i],false);
                }
            }
            else
            {
                go.SetActive(false);
            }
        }
        
        // Clamps the scroll target so the list does not scroll past its last six rows. With 20
        // items and the selection at index 18 the target becomes 14; with 4 items it becomes -2
        // and then 0.
        if(alignCount > itemList.Count-6)
        {
            alignCount = itemList.Count-6;
            if(alignCount < 0) alignCount = 0;
        }
        grid.Reposition();
        scrollView.ResetPosition();
        // Moves the scroll view up by 40 units per aligned row and the panel clip offset down by
        // the same amount, so the clipped region follows the content. An alignCount of 14 gives a
        // y of -43 + 560 = 517 and a clip offset of -560.
        scrollView.transform.localPosition = new Vector3(scrollView.transform.localPosition.x,-43f + (40 * alignCount),scrollView.transform.localPosition.z);
        scrollView.gameObject.GetComponent<UIPanel>().clipOffset = new Vector2(0,-40 * alignCount);
    }

    /// <summary>
    /// Breadcrumb clicks only switch the browsed level and redraw, and the stored selections stay
    /// unchanged. Any sender that is not the first or second label is treated as the third.
    /// </summary>
    void OnClickSelect(GameObject go)
    {
        if(go == lblSelect1.gameObject)
        {
            if(selectType != 1)
            {
                SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
                selectType = 1;
                UpdateView();
            }         
        }
        else if(go == lblSelect2.gameObject)
        {
            if(selectType != 2)
            {
                SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
                selectType = 2;
                UpdateView();
            }            
        }
        else
        {
            if(selectType != 3)
            {
                SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
                selectType = 3;
                UpdateView();
            }            
        }
    }

    public override void OnMessage(IMessage message)
    {
        string name = message.Name;
        switch (name)
        {
        case "Onclick_Address_Select_Item":
            // Records the level just picked before selectType advances. UpdateBtn reads this value
            // to decide how many labels to show.
            selectResult = selectType;
            if(selectType == 1)
            {
                // Province and city rows have no ID, so their message body is a plain string.
                selectProvince = (string)message.Body;
                selectType = 2;
                UpdateView();
            }
            else if(selectType == 2)
            {
                selectCity = (string)message.Body;
                selectType = 3;
                UpdateView();
            }
            else if(selectType == 3)
            {
                // Area rows carry an ID, so the body is the [name, id] array. Element 0 is
                // overwritten with province, city and area joined with no separator, element 1
                // keeps the ID, and that same array is forwarded.
                string[] address = (string[])message.Body;
                selectArea = address[0];
                selectAddrID = address[1];
                address[0] = selectProvince+selectCity+selectArea;
                Facade.Instance.SendMessageCommand("Area_Address_Select",address);
                UIManager.GetInstance().ReturnWindow();
            }
            break;
        }
    }
}
