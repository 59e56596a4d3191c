/*
 * Adapter whose layout depends on each bean's flags: isRecent selects the recent prefab, Header1
 * type and a 30x218 size. Otherwise isIP selects the head prefab, Header type and a fixed 360x485
 * size. Any other bean is a common item sized like ENTToyMovieIPAdapter's items. getItem,
 * getItemType and getItemSize test isRecent before isIP, so the three always agree for each index.
 */
using UnityEngine;
using MisaFen.UI;

public class ENTToyMovieScrollAdapter : ENTBaseAdater<ENTToyMovieDtoBean>
{
	public ENTToyMovieScrollAdapter (Scroller scroller) : base (scroller)
	{
		
	}

	public override void onBindItem (ScrollItem item, int index)
	{
		var bean = _data [index];
		item.initData<ENTToyMovieDtoBean> (bean);
	}

	public override ScrollItem getItem (Transform parent, int index)
	{

		bool _isRecent = _data [index].isRecent;
		bool _isIP = _data [index].isIP;

		if (_isRecent) {
			var item = (GameObject)Resources.Load ("Prefabs/ENTRecentItem");
			return GameTools.AddChild (parent, item).GetComponent<ScrollItem> ();
		} else if (_isIP) {
			var item = (GameObject)Resources.Load ("Prefabs/ENTCommonHead");
			return GameTools.AddChild (parent, item).GetComponent<ScrollItem> ();
		} else {
			var item = (GameObject)Resources.Load ("Prefabs/ENTCommonItem");
			return GameTools.AddChild (parent, item).GetComponent<ScrollItem> ();
		}
	}

	public override ScrollItem.ItemType getItemType (int index)
	{
		bool _isIP = _data [index].isIP;
		bool _isRecent = _data [index].isRecent;

		// isRecent wins over isIP here, matching the order used in getItem and getItemSize.
		if (_isRecent) {
			return ScrollItem.ItemType.Header1;
		}

		if (_isIP) {
			return ScrollItem.ItemType.Header;
		} else {
			return ScrollItem.ItemType.Item;
		}
	}

	public override Vector2 getItemSize (int index)
	{
		bool _isIP = _data [index].isIP;
		bool _isRecent = _data [index].isRecent;

		if (_isRecent) {
			return new Vector2 (30, 218);
		} else if (_isIP) {
			float height = 485;
			float width = 360;
			return new Vector2 (width, height);
		} else {

			RectTransform rect = mScroller.GetComponent<RectTransform> ();
			// Two rows share the scroller height, and the width is 16:9 of the height minus 20. A
			// height of 220 gives a width of about 355.6.
			float height = (rect.rect.height - mScroller.itemPadding - mScroller.topMargin - mScroller.bottomMargin) / 2;
			float width = (float)((height - 20d) * 16d / 9d);
			return new Vector2 (width, height);
		}
	}
}
