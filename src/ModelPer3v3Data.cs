/*
 * Tracks the six tops in a three-against-three match, three per side, with each side owned by one
 * char_name. AddTopInfo adds tops one at a time and fills all three left slots before any right
 * slot. It refuses a repeated top_id or an owner who already holds the other side. IsPlayerFull
 * reports when all six slots are taken. Nothing here assigns win_top_id, leftResult or
 * rightResult, which the win checks and the analytics method read. ResetData empties everything
 * for the next match.
 */
using System.Collections.Generic;
using UnityEngine;

public class ModelPer3v3Data 
{
    /// <summary>
    /// A null slot is empty. AddTopInfo fills the slots in the order left 1, 2, 3, then right 1, 2,
    /// 3. Each slot is read by key: top_id, char_name, top_hunli, top_nfcid, top_qrcode and
    /// top_type.
    /// </summary>
    public SpObject leftTopMsg1 = null;
    public SpObject leftTopMsg2 = null;
    public SpObject leftTopMsg3 = null;
    public SpObject rightTopMsg1 = null;
    public SpObject rightTopMsg2 = null;
    public SpObject rightTopMsg3 = null;

    public string pk_key = string.Empty;
    /// <summary>
    /// SendTopUsedToUmeng reads coach_hunli and coach_gold from these for coach logins; this class
    /// never assigns them.
    /// </summary>
    public SpObject leftResult = null;
    public SpObject rightResult = null;

    public int selectHunli = 0;
    /// <summary>
    /// IsLeftWin checks this against all three left top_ids; anything else counts as a right-side
    /// win.
    /// </summary>
    public int win_top_id = 0;

    /// <summary>
    /// Without this, leftover tops would make the next match's adds return -1 or 0 rather than
    /// starting at slot 1.
    /// </summary>
    public void ResetData()
    {
        leftTopMsg1 = null;
        leftTopMsg2 = null;
        leftTopMsg3 = null;
        rightTopMsg1 = null;
        rightTopMsg2 = null;
        rightTopMsg3 = null;

        leftResult = null;
        rightResult = null;

        selectHunli = 0;

        pk_key = string.Empty;

        win_top_id = 0;
    }

