/*
 * Routes game requests to native code: on iOS through functions linked into the app, on Android
 * through named methods on the current Unity activity, chosen by Application.platform. Scanning,
 * Bluetooth, hardware status and language calls fire and return, with no result passed back here.
 * The shop and payment methods first POST to the game server's payment script, then act on the
 * text reply in a callback: set the recharge flag, update the recharge config, or hand the
 * returned order string to the native payment call.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.InteropServices;
public class PlatformTools {
    #region IOS

    /// <summary>
    /// "__Internal" binds to functions compiled into the iOS app itself, so these may only be
    /// called on iOS; the platform checks below guard every call.
    /// </summary>
    [DllImport("__Internal", EntryPoint = "getIPv6")]
    static extern string getIPv6(string mHost, string mPort);

    [DllImport("__Internal", EntryPoint ="_StartQRCodeScan")]
    static extern void _StartQRCodeScan();

    [DllImport("__Internal", EntryPoint = "_StartBLEScan")]
    static extern void _StartBLEScan();

    [DllImport("__Internal", EntryPoint = "_StopBLEScan")]
    static extern void _StopBLEScan();

    [DllImport("__Internal", EntryPoint = "_StartSendBLECommand")]
    static extern void _StartSendBLECommand(string cmd);

    [DllImport("__Internal", EntryPoint = "_DisconnectBle")]
    static extern void _DisconnectBle();

    [DllImport("__Internal", EntryPoint = "_OpenShop")]
    static extern void _OpenShop(string type, string url);

    [DllImport("__Internal", EntryPoint = "_GetMyAlipayAppPay")]
    static extern void _GetMyAlipayAppPay(string orderInfo, int env_type);

    [DllImport("__Internal", EntryPoint = "_GetMyWechatAppPay")]
    static extern void _GetMyWechatAppPay(string orderInfo);

    [DllImport("__Internal", EntryPoint = "_SetLanguage")]
    static extern void _SetLanguage(int type);

    #endregion

    public static string GetIPv6(string mHost, string mPort) {

		return mHost + "&&" + "ipv4";
    }

    public static void StartQRCodeScan() {
        // On the editor and other platforms nothing happens.
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            _StartQRCodeScan();
        }
        else if (Application.platform == RuntimePlatform.Android) {
            //进入android调用方法
            AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            // The Android side is reached through UnityPlayer.currentActivity; the string passed
            // to Call must name a method on that activity.
            AndroidJavaObject activeClass = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
            activeClass.Call("StartQRScan");
        }
    }

    public static void StartNFCScan() {
        if (Application.platform == RuntimePlatform.Android) {
            // The flag is set before the native scan starts, so it is already in place when a
            // result can come back.
            InternalMsgManager.instance.isStartGetNfcID = true;
            AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activeClass = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
            activeClass.Call("StartNFCScan");
        }
    }

    public static void StopNFCScan() {
        if (Application.platform == RuntimePlatform.Android) {
            AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activeClass = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
            activeClass.Call("StopNFCScan");
        }
    }

    public static void GetHardwareStatus() {
        if (Application.platform == RuntimePlatform.Android) {
            AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activeClass = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
            activeClass.Call("GetHardwareStatus");
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer) {
            // On iOS no native call is made; the status is handed straight to the message manager.
            InternalMsgManager.instance.GetHardwareStatus("2");
        }
    }

    public static void StartBleScan() {
        if (Application.platform == RuntimePlatform.Android) {
            AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activeClass = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
            activeClass.Call("StartBleScan");
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer) {
            _StartBLEScan();
        }
    }

    public static void StopBleScan() {
        if (Application.platform == RuntimePlatform.Android) {
            AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activeClass = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
            activeClass.Call("StopBleScan");
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer) {
            _StopBLEScan();
        }
    }

    public static void StartSendBLECommand(string cmd) {
        // The command is encrypted once, up front, and both platforms receive the same encrypted
        // string; on other platforms it is encrypted but not sent.
        string encryptedCmd = AES.BleEncrypt(cmd);
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            _StartSendBLECommand(encryptedCmd);
        }
        else if (Application.platform == RuntimePlatform.Android) {
            AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activeClass = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
            activeClass.Call("SendBleCommand", encryptedCmd);
        }
    }

    public static void StartBleWork() {
        // Fixed command strings go through the same encryption and platform routing as any other
        // command.
        StartSendBLECommand("550407FFFFFFFFFFFF09000000000000");
    }

    public static void StopBleWork() {
        StartSendBLECommand("55080000000000000000000000000000");
    }

	//将蓝牙与本机断开连接
	public static void DisconnectBle() {
		if (Application.platform == RuntimePlatform.Android) {
			AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activeClass = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
			activeClass.Call("DisconnectBle");
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer){
			_DisconnectBle();
		}
	}

	public static void OpenShop(string type, string url) {
	}

    public static void ShopJump(string itemId, string url) {
        AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activeClass = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
        // If the activity reports it could not open the item, the URL is opened with
        // Application.OpenURL instead.
        if (!activeClass.Call<bool>("TryAccessShopItem", itemId))
        {
            Application.OpenURL(url);
        }
    }

    public static void ShowQQChat() {
        if (Application.platform == RuntimePlatform.Android) {
            AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activeClass = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
            activeClass.Call("ShowQQChat");
        }
    }

	/// <summary>
	/// Only an exact "IsOpen" reply turns recharge on and tells listeners to update the button; any
	/// other reply, or none, leaves isOpenRecharge as it was.
	/// </summary>
	public static void IsShopOpened() {
		var paramater = new Dictionary<string, System.Object> ();
		// The same payment script serves all four requests; the action entry selects what it does.
		paramater.Add ("url", "ToPelleRaAdmin");
		paramater.Add ("user", "YOUR_API_USER_KEY");
		paramater.Add ("action", "isInnerBuyOpen");

		// The server address is read from Config on each call, so a change to serverIP applies to
		// the next request.
		string url = "http://" + Config.serverIP + ":6808/galleno/pay/getMyAppPay.php";
		HttpHelper.Request(url, MethodTypeInfo.POST, paramater, r => {
			if(r != null && r.ToString() == "IsOpen") {
				GameData.isOpenRecharge = true;
				Facade.Instance.SendMessageCommand("update_recharge_btn", null);
			}
		}, ResponseTypeInfo.TEXT);
	}

	public static void GetInnerBuyGoods() {
		var paramater = new Dictionary<string, System.Object> ();
		paramater.Add ("url", "ToPelleRaAdmin");
		paramater.Add ("user", "YOUR_API_USER_KEY");
		paramater.Add ("action", "getInnerBuyGoods");
		
		string url = "http://" + Config.serverIP + ":6808/galleno/pay/getMyAppPay.php";
		HttpHelper.Request(url, MethodTypeInfo.POST, paramater, r => {
			// Any reply other than null or "error" is parsed as JSON and passed whole to the
			// recharge config.
			if(r != null && r.ToString() != "error") {
				SimpleJSON.JSONNode node = SimpleJSON.JSONNode.Parse(r.ToString());
				ConfigData.instance.rechargeConfig.UpdateConfig(node);
			}
		}, ResponseTypeInfo.TEXT);
	}

	/// <summary>
	/// Two steps: the server builds the order for this account and good id, and its reply string is
	/// passed unchanged to the native payment call; an empty or "error" reply stops there.
	/// </summary>
	public static void GetMyAlipayAppPay(string account, int good_id, int env_type = 0){
		env_type = 2;

		var paramater = new Dictionary<string, System.Object> ();
		paramater.Add ("url", "ToPelleRaAdmin");
		paramater.Add ("user", "YOUR_API_USER_KEY");
		paramater.Add ("action", "getAlipayAppPay");
		paramater.Add ("account", account);
		paramater.Add ("good_id", good_id);

		string url = "http://" + Config.serverIP + ":6808/galleno/pay/getMyAppPay.php";
		// The lambda runs when HttpHelper delivers the reply; a null reply does nothing.
		HttpHelper.Request(url, MethodTypeInfo.POST, paramater, r => {
			if(r != null) {
				string ret = r.ToString();
				Debug.Log (ret);
				if(ret != string.Empty && ret != "error"){
					if (Application.platform == RuntimePlatform.Android) {
						AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
						AndroidJavaObject activeClass = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
						activeClass.Call("GetMyAlipayAppPay", ret, env_type);
					}
					else if (Application.platform == RuntimePlatform.IPhonePlayer) {
						_GetMyAlipayAppPay(ret, env_type);
					}
				}
			}
		}, ResponseTypeInfo.TEXT);
	}

	/// <summary>
	/// Same flow as the call above, with a different action and the native call taking only the
	/// order string.
	/// </summary>
	public static void GetMyWechatAppPay(string account, int good_id){

		var paramater = new Dictionary<string, System.Object> ();
		paramater.Add ("url", "ToPelleRaAdmin");
		paramater.Add ("user", "YOUR_API_USER_KEY");
		paramater.Add ("action", "getWechatAppPay");
		paramater.Add ("account", account);
		paramater.Add ("good_id", good_id);
		
		string url = "http://" + Config.serverIP + ":6808/galleno/pay/getMyAppPay.php";
		HttpHelper.Request(url, MethodTypeInfo.POST, paramater, r => {
			if(r != null) {
				string ret = r.ToString();
				Debug.Log (ret);
				if(ret != string.Empty && ret != "error"){
					if (Application.platform == RuntimePlatform.Android) {
						AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
						AndroidJavaObject activeClass = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
						activeClass.Call("GetMyWechatAppPay", ret);
					}
					else if (Application.platform == RuntimePlatform.IPhonePlayer) {
						_GetMyWechatAppPay(ret);
					}
				}
			}
		}, ResponseTypeInfo.TEXT);
	}

    public static void SetLanguage(int type) {
        if (Application.platform == RuntimePlatform.Android) {
            AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activeClass = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
            // The integer goes to the native side as is; on other platforms nothing happens.
            activeClass.Call("SetLanguage", type);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer) {
            _SetLanguage(type);
        }
    }
}
