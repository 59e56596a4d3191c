/*
 * Drives the activity centre with scripted commands (click, type, wait, show) and checks the
 * screen dumps that each show produces. Play.As and Play.Run return the whole session output, and
 * Play.Shows splits it so that shows[n] is the dump from the n-th show in the script. A Phone
 * keeps one session open across several Do calls, which lets Spin poll the wheel between steps.
 * BindDetails is reused by other test classes wherever a flow needs the contact-details form
 * filled and confirmed.
 */
using Xunit;

/// <summary>The activity centre, as the seeded player 10001 (sign-in day 4, VS, hero and sprint
/// open) and 10002 (only the hero draw).</summary>
public class ActivityTests
{
    /// <summary>Fills the contact-details form that is open, picking 广东省广州市天河区.</summary>
    public static readonly string[] BindDetails =
    {
        "type input1 张三", "type input2 13800138000", "type input3 体育西路1号", "click input4",
        "click AddressSelectItem(Clone)[1]", "click AddressSelectItem(Clone)[1]", "click AddressSelectItem(Clone)[1]",
        "click InfoContent/content/btnOK",
    };

    /// <summary>
    /// The wait after btnClose comes before the third show, which must find the main background and
    /// no UIActivity.
    /// </summary>
    [Fact]
    public void OpensOnTheSprintTabSwitchesTabsWatchesLiveAndCloses()
    {
        // The live-watch link is checked against the whole output rather than a screen, because an
        // opened link is printed outside the show dumps.
        string output = Play.As("10001", "click btnActivity", "show", "click btnHero", "show", "click btnWatch", "click btnClose", "wait 1", "show");
        string[] shows = Play.Shows(output);
        Assert.Contains("selected \"冲刺活动\"", shows[0]);
        Assert.Contains("taskPro2 \"(10/10)\"", shows[0]);
        Assert.Contains("selected \"武神天榜\"", shows[1]);
        Assert.Contains("lblMyRank \"第12名\"", shows[1]);
        // Switching to the hero tab must remove the sprint content, not only change the selected
        // label.
        Assert.DoesNotContain("SprintContent", shows[1]);
        Assert.Contains("open url http://live.example/?m=War&a=index&id=3", output);
        Assert.DoesNotContain("UIActivity", shows[2]);
        Assert.Contains("Background (Main_BG)", shows[2]);
    }

    /// <summary>Spins the open wheel and waits, a second at a time up to 20 s, until it stops and
    /// shows its reward tip.</summary>
    static void Spin(Phone phone)
    {
        // Polls in one-second steps at most 20 times, and the first dump containing UITips ends
        // the loop, so a wheel that stops early returns early.
        phone.Do("click btnStart");
        for (int i = 0; i < 20; i++)
            if (phone.Do("wait 1", "show").Contains("UITips")) return;
        // Reached only after 20 polls without a tip, so a stuck wheel fails the test instead of
        // hanging it.
        throw new TimeoutException("the wheel did not stop");
    }

    [Fact]
    public void SignInWheelGivesTodaysDoubledGoldOnce()
    {
        using Phone phone = new Phone(Play.FreePort(), true, "10001");
        // Clicking the day-4 icon opens the wheel, and this dump is taken before spinning so that
        // its prize list can be checked.
        string before = phone.Do("click btnActivity", "click btnSign", "click Day_4/Icon", "show");
        Spin(phone);
        // The dumps from before and after the spin are joined, so the indexes run across both
        // calls: 0 is the wheel before spinning, 1 after its mask closes, 2 the main screen and 3
        // the reopened sign-in tab.
        string[] shows = Play.Shows(before + phone.Do("click LuckyPlate/mask", "click Day_4/Icon", "show",
            "click btnClose", "wait 1", "show", "click btnActivity", "click btnSign", "show"));
        // The line break and indent inside the expected text tie the count to the same prize entry
        // as the name.
        Assert.Contains("lblName \"陀螺\"\n        lblCnt \"x1\"", shows[0]);
        Assert.Contains("lblName \"金币\"\n        lblCnt \"400\"", shows[0]);
        // Clicking day 4 again after the claim must not reopen the wheel, which is how the test
        // shows that the reward is given only once.
        Assert.Contains("Day_4\n        Icon (D_he3)", shows[1]);
        Assert.DoesNotContain("LuckyPlate", shows[1]);
        Assert.Contains("lblCnt \"5400\"", shows[2]);
        Assert.Contains("Day_4\n        Icon (D_he3)", shows[3]);
        Assert.Contains("selected \"每日签到\"\n    btnVS", shows[3]);
    }

