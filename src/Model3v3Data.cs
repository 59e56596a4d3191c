/*
 * Holds a three-versus-three match in six slots, filled in the order leftMsg1, leftMsg2, leftMsg3,
 * rightMsg1, rightMsg2, rightMsg3. SetPlayerInfo and GetPlayerInfoByIndex number these slots 1 to
 * 6. SetPlayerInfo rejects a repeated top or name and then fills the first empty slot.
 * DeletePlayerInfoByTopId can open a gap anywhere, which the next SetPlayerInfo refills before any
 * later slot. A team's result hangs on the top in its first slot: SetWinTopId stores win_top_id
 * only from leftMsg1 or rightMsg1, and IsLeftWin and IsMyselfWin compare against those two slots.
 */
using UnityEngine;
using System.Collections.Generic;

public class Model3v3Data {
    public SpObject             leftMsg1 = null;                 //左边玩家1信息
    public SpObject             leftMsg2 = null;                 //左边玩家2信息
    public SpObject             leftMsg3 = null;                 //左边玩家3信息
    public SpObject             rightMsg1 = null;                //右边玩家1信息
    public SpObject             rightMsg2 = null;                //右边玩家2信息
    public SpObject             rightMsg3 = null;                //右边玩家3信息
    public SpObject             resultMsg = null;                //结算信息
    public int                  selectHunli = 0;                //当前比赛挂注的魂力
    /// <summary>
    /// Written only by SetWinTopId, and only with the top_id of leftMsg1 or rightMsg1.
    /// </summary>
    public int                  win_top_id = 0;                 //胜利陀螺的id
    public string               pk_key = string.Empty;          //房间的key

