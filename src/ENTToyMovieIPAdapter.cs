/*
 * Adapter for one playlist's videos in which index 0 is always the header, whatever its data.
 * Every other index is a common item sized to fit two rows in the scroller.
 */
using UnityEngine;
using MisaFen.UI;

public class ENTToyMovieIPAdapter : ENTBaseAdater<ENTToyMovieDtoBean>
{
	public ENTToyMovieIPAdapter (Scroller scroller) : base (scroller)
	{
		
	}

	public override  void onBindItem (ScrollItem item, int index)
	{
		var bean = _data [index];
		// Binding mutates the shared bean, so isThirdFloor stays true on it after binding.
		bean.isThirdFloor = true;
		item.initData<ENTToyMovieDtoBean> (bean);
	}

	public override ScrollItem getItem (Transform parent, int index)
	{
		if (index == 0) {
			var item = (GameObject)Resources.Load ("Prefabs/ENTCommonHead");
			return GameTools.AddChild (parent, item).GetComponent<ScrollItem> ();
		} else {
			var item = (GameObject)Resources.Load ("Prefabs/ENTCommonItem");
			return GameTools.AddChild (parent, item).GetComponent<ScrollItem> ();
		}

	}

	public override ScrollItem.ItemType getItemType (int index)
	{
		if (index == 0) {
			return ScrollItem.ItemType.Header;
		} else {
			return ScrollItem.ItemType.Item;
		}
	}

	public override Vector2 getItemSize (int index)
	{
		if (index == 0) {
			return new Vector2 (150f, 217f);
		} else {
			RectTransform rect = mScroller.GetComponent<RectTransform> ();
			// Half the space left after padding and margins gives two rows. For example, a height
			// of 500 with padding 20 and margins of 20 and 20 gives (500-60)/2 = 220.
			float height = (rect.rect.height - mScroller.itemPadding - mScroller.topMargin - mScroller.bottomMargin) / 2;
			// 20 is taken off the height before a 16:9 width is applied, so a height of 220 gives
			// 200*16/9 ≈ 355.6.
			float width = (float)((height - 20d) * 16d / 9d);
			return new Vector2 (width, height);
		}
	}
}
