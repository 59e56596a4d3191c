/*
 * Downloads asset bundles with Unity's WWW on a component attached to a new GameObject and stores
 * them in the bundle disk cache. Get first makes sure the platform manifest exists on disk. If it
 * does not, Get downloads and unzips the config archive from ABVersionManager's confDownloadUrl.
 * Get then downloads the bundle, writes it as name.ab if that file is absent, and returns the
 * bytes. Update forwards the bundle download's progress to progressCallback. Each Get cancels
 * earlier requests and coroutines, so one instance handles one download at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using UnityEngine;

using UnityImageLoader.Cache;

/// <summary>
/// 从网络下载AssetBundle资源
/// 
/// </summary>
public class AssetBundleDownloader : MonoBehaviour
{
    private AbstractDiscCache _discCache;
    /// <summary>
    /// 下载的AB包
    /// </summary>
    WWW mABwww;
    /// <summary>
    /// 下载的mainifest
    /// </summary>
    WWW mManifestwww;

    public Action<float> progressCallback;

    public AssetBundleDownloader()
    {
    }

    public static AssetBundleDownloader instance()
    {
        // Each call makes a new GameObject, so every call returns a separate downloader.
        GameObject obj = new GameObject("AssetBundleDownloader");
        AssetBundleDownloader abd = obj.AddComponent<AssetBundleDownloader>();
        return abd;
    }

    /// <summary>
    /// 磁盘 缓存
    /// </summary>
    AbstractDiscCache discCache
    {
        get
        {
            if (_discCache == null)
            {
                // Created on first use. The bundle folder is created if it is missing, before
                // ABLRUDiscCache is built on it.
                String filePath = DevicePath.GetAssetBunldeFilePath();
                if (!Directory.Exists(filePath))
                {
                    Directory.CreateDirectory(filePath);
                }
                _discCache = new ABLRUDiscCache(filePath);
            }
            return _discCache;
        }
        set
        {
            _discCache = value;
        }
    }
    

    // Update is called once per frame
    void Update()
    {
        // Reports progress only for the bundle request, not the manifest, and stops reporting once
        // WWW reports an error.
        if (mABwww != null && mABwww.error == null && progressCallback != null)
        {
            progressCallback(mABwww.progress);
        }

    }

    /// <summary>
    /// 得到
    /// </summary>
    /// <param name="url"></param>
    /// <param name="name"></param>
    /// <param name="progress"></param>
    /// <param name="callback"></param>
    public void Get(string url ,string name , Action<byte[] , bool , string> callback , Action<float> progress)
    {
        // Disposes any running requests and stops pending coroutines. Without this, a pending
        // manifest load could start a second LoadAB from its callback.
        Cancel();
        StopAllCoroutines();
        progressCallback = progress;
        if (File.Exists(discCache.GetPath(DevicePath.GetRuntimePlatform()+".manifest")))
        {
            StartCoroutine(LoadAB(url, name, callback));
            return;
        }
        // Requires ABVersionManager to hold a version list, because its confDownloadUrl is read
        // here.
        StartCoroutine(LoadMainifest(ABVersionManager.instance.mVersionList.confDownloadUrl , (bool isSucced)=> {
            if (isSucced)
            {
                StartCoroutine(LoadAB(url, name, callback));
            }
            else
            {
                // On failure the callback gets the cache path of name without the .ab suffix.
                callback(null , false , discCache.GetPath(name));
            }
        }));
    }

    /// <summary>
    /// 下载并解压manifest
    /// </summary>
    /// <param name="url"></param>
    /// <param name="callback"></param>
    /// <returns></returns>
    public IEnumerator LoadMainifest(string url , Action<bool> callback)
    {
        mManifestwww = new WWW(url);
        yield return mManifestwww;
        if(mManifestwww != null && mManifestwww.error == null)
        {
            // The archive is written into the bundle folder and unzipped. It is deleted only in
            // the unzip success callback.
            discCache.Set("manifest.zip", mManifestwww.bytes);
            Unzip.UnzipWithPath(discCache.GetPath("manifest.zip") , (float progress)=> {}, () => {
                File.Delete(discCache.GetPath("manifest.zip"));
                if (callback != null)
                {
                    callback(true);
                }
            }, ()=> {
                if (callback != null)
                {
                    callback(false);
                }
            });
        }
        else
        {
            

            callback(false);
        }

    }

    public void LoadMainifestFile(string url , Action<bool> callback)
    {
        StartCoroutine(LoadMainifest(url, callback));
    }

    public IEnumerator LoadAB(string url , string name , Action<byte[] ,bool , string> callback)
    {
        mABwww = new WWW(url);
        yield return mABwww;

        if (mABwww != null && mABwww.error == null)
        {
            // An existing .ab file is kept, not overwritten, but the freshly downloaded bytes are
            // still returned.
            if (!File.Exists(discCache.GetPath(name + ".ab")))
            {
                discCache.Set(name+".ab" , mABwww.bytes);
            }
            // The path passed back has no .ab suffix, so it differs from the file written above.
            callback(mABwww.bytes ,true, discCache.GetPath(name));
        }
        else
        {
            callback(null , false , discCache.GetPath(name));
        }
    }

    /// <summary>
    /// 是否已存在manifest
    /// </summary>
    /// <returns></returns>
    public bool ExistMainifest()
    {
        return File.Exists(discCache.GetPath(DevicePath.GetRuntimePlatform() + ".manifest"));
    }

    public void Cancel()
    {
        if (mABwww != null)
        {
            mABwww.Dispose();
            mABwww = null;
        }
        if (mManifestwww != null)
        {
            mManifestwww.Dispose();
            mManifestwww = null;
        }
    }
}
