/*
 * Holds the client's server, version and update-page settings in a scene component and exposes
 * them through static getters. Awake registers the component as the shared instance and keeps it
 * across scene loads, so the getters work only after that Awake has run; before it, instance is
 * null. version and updateUrl choose by ConfigData.LANGUAGE, and serverIP chooses by the
 * inspector-set serverType.
 */
using UnityEngine;
using LitJson;

public class Config : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; a later Config's Awake replaces it.
    /// </summary>
    public static Config _instance;
    public ServerType serverType;
    public Language language = Language.ZH_CN;
    public string zh_version = "1.4.3";
    public string en_version = "1.0.0";

    string _ybServerIP = "192.168.0.180";
    string _betaServerIP = "192.168.0.188";
    string _bjServerIP = "bj.gameserver.example";
    string _sgServerIP = "sg.gameserver.example";
    string _ccServerIP = "192.168.0.191";
    string _localServerIP = "127.0.0.1";

    string _zhUpdateUrl = "http://www.gamevendor.example/app-install/magic-top.php";
    string _enUpdateUrl = "http://download.gamevendor.example/app-install/foreign-magictop.php";

    public static int serverPort = 5678;
    
    public static Config instance
    {
        get
        {
            return _instance;
        }
    }

    public static string version
    {
        get
        {
            if (ConfigData.LANGUAGE == Language.ZH_CN)
                return instance.zh_version;

            else if (ConfigData.LANGUAGE == Language.EN_US)
                return instance.en_version;
            // Any other language falls back to this fixed string rather than either version field.
            return "1.0.0";
        }
    }

    public static string serverIP
    {
        get
        {
            if (instance.serverType == ServerType.BetaServer)
                return instance._betaServerIP;
            else if (instance.serverType == ServerType.BJServer)
                return instance._bjServerIP;
            else if (instance.serverType == ServerType.SGServer)
                return instance._sgServerIP;
            else if (instance.serverType == ServerType.YBServer)
                return instance._ybServerIP;
            else if (instance.serverType == ServerType.CCServer)
                return instance._ccServerIP;
            else if (instance.serverType == ServerType.LocalServer)
                return instance._localServerIP;
            // Any server type not listed above falls back to the beta address.
            return instance._betaServerIP;
        }
    }

    public static string updateUrl
    {
        get
        {
            if (ConfigData.LANGUAGE == Language.ZH_CN)
                return instance._zhUpdateUrl;

            else if (ConfigData.LANGUAGE == Language.EN_US)
                return instance._enUpdateUrl;
            // Any language other than Chinese gets the English update page.
            return instance._enUpdateUrl;
        }
    }

    void Awake()
    {
        _instance = this;
        // Keeps the object, and so the shared instance, alive when scenes change.
        DontDestroyOnLoad(gameObject);
    }
}
