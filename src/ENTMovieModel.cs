/*
 * Fetches animation album data with SOLRIVANCommonHttp POST calls, turns it into flat lists for
 * the movie scroller, and records a watched episode. Each request method calls back once. On
 * success it passes data with a null error. Otherwise it passes null or 0 with an ErrorBean, taken
 * from the failure body or set to a fixed 500 for other results. GetAlbumList chains the
 * recommended and hot requests. GetAlbumPlayAndHistoryList chains the playlist and history
 * requests and puts a synthetic recent marker in front of the history. Lists are built inside the
 * closures, and nothing is stored on the class.
 */
using System;
using System.Collections.Generic;
using AssemblyCSharp;
using Pathfinding.Serialization.JsonFx;
using UnityEngine;
using LitJson;

public class ENTMovieModel : BaseModel
{
	public ENTMovieModel()
	{

	}

	/// <summary>
	/// Recommended albums (page 1, six items) come first, then up to 500 hot ones. The hot request
	/// only starts inside the recommend callback.
	/// </summary>
	public static void GetAlbumList(Action<List<ENTMovieBean>, ErrorBean> callback)
	{
		GetRecommendAlbum(1, 6, (ListBean<ENTMovieBean> recommendListBean, ErrorBean recommendErrorBean) =>
		{
			List<ENTMovieBean> mList = new List<ENTMovieBean>();
			if (recommendListBean != null)
			{
				// Hot albums are appended into the recommend ListBean's own list. A failed
				// recommend request leaves the fresh empty list in place.
				mList = recommendListBean.list;
			}

			GetHotAlbum(1, 500, (ListBean<ENTMovieBean> hotListBean, ErrorBean hotErrorBean) =>
			{
				if (hotListBean != null)
				{
					mList.AddRange(hotListBean.list);
				}
				// Only the hot request's error reaches the caller, so a recommend failure can
				// arrive as a shorter list with no error.
				callback(mList, hotErrorBean);
			});

		});
	}

