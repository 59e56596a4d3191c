/*
 * Scripts a coach's small match from lobby to ranking. The coach logs in and picks a stake. Tops
 * join by QR code or NFC, and each knockout round is settled pairing by pairing until the ranking
 * appears. The static helpers build newline-joined command blocks that Play.Run takes among single
 * commands. The tests check the round screens, the rewards a player later sees, the lobby's
 * refusals and stake checks, and leaving with a confirmation.
 */
using Xunit;

/// <summary>The small match: a coach's lobby, its knockout rounds and the ranking.</summary>
public class SmallMatchTests
{
    /// <summary>
    /// Login steps joined by newlines, so they pass as one command argument.
    /// </summary>
    public const string CoachLogin = "click HeadIcon\nclick btnCoachLogin\ntype account/input coach01\ntype password/input 123456\nclick btnLogin";

    /// <summary>Tops signed in by QR code, one scan each.</summary>
    public static string Register(params int[] tops)
    {
        // Each number is padded to four digits, so 1 gives TOP0001 and 15 gives TOP0015. Each code
        // is followed by the click that submits it.
        return string.Join("\n", tops.Select(t => "qr TOP" + t.ToString("0000") + "\nclick btnQrCode"));
    }

    /// <summary>The left player wins each of the round's first n pairings.</summary>
    public static string LeftWins(int n)
    {
        // Pairings are numbered from 1. For each one, the result panel is opened and the left
        // player is chosen.
        return string.Join("\n", Enumerable.Range(1, n).Select(i => "click VSGroupItem(Clone)[" + i + "]/bgSp\nclick btnResult\nclick btnLeftWin"));
    }

    [Fact]
    public void EightTopsPlayTheirRoundsToTheRankingWhoseRewardsAPlayerGets()
    {
        string output = Play.Run(CoachLogin, "click btnMatch", "click btnSmall", "click btnValue1", Register(1, 3, 4, 5, 6, 7, 8, 15), "show",
            "click btnStartMatch", "show", "click btnOK", "wait 2.2", "show",
            "click btnNext", "show",
            "click btnResult", "click btnLeftWin", "click btnAgain", "click btnRightWin", "show",
            LeftWins(4), "click btnNext", "show", LeftWins(2), "click btnNext", LeftWins(1), "click btnNext", "show",
            "click btnGoldTips", "show", "click btnClose", "click btnClose",
            "click btnSetting", "click btnLogout", "click HeadIcon", "click btnLogin", "click btnQrCode", "qr TOP0003", "show",
            "click btnMatchResult", "show");
        string[] shows = Play.Shows(output);
        // Eight joined tops out of a cap of 20 leave the start button enabled.
        Assert.Contains("lblCnt \"8/20\"", shows[0]);
        Assert.DoesNotContain("btnStartMatch disabled", shows[0]);
        Assert.Contains("content \"当前有8人参赛，确定开始比赛吗？\"", shows[1]);
        Assert.Contains("Title \"小型赛第1场\"", shows[2]);
        // Eight tops make four pairings in the first round.
        Assert.Equal(4, Count(shows[2], "VSGroupItem(Clone)"));
        // btnNext with no results entered is refused with a tip.
        Assert.Contains("Tips \"还有比赛没有结果\"", shows[3]);
        // Splitting at RightMsg separates the two sides. After btnAgain, the right win replaces
        // the left one, so the left side shows the fail image.
        Assert.Contains("resultSp (fail_2_zh)", shows[4].Split("RightMsg")[0]);
        Assert.Contains("resultSp (win_2_zh)", shows[4].Split("RightMsg")[1]);
        Assert.Contains("Title \"小型赛半决赛\"", shows[5]);
        Assert.Contains("LabelGray \"下一场\"", shows[5]);
        // After the semifinal and the final, the ranking lists all eight tops.
        Assert.Equal(8, Count(shows[6], "SmallMatchRankItem(Clone)"));
        Assert.Contains("lblHunli \"300\"", shows[6]);
        Assert.Contains("Tips \"每天只有前3场小型赛可以获得金币奖励\"", shows[7]);
        Assert.Contains("Title \"小型赛\"", shows[9]);
        // 小红's top and account got the reward of her row (the pairing is drawn): 3000 gold and 1000 hunli before.
        var row = System.Text.RegularExpressions.Regex.Match(shows[9], "lblName \"小红\"\n.*\n.*Reward\n +lblHunli \"(\\d+)\"\n +lblExp \"\\d+\"\n +lblGold \"(\\d+)\"");
        Assert.True(row.Success);
        Assert.Contains("lblCnt \"" + (3000 + int.Parse(row.Groups[2].Value)) + "\"", shows[8]);
        Assert.Contains("hunliValue \"魂力：" + (1000 + int.Parse(row.Groups[1].Value)) + "\"", shows[8]);
        Assert.Equal(8, Count(shows[9], "SmallMatchRankItem(Clone)"));
    }

