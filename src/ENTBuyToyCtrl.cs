/*
 * Shows the toys for one IP, and optionally one SKU, in an IrregularScroller, with a "more" button
 * that opens the zone scene. Start reads the scene data in SetupData before LoadData, because
 * LoadData sends ipId and skuId to ENTToyModel.GetToyListByIp. When the reply arrives, a sentinel
 * bean is appended and the adapter is attached. Item scripts reach GoTaobao and
 * ToyLastItemCallback by SendMessage on the object named "BuyToyCtrl". GoTaobao logs an Umeng
 * event and opens the toy's purchase URL, while both the button and the last item lead to
 * ShowZone.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using AssemblyCSharp;
using MisaFen.UI;

public class ENTBuyToyCtrl : MonoBehaviour
{
	public IrregularScroller scroller;
	public Button mMoreButton;
	private ENTBuyToyAdapter mAdapter;

	private int ipId;
	private int skuId;
	public Image mPanel;
	public Image mPlaceholderImage;
	public RectTransform mMainCanvas;

	private string mIpName;
	private string mSkuName;

	void Start ()
	{
		TitleBarCtr.initTitleTab (mMainCanvas.transform, "");
		SetupData ();
		LoadData ();

		// The button is shown while the list is not at its end and hidden once it is.
		scroller.OnScrollToEnd = (bool end) => {
			mMoreButton.gameObject.SetActive (!end);
		};
	}

	void Update ()
	{
	}

	private void SetupData ()
	{
		mAdapter = new ENTBuyToyAdapter (scroller);

		var sceneData = SceneStateCtrl.instance.getCurrentSceneData () as Dictionary<string, object>;
		// Both casts throw if the key is missing or holds another type. When type is not 3, ipId
		// and skuId stay 0, and the request then filters by IP 0 only.
		var type = (int)sceneData ["type"];

		var data = sceneData ["data"] as Dictionary<string, object>;

		if (type == 3) {
			PlayerPrefs.SetInt ("ENTZoneIndex", 3);
			ipId = (int)data ["ipId"];

			skuId = (int)data ["skuId"];

			if (data.ContainsKey ("ipName")) {
				mIpName = (string)data ["ipName"];
			}

			if (data.ContainsKey ("skuName")) {
				mSkuName = (string)data ["skuName"];
			}
		}
	}

	private void LoadData ()
	{
		ENTToyModel.GetToyListByIp (ipId, skuId, (List<ENTToyBean> listBean, ErrorBean errorBean) => {
			// A null or empty reply, including any error, leaves the placeholder visible and the
			// scroller without an adapter.
			if (listBean != null && listBean.Count > 0) {
				mPlaceholderImage.gameObject.SetActive (false);

				//为了列表加最后一个跳转的button
				ENTToyBean bean = new ENTToyBean ();
				bean.last = true;
				// Inserting at Count appends the sentinel after every real toy, so with 3 toys it
				// sits at index 3.
				listBean.Insert (listBean.Count, bean);


				mAdapter.setData (listBean);

				if (scroller != null) {
					scroller.SetAdapter (mAdapter);
				}
			}
		});
	}

	public void MoreButtonClick ()
	{
		ShowZone ();
	}

	public void ToyLastItemCallback ()
	{
		ShowZone ();
	}

	public void GoTaobao (ENTToyBean bean)
	{
		Dictionary<string, object> param = new Dictionary<string, object> {
			{"入口","商店"},
			{"是否列表第一个玩具",bean.first?"是":"否"},
			{"相关IP",mIpName},
			{"相关SKU",bean.name}
		};
		UmengConn.UmengMutilStaticstic ("Dplus_BuyToyId", param);
		Application.OpenURL (bean.purchaseUrl);
	}

	private void ShowZone ()
	{
		Dictionary<string, object> param = new Dictionary<string, object> {
			{"Dplus_EnterMallColumnId","查看更多"}
		};
		UmengConn.UmengMutilStaticstic ("Dplus_EnterMallColumnId", param);
		PlayerPrefs.SetInt ("ENTZoneIndex", 3);
		SceneStateCtrl.instance.ShowENTZone (null);
	}

}
