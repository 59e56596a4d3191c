/// <summary>
/// The 2V2 result, opened by UIConnectVS2V2 once CG_SET_2V2_RESULT is set: UIResult with a row for
/// each top in seat order (the left side's 2, then the right side's) read from model2v2Data.
/// </summary>
public class UIResult2V2 : UIResult
{
    public override void InitWindowOnAwake()
    {
        base.InitWindowOnAwake();
        windowID = WindowID.WindowID_Result2V2;
    }

    protected override int seats { get { return 4; } }
    protected override string level { get { return "Level_2V2"; } }

    protected override bool ShowResult()
    {
        Model2v2Data data = GameData.model2v2Data;
        bool isLeftWin = data.IsLeftWin();
        MarkWinner(isLeftWin);
        // Row i is seat i + 1, and the i-th entry of the result's per-player lists.
        for (int i = 0; i < items.Count; i++)
        {
            items[i].InitPlayerInfo(data.GetPlayerInfoByIndex(i + 1), data.resultMsg, i < seats / 2 ? isLeftWin : !isLeftWin, i);
        }
        data.SendTopUsedToUmeng();
        return data.IsMyselfWin();
    }
}
