/*
 * Lists twenty coach slots for the monthly match, scrolls to the row holding the player's own
 * coach, and lets the room owner move on to the final. Awake builds the slots and wires the button
 * once. RefreshView relies on what Awake found and redraws every slot and the button's visibility
 * from the match data. The final button needs the data's start check to pass, and it asks for
 * confirmation while some groups are unfinished.
 */
using UnityEngine;

public class AllMatchView : MonoBehaviour
{
    public GameObject itemTemplate;

    private UIScrollView scrollView;
    private UIGrid grid;

    private GameObject btnFinalMatch;

    void Awake()
    {
        scrollView = GameUtility.FindDeepChild<UIScrollView>(gameObject, "ScrollView");
        grid = GameUtility.FindDeepChild<UIGrid>(gameObject, "ScrollView/Grid");

        btnFinalMatch = GameUtility.FindDeepChild(gameObject, "btnFinalMatch").gameObject;

        // 初始化
        for(int i = 0; i < 20; i++)
        {
            // Slots are made once here. RefreshView then walks every child of the grid and passes
            // each one its position.
            NGUITools.AddChild(grid.gameObject, itemTemplate);
        }
        grid.Reposition();

        UIEventListener.Get(btnFinalMatch).onClick = OnClickFinalMatch;
    }

    public void RefreshView()
    {
		// An empty owner account hides the button too, so only a set owner that equals this
		// player's account shows it.
		if(GameData.modelMonthMatchData.room_owner_account == string.Empty ||
		   GameData.modelMonthMatchData.room_owner_account != GameData.playerData.account){
			btnFinalMatch.SetActive(false);
		}else{
			btnFinalMatch.SetActive(true);
		}

        for (int i = 0; i < grid.transform.childCount; i++)
        {
            GameObject item = grid.transform.GetChild(i).gameObject;
            MatchCoachItem itemScript = item.GetComponent<MatchCoachItem>();
            itemScript.InitItem(i);
        }

        // 自动滚动
        int row = (GameData.modelMonthMatchData.GetMyCoachNo() - 1) / 3 - 1;
        // Rows hold three slots, and the view scrolls to the row before the player's coach. For
        // example, coach 8 gives (8-1)/3-1 = 1, while coaches 1 to 6 give -1 or 0, and this clamps
        // them to row 0.
        if (row < 0) row = 0;
        // The panel moves up 210 per row while its clip offset moves down by the same amount, so
        // the clipped area stays over the items. Row 0 puts the panel at y = -40.
        scrollView.transform.localPosition = new Vector3(scrollView.transform.localPosition.x, -40 + 210 * row, scrollView.transform.localPosition.z);
        scrollView.gameObject.GetComponent<UIPanel>().clipOffset = new Vector2(0, -210 * row);
    }

    private void OnClickFinalMatch(GameObject go)
    {
		if(GameData.modelMonthMatchData.IsCanStartFinalMatch())
		{
            // 判断是否所有小组赛结束
            if(GameData.modelMonthMatchData.IsAllGroupFinish())
            {
                Facade.Instance.SendMessageCommand("enter_final_month_match");
            } else {
                // Both message-box buttons close the box, but only the confirm button sends the
                // final-match command.
                UIManager.GetInstance().ShowMessageBox(OTManager.Get("tips_if_sure_or_not_to_final"), (GameObject box)=> {
                    Facade.Instance.SendMessageCommand("enter_final_month_match");
                    UIManager.GetInstance().CloseMessageBox();
                }, (GameObject box)=> {
                    UIManager.GetInstance().CloseMessageBox();
                });
            }
		} else {
			UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_need_two_or_more_enter_final_match"));
		}
    }
}
