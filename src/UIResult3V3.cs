/// <summary>
/// The 3V3 result, opened by UIConnectVS3v3 once CG_SET_3V3_RESULT is set: UIResult with a row for
/// each top in seat order (the left side's 3, then the right side's) read from model3v3Data.
/// </summary>
public class UIResult3V3 : UIResult
{
    public override void InitWindowOnAwake()
    {
        base.InitWindowOnAwake();
        windowID = WindowID.WindowID_Result3V3;
    }

    protected override int seats { get { return 6; } }
    protected override string level { get { return "Level_3V3"; } }

    protected override bool ShowResult()
    {
        Model3v3Data data = GameData.model3v3Data;
        bool isLeftWin = data.IsLeftWin();
        MarkWinner(isLeftWin);
        for (int i = 0; i < items.Count; i++)
        {
            items[i].InitPlayerInfo(data.GetPlayerInfoByIndex(i + 1), data.resultMsg, i < seats / 2 ? isLeftWin : !isLeftWin, i);
        }
        data.SendTopUsedToUmeng();
        return data.IsMyselfWin();
    }
}
