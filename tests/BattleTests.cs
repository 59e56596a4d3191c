/*
 * Scripts battles from mode select through seating, stake choice and the result, seating tops by
 * NFC tag, QR code or the arena plate. The checks read the refusal tips and the hunli change on
 * each side of the result. A 'server delay 7' command followed by a 6.5-second wait makes the
 * pending request time out, and the delay is set back to 0 before the flow goes on. Result dumps
 * are split on the text Right, so sides[0] holds the left team and sides[1] the right.
 */
using Xunit;

/// <summary>Mode select, the arena, match types and the 1v1 table.</summary>
public class BattleTests
{
    /// <summary>
    /// Newline-separated commands that sign in as a coach; Play.Run takes them as its first
    /// argument, ahead of each coach test's own commands.
    /// </summary>
    public const string CoachLogin = "click HeadIcon\nclick btnCoachLogin\ntype account/input coach01\ntype password/input 123456\nclick btnLogin";

    [Fact]
    public void ModeSelectClosesHomeForAPlayer()
    {
        // As a player, mode select lists the team modes and has no title sprite, and closing it
        // returns to UIMain.
        string[] shows = Play.Shows(Play.As("10001", "click BtnPlay", "show", "click btnClose", "show"));
        Assert.Contains("btn3v3_per", shows[0]);
        Assert.DoesNotContain("titleSp", shows[0]);
        Assert.Contains("UIMain", shows[1]);
    }

    [Fact]
    public void CoachChoosesAMatchTypeAndATypedStakeTakesDigitsOnly()
    {
        // Typing 12a keeps only the digits, so the field reads 12. A lone minus leaves it empty,
        // and -200 is refused with the multiple-of-100 tip without opening the connect window.
        string[] shows = Play.Shows(Play.Run(CoachLogin, "click btnMatch", "click btnSmall", "type SmallHunliSelect/Input 12a", "show", "click btnOK", "show",
            "type SmallHunliSelect/Input -", "click btnOK", "show", "type SmallHunliSelect/Input -200", "click btnOK", "show",
            "click btnClose", "click btnNormal", "show", "click btnClose", "show", "click btnClose", "show"));
        Assert.Contains("Input [12]", shows[0]);
        // The stake 12 breaks the multiple-of-100 rule, so it is refused and the field is cleared.
        Assert.Contains("Tips \"魂力必须是100的整数倍\"", shows[1]);
        Assert.Contains("Input []", shows[1]);
        Assert.Contains("Input []", shows[2]);
        Assert.Contains("Tips \"魂力必须是100的整数倍\"", shows[3]);
        Assert.DoesNotContain("UISmallConnect", shows[3]);
        Assert.Contains("text \"教练赛\"", shows[4]);
        Assert.Contains("UIMatchTypeSelect", shows[5]);
        Assert.Contains("btnNormal", shows[5]);
        // Three closes walk back from the normal match, through the match type window, to the
        // coach main screen.
        Assert.Contains("UIMainCoach", shows[6]);
    }

    [Fact]
    public void ArenaConnectsThePlateAndALostPlateEndsTheMatch()
    {
        // Once the plate has connected, reopening the arena finds it still connected, and btnExit
        // returns to UIMain without any message box.
        string[] shows = Play.Shows(Play.As("10001", "wait 1", "click BtnArena", "show", "plate on", "wait 3.5", "show",
            "click btnClose", "click BtnArena", "show", "click btnExit", "show",
            "click BtnArena", "wait 3.5", "click btn1v1", "plate 04A10001", "show", "plate off", "show", "click btnOK", "show"));
        Assert.Contains("Tips1 \"正在连接对战盘…\"", shows[0]);
        Assert.Contains("text \"魔幻对战\"", shows[1]);
        Assert.Contains("Tips1 \"对战盘已连接\"", shows[2]);
        Assert.Contains("btnPlay", shows[2]);
        Assert.Contains("UIMain", shows[3]);
        Assert.DoesNotContain("UIMessageBox", shows[3]);
        Assert.Contains("plateTips \"请将陀螺放到对战盘上\"", shows[4]);
        Assert.Contains("playerName \"小明\"", shows[4]);
        // Turning the plate off while seating asks to reconnect, and accepting returns to UIArena.
        Assert.Contains("content \"对战盘已断开，是否重新连接？\"", shows[5]);
        Assert.Contains("UIArena", shows[6]);
    }