    public void ResetData()
    {
        leftMsg1 = null;
        leftMsg2 = null;
        leftMsg3 = null;
        rightMsg1 = null;
        rightMsg2 = null;
        rightMsg3 = null;
        resultMsg = null;
        selectHunli = 0;
        pk_key = string.Empty;
        win_top_id = 0;
    }
    //返回胜利的玩家角色
    public int SetWinTopId(string strId)
    {
        // Compares NFC ids when the plate is in use or lastConnectType is NFC, and otherwise
        // compares QR codes when lastConnectType is QrCode.
        if (GameData.isUsePlate || GameData.playerData.lastConnectType == ConnectType.NFC)
        {
            // Returns 0 after setting win_top_id when the scanned id belongs to leftMsg1 or
            // rightMsg1. It returns 1 without touching win_top_id for the second or third slot of
            // either team. It returns 2 when nothing matches or the connection type is neither NFC
            // nor QrCode. For example, scanning rightMsg3's tag returns 1 and keeps the previous
            // win_top_id.
            if (leftMsg1 != null && leftMsg1["top_nfcid"].AsString() == strId)
            {
                win_top_id = leftMsg1["top_id"].AsInt();
                return 0;
            }
            if (leftMsg2 != null && leftMsg2["top_nfcid"].AsString() == strId)
            {
                return 1;
            }
            if (leftMsg3 != null && leftMsg3["top_nfcid"].AsString() == strId)
            {
                return 1;
            }
            if (rightMsg1 != null && rightMsg1["top_nfcid"].AsString() == strId)
            {
                win_top_id = rightMsg1["top_id"].AsInt();
                return 0;
            }
            if (rightMsg2 != null && rightMsg2["top_nfcid"].AsString() == strId)
            {
                return 1;
            }
            if (rightMsg3 != null && rightMsg3["top_nfcid"].AsString() == strId)
            {
                return 1;
            }
            return 2;
        }
        else if(GameData.playerData.lastConnectType == ConnectType.QrCode)
        {
            if (leftMsg1 != null && leftMsg1["top_qrcode"].AsString() == strId)
            {
                win_top_id = leftMsg1["top_id"].AsInt();
                return 0;
            }
            if (leftMsg2 != null && leftMsg2["top_qrcode"].AsString() == strId)
            {
                return 1;
            }
            if (leftMsg3 != null && leftMsg3["top_qrcode"].AsString() == strId)
            {
                return 1;
            }
            if (rightMsg1 != null && rightMsg1["top_qrcode"].AsString() == strId)
            {
                win_top_id = rightMsg1["top_id"].AsInt();
                return 0;
            }
            if (rightMsg2 != null && rightMsg2["top_qrcode"].AsString() == strId)
            {
                return 1;
            }
            if (rightMsg3 != null && rightMsg3["top_qrcode"].AsString() == strId)
            {
                return 1;
            }
            return 2;
        }
        return 2;
    }
    public bool IsAllTopHunliEnough(int value)
    {
        // All six slots must be filled, and every top's hunli must be at least the stake; a stake
        // equal to a hunli passes.
        if (leftMsg1 != null && leftMsg2 != null && leftMsg3 != null && rightMsg1 != null && rightMsg2 != null && rightMsg3 != null
            && value <= leftMsg1["top_hunli"].AsInt() && value <= leftMsg2["top_hunli"].AsInt() && value <= leftMsg3["top_hunli"].AsInt()
            && value <= rightMsg1["top_hunli"].AsInt() && value <= rightMsg2["top_hunli"].AsInt() && value <= rightMsg3["top_hunli"].AsInt())
        {
            return true;
        }
        return false;
    }
    //进入战斗场景时，设置右边玩家时，判断是否玩家名字或tI已经存在
    public int SetPlayerInfo(SpObject info)
    {
        // Slots are checked in fill order, and within a slot the top_id test comes first, so a
        // repeated top returns 0 even if the name repeats too. A repeated name returns -1 only
        // when both SpObjects carry a char_name.
        if (leftMsg1 != null)
        {
            if (leftMsg1["top_id"].AsInt() == info["top_id"].AsInt())
            {
                return 0;
            }
            else if (leftMsg1["char_name"] != null && info["char_name"] != null && leftMsg1["char_name"].AsString() == info["char_name"].AsString())
            {
                return -1;
            }
        }
        if (leftMsg2 != null)
        {
            if (leftMsg2["top_id"].AsInt() == info["top_id"].AsInt())
            {
                return 0;
            }
            else if (leftMsg2["char_name"] != null && info["char_name"] != null && leftMsg2["char_name"].AsString() == info["char_name"].AsString())
            {
                return -1;
            }
        }
        if (leftMsg3 != null)
        {
            if (leftMsg3["top_id"].AsInt() == info["top_id"].AsInt())
            {
                return 0;
            }
            else if (leftMsg3["char_name"] != null && info["char_name"] != null && leftMsg3["char_name"].AsString() == info["char_name"].AsString())
            {
                return -1;
            }
        }
        if (rightMsg1 != null)
        {
            if (rightMsg1["top_id"].AsInt() == info["top_id"].AsInt())
            {
                return 0;
            }
            else if (rightMsg1["char_name"] != null && info["char_name"] != null && rightMsg1["char_name"].AsString() == info["char_name"].AsString())
            {
                return -1;
            }
        }
        if (rightMsg2 != null)
        {
            if (rightMsg2["top_id"].AsInt() == info["top_id"].AsInt())
            {
                return 0;
            }
            else if (rightMsg2["char_name"] != null && info["char_name"] != null && rightMsg2["char_name"].AsString() == info["char_name"].AsString())
            {
                return -1;
            }
        }
        if (rightMsg3 != null)
        {
            if (rightMsg3["top_id"].AsInt() == info["top_id"].AsInt())
            {
                return 0;
            }
            else if (rightMsg3["char_name"] != null && info["char_name"] != null && rightMsg3["char_name"].AsString() == info["char_name"].AsString())
            {
                return -1;
            }
        }

        // Returns the number of the slot filled; for example, with all three left slots taken and
        // rightMsg1 empty, the new player goes to rightMsg1 and 4 is returned.
        if (leftMsg1 == null)
        {
            leftMsg1 = info;
            return 1;
        }
        else if (leftMsg2 == null)
        {
            leftMsg2 = info;
            return 2;
        }
        else if (leftMsg3 == null)
        {
            leftMsg3 = info;
            return 3;
        }
        else if (rightMsg1 == null)
        {
            rightMsg1 = info;
            return 4;
        }
        else if (rightMsg2 == null)
        {
            rightMsg2 = info;
            return 5;
        }
        else if (rightMsg3 == null)
        {
            rightMsg3 = info;
            return 6;
        }
        // A full match also returns 0, the same code as a repeated top, so IsPlayerFull is what
        // tells the two apart.
        return 0;
    }
    //判断玩家已满
    public bool IsPlayerFull()
    {
        // Any empty slot, including a gap left by DeletePlayerInfoByTopId, makes this false.
        if (leftMsg1 != null && leftMsg2 != null && leftMsg3 != null && rightMsg1 != null && rightMsg2 != null && rightMsg3 != null)
        {
            return true;
        }
        return false;
    }
    public void DeletePlayerInfoByTopId(int top_id)
    {
        // Stops at the first slot whose top matches, so only one slot is cleared. For example,
        // deleting leftMsg2's top means the next SetPlayerInfo fills leftMsg2 again and returns 2;
        // an unknown id changes nothing.
        if (leftMsg1 != null && leftMsg1["top_id"].AsInt() == top_id)
        {
            leftMsg1 = null;
            return;
        }
        if (leftMsg2 != null && leftMsg2["top_id"].AsInt() == top_id)
        {
            leftMsg2 = null;
            return;
        }
        if (leftMsg3 != null && leftMsg3["top_id"].AsInt() == top_id)
        {
            leftMsg3 = null;
            return;
        }
        if (rightMsg1 != null && rightMsg1["top_id"].AsInt() == top_id)
        {
            rightMsg1 = null;
            return;
        }
        if (rightMsg2 != null && rightMsg2["top_id"].AsInt() == top_id)
        {
            rightMsg2 = null;
            return;
        }
        if (rightMsg3 != null && rightMsg3["top_id"].AsInt() == top_id)
        {
            rightMsg3 = null;
            return;
        }
    }
    //判断左边是否胜利
    public bool IsLeftWin()
    {
        // leftMsg1 must be set; false means win_top_id is not the top in the left team's first
        // slot.
        if (win_top_id == leftMsg1["top_id"].AsInt())
        {
            return true;
        }
        return false;
    }

