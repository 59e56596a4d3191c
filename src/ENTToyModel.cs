/*
 * Static request helpers for toy data, each built on SOLRIVANCommonHttp.Post with the callback
 * called exactly once per reply. Success deserializes a ListBean and passes it with a null error.
 * Failure builds an ErrorBean from the server's JSON. Any other result type produces a local
 * ErrorBean with code 500. GetAllToys chains two of these requests so that recommended toys come
 * before hot ones in a single list.
 */
using System;
using System.Collections.Generic;
using AssemblyCSharp;
using LitJson;

public class ENTToyModel : BaseModel
{
	/// <summary>
	/// The whole ListBean is passed on rather than only its list, unlike GetToyList and
	/// GetToyListByIp.
	/// </summary>
	public static void GetRecommendToy (int page, int pageSize, Action<ListBean<ENTToyBean>, ErrorBean> callback)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object> ();
		parameters.Add ("page", page);
		parameters.Add ("pageSize", pageSize);

		SOLRIVANCommonHttp http = new SOLRIVANCommonHttp ();
		http.Post ("/toy/getRecommend", parameters, (SOLRIVANCommonHttp.ResultType type, JsonData jsonData) => {
			if (type == SOLRIVANCommonHttp.ResultType.Success) {			
				ListBean<ENTToyBean> listBean = SOLRIVANJsonUtils.Deserialize<ListBean<ENTToyBean>> (jsonData);			
				callback (listBean,null);
			} else if (type == SOLRIVANCommonHttp.ResultType.Failure) {
				ErrorBean errorBean = SOLRIVANNetworkErrorManager.CreateErrorBean (jsonData);
				callback (null,errorBean);
			}else{
				// This branch covers every result type other than Success and Failure and uses a
				// fixed code and message in place of server data.
				ErrorBean errorBean = new ErrorBean(500,"网络不通");
				callback (null,errorBean);
			}
		});
	}

	public static void GetHotToy (int page, int pageSize, Action<ListBean<ENTToyBean>, ErrorBean> callback)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object> ();
		parameters.Add ("page", page);
		parameters.Add ("pageSize", pageSize);

		SOLRIVANCommonHttp http = new SOLRIVANCommonHttp ();
		http.Post ("/toy/getHot", parameters, (SOLRIVANCommonHttp.ResultType type, JsonData jsonData) => {
			if (type == SOLRIVANCommonHttp.ResultType.Success) {			
				ListBean<ENTToyBean> listBean = SOLRIVANJsonUtils.Deserialize<ListBean<ENTToyBean>> (jsonData);			
				callback (listBean,null);
			} else if (type == SOLRIVANCommonHttp.ResultType.Failure) {
				ErrorBean errorBean = SOLRIVANNetworkErrorManager.CreateErrorBean (jsonData);
				callback (null,errorBean);
			}else{
				ErrorBean errorBean = new ErrorBean(500,"网络不通");
				callback (null,errorBean);
			}
		});
	}

	public static void GetAllToys (int page, int pageSize, Action<List<ENTToyBean>, ErrorBean> callback)
	{
		// The page and pageSize arguments are not forwarded, since the calls always use page 1
		// with size 6 for recommended toys and page 1 with size 500 for hot toys.
		GetRecommendToy (1, 6, (ListBean<ENTToyBean> recommendListBean, ErrorBean recommendErrorBean) => {
			var mList = new List<ENTToyBean> ();
			if (recommendListBean != null) {
				// mList becomes the deserialized list object itself, so AddRange below appends
				// into it. If the recommend request fails, the list starts empty.
				mList = recommendListBean.list;
			}
			// The hot request is sent only after the recommend reply arrives, which fixes the
			// order. For example, 6 recommended and 20 hot toys give 26 items with the recommended
			// ones first.
			GetHotToy(1,500,(ListBean<ENTToyBean> hotListBean,ErrorBean hotErrorBean)=>{
				if(hotListBean!= null){
					mList.AddRange(hotListBean.list);
				}
				// Only the hot request's error reaches the caller, and the recommend error is
				// discarded.
				callback(mList,hotErrorBean);
			});
		});
	}

	public static void GetToyList (Action<List<ENTToyProductBean>, ErrorBean> callback)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object> ();
		SOLRIVANCommonHttp http = new SOLRIVANCommonHttp ();
		// The parameters dictionary is empty, so the request carries no fields.
		http.Post ("/product/getIpList", parameters, (SOLRIVANCommonHttp.ResultType type, JsonData jsonData) => {
			if (type == SOLRIVANCommonHttp.ResultType.Success) {			
				ListBean<ENTToyProductBean> listBean = SOLRIVANJsonUtils.Deserialize<ListBean<ENTToyProductBean>> (jsonData);			
				// Paging data in the ListBean is dropped, and only the list goes to the caller.
				callback (listBean.list, null);
			} else if (type == SOLRIVANCommonHttp.ResultType.Failure) {
				ErrorBean errorBean = SOLRIVANNetworkErrorManager.CreateErrorBean (jsonData);
				callback (null, errorBean);
			} else {
				ErrorBean errorBean = new ErrorBean (500, "网络不通");
				callback (null, errorBean);
			}
		});
	}

	public static void GetToyListByIp (int ipId, int skuId, Action<List<ENTToyBean>, ErrorBean> callback)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object> ();
		parameters.Add ("ipId", ipId);
		// Zero or negative SKU ids are left out, so the server filters by IP alone. ENTToyCtrl
		// relies on this by passing 0.
		if (skuId > 0) {
			parameters.Add ("skuId", skuId);
		}
		SOLRIVANCommonHttp http = new SOLRIVANCommonHttp ();
		http.Post ("/toy/getToyListByIp", parameters, (SOLRIVANCommonHttp.ResultType type, JsonData jsonData) => {
			if (type == SOLRIVANCommonHttp.ResultType.Success) {			
				ListBean<ENTToyBean> listBean = SOLRIVANJsonUtils.Deserialize<ListBean<ENTToyBean>> (jsonData);			
				callback (listBean.list, null);
			} else if (type == SOLRIVANCommonHttp.ResultType.Failure) {
				ErrorBean errorBean = SOLRIVANNetworkErrorManager.CreateErrorBean (jsonData);
				callback (null, errorBean);
			} else {
				ErrorBean errorBean = new ErrorBean (500, "网络不通");
				callback (null, errorBean);
			}
		});
	}

}
