/*
 * Pop-up window listing the player's exchange records. ShowWindow asks the server for them when an
 * account is set. The callback drives the network-delay indicator and, on success with records,
 * starts a coroutine that resizes the grid to the record count and fills each row. Hiding the
 * window removes that callback for the message type.
 */
using UnityEngine;
using System.Collections;

public class UIExChangeRecord : UIBaseWindow
{
    public GameObject recordTemplate;

    private GameObject btnClose;

    private UIScrollView scrollView;
    private UIGrid grid;

    public override void InitWindowOnAwake()
    {
        // windowID and the window data are set before the base call runs, and the children are
        // looked up after it.
        windowID = WindowID.WindowID_ExChangeRecord;
        InitWindowData();

        base.InitWindowOnAwake();

        btnClose = GameUtility.FindDeepChild(gameObject, "btnClose").gameObject;
        scrollView = GameUtility.FindDeepChild<UIScrollView>(gameObject, "ScrollView");
        grid = GameUtility.FindDeepChild<UIGrid>(gameObject, "ScrollView/Grid");

        UIEventListener.Get(btnClose).onClick = OnClickClose;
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
        // Without an account no request is sent, and the grid keeps whatever rows it already had.
        if(GameData.playerData.account!= string.Empty)
        {
            SpObject so = new SpObject(SpObject.ArgType.Table, new object[]{
                "account",GameData.playerData.account
            });
            Message.Send(MsgType.CG_GET_EXCHANGE_TOP_RECORDS, so, Get_Exchange_Top_Records_Callback, true);
        }
    }

    public override void HideWindow(System.Action action =null)
    {
        base.HideWindow(action);

        Message.RemoveProtocolCallback(MsgType.CG_GET_EXCHANGE_TOP_RECORDS, Get_Exchange_Top_Records_Callback);
    }

    private void OnClickClose(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        UIManager.GetInstance().ReturnWindow();
    }

    #region 协议回调
    public void Get_Exchange_Top_Records_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
    {
        if (timeCode == TimeCode.OK)
        {
            UIManager.GetInstance().HideNetDelay();
            // A missing or empty record list leaves the existing rows untouched.
            if (response != null && response["record_infos"] != null && response["record_infos"].GetCount() > 0)
            {
                StartCoroutine(_FillRecordItem(response["record_infos"]));
            }
        }
        else if (timeCode == TimeCode.TimeDelay)
        {
            UIManager.GetInstance().ShowNetDelay();
        }
        else if (timeCode == TimeCode.TimeOut)
        {
            UIManager.GetInstance().HideNetDelay();
        }
    }

    #endregion

    /// <summary>
    /// Surplus rows are destroyed rather than hidden, and Unity removes destroyed objects only at
    /// the end of the frame. The coroutine therefore waits before the fill loop reads childCount.
    /// Example: 5 rows and 3 records destroy rows 4 and 3; after the wait childCount is 3 and rows
    /// 0 to 2 are filled. Added clones count at once, so that branch needs no wait.
    /// </summary>
    private IEnumerator _FillRecordItem(SpObject record_infos)
    {
        int memsCnt = record_infos.GetCount();
        int cnt = 0;
        if (memsCnt < grid.transform.childCount)
        {
            cnt = grid.transform.childCount - 1;
            while (cnt > memsCnt - 1)
            {
                Destroy(grid.transform.GetChild(cnt).gameObject);
                cnt--;
            }
            yield return new WaitForEndOfFrame();
        }
        else
        {
            cnt = grid.transform.childCount;
            while (cnt < memsCnt)
            {
                NGUITools.AddChild(grid.gameObject, recordTemplate);
                cnt ++;
            }
        }

		//填充数据
        for (int i = 0; i < grid.transform.childCount; i++)
		{
            // The loop runs to childCount, which now equals the record count, so record_infos[i]
            // stays in range.
            GameObject itemObj = grid.transform.GetChild(i).gameObject;
			itemObj.SetActive(true);
			ExChangeRecordItem itemScript = itemObj.GetComponent<ExChangeRecordItem>();
            itemScript.InitItem(record_infos[i]);

		}

        grid.Reposition();

        scrollView.ResetPosition();

        yield return 0;
    }

}