    [Fact]
    public void OneVsOneByQrCodeFromSeatingToTheResultAndTheProfile()
    {
        // One script covers a whole 1v1: an unknown code, the same top on both sides, a valid
        // pair, the Value_4 stake, the settle countdown, a non-participating winner and finally
        // the left top as winner.
        string[] shows = Play.Shows(Play.As("10001", "click BtnPlay", "click btn1v1", "show", "click btnChange", "click btnqrcode", "qr NOSUCHTOP", "show",
            "click LeftMsg/btnQrCode", "qr TOP0001", "click RightMsg/btnQrCode", "qr TOP0001", "show",
            "click RightMsg/btnQrCode", "qr TOP0003", "show", "click SelectValue/Value_4/btn", "show", "wait 5", "click btnJiesuan",
            "click btnqrcode", "qr TOP0005", "show", "click btnqrcode", "qr TOP0001", "wait 1", "show", "click btnClose", "show"));
        Assert.Contains("nfcTips \"请将陀螺靠近手机的NFC区域\"", shows[0]);
        Assert.Contains("Tips \"陀螺不存在\"", shows[1]);
        Assert.Contains("qrcodeTips \"请扫描陀螺上的二维码\"", shows[1]);
        Assert.Contains("Tips \"该陀螺已经加入\"", shows[2]);
        Assert.Contains("levelIcon (huizhang_2)", shows[3]);
        Assert.Contains("Label \"400\"", shows[3]);
        // Right after the stake is chosen the settle button is disabled and counts down from 5 s,
        // so the script waits 5 s before clicking it.
        Assert.Contains("btnJiesuan disabled", shows[4]);
        Assert.Contains("Label \"结算(5s)\"", shows[4]);
        Assert.Contains("qrcodeTips \"请扫描获胜陀螺的二维码\"", shows[5]);
        Assert.Contains("Tips \"该陀螺不是本场参赛陀螺\"", shows[5]);
        // sides[1] holds only the text between the first and any second occurrence of Right.
        string[] sides = shows[6].Split("Right");
        Assert.Contains("win", sides[0]);
        // The stake shown as 400 moves from the loser to the winner: the left ends at 1600 (+400)
        // and the right at 600 (-400).
        Assert.Contains("lblChangeHunli \"+400\"", sides[0]);
        Assert.Contains("lblHunli \"1600\"", sides[0]);
        Assert.Contains("lblChangeHunli \"-400\"", sides[1]);
        Assert.Contains("lblHunli \"600\"", sides[1]);
        // After the result closes, the profile shows the new 1600 hunli.
        Assert.Contains("hunliValue \"魂力：1600\"", shows[7]);
        Assert.Contains("winRate \"胜场：5\"", shows[7]);
    }

