using Xunit;

public class ServerTests
{
    [Fact]
    public void NewerStoreVersionAsksForAnUpdate()
    {
        string newer = Play.Start(null, new[] { "--store-version", "1.5.0" }, "show");
        Assert.Contains("content \"当前版本过低，请更新后再进入游戏\"", newer);
        string same = Play.Start(null, new[] { "--store-version", "1.4.3" }, "show");
        Assert.DoesNotContain("UIMessageBox", same);
    }

    [Fact]
    public void WithTheServerDownTheProfileCantLoad()
    {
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
