/*
 * Fills a scroll grid with one tile per entry plus a trailing tile with no entry. It reuses tiles
 * already under the grid, clones the item template when there are too few and hides any surplus.
 * It then lays out the grid and scrolls it back to the start.
 */
using UnityEngine;

public class MatchOrActList : MonoBehaviour 
{
	public GameObject itemTemplate;

	UIScrollView scrollView;
	UIGrid grid;
	
	void Awake()
	{
		scrollView = GameUtility.FindDeepChild<UIScrollView>(this.gameObject, "ScrollView");
		grid = GameUtility.FindDeepChild<UIGrid>(this.gameObject, "ScrollView/Grid");
	}
	
	public void InitView(SpObject datas, int get_type)
	{
		int i = 0;
		int count = datas.GetCount() + 1;
		if(count < grid.transform.childCount)
		{
			i = grid.transform.childCount - 1;
			for(; i > count - 1; i--)
			{
				grid.transform.GetChild(i).gameObject.SetActive(false);
			}
		}
		else
		{
			i = grid.transform.childCount;
			for(; i < count; i++)
			{
				NGUITools.AddChild(grid.gameObject, itemTemplate);
			}
		}
		
		// Tiles take entries in reverse order. With 3 entries, child 0 gets entry 2 and child 2
		// gets entry 0, then child 3 becomes the null tile.
		int k = datas.GetCount() - 1;
		for(int j = 0; j < datas.GetCount(); j++)
		{
			GameObject itemObj = grid.transform.GetChild(j).gameObject;
			itemObj.SetActive(true);
			MatchOrActItem item = itemObj.GetComponent<MatchOrActItem>();
			item.InitItem(datas[k], get_type);
			k--;
		}

		GameObject lastItemObj = grid.transform.GetChild(count - 1).gameObject;
		lastItemObj.SetActive(true);
		MatchOrActItem lastItem = lastItemObj.GetComponent<MatchOrActItem>();
		lastItem.InitItem(null, get_type);

		grid.Reposition();
		scrollView.ResetPosition();
	}
}
