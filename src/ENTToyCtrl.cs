/*
 * Drives a two-level toy browser in which the top Scroller lists IPs (ENTToyProductBean) and the
 * lower Scroller lists the toys of the selected IP. Start attaches both adapters, then LoadData
 * fetches the IP list, selects index 0 and requests that IP's toys. ENTToyListItem clicks arrive
 * through SendMessage("SwitchToy"), which reloads the lower list, updates the title and moves the
 * selection. ENTToyProductItem clicks arrive through SendMessage("GoTaobao"), which reports the IP
 * held in mSelectedBean and opens the purchase URL.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using AssemblyCSharp;
using MisaFen.UI;

public class ENTToyCtrl : MonoBehaviour
{
	public Scroller mScroller;
	public Scroller mProductScroller;
	public Text mTitleText;
	public Image mArrorImage;
	public Image mSegImage;

	public Image mPlaceholderImage;

	private ENTToyScrollAdapter mAdapter;
	private ENTToyProductScrollAdapter mProductAdapter;
	private List<ENTToyProductBean> toyList=new List<ENTToyProductBean>();
	/// <summary>
	/// This is the IP last chosen by LoadData or SwitchToy, and GoTaobao uses its name for
	/// analytics.
	/// </summary>
	private ENTToyProductBean mSelectedBean;

	// Use this for initialization
	void Start ()
	{		
		mAdapter = new ENTToyScrollAdapter (mScroller);
		mProductAdapter = new ENTToyProductScrollAdapter (mProductScroller);
		mProductScroller.SetAdapter (mProductAdapter);

		if (mScroller != null) {
			mScroller.SetAdapter (mAdapter);
		}
		LoadData ();
	}

	// Update is called once per frame
	void Update ()
	{
		
	}

	private void LoadData ()
	{
		ENTToyModel.GetToyList ((List<ENTToyProductBean> listBean, ErrorBean errorBean) => {
			if (listBean != null && listBean.Count > 0) {
				// The same list object is kept here and handed to the adapter, so SwitchToy's
				// IndexOf searches exactly what is displayed.
				toyList=listBean;
				mTitleText.text = toyList[0].name;
				mSegImage.gameObject.SetActive (true);
				mAdapter.setData (listBean);
				mScroller.Refresh ();
				mScroller.SetSelected (0);
				mSelectedBean = toyList[0];
				GetToyFamilyList (toyList[0].id);
			}
		});
	}

	private void GetToyFamilyList (int productId)
	{
		// A skuId of 0 is dropped by GetToyListByIp, so the request covers the whole IP.
		ENTToyModel.GetToyListByIp (productId, 0, (List<ENTToyBean> listBean, ErrorBean errorBean) => {
			if (listBean != null && listBean.Count > 0) {
				mPlaceholderImage.gameObject.SetActive (false);
				mProductAdapter.setData (listBean);
				mProductScroller.Refresh ();
			} else {
				// On an empty or failed reply the placeholder is shown and the lower list is
				// cleared, so toys of the previous IP do not stay on screen.
				mPlaceholderImage.gameObject.SetActive (true);
				mProductAdapter.setData (new List<ENTToyBean> ());
				mProductScroller.Refresh ();
			}
		});
	}

	public void SwitchToy (ENTToyProductBean bean)
	{
		MusicPlayer.Play (Resources.Load<AudioClip> ("Sounds/button001"), false);
		GetToyFamilyList (bean.id);
		mTitleText.text = bean.name;
		mSelectedBean = bean;
		// IndexOf returns -1 when the bean is not in toyList, and that value is passed to
		// SetSelected unchanged.
		var index = toyList.IndexOf (bean);
		mScroller.SetSelected(index);
	}

	public void GoTaobao (ENTToyBean bean)
	{
		MusicPlayer.Play (Resources.Load<AudioClip> ("Sounds/button002"), false);
		Dictionary<string,object> param = new Dictionary<string, object>{
			{"入口","异次元商城"},
			{"是否列表第一个玩具",bean.first?"是":"否"},
			{"相关IP",mSelectedBean.name}
		};
		UmengConn.UmengMutilStaticstic ("Dplus_BuyToyId", param);
		Application.OpenURL (bean.purchaseUrl);
	}

}
