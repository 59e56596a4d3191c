/*
 * Holds the state of a one-on-one match: each side's player SpObject, the stake, the winning top's
 * id and the room key. GetTopIdByNFCIdOrQrCode turns a scanned id into a top id, and IsMyselfWin
 * compares win_top_id with both sides. SendTopUsedToUmeng reports the tops used and, for coach
 * logins, the rewards listed in resultMsg.
 */
using UnityEngine;
using System.Collections.Generic;

public class Model1v1Data {
    public SpObject             leftMsg = null;                 //左边玩家信息
    public SpObject             rightMsg = null;                //右边玩家信息
    public SpObject             resultMsg = null;              //结算信息
    public int                  selectHunli = 0;                //当前比赛挂注的魂力
    public int                  win_top_id = 0;                 //胜利陀螺的id
    public string               pk_key = string.Empty;          //房间的key

    public void ResetData()
    {
        leftMsg = null;
        rightMsg = null;
        resultMsg = null;
        selectHunli = 0;
        pk_key = string.Empty;
        win_top_id = 0;
    }
    public int GetTopIdByNFCIdOrQrCode(string strId)
    {
        // The plate setting takes precedence: when it is on, NFC ids are compared whatever
        // lastConnectType is. The left side is checked before the right, and 0 is returned when
        // nothing matches or the connection type is neither NFC nor QrCode.
        if (GameData.isUsePlate || GameData.playerData.lastConnectType == ConnectType.NFC)
        {
            if (leftMsg != null && leftMsg["top_nfcid"].AsString() == strId)
            {
                return leftMsg["top_id"].AsInt();
            }
            else if (rightMsg != null && rightMsg["top_nfcid"].AsString() == strId)
            {
                return rightMsg["top_id"].AsInt();
            }
            return 0;
        }
        else if (GameData.playerData.lastConnectType == ConnectType.QrCode)
        {
            if (leftMsg != null && leftMsg["top_qrcode"].AsString() == strId)
            {
                return leftMsg["top_id"].AsInt();
            }
            else if (rightMsg != null && rightMsg["top_qrcode"].AsString() == strId)
            {
                return rightMsg["top_id"].AsInt();
            }
            return 0;
        }
        return 0;
    }
    public bool IsBothTopHunliEnough(int value)
    {
        // False whenever either side is missing; a stake equal to a top's hunli is still enough.
        if (leftMsg != null && rightMsg != null && value <= leftMsg["top_hunli"].AsInt() && value <= rightMsg["top_hunli"].AsInt())
        {
            return true;
        }
        return false;
    }
    public void SendTopUsedToUmeng()
    {
        Dictionary<string, string> topUsedData = new Dictionary<string, string>();
        
        // Both sides must be set; resultMsg is read only when GameData.isCoachLogin is true.
        topUsedData["top_name"] = ConfigData.instance.topConfig.GetTopNameByType(leftMsg["top_type"].AsInt());
        Umeng.Analytics.Event("top_used", topUsedData);
        topUsedData["top_name"] = ConfigData.instance.topConfig.GetTopNameByType(rightMsg["top_type"].AsInt());
        Umeng.Analytics.Event("top_used", topUsedData);

        if (GameData.isCoachLogin)
        {
            // Sends one hunli event and one coin event per entry in coach_rewards.
            for (int i = 0; i < resultMsg["coach_rewards"].GetCount(); i++)
            {
                Dictionary<string, string> hunliData = new Dictionary<string, string>();
                hunliData["output_source"] = OTManager.Get("text_output_1");
                Umeng.Analytics.Event("hunli_output", hunliData, resultMsg["coach_rewards"][i]["hunli"].AsInt());
                Dictionary<string, string> coinData = new Dictionary<string, string>();
                coinData["output_source"] = OTManager.Get("text_output_1");
                Umeng.Analytics.Event("coin_output", coinData, resultMsg["coach_rewards"][i]["gold"].AsInt());
            }
        }
    }
    //判断是否玩家胜利
    public bool IsMyselfWin()
    {
        // A side counts as the local player's win only when its top_id equals win_top_id and its
        // char_name equals the local player's name.
        if (SOReader.ReadInt(leftMsg, "top_id", 0) == win_top_id && SOReader.ReadString(leftMsg, "char_name", string.Empty) == GameData.playerData.name)
        {
            return true;
        }
        if (SOReader.ReadInt(rightMsg, "top_id", 0) == win_top_id && SOReader.ReadString(rightMsg, "char_name", string.Empty) == GameData.playerData.name)
        {
            return true;
        }
        return false;
    }
}
