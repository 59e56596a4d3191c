/*
 * Scroll items for ENTToyCtrl. ENTToyListItem shows an IP cover, reports its clicks as SwitchToy
 * and swaps its background sprite when selected. ENTToyProductItem shows a toy image and reports
 * its clicks as GoTaobao. Both find the receiver by the object name "ToyPanel", and SendMessage
 * calls the named method on that object's scripts.
 */
using UnityEngine;
using UnityEngine.UI;
using MisaFen.UI;

public class ENTToyListItem : ScrollItem
{
	public RawImage mImage;
	public Image mBgImage;

	public override void initData<T> (T data)
	{
		if (data is ENTToyProductBean) {
			var _bean = data as ENTToyProductBean;
			UnityImageLoader.ImageLoader.GetInstance ().Display (mImage, _bean.listCoverPic);
		}
		// mData is stored even when the type does not match, and in that case the image is left
		// unchanged.
		mData = data;
	}

	public override void OnClick ()
	{
		base.OnClick ();
		GameObject toyPanel = GameObject.Find ("ToyPanel");
		if (mData != null) {			
			// The stored bean is sent as the argument, so SwitchToy receives the same object the
			// adapter bound.
			toyPanel.SendMessage ("SwitchToy", mData);
		}
	}

	public override void OnSelected (bool selected)
	{
		base.OnSelected (selected);
		string fileName = "UI/ENTZone/" + (selected ? "deg_toyfamily_yellowdi" : "deg_toyfamily_whitedi");
		mBgImage.sprite = Resources.Load (fileName, typeof(Sprite)) as Sprite;
	}

}

public class ENTToyProductItem : ScrollItem
{
	public RawImage mImage;

	public override void initData<T> (T data)
	{
		if (data is ENTToyBean) {
			var _bean = data as ENTToyBean;
			// The image URL is the plain concatenation of pics.url and pics.def.
			UnityImageLoader.ImageLoader.GetInstance ().Display (mImage, _bean.pics.url + _bean.pics.def);
		}
		mData = data;
	}

	public void click ()
	{
		// Only the item at index 0 marks its bean as first, which GoTaobao reports. The flag stays
		// set on that bean object.
		if (_index == 0) {
			ENTToyBean bean = (ENTToyBean)mData;
			bean.first = true;
		}
		GameObject toyPanel = GameObject.Find ("ToyPanel");
		if (mData != null) {
			toyPanel.SendMessage ("GoTaobao", mData);
		}
	}
}
