/*
 * Keeps the list of downloaded asset bundle versions, which is loaded from and saved to
 * PlayerPrefs under the skuVersion key, and syncs it with the server. GetAssetBundlVersion posts
 * the locally known versions plus the platform, then merges the reply into the stored list by
 * goodsId. It deletes bundle files whose entries were replaced, saves the result and reports
 * through the callback. The other members look up an entry by goodsId and check whether its bundle
 * file is on disk. The shared mVersionList is reached through the lazily created singleton
 * instance.
 */
using System;
using System.Collections.Generic;
using System.IO;

using AssemblyCSharp;

using LitJson;

using UnityEngine;

public class ABVersionManager : BaseModel
{
    /// <summary>
    /// Stays null until a list has been saved or the server has replied. On a merge it is replaced
    /// as a whole.
    /// </summary>
    public SkuVersionList mVersionList;
    public const string skuVersion = "skuVersion";

    private static ABVersionManager _instance;

    /// <summary>
    /// Reads the saved JSON. A missing or empty key leaves mVersionList null.
    /// </summary>
    public ABVersionManager()
    {
        string templist = PlayerPrefs.GetString(skuVersion);
        if (!string.IsNullOrEmpty(templist))
        {
            mVersionList = SOLRIVANJsonUtils.DeserializeWithString<SkuVersionList>(templist);
        }
    }