    [Fact]
    public void OneVsOneRefusesAnAccountTwiceALowStakeAndASeizedTop()
    {
        // The first NFC seat times out and the retry prompt is accepted, so the left side is
        // seated before the same-account and low-hunli refusals are tried.
        string[] shows = Play.Shows(Play.As("10001", "click BtnPlay", "click btn1v1", "server delay 7", "nfc 04A10001", "wait 6.5", "show",
            "server delay 0", "click btnOK", "wait 0.5", "nfc 04A10002", "show", "wait 0.5", "nfc 04A10014", "click SelectValue/Value_4/btn", "show",
            "click btnRightCancel", "show", "wait 0.5", "nfc 04A10004", "click SelectValue/Value_1/btn", "show",
            "click btnLeftCancel", "nfc nfcnotsupport", "show", "click BtnClose", "show", "click btn1v1", "show"));
        Assert.Contains("content \"连接超时，是否重试？\"", shows[0]);
        Assert.Contains("Tips \"同一账号的陀螺不能对战\"", shows[1]);
        Assert.Contains("playerName \"小明\"", shows[1]);
        // A top too weak for the Value_4 stake is refused; after that top is cancelled, another
        // top is seated and Value_1 is chosen.
        Assert.Contains("Tips \"陀螺魂力不足\"", shows[2]);
        Assert.Contains("nfcTips", shows[3]);
        Assert.DoesNotContain("小亮", shows[3]);
        Assert.Contains("playerName \"小刚\"", shows[4]);
        Assert.Contains("SelectValue", shows[4]);
        // Once the reader reports no NFC support, seating falls back to QR scanning and the change
        // button is gone.
        Assert.Contains("qrcodeTips", shows[5]);
        Assert.DoesNotContain("btnChange", shows[5]);
        Assert.Contains("UISelectModel", shows[6]);
        // Reopening 1v1 starts empty, with no player kept from the right side.
        Assert.DoesNotContain("小刚", shows[7]);
    }

    [Fact]
    public void OneVsOneScansTheWinnerAgainByNfcAfterARefusedResult()
    {
        // The first result times out, and the server settles the match meanwhile: the second is refused.
        string[] shows = Play.Shows(Play.As("10001", "click BtnPlay", "click btn1v1", "nfc 04A10001", "wait 0.5", "nfc 04A10003",
            "click SelectValue/Value_1/btn", "wait 5", "click btnJiesuan", "server delay 7", "nfc 04A10001", "wait 6.5", "server delay 0", "wait 2.5",
            "nfc 04A10001", "nfc 04A10005", "show"));
        // The last scan is a top from outside the match, so this tip shows that the screen still
        // takes winner scans after the refused result.
        Assert.Contains("Tips \"该陀螺不是本场参赛陀螺\"", shows[0]);
    }

    [Fact]
    public void TwoVsTwoScansTheWinnerAgainByNfcAfterARefusedResult()
    {
        string[] shows = Play.Shows(Play.As("10001", "click BtnPlay", "click btn2v2", "nfc 04A10001", "wait 0.5", "nfc 04A10005", "wait 0.5",
            "nfc 04A10012", "wait 0.5", "nfc 04A10003", "click SelectValue/Value_1/btn", "wait 5", "click btnJiesuan",
            "server delay 7", "nfc 04A10001", "wait 6.5", "server delay 0", "wait 2.5", "nfc 04A10001", "nfc 04A10002", "show"));
        // The same refusal-then-rescan path as in 1v1, with four seated tops.
        Assert.Contains("Tips \"该陀螺不是本场参赛陀螺\"", shows[0]);
    }

