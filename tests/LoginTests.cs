/*
 * Covers each login path through the host's simulated device inputs: QR codes, QQ, NFC tags, the
 * battle plate, and the coach login with its checks, plus logout, a seized account and renames.
 * Each test starts logged out unless it uses Play.As. The commands that follow a path's click feed
 * the device reply that path waits for.
 */
using Xunit;

public class LoginTests
{
    /// <summary>
    /// One string holding two commands. The newline makes the host read them as two input lines,
    /// which opens the login window.
    /// </summary>
    const string Login = "click HeadIcon\nclick btnLogin";

    [Fact]
    public void QrCodeLoginWithEveryReply()
    {
        // The qr command hands the scan a code: first one that matches no top, then one whose
        // account is seized, then one that logs in.
        string[] shows = Play.Shows(Play.Run(Login, "click btnQrCode", "qr NOSUCHTOP", "show",
            "click btnQrCode", "qr TOP0004", "show",
            "click btnQrCode", "qr TOP0003", "show"));
        Assert.Contains("Tips \"陀螺不存在\"", shows[0]);
        Assert.Contains("Tips \"该账号已被封停，无法登录\"", shows[1]);
        Assert.Contains("lblPlayerName \"小红\"", shows[2]);
        Assert.DoesNotContain("UILogin", shows[2]);
    }

    [Fact]
    public void QrCodeLoginOfATopNotActivatedActivatesItForANewAccount()
    {
        // A top that is not yet activated asks first; OK activates it and logs in a new account,
        // 10006.
        string[] shows = Play.Shows(Play.Run(Login, "click btnQrCode", "qr TOP0006", "show", "click btnOK", "show", "click btnQrCode", "qr TOP0006", "show"));
        Assert.Contains("content \"该陀螺还没有激活，是否现在激活？\"", shows[0]);
        Assert.Contains("Label \"冰霜巨龙\"", shows[1]);
        Assert.Contains("lblID \"ID:10006\"", shows[1]);
    }

    [Fact]
    public void QqLoginSignsInOnlyWithTheGivenAccount()
    {
        // With no QQ account set, the QQ button fails. The qq command sets the ID and name that
        // the next QQ login returns.
        string[] shows = Play.Shows(Play.Run(Login, "click btnQQ", "show", "qq qq10001 小明", "click btnQQ", "show"));
        Assert.Contains("Tips \"QQ登录失败\"", shows[0]);
        Assert.Contains("lblPlayerName \"小明\"", shows[1]);
    }

    [Fact]
    public void QqLoginOfAnUnboundIdCreatesTheAccount()
    {
        // A QQ ID with no linked account asks to create one, and the new account takes the name
        // the qq command gave.
        string[] shows = Play.Shows(Play.Run(Login, "qq qq777 阿飞", "click btnQQ", "show", "click btnOK", "show"));
        Assert.Contains("content \"该QQ还没有关联账号，是否创建新账号？\"", shows[0]);
        Assert.Contains("lblPlayerName \"阿飞\"", shows[1]);
    }

    [Fact]
    public void NfcLoginThroughTheScanWindow()
    {
        string[] shows = Play.Shows(Play.Run(Login, "click btnNFC", "click UIScan/btnNFC", "nfc 04A10001", "show"));
        Assert.Contains("lblPlayerName \"小明\"", shows[0]);
        Assert.DoesNotContain("UIScan", shows[0]);
    }

    [Fact]
    public void PlateLoginThroughTheScanWindow()
    {
        // plate on connects the battle plate, and a plate reading then logs in the same way an NFC
        // tag does.
        string[] shows = Play.Shows(Play.Run(Login, "click btnNFC", "click UIScan/btnBLE", "plate on", "show", "plate 04A10002", "show"));
        Assert.Contains("tips2 \"已连接对战盘\"", shows[0]);
        Assert.Contains("lblPlayerName \"小明\"", shows[1]);
    }

    [Fact]
    public void ScanWindowAndLoginReturnTheWayTheyCame()
    {
        // Closing the scan window goes back to the login window, and return goes back to the home
        // screen.
        string[] shows = Play.Shows(Play.Run(Login, "click btnNFC", "click UIScan/btnClose", "show", "click btnReturn", "show"));
        Assert.Contains("UILogin", shows[0]);
        Assert.DoesNotContain("UIScan", shows[0]);
        Assert.Contains("lblPlayerName \"未登录\"", shows[1]);
    }

    [Fact]
    public void CoachLoginChecksAndOpensTheCoachHome()
    {
        // Four tries in a row: empty fields, an unknown account, a wrong password and the right
        // one.
        string[] shows = Play.Shows(Play.Run("click HeadIcon", "click btnCoachLogin", "click btnLogin", "show",
            "type account/input nobody", "type password/input 1", "click btnLogin", "show",
            "type account/input coach01", "type password/input 1", "click btnLogin", "show",
            "type account/input coach01", "type password/input 123456", "click btnLogin", "show"));
        Assert.Contains("Tips \"账号和密码不能为空\"", shows[0]);
        Assert.Contains("Tips \"账号不存在\"", shows[1]);
        // After the unknown account, an input is shown empty.
        Assert.Contains("input []", shows[1]);
        Assert.Contains("Tips \"密码错误\"", shows[2]);
        Assert.Contains("lblName \"王教练\"", shows[3]);
        Assert.DoesNotContain("UICoachLogin", shows[3]);
    }

    [Fact]
    public void CoachLoginCloseGoesToTheSettings()
    {
        string screen = Play.Run("click HeadIcon", "click btnCoachLogin", "click btnClose", "show");
        Assert.Contains("UISetting", screen);
        Assert.Contains("lblPlayerName \"未登录\"", screen);
    }

    [Fact]
    public void LogoutAndASeizedAccountLeadToLoggedOut()
    {
        string[] shows = Play.Shows(Play.As("10001", "click HeadIcon", "click btnLogout", "show"));
        Assert.Contains("lblPlayerName \"未登录\"", shows[0]);
        // Account 10003 is seized, so its saved login leads back to the login window with a tip.
        string seized = Play.As("10003", "show");
        Assert.Contains("UILogin", seized);
        Assert.Contains("Tips \"你的账号已被封停\"", seized);
    }

    [Fact]
    public void RenamesOfCoachGuildAndPlayer()
    {
        // The coach renames itself and then its guild, whose new name shows on the notice's second
        // tab. After logging out, a QR login as TOP0001 renames the player.
        string[] shows = Play.Shows(Play.Run("click HeadIcon", "click btnCoachLogin", "type account/input coach01", "type password/input 123456", "click btnLogin",
            "click UIMainCoach/btnChangeName", "type BG/input 张教练", "click btnChange", "show",
            "click Union1/btnChangeName", "type BG/input 闪电队", "click btnChange", "click btnNotice", "click btnUnion2", "show",
            "click UINotice/Content/btnClose", "click btnSetting", "click btnLogout", "click HeadIcon", "click btnLogin", "click btnQrCode", "qr TOP0001",
            "click HeadIcon", "click btnChangeName", "type BG/input 大明", "click btnChange", "show"));
        Assert.Contains("lblName \"张教练\"", shows[0]);
        Assert.Contains("title \"闪电队\"", shows[1]);
        Assert.Contains("lblPlayerName \"大明\"", shows[2]);
    }
}
