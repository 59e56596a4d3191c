using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The jump game as 10001 plays it. With --seed 4 the first row's road is to the right, with
/// gold on it, and the next one to the right again; after "again" the road is to the left.
/// </summary>
public class MiniGameTests
{
    static readonly string[] seed = { "--seed", "4" };

    static int Bar(string show) { return int.Parse(Regex.Match(show, @"probar (\d+)%").Groups[1].Value); }

    [Fact]
    public void JumpsScoreUntilAMissThenTheResultIsSavedAndTheBestKept()
    {
        string[] shows = Play.Shows(Play.Start("10001", seed, "click btnMiniGame", "show",
            "click btnRight", "wait 0.5", "show", "click btnLeft", "wait 0.8", "show",
            "click Over/btnAgain", "show", "click btnRight", "wait 0.8", "show",
            "click Over/btnExit", "click BtnRank", "click btnMiniGameRank", "show"));
        Assert.Contains("lblScore \"0\"", shows[0]);
        Assert.Contains("probar 100%", shows[0]);
        Assert.DoesNotContain("Over", shows[0]);
        // a landing: 100, and the gold on the board: 1 gold, 400
        Assert.Contains("lblScore \"500\"", shows[1]);
        Assert.Contains("lblGold \"1\"", shows[1]);
        Assert.DoesNotContain("Over", shows[1]);
        Assert.Contains("Over\n    lblScore \"500\"\n    lblBestScore \"500\"\n    lblGold \"1\"", shows[2]);
        Assert.Contains("lblScore \"0\"", shows[3]);
        Assert.DoesNotContain("Over", shows[3]);
        // a miss at once: the best is the first game's, which the server took
        Assert.Contains("Over\n    lblScore \"0\"\n    lblBestScore \"500\"", shows[4]);
        Assert.DoesNotContain("UIMiniGame", shows[5]);
        Assert.Contains("lblPlayerName \"小明\"", shows[5]);
        Assert.Contains("lblMyRank \"第1名\"", shows[5]);
    }

    [Fact]
    public void TheClockRunsFromTheFirstJumpAndStopsForPauseAndRank()
    {
        string[] shows = Play.Shows(Play.Start("10001", seed, "click btnMiniGame",
            "click btnRight", "wait 1", "click btnPause", "show", "wait 1.5", "show",
            "click btnContinue", "wait 1", "show", "click btnRank", "show", "wait 1.5", "show",
            "click btnClose", "wait 1.5", "show", "click btnPause", "click Pause/btnExit", "show",
            "click btnMiniGame", "show"));
        Assert.True(Bar(shows[0]) < 100);
        Assert.Contains("Pause\n    btnExit", shows[0]);
        Assert.Equal(Bar(shows[0]), Bar(shows[1]));
        Assert.True(Bar(shows[2]) < Bar(shows[1]));
        Assert.DoesNotContain("  Pause\n", shows[2]);
        // the rank opens over the game, on the mini game's list, and the clock waits
        Assert.Contains("UIMiniGame", shows[3]);
        Assert.Contains("btnMiniGameRank\n      selected", shows[3]);
        Assert.Equal(Bar(shows[3]), Bar(shows[4]));
        Assert.DoesNotContain("UIRank", shows[5]);
        Assert.True(Bar(shows[5]) < Bar(shows[4]));
        Assert.Contains("UIMain", shows[6]);
        Assert.DoesNotContain("UIMiniGame", shows[6]);
        // a second game starts afresh
        Assert.Contains("lblScore \"500\"", shows[5]);
        Assert.Contains("lblScore \"0\"", shows[7]);
        Assert.Contains("probar 100%", shows[7]);
    }

    [Fact]
    public void APauseBeforeTheFirstJumpLeavesOneClock()
    {
        string[] shows = Play.Shows(Play.Start("10001", seed, "click btnMiniGame", "click btnPause", "click btnContinue",
            "click btnRight", "show", "wait 4", "show"));
        // 4 s of the 40 s and more that a game lasts
        Assert.True(Bar(shows[0]) - Bar(shows[1]) < 11);
    }
}
