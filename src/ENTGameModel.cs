/*
 * Fetches game lists from the server with SOLRIVANCommonHttp POST calls and reshapes them into
 * flat lists for scrollers. Each request method sends page and pageSize and then calls back once.
 * On success it passes data with a null error. On failure it passes null data with an ErrorBean
 * built from the failure body, and any other result gets a fixed 500 error. The combining methods
 * chain these requests, nesting each one inside the previous callback, and build their lists
 * inside the closures, so nothing is kept on the class between calls.
 */
using System;
using System.Collections.Generic;
using AssemblyCSharp;
using LitJson;
using UnityEngine;

public class ENTGameModel : BaseModel
{

	public ENTGameModel()
	{
	}

	public static void GetHotGameList(int page, int pageSize, Action<ListBean<ENTGameBean>, ErrorBean> callback)
	{
		var paramsMap = new Dictionary<string, object>();
		paramsMap.Add("page", page);
		paramsMap.Add("pageSize", pageSize);
		SOLRIVANCommonHttp mHttp = new SOLRIVANCommonHttp();
		mHttp.Post("/game/getHot", paramsMap, (type, jsonData) =>
		{
			if (type == SOLRIVANCommonHttp.ResultType.Success)
			{
				ListBean<ENTGameBean> listBean = SOLRIVANJsonUtils.Deserialize<ListBean<ENTGameBean>>(jsonData);
				callback(listBean, null);
			}
			else if (type == SOLRIVANCommonHttp.ResultType.Failure)
			{
				ErrorBean errorBean = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
				callback(null, errorBean);
			}
			else
			{
				// A result that is neither Success nor Failure still reaches the caller, as code
				// 500 with a fixed message and no data.
				ErrorBean errorBean = new ErrorBean(500, "网络不通");
				callback(null, errorBean);
			}
		});
	}

	public static void GetRecommendList(int page, int pageSize, Action<ListBean<ENTGameBean>, ErrorBean> callback)
	{
		var paramsMap = new Dictionary<string, object>();
		paramsMap.Add("page", page);
		paramsMap.Add("pageSize", pageSize);
		SOLRIVANCommonHttp mHttp = new SOLRIVANCommonHttp();
		mHttp.Post("/game/getRecommend", paramsMap, (type, jsonData) =>
		{
			if (type == SOLRIVANCommonHttp.ResultType.Success)
			{
				ListBean<ENTGameBean> listBean = SOLRIVANJsonUtils.Deserialize<ListBean<ENTGameBean>>(jsonData);
				callback(listBean, null);
			}
			else if (type == SOLRIVANCommonHttp.ResultType.Failure)
			{
				ErrorBean errorBean = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
				callback(null, errorBean);
			}
			else
			{
				ErrorBean errorBean = new ErrorBean(500, "网络不通");
				callback(null, errorBean);
			}
		});
	}

	/// <summary>
	/// Recommended games (page 1, six items) come first, followed by up to 500 hot games. The hot
	/// request only starts inside the recommend callback, so the order of the merged list is fixed.
	/// </summary>
	public static void GetAllGameList(Action<List<ENTGameBean>, ErrorBean> callback)
	{
		GetRecommendList(1, 6,
		(ListBean<ENTGameBean> recommendListBean, ErrorBean recommendErrorBean) =>
		{
			var mList = new List<ENTGameBean>();
			if (recommendListBean != null)
			{
				// Takes the deserialized list itself, so the hot games are appended into the
				// recommend ListBean's own list. If the recommend request failed, the fresh empty
				// list is used instead.
				mList = recommendListBean.list;
			}

			GetHotGameList(1, 500,
			(ListBean<ENTGameBean> hotListBean, ErrorBean hotErrorBean) =>
			{
				if (hotListBean != null)
				{
					mList.AddRange(hotListBean.list);
				}
				// Only the hot request's error is passed on, so a recommend failure is dropped and
				// the caller may get a partial list with a null error.
				callback(mList, hotErrorBean);
			});
		});
	}