    [Fact]
    public void HeroDrawWorksWithoutASignInActivity()
    {
        using Phone phone = new Phone(Play.FreePort(), true, "10002");
        // Player 10002 has only the hero draw, so btnStartGet starts the wheel straight from the
        // opening screen.
        string before = phone.Do("click btnActivity", "show", "click btnStartGet");
        Spin(phone);
        string[] shows = Play.Shows(before + phone.Do("click LuckyPlate/mask", "show"));
        Assert.Contains("lblMyRank \"未上榜\"", shows[0]);
        Assert.Contains("Label \"开始抽奖\"", shows[0]);
        Assert.Contains("Label \"已抽奖\"", shows[1]);
        Assert.DoesNotContain("LuckyPlate", shows[1]);
    }

    [Fact]
    public void VsEntryClaimGivesATicketAndLastWeeksTicketsShow()
    {
        // act_3 is claimed before act_1, and the checks expect the two icons in different states
        // afterwards.
        string[] shows = Play.Shows(Play.As("10001", "click btnActivity", "click btnVS",
            "click act_3/Icon", "click act_1/Icon", "show", "click btnLastWeek", "show"));
        Assert.Contains("Tips \"领取成功！获得100经验和1张抽奖券\"", shows[0]);
        Assert.Contains("act_1\n          Icon (xiang3)", shows[0]);
        Assert.Contains("act_3\n          Icon (xiang1)", shows[0]);
        // The code shown this week differs from the one on the last-week view, which is checked
        // after btnLastWeek.
        Assert.Contains("lblCode \"1013\"", shows[0]);
        Assert.Contains("LastWeekMsg", shows[1]);
        Assert.Contains("lblCode \"1003\"", shows[1]);
    }

    [Fact]
    public void PrizeFormBindsDetailsThenSendsThemForDelivery()
    {
        // The script is built as an array so that BindDetails can be spliced between opening the
        // prize form and confirming it.
        string[] shows = Play.Shows(Play.As("10001", new[] { "click btnActivity", "click btnVS", "click btnGetReward", "show", "click content1/btnOK" }
            .Concat(BindDetails).Concat(new[] { "show", "click content2/btnOK", "show",
            "click btnClose", "wait 1", "click btnActivity", "click btnVS", "click btnGetReward", "show" }).ToArray()));
        Assert.Contains("Label \"恭喜获得手机\"\n    content1", shows[0]);
        Assert.Contains("lblAddress \"广东省广州市天河区体育西路1号\"", shows[1]);
        Assert.Contains("btnModify", shows[1]);
        Assert.Contains("Tips \"领奖信息提交成功\"", shows[2]);
        // Once the details are sent, the form is gone from the screen that shows the success tip.
        Assert.DoesNotContain("InfoContent", shows[2]);
        Assert.Contains("lblName \"张三\"", shows[3]);
        // Reopening the prize shows the stored name and no modify button, so sent details can no
        // longer be changed.
        Assert.DoesNotContain("btnModify", shows[3]);
    }

    [Fact]
    public void SprintTaskRewardAndTheMedalAfterBindingDetails()
    {
        string[] shows = Play.Shows(Play.As("10001", new[] { "click btnActivity", "click btnGetTask1", "show",
            "click btnGetTask2", "show", "wait 2.6", "click btnGetMedal", "show", "click btnOK" }
            .Concat(BindDetails).Concat(new[] { "click btnGetMedal", "show" }).ToArray()));
        // The first task is not complete, so its claim only shows a tip, while the second task
        // pays 300 and greys its button.
        Assert.Contains("Tips \"你还没有完成任务\"", shows[0]);
        Assert.Contains("cnt \"X300\"", shows[1]);
        Assert.Contains("btnGetTask2\n          grey\n            Label \"已领取\"", shows[1]);
        // Without bound details the medal claim asks to bind first; btnOK accepts, the shared
        // BindDetails fill follows, and the next medal claim shows the medal and greys the button.
        Assert.Contains("content \"领取冲刺勋章需要先绑定个人信息，是否现在绑定？\"", shows[2]);
        Assert.Contains("medalIconBg\n          Icon", shows[3]);
        Assert.Contains("btnGetMedal\n          grey", shows[3]);
    }
}
