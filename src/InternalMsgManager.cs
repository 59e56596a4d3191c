/*
 * Turns incoming status strings into Facade commands and keeps NFC, BLE and connection-type flags
 * on itself and on GameData in step with them. Awake keeps one persistent instance in the static
 * field. GetHardwareStatus sets the support flags from bit flags, and GetBleStatus passes
 * decrypted "nfcstatus" payloads to DoBleCmdRec.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GoRoad.Logic;
using GoRoad.View;
using Com.Garritor.Util;
using com.unity3d.plugin;

public class InternalMsgManager : MonoBehaviour {
    public static InternalMsgManager instance = null;
    static Dictionary<string, int> playerNFCDataList;
    public bool isUseNFC = true;
    public bool isStartGetNfcID = false;
    /// <summary>
    /// Only the first instance is assigned and marked to survive scene loads; later copies are not
    /// assigned to instance.
    /// </summary>
    private void Awake()
    {
        if(instance == null)
        {
            DontDestroyOnLoad(this.gameObject);
            instance = this;
        }
    }

    public void GetQRString(string qrcode)
    {
        Facade.Instance.SendMessageCommand("qrcode_get", qrcode);
    }

    public void GetNfcId(string nfcid)
    {
        if (nfcid == "nfcnotsupport")
        {
            Facade.Instance.SendMessageCommand("nfc_not_support", null);
        }
        else if (nfcid == "nfcnotopen")
        {
            Facade.Instance.SendMessageCommand("nfc_not_open", null);
        }
        else if (nfcid == "enterSettingTrue")
        {
            isUseNFC = true;
        }
        else if (nfcid == "enterSettingFalse")
        {
            isUseNFC = false;
            Facade.Instance.SendMessageCommand("nfc_enter_setting_false", null);
        }
        else if (isStartGetNfcID)
        {
            // Clearing the flag before sending makes each request one-shot, so a second read is
            // ignored until the flag is set again.
            isStartGetNfcID = false;
            Facade.Instance.SendMessageCommand("nfc_id_get", nfcid);
        }
    }

    public void GetHardwareStatus(string status)
    {
        // int.Parse throws on non-numeric input. For "3" both bits are set, giving NFC plus BLE;
        // for "2" NFC is off, so the connect type falls back to QrCode while BLE is on.
        int hardStatus = int.Parse(status);
        if ((hardStatus & 0x1) == 0x1)//支持NFC
        {
            GameData.isSupportNfc = true;
            isUseNFC = true;
            GameData.playerData.lastConnectType = ConnectType.NFC;
        }
        else
        {
            GameData.isSupportNfc = false;
            isUseNFC = false;
            GameData.playerData.lastConnectType = ConnectType.QrCode;
        }
        // Nothing here clears isSupportBle when bit 0x2 is absent.
        if ((hardStatus & 0x2) == 0x2)//支持BLE
        {
            GameData.isSupportBle = true;
        }
    }

    public void GetBleStatus(string ble)
    {
        if (ble == "true")
            Facade.Instance.SendMessageCommand("plate_connect", null);
        else if (ble == "false")
        {
            GameData.isUsePlate = false;
            Facade.Instance.SendMessageCommand("plate_disconnect", null);
        }
        else if (ble == "blestatus" + 4)
        {
            Facade.Instance.SendMessageCommand("plate_disconnect", null);
        }
        else if (ble.StartsWith("nfcstatus"))
        {
            string message = string.Empty;
            // Takes the 32 characters after the 9-character "nfcstatus" prefix, so shorter input
            // throws.
            message = ble.Substring(9, 32);
            DoBleCmdRec(AES.BleDecrypt(message));
            Debug.Log(AES.BleDecrypt(message));
        }
    }

    public void DoBleCmdRec(string message)
    {
        // Characters 2–3 pick the command. Only "04" acts, and only when isReceiveBle is set,
        // sending the 8 characters from index 6 as the id.
        string command = message.Substring(2, 2);
        switch (command)
        {
            case "01":
                break;
            case "02":
                break;
            case "04":
                if (GameData.isReceiveBle)
                {
                    string nfcID = message.Substring(6, 8);
                    Facade.Instance.SendMessageCommand("ble_nfc_id_get", nfcID);
                }
                break;
            case "84":
                break;
            default:
                break;
        }
    }
}