	/// <summary>
	/// The final order is a recent marker, then up to two history entries, then the topic entries.
	/// For example, three topic entries and two history entries give six items, with the marker at
	/// index 0.
	/// </summary>
	public static void GetGameTopicsAndHistoryList(int userId, int page, int pageSize, System.Action<List<ENTGameDtoBean>, AssemblyCSharp.ErrorBean> callback)
	{
		GetGameTopicsList(page, pageSize, (List<ENTGameDtoBean> gameTopicList, AssemblyCSharp.ErrorBean gameTopicErrorBean) =>
		{
			var tempList = new List<ENTGameDtoBean>();
			if (gameTopicList != null)
			{
				tempList.AddRange(gameTopicList);
			}
			// History is always asked for as page 1, size 2. The page arguments only apply to the
			// topics request.
			GetGameHistoryList(userId, 1, 2, (List<ENTGameDtoBean> gameHistoryList, AssemblyCSharp.ErrorBean gameHistoryErrorBean) =>
			{
				if (gameHistoryList != null)
				{
					// Both inserts go in at index 0, so the marker inserted next ends up ahead of
					// the history entries. The marker is added only when history returned entries.
					tempList.InsertRange(0, gameHistoryList);
					var recentObj = new ENTGameDtoBean();
					recentObj.name = string.Empty;
					var pics = new PicsBean();
					recentObj.pics = pics;
					recentObj.isRecent = true;

					tempList.Insert(0, recentObj);
					// Errors from both requests are discarded here. The callback always receives a
					// non-null list, which is empty when both requests returned nothing.
					callback(tempList, null);
				}else{
					callback(tempList, null);
				}
				
			});
		});
	}

	public static void GetGameTopicsList(int page, int pageSize, Action<List<ENTGameDtoBean>, AssemblyCSharp.ErrorBean> callback)
	{
		var paramsMap = new Dictionary<string, object>();
		paramsMap.Add("page", page);
		paramsMap.Add("pageSize", pageSize);
		SOLRIVANCommonHttp mHttp = new SOLRIVANCommonHttp();
		mHttp.Post("/game/getGameTopics", paramsMap, (type, jsonData) =>
		{
			if (type == SOLRIVANCommonHttp.ResultType.Success)
			{
				ListBean<ENTGamelistBean> listBean = AssemblyCSharp.SOLRIVANJsonUtils.Deserialize<ListBean<ENTGamelistBean>>(jsonData);
				List<ENTGameDtoBean> list = new List<ENTGameDtoBean>();
				// Each topic is flattened into an optional IP header entry, followed by the
				// topic's games in their given order.
				foreach (var item in listBean.list)
				{
					// A topic gets a header only when its ipLogo is non-empty. The header takes
					// its id and name from the topic, and its url from the topic's ipDefGame.
					if (item.ipLogo.Length>0)
					{
						var ipObj = new ENTGameDtoBean();
						ipObj.isIP = true;
						ipObj.id = item.id;
						ipObj.name = item.name;
						var pics = new PicsBean();
						pics.url = item.ipLogo;
						ipObj.pics = pics;
						ipObj.defGamePic = item.defGamePic;
						ipObj.isH5 = item.isH5;
						ipObj.url = item.ipDefGame;
						list.Add(ipObj);
					}
					
					foreach (var subitem in item.games)
					{
						list.Add(subitem);
					}
				}
				callback(list, null);
			}
			else if (type == SOLRIVANCommonHttp.ResultType.Failure)
			{
				ErrorBean errorBean = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
				callback(null, errorBean);
			}
			else
			{
				ErrorBean errorBean = new ErrorBean(500, "网络不通");
				callback(null, errorBean);
			}
		});
	}

	public static void GetGameHistoryList(int userId, int page, int pageSize, System.Action<List<ENTGameDtoBean>, AssemblyCSharp.ErrorBean> callback)
	{
		GameHistoryModel.GetGameHistory(userId, page, pageSize, (List<ENTGameBean> listBean, AssemblyCSharp.ErrorBean errorBean) =>
		{
			if (listBean!=null&&listBean.Count>0)
			{
				var dtoList = new List<ENTGameDtoBean>();
				// Takes at most two games. For example, five history records give two entries and
				// one record gives one.
				int length = listBean.Count >= 2 ? 2 : listBean.Count;
				for (int i = 0; i < length; i++)
				{
					ENTGameDtoBean dtoBean = new ENTGameDtoBean();
					dtoBean.id = listBean[i].id;
					dtoBean.name = listBean[i].name;
					var pics = new PicsBean();
					// The picture url is pics.url and pics.def joined with no separator between
					// them.
					pics.url = listBean[i].pics.url + listBean[i].pics.def;
					dtoBean.pics = pics;
					dtoBean.url = listBean[i].url;
					dtoBean.isRecommand = listBean[i].isRecommend;
					// isHistroy is always the inverse of isRecommand.
					dtoBean.isHistroy = !listBean[i].isRecommend;
					dtoBean.isH5 = listBean[i].isH5;
					dtoBean.readyDownloadPic = listBean[i].readyDownloadPic;
					dtoList.Add(dtoBean);
				}
				callback(dtoList, null);
			}else {
				// An empty or failed history query passes null data with a null error, and the
				// combining method reads that as no history.
				callback(null, null);
				Debug.Log("游戏历史为空");
			}
		});
	}
}
