/*
 * Walks the national competition window's tabs, apply flow and ranking link as player 10001, plus
 * one apply as 10004, checking the screens and the opened links.
 */
using Xunit;

/// <summary>The national competition window, as the seeded player 10001.</summary>
public class CompetitionTests
{
    [Fact]
    public void TabsListMatchesContestantsAndActivities()
    {
        // Item [1] opens the match details, whose mask closes them, while item [3] and btnMore
        // open links.
        string output = Play.As("10001", "click btnCycc", "show", "click tabCity", "click MatchOrActItem(Clone)[1]", "show",
            "click MatchInfo/mask", "click MatchOrActItem(Clone)[3]", "click tabPlayers", "show", "click btnMore",
            "click tabActs", "show", "click btnClose", "wait 1", "show");
        string[] shows = Play.Shows(output);
        Assert.Contains("selected \"赛事报道\"", shows[0]);
        Assert.Contains("MatchReport", shows[0]);
        Assert.Contains("lblMatchName \"杭州城市赛\"", shows[1]);
        Assert.Contains("lblAddr \"杭州市西湖区体育馆\"", shows[1]);
        Assert.Contains("Content2 \"更多赛事，敬请期待\"", shows[1]);
        // Opened links are matched in the whole output because the show dumps do not contain them.
        Assert.Contains("open url http://www.topgame.example/activity.html", output);
        Assert.Contains("lblNameList \"小明\\n小红\"", shows[2]);
        Assert.Contains("open url http://competition.example/cansai.html", output);
        Assert.Contains("lblMatchName \"暑期陀螺嘉年华\"", shows[3]);
        Assert.DoesNotContain("UINationalCompetition", shows[4]);
    }

    [Fact]
    public void ApplyAsksForDetailsFirstAndTheFormFollowsTheirChange()
    {
        // Skip(1) drops the name-typing step from the shared fill, so the newly typed name
        // survives while the rest of the form is filled again.
        string[] shows = Play.Shows(Play.As("10001", new[] { "click btnCycc", "click tabApply", "click ApplyContent/btnApply", "show", "click btnOK" }
            .Concat(ActivityTests.BindDetails).Concat(new[] { "click ApplyContent/btnApply", "click ApplyInfo/btnModify", "type input1 王五" })
            .Concat(ActivityTests.BindDetails.Skip(1)).Concat(new[] { "show", "type ageObj/input 10", "click ApplyInfo/btnApply", "show" }).ToArray()));
        Assert.Contains("content \"需要先绑定个人信息，是否现在绑定？\"", shows[0]);
        // The apply form reads the changed details, so the new name and the full
        // region-plus-street address appear.
        Assert.Contains("nameObj\n      bg\n        text \"王五\"", shows[1]);
        Assert.Contains("text \"广东省广州市天河区体育西路1号\"", shows[1]);
        Assert.Contains("Tips \"报名成功\"", shows[2]);
        Assert.Contains("btnApplied", shows[2]);
        Assert.DoesNotContain("ApplyInfo", shows[2]);
    }

    [Fact]
    public void ApplyGoesThroughWithAnAgeTooLongToRead()
    {
        // An eleven-digit age is still accepted, and the apply succeeds and closes the form.
        string screen = Play.Shows(Play.As("10004", "click btnCycc", "click tabApply", "click ApplyContent/btnApply",
            "type ageObj/input 99999999999", "click ApplyInfo/btnApply", "show"))[0];
        Assert.Contains("Tips \"报名成功\"", screen);
        Assert.DoesNotContain("ApplyInfo", screen);
    }

    [Fact]
    public void ToTheRankingAndBack()
    {
        // The ranking opened from the apply tab closes back onto that tab.
        string[] shows = Play.Shows(Play.As("10001", "click btnCycc", "click tabApply", "click ApplyContent/btnToRank", "show",
            "click UIRank/BG/btnClose", "show"));
        Assert.Contains("UIRank", shows[0]);
        Assert.Contains("RankItem(Clone)", shows[0]);
        Assert.DoesNotContain("UIRank", shows[1]);
        Assert.Contains("ApplyContent", shows[1]);
    }
}
