/// <summary>
/// The team 3V3 result, opened by UIConnectPer3V3: UIResultPer2V2 with 3 tops a side, read from
/// modelPer3v3Data.
/// </summary>
public class UIResultPer3V3 : UIResultPer2V2
{
    public override void InitWindowOnAwake()
    {
        base.InitWindowOnAwake();
        windowID = WindowID.WindowID_ResultPer3V3;
    }

    protected override int seats { get { return 6; } }
    protected override string level { get { return "Level_Per3V3"; } }

    protected override bool ShowResult()
    {
        ModelPer3v3Data data = GameData.modelPer3v3Data;
        ShowSides(data.IsLeftWin(), new SpObject[] { data.leftTopMsg1, data.leftTopMsg2, data.leftTopMsg3, data.rightTopMsg1, data.rightTopMsg2, data.rightTopMsg3 },
            data.leftResult, data.rightResult);
        data.SendTopUsedToUmeng();
        return data.IsMyselfWin();
    }
}
