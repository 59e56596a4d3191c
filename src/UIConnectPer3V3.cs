/// <summary>
/// The team 3V3 table, opened by UISelectModel: UIConnectPer2V2 with 3 tops a side, seated
/// through modelPer3v3Data.AddTopInfo, on the 3V3 protocols.
/// </summary>
public class UIConnectPer3V3 : UIConnectPer2V2
{
    /// <summary>
    /// The base runs first and sets the 2V2 id, which is then replaced; the base's seat lookup
    /// already uses this class's 6 seats.
    /// </summary>
    public override void InitWindowOnAwake()
    {
        base.InitWindowOnAwake();
        windowID = WindowID.WindowID_ConnectPer3V3;
    }

    protected override int seats { get { return 6; } }
    /// <summary>
    /// Slot 1 + 5 = 6 is VS_3V3_POS_1 on the left, and slot 6 + 5 = 11 is the last seat on the
    /// right.
    /// </summary>
    protected override int seatOffset { get { return 5; } }
    protected override PlayerInfoItemType itemType { get { return PlayerInfoItemType.VS_3v3; } }
    protected override string level { get { return "Level_Per3V3"; } }
    protected override string setTopsProto { get { return MsgType.CG_SET_3V3_TOPS; } }
    protected override string setResultProto { get { return MsgType.CG_SET_3V3_RESULT; } }
    protected override WindowID resultWindow { get { return WindowID.WindowID_ResultPer3V3; } }
    protected override int selectHunli { get { return GameData.modelPer3v3Data.selectHunli; } set { GameData.modelPer3v3Data.selectHunli = value; } }
    protected override string pk_key { get { return GameData.modelPer3v3Data.pk_key; } set { GameData.modelPer3v3Data.pk_key = value; } }
    protected override void ResetModel() { GameData.modelPer3v3Data.ResetData(); }
    /// <summary>
    /// Seats 1-3 are the left side and 4-6 the right, the order the rest of the table expects.
    /// </summary>
    protected override int AddTopInfo(SpObject info) { return GameData.modelPer3v3Data.AddTopInfo(info); }
    protected override bool IsPlayerFull() { return GameData.modelPer3v3Data.IsPlayerFull(); }
    protected override bool IsAllTopsEnoughHunli(int hunli) { return GameData.modelPer3v3Data.IsAllTopsEnoughHunli(hunli); }
    protected override int GetTopIdByNFCIdOrQrCode(string id) { return GameData.modelPer3v3Data.GetTopIdByNFCIdOrQrCode(id); }
    protected override void SetWinTop(int top_id) { GameData.modelPer3v3Data.win_top_id = top_id; }

    protected override void SetResults(SpObject left, SpObject right)
    {
        GameData.modelPer3v3Data.leftResult = left;
        GameData.modelPer3v3Data.rightResult = right;
    }

    protected override SpObject[] Tops()
    {
        ModelPer3v3Data data = GameData.modelPer3v3Data;
        // The order gives the keys top_id1 to top_id6 in the stake request, left side first.
        return new SpObject[] { data.leftTopMsg1, data.leftTopMsg2, data.leftTopMsg3, data.rightTopMsg1, data.rightTopMsg2, data.rightTopMsg3 };
    }
}
