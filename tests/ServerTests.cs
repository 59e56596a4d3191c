/*
 * Checks what the host reads from its servers: the store version check, a profile with no server,
 * and the profile and recharge from a running one. SlowServerTests holds replies back with the
 * server delay command.
 */
using Xunit;

public class ServerTests
{
    [Fact]
    public void NewerStoreVersionAsksForAnUpdate()
    {
        // A store version above the app's asks for an update; 1.4.3 counts as the same version and
        // opens no box.
        string newer = Play.Start(null, new[] { "--store-version", "1.5.0" }, "show");
        Assert.Contains("content \"当前版本过低，请更新后再进入游戏\"", newer);
        string same = Play.Start(null, new[] { "--store-version", "1.4.3" }, "show");
        Assert.DoesNotContain("UIMessageBox", same);
    }

    [Fact]
    public void WithTheServerDownTheProfileCantLoad()
    {
        // No host starts a server on this fresh port, so loading the profile fails.
        string screen = Play.Start("10001", new[] { "--no-server" }, "show");
        Assert.Contains("Tips \"无法连接服务器，请稍后再试\"", screen);
    }

    [Fact]
    public void ProfileAndRechargeComeFromTheServers()
    {
        string screen = Play.As("10001", "show");
        Assert.Contains("lblPlayerName \"小明\"", screen);
        Assert.Contains("lblCnt \"5000\"", screen);
        Assert.Contains("btnRecharge", screen);
    }
}

public class SlowServerTests
{
    /// <summary>
    /// The coach login up to, but not including, the login click, so each test can set the delay
    /// first.
    /// </summary>
    const string CoachLogin = "click HeadIcon\nclick btnCoachLogin\ntype account/input coach01\ntype password/input 123456";

    [Fact]
    public void ALateReplyShowsTheWaitingIndicator()
    {
        string[] shows = Play.Shows(Play.Run(CoachLogin, "server delay 3", "click btnLogin", "wait 0.5", "show", "wait 1.5", "show"));
        Assert.Contains("NetDelay (loading)", shows[0]);
        Assert.DoesNotContain("NetDelay", shows[1]);
        Assert.Contains("lblName \"王教练\"", shows[1]);
    }

    [Fact]
    public void AReplyThatNeverComesTimesOut()
    {
        // A 9 s delay outlasts the reply timeout, so the tip shows and the login window stays
        // open.
        string[] shows = Play.Shows(Play.Run(CoachLogin, "server delay 9", "click btnLogin", "wait 5", "show"));
        Assert.Contains("Tips \"网络不给力，请稍后再试\"", shows[0]);
        Assert.Contains("UICoachLogin", shows[0]);
        Assert.DoesNotContain("NetDelay", shows[0]);
    }
}