    public static ABVersionManager instance
    {
        get
        {
            // Created on first access, and the constructor reads PlayerPrefs at that moment.
            if (_instance == null)
            {
                _instance = new ABVersionManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// On success the callback receives the merged list, the old entries that were not replaced,
    /// and the server's entries, with a null error. On failure only the error is non-null.
    /// </summary>
    public void GetAssetBundlVersion(Action<SkuVersionList , List<SkuVersion> , List<SkuVersion> , ErrorBean> callback)
    {
        Dictionary<string , object> requestData = null;
        if (mVersionList != null)
        {
            // Each stored entry is round-tripped through JsonData and rebuilt as a dictionary of
            // twelve fields. int.Parse and long.Parse throw on non-numeric text, which would leave
            // this method before any request is sent.
            JsonData list = SOLRIVANJsonUtils.UnDeserializeToJsonData(mVersionList);
            var listData = list["list"];
            List<Dictionary<string , object>> listdic = new List<Dictionary<string, object>>();
            for (int i = 0; i < listData.Count; i++)
            {
                Dictionary<string , object> skuData = new Dictionary<string, object>();
                int id = int.Parse(listData[i]["id"].ToString());
                skuData.Add("id" , id);
                int versionNo = int.Parse(listData[i]["versionNo"].ToString());
                skuData.Add("versionNo" , versionNo);
                string skuName = listData[i]["skuName"].ToString();
                skuData.Add("skuName" , skuName);
                int goodsId = int.Parse(listData[i]["goodsId"].ToString());
                skuData.Add("goodsId" , goodsId);
                int productId = int.Parse(listData[i]["productId"].ToString());
                skuData.Add("productId" , productId);
                string downloadUrl = listData[i]["downloadUrl"].ToString();
                skuData.Add("downloadUrl" , downloadUrl);
                long createTime = long.Parse(listData[i]["createTime"].ToString());
                skuData.Add("createTime" , createTime);
                long updateTime = long.Parse(listData[i]["updateTime"].ToString());
                skuData.Add("updateTime" , updateTime);
                string md5 = listData[i]["md5"].ToString();
                skuData.Add("md5" , md5);
                string platform = listData[i]["platform"].ToString();
                skuData.Add("platform" , platform);
                int minVersionCode = int.Parse(listData[i]["minVersionCode"].ToString());
                skuData.Add("minVersionCode" , minVersionCode);
                int maxVersionCode = int.Parse(listData[i]["maxVersionCode"].ToString());
                skuData.Add("maxVersionCode" , maxVersionCode);

                listdic.Add(skuData);
            }

            requestData = new Dictionary<string, object>();
            requestData.Add("list" , listdic);
        }
        else
        {
            requestData = new Dictionary<string, object>();
            requestData.Add("list" , new List<Dictionary<string, object>>());
        }

        // The platform is added in both branches, next to "list".
        requestData.Add("platform" , DevicePath.GetRuntimeCaller());

        SOLRIVANCommonHttp http = new SOLRIVANCommonHttp();
        http.Post("/SkuVersion/getSkuList" , requestData , (SOLRIVANCommonHttp.ResultType type , JsonData jsonData) => {
            if (type == SOLRIVANCommonHttp.ResultType.Success)
            {
                SkuVersionList skuVersionList = SOLRIVANJsonUtils.Deserialize<SkuVersionList>(jsonData);
                List<SkuVersion> forStoreList = new List<SkuVersion>();
                if (mVersionList != null)
                {
                    // forStoreList starts as every old entry. Entries the server replaces are
                    // removed below, leaving only the ones still current.
                    forStoreList.AddRange(mVersionList.list);
                    if (skuVersionList != null && skuVersionList.list.Count > 0)
                    {
                        // The merge starts from a copy of the old list. For each server entry, it
                        // drops the first old entry with the same goodsId and appends the new one.
                        // For example, old {A1, B1} and server {B2, C1} give {A1, B2, C1}, with
                        // forStoreList {A1}.
                        SkuVersionList tempList = new SkuVersionList();
                        tempList.confDownloadUrl = skuVersionList.confDownloadUrl;
                        tempList.list = new List<SkuVersion>(mVersionList.list);
                        foreach (SkuVersion itemSkuVersion in skuVersionList.list)
                        {
                            SkuVersion skuVersionTemp = null;
                            foreach (SkuVersion itemSkuVersionOld in mVersionList.list)
                            {
                                if (itemSkuVersionOld.goodsId == itemSkuVersion.goodsId)
                                {
                                    skuVersionTemp = itemSkuVersionOld;
                                    break;
                                }
                            }
                            if (skuVersionTemp != null)
                            {
                                //删除就的版本
                                string oldBundlePath = DevicePath.GetAssetBunldeFilePath()+skuVersionTemp.skuName+".ab";
                                // The replaced bundle file is deleted only when the built path
                                // resolves inside the bundle folder.
                                if (IsInsideFolder(DevicePath.GetAssetBunldeFilePath(), oldBundlePath))
                                {
                                    File.Delete(oldBundlePath);
                                }
                                tempList.list.Remove(skuVersionTemp);
                                forStoreList.Remove(skuVersionTemp);
                            }
                            tempList.list.Add(itemSkuVersion);
                        }
                        // confDownloadUrl in the merged list is taken from the server reply.
                        mVersionList = tempList;
                    }
                    else
                    {
                        // The server list is empty here, so the old entries stay. If the config
                        // download URL changed, it is updated and the platform manifest is
                        // deleted, so AssetBundleDownloader.Get will download the manifest again.
                        if (skuVersionList != null && !string.Equals(mVersionList.confDownloadUrl, skuVersionList.confDownloadUrl))
                        {
                            mVersionList.confDownloadUrl = skuVersionList.confDownloadUrl;
                            File.Delete(DevicePath.GetAssetBunldeFilePath() + DevicePath.GetRuntimePlatform() +".manifest");
                        }
                    }

                }
                else
                {
                    // On the first sync the server reply becomes the list as it is, and
                    // forStoreList stays empty.
                    mVersionList = skuVersionList;
                }
                // The list is saved on every success, so the next constructor call starts from the
                // merged list.
                string storeVersionList = SOLRIVANJsonUtils.UnDeserialize(mVersionList);
                PlayerPrefs.SetString(skuVersion , storeVersionList);
                callback(mVersionList , forStoreList,skuVersionList != null ? skuVersionList.list : null, null);
            }
            else if (type == SOLRIVANCommonHttp.ResultType.Failure)
            {
                // A Failure result carries JsonData that is turned into an ErrorBean. Any other
                // result type gets a fixed 500 error.
                ErrorBean error = SOLRIVANNetworkErrorManager.CreateErrorBean(jsonData);
                callback(null , null ,null, error);
            }
            else
            {
                ErrorBean errorbean = new ErrorBean(500 , "网络不通");
                callback(null , null,null, errorbean);
            }
        });
    }

    private static bool IsInsideFolder(string folder, string path)
    {
        // An empty folder means the current directory. Both paths are made absolute and compared
        // as an ordinal prefix.
        string root = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
        string full = Path.GetFullPath(path);
        return full.StartsWith(root, StringComparison.Ordinal);
    }

    /// <summary>
    /// Matches skuId against goodsId and returns the first match. Returns null when no list is
    /// loaded or nothing matches.
    /// </summary>
    public SkuVersion getVersionWithSkuId(int skuId)
    {
        if (mVersionList != null)
        {
            foreach (SkuVersion item in mVersionList.list)
            {
                if (item.goodsId == skuId)
                {
                    return item;
                }
            }
        }
        return null;
    }

    
    /// <summary>
    /// 是否支持离线加载
    /// </summary>
    /// <param name="skuId"></param>
    /// <returns></returns>
    public bool existBundelWithSkuId(int skuId)
    {
        // Offline loading needs both a saved entry and the file bundle folder + skuName + ".ab".
        // This is the same path that is built for deleting old bundles above.
        SkuVersion version = getVersionWithSkuId(skuId);
        if (version != null)
        {
            return File.Exists(DevicePath.GetAssetBunldeFilePath()+version.skuName+".ab");
        }
        return false;
    }
}