	public static void GetRecommendAlbum(int page, int pageSize, Action<ListBean<ENTMovieBean>, ErrorBean> callback)
	{
		var paramsMap = new Dictionary<string, object>();
		paramsMap.Add("page", page);
		paramsMap.Add("pageSize", pageSize);
		SOLRIVANCommonHttp mHttp = new SOLRIVANCommonHttp();
		mHttp.Post("/video/getRecommendAlbum", paramsMap, (type, jsonData) =>
		{
			if (type == SOLRIVANCommonHttp.ResultType.Success)
			{
				ListBean<ENTMovieBean> listBean = SOLRIVANJsonUtils.Deserialize<ListBean<ENTMovieBean>>(jsonData);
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

	public static void GetHotAlbum(int page, int pageSize, Action<ListBean<ENTMovieBean>, ErrorBean> callback)
	{
		var paramsMap = new Dictionary<string, object>();
		paramsMap.Add("page", page);
		paramsMap.Add("pageSize", pageSize);
		SOLRIVANCommonHttp mHttp = new SOLRIVANCommonHttp();
		mHttp.Post("/video/getHotAlbum", paramsMap, (type, jsonData) =>
		{
			if (type == SOLRIVANCommonHttp.ResultType.Success)
			{
				ListBean<ENTMovieBean> listBean = SOLRIVANJsonUtils.Deserialize<ListBean<ENTMovieBean>>(jsonData);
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
	/// The final order is a recent marker, then up to two history albums, then the playlist
	/// entries. The marker and history appear only when history returned entries.
	/// </summary>
	public static void GetAlbumPlayAndHistoryList(int userId, int page, int pageSize, System.Action<List<ENTVideoAlbumDtoBean>, AssemblyCSharp.ErrorBean> callback)
	{
		GetAlbumPlaylist(page, pageSize, (List<ENTVideoAlbumDtoBean> albumPlayList, AssemblyCSharp.ErrorBean albumPlayErrorBean) =>
		{
			var tempList = new List<ENTVideoAlbumDtoBean>();
			if (albumPlayList != null)
			{
				tempList.AddRange(albumPlayList);
			}
			// History is always page 1, size 2. The page and pageSize arguments only apply to the
			// playlist request.
			GetAlbumHistoryList(userId, 1, 2, (List<ENTVideoAlbumDtoBean> albumHistoryList, AssemblyCSharp.ErrorBean albumHistoryErrorBean) =>
			{
				if (albumHistoryList != null)
				{
					tempList.InsertRange(0, albumHistoryList);
					var recentObj = new ENTVideoAlbumDtoBean();
					recentObj.name = string.Empty;
					var pics = new PicsBean();
					recentObj.pics = pics;
					recentObj.isRecent = true;

					tempList.Insert(0, recentObj);
					// History errors are never passed on; a playlist error is passed with the list.
					callback(tempList, albumPlayErrorBean);
				}else{
					// With no history, the list holds just the playlist entries, and it is empty
					// if the playlist request failed too.
					callback(tempList, albumPlayErrorBean);
				}
				
			});
		});
	}

	public static void GetAlbumPlaylist(int page, int pageSize,
										Action<List<ENTVideoAlbumDtoBean>, AssemblyCSharp.ErrorBean> callback)
	{
		var paramsMap = new Dictionary<string, object>();
		paramsMap.Add("page", page);
		paramsMap.Add("pageSize", pageSize);
		SOLRIVANCommonHttp mHttp = new SOLRIVANCommonHttp();
		mHttp.Post("/video/getAlbumPlaylist", paramsMap,
		(type, jsonData) =>
		{

			if (type == SOLRIVANCommonHttp.ResultType.Success)
			{
				ListBean<ENTPlaylistBean> listBean = AssemblyCSharp.SOLRIVANJsonUtils.Deserialize<ListBean<ENTPlaylistBean>>(jsonData);
				List<ENTVideoAlbumDtoBean> list = new List<ENTVideoAlbumDtoBean>();
				// Each playlist becomes an optional IP header followed by its albums, in their
				// given order.
				foreach (var item in listBean.list)
				{
					if (item.ipLogo.Length>0)
					{
						// The header's album id, name and sets come from the albumid, albumname
						// and sets fields parsed out of ipDefContent, not from the playlist's own
						// id and name.
						var items = ToolsUtils.ParseUrl(item.ipDefContent);
						var ipObj = new ENTVideoAlbumDtoBean();
						ipObj.isIP = true;
						int id = 0;
						// TryParse leaves the value at 0 when the text is not an integer, so a
						// non-numeric albumid gives an id of 0.
						int.TryParse((string)items["albumid"], out id);
						ipObj.id = id;
						ipObj.name = (string)items["albumname"];
						int sets = 0;
						int.TryParse((string)items["sets"], out sets);
						ipObj.sets = sets;
						var pics = new PicsBean();
						pics.url = item.ipLogo;
						ipObj.pics = pics;
						ipObj.defAlbumPic = item.defAlbumPic;
						list.Add(ipObj);
					}
					foreach (var subitem in item.albums)
                    {
						list.Add(subitem);
					}
				}
				callback(list, null);
			}
			else if (type == SOLRIVANCommonHttp.ResultType.Failure)
			{
				AssemblyCSharp.ErrorBean errorBean = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
				callback(null, errorBean);
			}
			else
			{
				AssemblyCSharp.ErrorBean errorBean = new AssemblyCSharp.ErrorBean(500, "网络不通");
				callback(null, errorBean);
			}
		});
	}

	public static void GetAlbumHistoryList(int userId,int page, int pageSize, System.Action<List<ENTVideoAlbumDtoBean>, AssemblyCSharp.ErrorBean> callback)
	{
		MovieHistoryModel.GetMovieHistory(userId, page, pageSize, (List<MovieHistoryBean> listBean, AssemblyCSharp.ErrorBean errorBean) =>
		{
			if (listBean != null && listBean.Count > 0)
			{
				var dtoList = new List<ENTVideoAlbumDtoBean>();
				// Takes at most two entries. For example, five history records give two entries
				// and one record gives one.
				int length = listBean.Count >= 2 ? 2 : listBean.Count;
				for (int i = 0; i < length; i++)
				{
					ENTVideoAlbumDtoBean dtoBean = new ENTVideoAlbumDtoBean();
					dtoBean.id = listBean[i].albumId;
					dtoBean.name = listBean[i].name;
					var pics = new PicsBean();
					// The cover is used directly as the picture url, with nothing joined to it.
					pics.url = listBean[i].cover;
					dtoBean.pics = pics;
					dtoBean.isHistroy = !listBean[i].isRecommend;
					dtoBean.isRecommand = listBean[i].isRecommend;
					dtoList.Add(dtoBean);
				}
				callback(dtoList, null);
			}
			else
			{
				// An empty or failed history query passes null data with a null error, and the
				// combining method reads that as no history.
				callback(null, null);
				Debug.Log("动画历史记录数据为空");
			}
		});
	}

	public static void RecordVideoWithUserId(int userId, int albumId, int setsNo, System.Action<long, AssemblyCSharp.ErrorBean> callback)
	{
		var paramsMap = new Dictionary<string, object>();
		paramsMap.Add("userId", userId);
		paramsMap.Add("albumId", albumId);
		// A setsNo of 0 is sent as 1. Any other value is sent unchanged.
		paramsMap.Add("setsNo", setsNo == 0 ? 1 : setsNo);
		SOLRIVANCommonHttp mHttp = new SOLRIVANCommonHttp();
		mHttp.Post("/user/watchVideo", paramsMap, (type, jsonData) =>
		{
			if (type == SOLRIVANCommonHttp.ResultType.Success)
			{
				// watchSeqId is read straight from the success body. Both error paths report 0 as
				// the id.
				long watchSeqId = (long)jsonData["watchSeqId"];
				callback(watchSeqId, null);
			}
			else if (type == SOLRIVANCommonHttp.ResultType.Failure)
			{
				AssemblyCSharp.ErrorBean errorBean = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
				callback(0, errorBean);
			}
			else
			{
				AssemblyCSharp.ErrorBean errorBean = new AssemblyCSharp.ErrorBean(500, "网络不通");
				callback(0, errorBean);
			}
		});
	}
}
