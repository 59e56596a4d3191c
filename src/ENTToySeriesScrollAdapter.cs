/*
 * Scroll items for ENTBuyToyCtrl's list. ENTToyBuyItem shows a toy and sends GoTaobao, while
 * ENTToyLastItem is the appended sentinel and sends ToyLastItemCallback. Both find their receiver
 * through the object named "BuyToyCtrl".
 */
using UnityEngine;
using UnityEngine.UI;
using MisaFen.UI;

public class ENTToyBuyItem : ScrollItem
{
	public RawImage mImage;

	public override void initData<T> (T data)
	{
		if (data is ENTToyBean) {
			var _bean = data as ENTToyBean;
			UnityImageLoader.ImageLoader.GetInstance ().Display (mImage, _bean.pics.url + _bean.pics.def);
		}
		mData = data;
	}

	public void Click ()
	{
		// The bean at index 0 is flagged as first before sending, which GoTaobao reports. The flag
		// stays on the bean.
		if (_index == 0) {
			ENTToyBean bean = (ENTToyBean)mData;
			bean.first = true;
		}
		GameObject toyPanel = GameObject.Find ("BuyToyCtrl");
		if (mData != null) {			
			toyPanel.SendMessage ("GoTaobao", mData);
		}
	}
}

public class ENTToyLastItem : ScrollItem
{
	/// <summary>
	/// The sentinel carries no data to show, so binding leaves the item unchanged.
	/// </summary>
	public override void initData<T> (T data)
	{
	}

	public void Click ()
	{
		GameObject toyPanel = GameObject.Find ("BuyToyCtrl");
		toyPanel.SendMessage ("ToyLastItemCallback");
	}
}