    [Fact]
    public void LobbyRefusesTopsAndStakesAndIsLeft()
    {
        // btnValue2 selects a higher stake. Reading the same NFC tag twice is refused as already
        // joined.
        string output = Play.Run(CoachLogin, "click btnMatch", "click btnSmall", "click btnValue2",
            "nfc 04A10001", "wait 0.5", "nfc 04A10001", "show", Register(2), "show", Register(16), "show", "wait 2.5", "qr NOSUCHTOP", "click btnQrCode", "show",
            "click btnStartMatch",
            "click btnModify", "click btnChange", "show", "type ChangeHunli/BG/input 150", "click btnChange", "show", "wait 2.5",
            "type ChangeHunli/BG/input 1300", "click btnChange", "show", "type ChangeHunli/BG/input 1000", "click btnChange", "show", "wait 2.5",
            "click btnModify", "type ChangeHunli/BG/input 0", "click btnChange", "show", "click ChangeHunli/mask",
            "click btnCancel", "show",
            "click btnClose", "show", "click btnOK", "show", "click btnSmall", "click btnValue1", "plate off", "show");
        string[] shows = Play.Shows(output);
        Assert.Contains("Tips \"该陀螺已经加入\"", shows[0]);
        Assert.Contains("lblCnt \"1/20\"", shows[0]);
        Assert.Contains("Tips \"每位玩家只能使用一个陀螺参赛\"", shows[1]);
        // TOP0016 holds only 150 hunli, below the stake chosen with btnValue2.
        Assert.Contains("Tips \"该陀螺魂力只有150，未达到参赛要求\"", shows[2]);
        Assert.Contains("Tips \"陀螺不存在\"", shows[3]);
        // With one top joined, clicking start is reported as disabled in the output.
        Assert.Contains("btnStartMatch is disabled", output);
        // Stake edits are checked in order: empty input, then 150 (not a multiple of 100), then
        // 1300 (above a joined top's hunli), then 1000, which is accepted.
        Assert.Contains("Tips \"输入不能为空\"", shows[4]);
        Assert.Contains("Tips \"魂力必须是100的整数倍\"", shows[5]);
        Assert.Contains("Tips \"有参赛陀螺的魂力低于该值\"", shows[6]);
        Assert.Contains("Tips \"修改成功\"", shows[7]);
        Assert.Contains("lblHunli \"1000\"", shows[7]);
        // 0 is refused with the multiple-of-100 tip, and the stake stays at 1000.
        Assert.Contains("Tips \"魂力必须是100的整数倍\"", shows[8]);
        Assert.Contains("lblHunli \"1000\"", shows[8]);
        // Cancelling empties the lobby to 0/20. Closing then asks to leave, and OK returns to the
        // match type choice.
        Assert.Contains("lblCnt \"0/20\"", shows[9]);
        Assert.Contains("content \"确定退出比赛吗？\"", shows[10]);
        Assert.Contains("UIMatchTypeSelect", shows[11]);
        Assert.Contains("content \"对战盘已断开，是否重新连接？\"", shows[12]);
        Assert.Contains("UIMainCoach", shows[12]);
    }

    [Fact]
    public void RoundsAreLeftWithAConfirmation()
    {
        string[] shows = Play.Shows(Play.Run(CoachLogin, "click btnMatch", "click btnSmall", "click btnValue1", Register(1, 3, 4, 5, 6, 7, 8, 15),
            "click btnStartMatch", "click btnOK", "wait 2.2", "click btnClose", "show", "click btnOK", "show"));
        // Closing the first round's screen asks for confirmation, and OK leaves the rounds for the
        // match type choice.
        Assert.Contains("content \"确定退出比赛吗？\"", shows[0]);
        Assert.Contains("UIMatchTypeSelect", shows[1]);
        Assert.DoesNotContain("UISmallVS", shows[1]);
    }

    /// <summary>
    /// Counts non-overlapping occurrences, because n matches split the string into n+1 parts. For
    /// example, two matches give three parts and return 2, and a string with none returns 0.
    /// </summary>
    static int Count(string s, string part) { return s.Split(part).Length - 1; }
}
