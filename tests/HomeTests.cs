/*
 * Checks the home screen of a run with no saved account: the sample tops, the tip on buttons that
 * need a login, and the quit box that the back key opens.
 */
using Xunit;

public class HomeTests
{
    [Fact]
    public void HomeScreenShowsSampleTopsInChinese()
    {
        string screen = Play.Run("show", "click TurnRight", "show");
        Assert.Contains("lblPlayerName \"未登录\"", screen);
        Assert.Contains("Label \"烈焰战神\"", screen);
        Assert.Contains("Label \"冰霜巨龙\"", screen);
    }

    [Fact]
    public void ButtonsThatNeedALoginShowATipThatClosesItself()
    {
        // The 2.6 s wait outlasts the tip's 2.5 s life, so the second show has no tip left.
        string screen = Play.Run("click BtnTask", "show", "wait 2.6", "show", "click BtnRank", "show");
        string[] shows = Play.Shows(screen);
        Assert.Contains("Tips \"请先登录\"", shows[0]);
        Assert.DoesNotContain("UITips", shows[1]);
        Assert.Contains("Tips \"请先登录\"", shows[2]);
    }

    [Fact]
    public void BackKeyAsksBeforeQuittingAndCancelCloses()
    {
        string screen = Play.Run("key back", "show", "click btnCancel", "show");
        string[] shows = Play.Shows(screen);
        Assert.Contains("content \"确定退出游戏吗？\"", shows[0]);
        Assert.Contains("btnCancel", shows[0]);
        Assert.DoesNotContain("UIMessageBox", shows[1]);
    }
}