    /// <summary>
    /// Returns the slot it filled (1 to 6). Returns -1 for a top_id already seated, and -2 when the
    /// owner already holds the other side. Returns 0 when the owner does not match the side being
    /// filled or the match is full. Example: A's tops 1, 2, 3 give 1, 2, 3, and B's tops 4, 5, 6
    /// give 4, 5, 6. C's top 7 then gives 0.
    /// </summary>
    public int AddTopInfo(SpObject topInfo)
    {
        int top_id = SOReader.ReadInt(topInfo, "top_id");
        string char_name = SOReader.ReadString(topInfo, "char_name");
        // The duplicate top_id check covers all six slots and runs before any placement.
        if (leftTopMsg1 != null && SOReader.ReadInt(leftTopMsg1, "top_id") == top_id)
        {
            return -1;
        }
        if (leftTopMsg2 != null && SOReader.ReadInt(leftTopMsg2, "top_id") == top_id)
        {
            return -1;
        }
        if (leftTopMsg3 != null && SOReader.ReadInt(leftTopMsg3, "top_id") == top_id)
        {
            return -1;
        }
        if (rightTopMsg1 != null && SOReader.ReadInt(rightTopMsg1, "top_id") == top_id)
        {
            return -1;
        }
        if (rightTopMsg2 != null && SOReader.ReadInt(rightTopMsg2, "top_id") == top_id)
        {
            return -1;
        }
        if (rightTopMsg3 != null && SOReader.ReadInt(rightTopMsg3, "top_id") == top_id)
        {
            return -1;
        }

        if (leftTopMsg1 == null)
        {
            // A fully empty left side accepts any owner except one already seated on the right.
            if (leftTopMsg2 == null && leftTopMsg3 == null)
            {
                if (rightTopMsg1 != null && SOReader.ReadString(rightTopMsg1, "char_name") == char_name)
                {
                    return -2;
                }
                if (rightTopMsg2 != null && SOReader.ReadString(rightTopMsg2, "char_name") == char_name)
                {
                    return -2;
                }
                if (rightTopMsg3 != null && SOReader.ReadString(rightTopMsg3, "char_name") == char_name)
                {
                    return -2;
                }
                leftTopMsg1 = topInfo;
                return 1;
            }
            else
            {
                // The left side already has a top without slot 1. The newcomer joins only if it
                // shares leftTopMsg2's owner or, failing that, leftTopMsg3's.
                if (leftTopMsg2 != null && SOReader.ReadString(leftTopMsg2, "char_name") == char_name)
                {
                    leftTopMsg1 = topInfo;
                    return 1;
                }
                else if (leftTopMsg3 != null && SOReader.ReadString(leftTopMsg3, "char_name") == char_name)
                {
                    leftTopMsg1 = topInfo;
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
        }
        else
        {
            // Slots 2 and 3 must each match leftTopMsg1's owner. Another owner gets 0 here, so the
            // right side only opens after all three left slots are taken.
            if (leftTopMsg2 == null)
            {
                if (SOReader.ReadString(leftTopMsg1, "char_name") == char_name)
                {
                    leftTopMsg2 = topInfo;
                    return 2;
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                if (leftTopMsg3 == null)
                {
                    if (SOReader.ReadString(leftTopMsg1, "char_name") == char_name)
                    {
                        leftTopMsg3 = topInfo;
                        return 3;
                    }
                    else
                    {
                        return 0;
                    }
                }
                else
                {
                    // The left side is full; the right side follows the same pattern, keyed on its
                    // own owner.
                    if (rightTopMsg1 == null)
                    {
                        if (rightTopMsg2 == null && rightTopMsg3 == null)
                        {
                            // Checking leftTopMsg1 is enough, because AddTopInfo seated
                            // leftTopMsg2 and leftTopMsg3 only when their char_name matched it.
                            if (SOReader.ReadString(leftTopMsg1, "char_name") == char_name)
                            {
                                return -2;
                            }
                            rightTopMsg1 = topInfo;
                            return 4;
                        }
                        else
                        {
                            // Mirrors the left-side case where slot 1 is empty but slot 2 or 3 is
                            // already seated.
                            if (rightTopMsg2 != null && SOReader.ReadString(rightTopMsg2, "char_name") == char_name)
                            {
                                rightTopMsg1 = topInfo;
                                return 4;
                            }
                            else if (rightTopMsg3 != null && SOReader.ReadString(rightTopMsg3, "char_name") == char_name)
                            {
                                rightTopMsg1 = topInfo;
                                return 4;
                            }
                            else
                            {
                                return 0;
                            }
                        }
                    }
                    else
                    {
                        // Right slots 2 and 3 must share rightTopMsg1's owner.
                        if (rightTopMsg2 == null)
                        {
                            if (SOReader.ReadString(rightTopMsg1, "char_name") == char_name)
                            {
                                rightTopMsg2 = topInfo;
                                return 5;
                            }
                            else
                            {
                                return 0;
                            }
                        }
                        else
                        {
                            if (rightTopMsg3 == null)
                            {
                                if (SOReader.ReadString(rightTopMsg1, "char_name") == char_name)
                                {
                                    rightTopMsg3 = topInfo;
                                    return 6;
                                }
                                else
                                {
                                    return 0;
                                }
                            }
                            else
                            {
                                // All six slots are taken.
                                return 0;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// True only when all six tops have top_hunli of at least value. The first short top ends the
    /// &amp;&amp; chain with false.
    /// </summary>
    public bool IsAllTopsEnoughHunli(int value)
    {
        if (SOReader.ReadInt(leftTopMsg1, "top_hunli") >=  value
            && SOReader.ReadInt(leftTopMsg2, "top_hunli") >=  value
            && SOReader.ReadInt(leftTopMsg3, "top_hunli") >=  value
            && SOReader.ReadInt(rightTopMsg1, "top_hunli") >=  value
            && SOReader.ReadInt(rightTopMsg2, "top_hunli") >=  value
            && SOReader.ReadInt(rightTopMsg3, "top_hunli") >=  value
            )
        {
            return true;
        }
        else
        {
            return false;
        }
    }


    /// <summary>
    /// Maps a scanned id to a top_id. It matches top_nfcid under the plate or NFC, and top_qrcode
    /// under a QR connection. The search runs left 1 to 3, then right 1 to 3, and the first match
    /// wins. Returns 0 when nothing matches or the connection type is neither.
    /// </summary>
    public int GetTopIdByNFCIdOrQrCode(string strId)
    {
        if (GameData.isUsePlate || GameData.playerData.lastConnectType == ConnectType.NFC)
        {
            if (SOReader.ReadString(leftTopMsg1, "top_nfcid") == strId)
            {
                return SOReader.ReadInt(leftTopMsg1, "top_id");
            }
            if (SOReader.ReadString(leftTopMsg2, "top_nfcid") == strId)
            {
                return SOReader.ReadInt(leftTopMsg2, "top_id");
            }
            if (SOReader.ReadString(leftTopMsg3, "top_nfcid") == strId)
            {
                return SOReader.ReadInt(leftTopMsg3, "top_id");
            }
            if (SOReader.ReadString(rightTopMsg1, "top_nfcid") == strId)
            {
                return SOReader.ReadInt(rightTopMsg1, "top_id");
            }
            if (SOReader.ReadString(rightTopMsg2, "top_nfcid") == strId)
            {
                return SOReader.ReadInt(rightTopMsg2, "top_id");
            }
            if (SOReader.ReadString(rightTopMsg3, "top_nfcid") == strId)
            {
                return SOReader.ReadInt(rightTopMsg3, "top_id");
            }
            return 0;
        }
        else if (GameData.playerData.lastConnectType == ConnectType.QrCode)
        {
            if (SOReader.ReadString(leftTopMsg1, "top_qrcode") == strId)
            {
                return SOReader.ReadInt(leftTopMsg1, "top_id");
            }
            if (SOReader.ReadString(leftTopMsg2, "top_qrcode") == strId)
            {
                return SOReader.ReadInt(leftTopMsg2, "top_id");
            }
            if (SOReader.ReadString(leftTopMsg3, "top_qrcode") == strId)
            {
                return SOReader.ReadInt(leftTopMsg3, "top_id");
            }
            if (SOReader.ReadString(rightTopMsg1, "top_qrcode") == strId)
            {
                return SOReader.ReadInt(rightTopMsg1, "top_id");
            }
            if (SOReader.ReadString(rightTopMsg2, "top_qrcode") == strId)
            {
                return SOReader.ReadInt(rightTopMsg2, "top_id");
            }
            if (SOReader.ReadString(rightTopMsg3, "top_qrcode") == strId)
            {
                return SOReader.ReadInt(rightTopMsg3, "top_id");
            }
            return 0;
        }
        return 0;
    }

    /// <summary>
    /// Example: with win_top_id 12 and left tops 10, 11 and 12, the third comparison is true and
    /// the left side wins.
    /// </summary>
    public bool IsLeftWin()
    {
        if (SOReader.ReadInt(leftTopMsg1, "top_id") == win_top_id || 
            SOReader.ReadInt(leftTopMsg2, "top_id") == win_top_id ||
            SOReader.ReadInt(leftTopMsg3, "top_id") == win_top_id)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True only when all six slots hold a top. SendTopUsedToUmeng needs this, since it indexes
    /// every slot directly.
    /// </summary>
    public bool IsPlayerFull()
    {
        if (leftTopMsg1 != null
            && leftTopMsg2 != null
            && leftTopMsg3 != null
            && rightTopMsg1 != null
            && rightTopMsg2 != null
            && rightTopMsg3 != null
            )
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// Sends one top_used event per slot with its configured name. For a coach login it then sends
    /// hunli and coin output events for both sides' results. Every slot must be non-null.
    /// </summary>
    public void SendTopUsedToUmeng()
    {
        // The dictionary is reused, with top_name overwritten before each of the six events.
        Dictionary<string, string> topUsedData = new Dictionary<string, string>();
        topUsedData["top_name"] = ConfigData.instance.topConfig.GetTopNameByType(leftTopMsg1["top_type"].AsInt());
        Umeng.Analytics.Event("top_used", topUsedData);
        topUsedData["top_name"] = ConfigData.instance.topConfig.GetTopNameByType(leftTopMsg2["top_type"].AsInt());
        Umeng.Analytics.Event("top_used", topUsedData);
        topUsedData["top_name"] = ConfigData.instance.topConfig.GetTopNameByType(leftTopMsg3["top_type"].AsInt());
        Umeng.Analytics.Event("top_used", topUsedData);
        topUsedData["top_name"] = ConfigData.instance.topConfig.GetTopNameByType(rightTopMsg1["top_type"].AsInt());
        Umeng.Analytics.Event("top_used", topUsedData);
        topUsedData["top_name"] = ConfigData.instance.topConfig.GetTopNameByType(rightTopMsg2["top_type"].AsInt());
        Umeng.Analytics.Event("top_used", topUsedData);
        topUsedData["top_name"] = ConfigData.instance.topConfig.GetTopNameByType(rightTopMsg3["top_type"].AsInt());
        Umeng.Analytics.Event("top_used", topUsedData);

        if (GameData.isCoachLogin)
        {
            // Each side sends one hunli event and one coin event, with that side's coach_hunli and
            // coach_gold as the amounts; the two dictionaries are reused for the right side.
            Dictionary<string, string> hunliData = new Dictionary<string, string>();
            hunliData["output_source"] = OTManager.Get("text_output_1");
            Umeng.Analytics.Event("hunli_output", hunliData, SOReader.ReadInt(leftResult, "coach_hunli"));
            Dictionary<string, string> coinData = new Dictionary<string, string>();
            coinData["output_source"] = OTManager.Get("text_output_1");
            Umeng.Analytics.Event("coin_output", coinData, SOReader.ReadInt(leftResult, "coach_gold"));

            Umeng.Analytics.Event("hunli_output", hunliData, SOReader.ReadInt(rightResult, "coach_hunli"));
            Umeng.Analytics.Event("coin_output", coinData, SOReader.ReadInt(rightResult, "coach_gold"));
        }
    }

    /// <summary>
    /// Checks only the winning side's first slot against the player's name, which works because
    /// AddTopInfo keeps one owner per side.
    /// </summary>
    public bool IsMyselfWin()
    {
        if (IsLeftWin())
        {
            if (SOReader.ReadString(leftTopMsg1, "char_name") == GameData.playerData.name)
            {
                return true;
            }
        }
        else
        {
            if (SOReader.ReadString(rightTopMsg1, "char_name") == GameData.playerData.name)
            {
                return true;
            }
        }
        return false;
    }
}
