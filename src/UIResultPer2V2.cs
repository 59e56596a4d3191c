/// <summary>
/// The team 2V2 result, opened by UIConnectPer2V2: UIResult with a row for each top, each side read
/// from its own result (modelPer2v2Data.leftResult, rightResult).
/// </summary>
public class UIResultPer2V2 : UIResult
{
    public override void InitWindowOnAwake()
    {
        base.InitWindowOnAwake();
        windowID = WindowID.WindowID_ResultPer2V2;
    }

    protected override int seats { get { return 4; } }
    protected override string level { get { return "Level_Per2V2"; } }

    protected override bool ShowResult()
    {
        ModelPer2v2Data data = GameData.modelPer2v2Data;
        ShowSides(data.IsLeftWin(), new SpObject[] { data.leftTopMsg1, data.leftTopMsg2, data.rightTopMsg1, data.rightTopMsg2 }, data.leftResult, data.rightResult);
        data.SendTopUsedToUmeng();
        return data.IsMyselfWin();
    }

    /// <summary>Row i is seat i + 1; a side's result lists its tops in seat order.</summary>
    protected void ShowSides(bool isLeftWin, SpObject[] tops, SpObject leftResult, SpObject rightResult)
    {
        MarkWinner(isLeftWin);
        int side = seats / 2;
        for (int i = 0; i < items.Count; i++)
        {
            if (i < side)
            {
                items[i].InitPlayerInfo(tops[i], leftResult, isLeftWin, i);
            }
            else
            {
                items[i].InitPlayerInfo(tops[i], rightResult, !isLeftWin, i - side);
            }
        }
    }
}
