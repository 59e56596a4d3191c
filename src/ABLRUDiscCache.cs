/*
 * Disk cache for asset bundle bytes. Set writes the data to the cache folder joined with the key,
 * replacing any existing file. It skips empty data and paths that resolve outside the cache
 * folder, and it swallows any exception thrown while writing.
 */
using System;
using System.IO;

using UnityImageLoader.Cache;
using UnityEngine;

/// <summary>
/// 实现AB包缓存
/// </summary>
public class ABLRUDiscCache : LRUDiscCache
{
    public ABLRUDiscCache(string cachePath) : base(cachePath)
    {
    }

    public override void Set(string url, byte[] data)
    {
        if (data == null || data.Length <= 0)
        {
            return;
        }
        try
        {
            string path = GetPath(url);
            if (!IsInsideFolder(cachePath, path))
            {
                return;
            }
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            File.WriteAllBytes(path, data);
        }
        catch (Exception)
        {
        }
    }

    public override String GetPath(String name)
    {
        // No separator is inserted between the folder and the name. For example, "/ab/" + "x.ab"
        // gives "/ab/x.ab".
        return cachePath+name;
    }

    private static bool IsInsideFolder(string folder, string path)
    {
        // An empty folder means the current directory. Both paths are made absolute and compared
        // as an ordinal prefix.
        string root = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
        string full = Path.GetFullPath(path);
        return full.StartsWith(root, StringComparison.Ordinal);
    }

}