    [Fact]
    public void TwoVsTwoForACoachWithCaptainsAndCoachRewards()
    {
        string[] shows = Play.Shows(Play.Run(CoachLogin, "click btnMatch", "click btnNormal", "click btn2v2",
            "nfc 04A10001", "wait 0.5", "nfc 04A10002", "wait 0.5", "nfc 04A10005", "wait 0.5", "nfc 04A10012", "wait 0.5", "nfc 04A10003", "show",
            "click PlayerInfo_2/btnCancel", "show", "nfc enterSettingFalse", "show", "click PlayerInfo_2/btnQrCode", "qr TOP0005", "click SelectValue/Value_4/btn", "wait 5",
            "click btnJiesuan", "click btnqrcode", "qr TOP0005", "show", "click btnqrcode", "qr TOP0012", "wait 1", "show", "click btnClose", "show"));
        // The second NFC tag belongs to the same account as the first, so it is refused while the
        // others fill the seats.
        Assert.Contains("Tips \"同一账号的陀螺不能对战\"", shows[0]);
        Assert.Contains("levelIcon (huizhang_3)", shows[0]);
        Assert.Contains("SelectValue", shows[0]);
        Assert.Contains("nfcTips", shows[1]);
        // Cancelling a seat brings back the NFC prompt and hides the stake values until every seat
        // is filled again.
        Assert.DoesNotContain("valueBg", shows[1]);
        // When NFC setup cannot be entered, the cancelled seat is filled by QR code instead.
        Assert.Contains("qrcodeTips \"请扫描陀螺上的二维码\"", shows[2]);
        Assert.Contains("qrcodeTips \"请扫描获胜队伍队长陀螺的二维码\"", shows[3]);
        // In this mode only a captain's code settles the match: TOP0005 is seated but refused as
        // not captain, and TOP0012 then settles it.
        Assert.Contains("Tips \"该陀螺不是队长\"", shows[3]);
        string[] sides = shows[4].Split("Right");
        Assert.Contains("lblChangeHunli \"-380\"", sides[0]);
        // The losing side includes an unbound top, marked as having no account.
        Assert.Contains("tips \"未绑定账号\"", sides[0]);
        Assert.Contains("win", sides[1]);
        Assert.Contains("effect \"(光环加成)\"", sides[1]);
        // The winning side shows the coach's coin reward and the aura bonus next to its hunli.
        Assert.Contains("lblCoin \"+50\"", sides[1]);
        Assert.Contains("lblHunli \"1280\"", sides[1]);
        // Closing the result returns a coach to the match type window, not to a main screen.
        Assert.Contains("UIMatchTypeSelect", shows[5]);
    }

    [Fact]
    public void ThreeVsThreeOnThePlate()
    {
        // Six plate tags fill all six seats, and Value_2 sets the 200 stake seen in the first
        // dump.
        string[] shows = Play.Shows(Play.As("10002", "wait 1", "click BtnArena", "plate on", "wait 3.5", "click btn3v3",
            "plate 04A10001", "plate 04A10003", "plate 04A10005", "plate 04A10006", "plate 04A10007", "plate 04A10008", "show",
            "click SelectValue/Value_2/btn", "wait 5", "click btnJiesuan", "plate 04A10012", "show", "plate 04A10001", "wait 1", "show"));
        Assert.Contains("PlayerInfo_6", shows[0]);
        Assert.Contains("Label \"200\"", shows[0]);
        Assert.Contains("plateTips \"请将获胜队伍队长的陀螺放到对战盘上\"", shows[1]);
        // A tag that was not seated is refused as winner, and the next tag, seated on the left,
        // wins.
        Assert.Contains("Tips \"该陀螺不是本场参赛陀螺\"", shows[1]);
        string[] sides = shows[2].Split("Right");
        Assert.Contains("win", sides[0]);
        Assert.Contains("playerName \"小红\"", sides[0]);
        Assert.Contains("lblHunli \"1200\"", sides[0]);
        Assert.Contains("lblChangeHunli \"-200\"", sides[1]);
    }

    [Fact]
    public void ThreeVsThreeTakesTheWinnerFromThePlateAgainAfterARefusedResult()
    {
        string[] shows = Play.Shows(Play.As("10002", "wait 1", "click BtnArena", "plate on", "wait 3.5", "click btn3v3",
            "plate 04A10001", "plate 04A10003", "plate 04A10005", "plate 04A10006", "plate 04A10007", "plate 04A10008",
            "click SelectValue/Value_2/btn", "wait 5", "click btnJiesuan",
            "server delay 7", "plate 04A10001", "wait 6.5", "server delay 0", "wait 2.5", "plate 04A10001", "plate 04A10012", "show"));
        // The same refusal-then-rescan path, with the winner taken again from the plate.
        Assert.Contains("Tips \"该陀螺不是本场参赛陀螺\"", shows[0]);
    }