    //根据位置返回玩家信息
    public SpObject GetPlayerInfoByIndex(int index)
    {
        // Indexes 1 to 3 map to the left team and 4 to 6 to the right; any other index, or an
        // empty slot, gives null.
        if (index == 1)
        {
            return leftMsg1;
        }
        else if (index == 2)
        {
            return leftMsg2;
        }
        else if (index == 3)
        {
            return leftMsg3;
        }
        else if (index == 4)
        {
            return rightMsg1;
        }
        else if (index == 5)
        {
            return rightMsg2;
        }
        else if (index == 6)
        {
            return rightMsg3;
        }
        return null;
    }
    public void SendTopUsedToUmeng()
    {
        Dictionary<string, string> topUsedData = new Dictionary<string, string>();
        // All six slots must be set; resultMsg is read only for coach logins.
        topUsedData["top_name"] = ConfigData.instance.topConfig.GetTopNameByType(leftMsg1["top_type"].AsInt());
        Umeng.Analytics.Event("top_used", topUsedData);
        topUsedData["top_name"] = ConfigData.instance.topConfig.GetTopNameByType(leftMsg2["top_type"].AsInt());
        Umeng.Analytics.Event("top_used", topUsedData);
        topUsedData["top_name"] = ConfigData.instance.topConfig.GetTopNameByType(leftMsg3["top_type"].AsInt());
        Umeng.Analytics.Event("top_used", topUsedData);

        topUsedData["top_name"] = ConfigData.instance.topConfig.GetTopNameByType(rightMsg1["top_type"].AsInt());
        Umeng.Analytics.Event("top_used", topUsedData);
        topUsedData["top_name"] = ConfigData.instance.topConfig.GetTopNameByType(rightMsg2["top_type"].AsInt());
        Umeng.Analytics.Event("top_used", topUsedData);
        topUsedData["top_name"] = ConfigData.instance.topConfig.GetTopNameByType(rightMsg3["top_type"].AsInt());
        Umeng.Analytics.Event("top_used", topUsedData);

        if (GameData.isCoachLogin)
        {
            // Sends one hunli event and one coin event, both tagged with text_output_1, per entry
            // in coach_rewards.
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
        // The winning team is found from its first slot's top, and the local player wins if any of
        // that team's three members has the local name.
        if (SOReader.ReadInt(leftMsg1, "top_id", 0) == win_top_id)
        {
            if (SOReader.ReadString(leftMsg1, "char_name", string.Empty) == GameData.playerData.name
                || SOReader.ReadString(leftMsg2, "char_name", string.Empty) == GameData.playerData.name
                || SOReader.ReadString(leftMsg3, "char_name", string.Empty) == GameData.playerData.name)
            {
                return true;
            }
        }
        if (SOReader.ReadInt(rightMsg1, "top_id", 0) == win_top_id )
        {
            if (SOReader.ReadString(rightMsg1, "char_name", string.Empty) == GameData.playerData.name
                || SOReader.ReadString(rightMsg2, "char_name", string.Empty) == GameData.playerData.name
                || SOReader.ReadString(rightMsg3, "char_name", string.Empty) == GameData.playerData.name)
            {
                return true;
            }
        }        
        return false;
    }
}
