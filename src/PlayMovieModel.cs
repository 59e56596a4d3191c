/*
 * Wraps two album endpoints as static methods that post their parameters with SOLRIVANCommonHttp
 * and answer through a callback. Each reply becomes either a deserialized bean with a null error,
 * or null with an ErrorBean. That ErrorBean is parsed from the body when the server reports
 * Failure, or fixed at code 500 for any other result, such as no network.
 */
using AssemblyCSharp;
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayMovieModel:BaseModel
{   

    public PlayMovieModel()
    {

    }
    /// <summary>
    /// 根据专辑ID获取视频列表
    /// </summary>
    public static void GetVideosByAlbum(int albumId,int page,int pageSize, Action<ListBean<PlayMovieSetsBean>, ErrorBean> callback)
    {
        // Sends albumId, page and pageSize; PlayMovieCtrl asks for page 1 with 500 items.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("albumId", albumId);
        dic.Add("page", page);
        dic.Add("pageSize", pageSize);
        SOLRIVANCommonHttp common = new SOLRIVANCommonHttp();
        common.Post("/video/getVideosByAlbum", dic, (type, jsonData) => {
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                ListBean<PlayMovieSetsBean> listBean = SOLRIVANJsonUtils.Deserialize<ListBean<PlayMovieSetsBean>>(jsonData);
                callback(listBean, null);
            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                //服务器返回Failure
                ErrorBean errorBean = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callback(null, errorBean);
            }
            else
            {
                //服务器没有返回Failure，网络本身不通
                ErrorBean errorBean = new ErrorBean(500, "网络不通");
                callback(null, errorBean);
            }
        });
    }

    /// <summary>
    /// Fetches one album's details, which PlayMovieCtrl turns into the first related entry.
    /// </summary>
    public static void GetToyMovieDataWithAlbumById(int albumId, Action<PlayMovieAlbumBean,ErrorBean> callback)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("albumId", albumId);
        SOLRIVANCommonHttp common = new SOLRIVANCommonHttp();
        common.Post("/video/getAlbumById", dic, (type, jsonData) => {
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                PlayMovieAlbumBean listBean = SOLRIVANJsonUtils.Deserialize<PlayMovieAlbumBean>(jsonData);
                callback(listBean, null);
            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                //服务器返回Failure
                ErrorBean errorBean = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callback(null, errorBean);
            }
            else
            {
                //服务器没有返回Failure，网络本身不通
                ErrorBean errorBean = new ErrorBean(500, "网络不通");
                callback(null, errorBean);
            }
        });
    }	
}