    [Fact]
    public void TeamTwoVsTwoSeatsEachSideByOnePlayerAndAnyTopWins()
    {
        // In the team modes each side is seated by one player's account, so a top of another
        // account and a second account on the same side are refused.
        string[] shows = Play.Shows(Play.As("10001", "click BtnPlay", "click btn2v2_per", "nfc 04A10012", "wait 0.5", "nfc 04A10003", "show",
            "wait 0.5", "nfc 04A10013", "wait 0.5", "nfc 04A10014", "show", "wait 0.5", "nfc 04A10001", "wait 0.5", "nfc 04A10002", "show",
            "click SelectValue/Value_4/btn", "wait 5", "click btnJiesuan", "nfc 04A10002", "wait 1", "show",
            "click Right/Grid/ResultItem(Clone)/playerInfo/reward1/btnTips", "show"));
        Assert.Contains("Tips \"该陀螺不属于当前账号\"", shows[0]);
        Assert.Contains("Tips \"同一账号的陀螺不能对战\"", shows[1]);
        // With every seat taken there are no cancel buttons and the stake values appear.
        Assert.DoesNotContain("btnCancel", shows[2]);
        Assert.Contains("valueBg", shows[2]);
        // Here the winner is the second top scanned on the right, which wins for its side.
        string[] sides = shows[3].Split("Right");
        Assert.Contains("lblChangeHunli \"-360\"", sides[0]);
        Assert.Contains("win", sides[1]);
        Assert.Contains("lblHunli \"6400\"", sides[1]);
        // The reward tip on the winning side reports that this match gives no experience.
        Assert.Contains("Tips \"本场对战无法获得经验\"", shows[4]);
    }

    [Fact]
    public void TeamThreeVsThreeChecksTheStakeOfEveryTop()
    {
        // Every seat is filled by QR code after btnChange, one PlayerInfo slot at a time.
        string[] shows = Play.Shows(Play.As("10001", "click BtnPlay", "click btn3v3_per", "click btnChange",
            "click PlayerInfo_1/btnQrCode", "qr TOP0005", "click PlayerInfo_2/btnQrCode", "qr TOP0006", "click PlayerInfo_3/btnQrCode", "qr TOP0007",
            "click PlayerInfo_4/btnQrCode", "qr TOP0012", "click PlayerInfo_5/btnQrCode", "qr TOP0013", "click PlayerInfo_6/btnQrCode", "qr TOP0014",
            "click SelectValue/Value_4/btn", "show", "click SelectValue/Value_3/btn", "wait 5", "click btnJiesuan", "show",
            "click btnqrcode", "qr TOP0014", "wait 1", "show"));
        // Value_4 is refused because a seated top lacks the hunli, and Value_3 then goes through.
        Assert.Contains("Tips \"陀螺魂力不足\"", shows[0]);
        Assert.Contains("qrcodeTips \"请扫描获胜陀螺的二维码\"", shows[1]);
        string[] sides = shows[2].Split("Right");
        Assert.Contains("tips \"未绑定账号\"", sides[0]);
        Assert.Contains("lblHunli \"700\"", sides[0]);
        Assert.Contains("win", sides[1]);
        Assert.Contains("lblHunli \"600\"", sides[1]);
    }

    [Fact]
    public void ScanWindowTellsWhatTheNfcReaderReports()
    {
        // Each nfc command makes the reader report a state, and the scan window shows a tip for
        // it.
        string[] shows = Play.Shows(Play.Run("click HeadIcon", "click btnLogin", "click btnNFC", "click UIScan/btnNFC", "show",
            "nfc nfcnotopen", "show", "nfc enterSettingFalse", "nfc nfcnotsupport", "show"));
        Assert.Contains("tips \"开启NFC扫描。。。\"", shows[0]);
        Assert.Contains("Tips \"NFC没开启\"", shows[1]);
        Assert.Contains("Tips \"手机不支持NFC\"", shows[2]);
        // After no-support is reported, the scanning hint is gone.
        Assert.DoesNotContain("开启NFC扫描", shows[2]);
    }
}
