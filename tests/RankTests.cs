using Xunit;

public class RankTests
{
    [Fact]
    public void TheFourRankingsComeFromTheServerWithTheirRewards()
    {
        string[] shows = Play.Shows(Play.As("10001", "click BtnRank", "show", "click btnTopRank", "show",
            "click btnHunliRank", "show", "click btnMiniGameRank", "show", "click btnClose", "show"));
        string rank = shows[0].Substring(shows[0].IndexOf("UIRank"));
        // players by exp; the seized account is on no list
        Assert.True(rank.IndexOf("\"小明\"") < rank.IndexOf("\"小红\""));
        Assert.Contains("lblHunli \"7200\"", rank);
        Assert.Contains("rankIcon (f_rank_2)", rank);
        Assert.DoesNotContain("小刚", rank);
        Assert.Contains("lblMyRank \"第1名\"", rank);
        Assert.Contains("lblRank \"第2-3名\"\n        lblGold \"300\"", rank);
        // tops by hunli
        Assert.Matches("lblHunli \"6000\"[^$]*lblHunli \"1200\"[^$]*lblHunli \"1000\"", shows[1]);
        // hunli gained: only 小明's tops have gained
        Assert.Contains("lblHunli \"5200\"", shows[2]);
        Assert.DoesNotContain("小红", shows[2]);
        // nobody has played the mini game yet
        Assert.DoesNotContain("RankItem", shows[3]);
        Assert.Contains("lblMyRank \"未上榜\"", shows[3]);
        Assert.Contains("lblRank \"第1名\"\n        lblGold \"250\"", shows[3]);
        Assert.DoesNotContain("UIRank", shows[4]);
    }

    [Fact]
    public void ARowOpensTheProfileWhichClosesBackToTheRank()
    {
        string[] shows = Play.Shows(Play.Start("10001", new[] { "--seed", "4" }, "click btnMiniGame",
            "click btnRight", "wait 0.5", "click btnRank", "click btnPlayerRank",
            "click UIRank/ScrollView/Grid/RankItem(Clone)", "show", "click btnClose", "show",
            "click btnClose", "click btnMiniGame", "show"));
        Assert.Contains("UIFriendInfo", shows[0]);
        Assert.DoesNotContain("UIMiniGame", shows[0]);
        Assert.Contains("UIMain", shows[1]);
        Assert.Contains("UIRank", shows[1]);
        // the game left behind gave its boards back: a new one starts
        Assert.Contains("probar 100%", shows[2]);
    }
}
