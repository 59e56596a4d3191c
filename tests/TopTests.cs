/*
 * Covers the home screen's work with a player's tops. It browses tops and locked slots, shows the
 * win rate and hunli hints, trains and renames, unwraps and activates by QR code, and handles pet
 * and share rewards, accessory info, the gold to hunli exchange, device hand-offs, icons, menus
 * and the plate link. Most tests sign in through Play.As and read the screens in show order. The
 * hunli and gold figures they assert link up across tests.
 */
using Xunit;

/// <summary>The home screen's own jobs with the player's tops (player 10000 has a pet, halos and icons).</summary>
public class TopTests
{
    [Fact]
    public void HomeShowsTheProfileWithTheFirstTopAndBrowsesAllTops()
    {
        string[] shows = Play.Shows(Play.As("10001", "show", "click TurnRight", "show",
            "click TurnRight", "click btnChangeMod", "show", "click TurnLeft", "click TurnLeft", "click TurnLeft", "show"));
        Assert.Contains("lblPlayerName \"小明\"", shows[0]);
        Assert.Contains("lblID \"ID:10001\"", shows[0]);
        // The profile opens on the first top, 烈焰战神, with 1200 hunli.
        Assert.Contains("Label \"烈焰战神\"", shows[0]);
        Assert.Contains("hunliValue \"魂力：1200\"", shows[0]);
        Assert.DoesNotContain("btnFriendRequest", shows[0]);
        Assert.Contains("Label \"雷霆猎豹\"", shows[1]);
        Assert.Contains("btnPetInfo", shows[1]);
        // Two turns right reach a locked slot that offers buying a top but not renaming.
        Assert.Contains("btnLock", shows[2]);
        Assert.Contains("btnBuyTop", shows[2]);
        Assert.DoesNotContain("btnNameModify", shows[2]);
        Assert.Contains("Label \"暗影狼王\"", shows[3]);
        // No screen captured by any show may contain an exception line.
        Assert.DoesNotContain("[exception]", string.Concat(shows));
    }

    [Fact]
    public void WinRatePanelAndHunliHint()
    {
        string[] shows = Play.Shows(Play.As("10001", "click btnWinRate", "click Hunli", "show",
            "click mask", "click TurnRight", "click Hunli", "show"));
        // 66.7% of 6 battles means 4 wins, since 4/6 is 0.667.
        Assert.Contains("winRate \"66.7%\"", shows[0]);
        Assert.Contains("allCnt \"6\"", shows[0]);
        // The hint depends on the top shown: the first top gets the 5000 threshold tip, and the
        // second gets the daily cost tip.
        Assert.Contains("Tips \"魂力达到5000即可变为兽形态\"", shows[0]);
        Assert.DoesNotContain("winRateView", shows[1]);
        Assert.Contains("Tips \"兽形态每天会消耗一定魂力\"", shows[1]);
    }

    [Fact]
    public void ATopWhoseTrainingRanOutTrainsAgainAndTheProfileCountsDown()
    {
        // 10002's top was trained before and its training is over.
        string[] shows = Play.Shows(Play.As("10002", "click btnHunliAdd", "show", "wait 2", "click TurnRight", "click TurnLeft", "show",
            "click BtnShop", "click btnClose", "show"));
        Assert.Contains("Tips \"训练成功！冰霜巨龙获得100魂力\"", shows[0]);
        Assert.Contains("hunliValue \"魂力：1100\"", shows[0]);
        // The regex accepts 08:00:00 or 07:59:5x, allowing the clock to tick before the show.
        Assert.Matches("lblLeftTime \"0(8:00:00|7:59:5)", shows[0]);
        Assert.DoesNotContain("btnHunliAdd", shows[0]);
        // Turning back to the top goes on counting down.
        Assert.Matches("lblLeftTime \"07:59:[0-5]\\d\"", shows[1]);
        Assert.Matches("lblLeftTime \"07:59:[0-5]\\d\"", shows[2]);
    }

    [Fact]
    public void RenamingATopSendsOnlyANewName()
    {
        // The wait lets the first rename's tip clear before the second attempt.
        string[] shows = Play.Shows(Play.As("10001", "click btnNameModify", "type input 火神", "click btnChange", "show",
            "wait 2.6", "click btnNameModify", "type input 火神", "click btnChange", "show"));
        Assert.Contains("Label \"火神\"", shows[0]);
        Assert.Contains("Tips \"修改成功\"", shows[0]);
        // Submitting the same name again shows no tip and leaves no dialog open.
        Assert.DoesNotContain("UIChangeName", shows[1]);
        Assert.DoesNotContain("UITips", shows[1]);
    }

    [Fact]
    public void UnwrappingReloadsTheProfileWhichKeepsTrainingAndName()
    {
        // The first top is trained and renamed before the second top is unwrapped. Cancelling the
        // first unwrap leaves the second top shown.
        string[] shows = Play.Shows(Play.As("10001", "click btnHunliAdd", "click btnNameModify", "type input 火神",
            "click btnChange", "wait 2.6", "click TurnRight", "click btnUnwrap", "click btnCancel", "show",
            "click btnUnwrap", "click btnOK", "show"));
        Assert.DoesNotContain("UIMessageBox", shows[0]);
        Assert.Contains("Label \"雷霆猎豹\"", shows[0]);
        Assert.Contains("Tips \"解绑成功\"", shows[1]);
        Assert.Contains("Label \"火神\"", shows[1]);
        // 1300 is the first top's 1200 plus 100 from training, so the reload after unwrapping kept
        // both the training and the new name.
        Assert.Contains("hunliValue \"魂力：1300\"", shows[1]);
        Assert.DoesNotContain("btnUnwrap", shows[1]);
    }

    [Fact]
    public void ActivatingByQRCodeShowsTheNewTopAndOffersTheShareReward()
    {
        // TurnLeft reaches a locked slot. TOP0005 is accepted after a confirmation that names the
        // account 小明.
        string output = Play.Start("10001", new[] { "--hardware", "2" }, "click TurnLeft", "click btnLock", "qr TOP0005", "show",
            "click btnOK", "show", "click btnShare", "show", "click btnQQReward", "show");
        string[] shows = Play.Shows(output);
        Assert.Contains("content \"是否将该陀螺激活到账号小明？\"", shows[0]);
        Assert.Contains("Tips \"陀螺激活成功\"", shows[1]);
        Assert.Contains("UIShareToQZone", shows[1]);
        Assert.Contains("hunliValue \"魂力：1000\"", shows[1]);
        Assert.Contains("[device] share to QZone: 陀螺活动进行中 / 我的陀螺烈焰战神正在参加活动", output);
        Assert.DoesNotContain("UIShareToQZone", shows[2]);
        Assert.Contains("btnQQReward", shows[2]);
        // Sharing pays 200 hunli once, and the reward button is then gone.
        Assert.Contains("Tips \"分享成功！烈焰战神获得200魂力\"", shows[3]);
        Assert.DoesNotContain("btnQQReward", shows[3]);
    }

    [Fact]
    public void ActivationRefusesKnownAndUnknownCodesAndMakesAnAccountForAFirstTop()
    {
        // No account is signed in for these codes, and each attempt is followed by a 2.6-second
        // wait.
        string[] shows = Play.Shows(Play.Start(null, new[] { "--hardware", "2" }, "click btnLock", "qr TOP0001", "show",
            "wait 2.6", "click btnLock", "qr NOSUCH", "show", "wait 2.6", "click btnLock", "qr TOP0006", "show"));
        Assert.Contains("Tips \"该陀螺已被激活\"", shows[0]);
        Assert.Contains("Tips \"陀螺不存在\"", shows[1]);
        // A first top with no account creates one named after the top, at 1000 hunli, with no
        // confirmation box or share offer.
        Assert.Contains("lblPlayerName \"冰霜巨龙\"", shows[2]);
        Assert.Contains("hunliValue \"魂力：1000\"", shows[2]);
        Assert.DoesNotContain("UIMessageBox", shows[2]);
        Assert.DoesNotContain("UIShareToQZone", shows[2]);
    }

    [Fact]
    public void PetGivesItsRewardOnce()
    {
        string[] shows = Play.Shows(Play.As("10000", "click btnPet", "show", "click btnOK", "click btnPet", "show"));
        Assert.Contains("content \"恭喜获得100魂力\"", shows[0]);
        // 10000's top had 3000 hunli, and the pet's reward adds 100.
        Assert.Contains("hunliValue \"魂力：3100\"", shows[0]);
        // A second click on the pet opens no message box.
        Assert.DoesNotContain("UIMessageBox", shows[1]);
    }

    [Fact]
    public void AccessoryInfoPagesThroughHalosAndUsesOne()
    {
        string[] shows = Play.Shows(Play.As("10000", "click btnHaloInfo", "show", "click btnRight", "click btnUseOrHide", "show",
            "click mask", "click btnHaloInfo", "show"));
        Assert.Contains("lblName \"光环：烈焰光环\"", shows[0]);
        Assert.Contains("lblLeftTime \"永久\"", shows[0]);
        Assert.Contains("Label \"隐藏\"", shows[0]);
        // The first halo page has no left arrow.
        Assert.DoesNotContain("btnLeft", shows[0]);
        Assert.Contains("lblName \"光环：寒冰光环\"", shows[1]);
        // The second halo is limited: 3 uses and 1 day left.
        Assert.Contains("lblLeftCnt \"3次\"", shows[1]);
        Assert.Contains("lblLeftTime \"1天\"", shows[1]);
        Assert.Contains("Label \"隐藏\"", shows[1]);
        // After the second halo is used, reopening the panel shows 使用 where it showed 隐藏 before.
        Assert.Contains("Label \"使用\"", shows[2]);
    }

    [Fact]
    public void ExchangingGoldForHunliChecksTheAmount()
    {
        string[] shows = Play.Shows(Play.As("10001", "click btnChangeHunli", "click btnOK", "show",
            "type input 0", "click btnOK", "show", "type input 6000", "click btnOK", "show",
            "type input -", "click btnOK", "show", "type input 99999999999", "click btnOK", "show",
            "type input 100", "click btnOK", "show"));
        Assert.Contains("Tips \"金币数量必须大于0\"", shows[0]);
        Assert.Contains("Tips \"金币数量必须大于0\"", shows[1]);
        // Gold is 5000, which is 4900 after spending 100, so 6000 is refused. The 30000 preview
        // shows the rate of 5 hunli per gold. At that rate, 100 gold gives 500 hunli, raising 1200
        // to 1700.
        Assert.Contains("Tips \"金币不足\"", shows[2]);
        Assert.Contains("lblHunli \"30000\"", shows[2]);
        // A lone minus sign gets the must-be-above-zero tip. 99999999999 gets the not-enough-gold
        // tip.
        Assert.Contains("Tips \"金币数量必须大于0\"", shows[3]);
        Assert.Contains("Tips \"金币不足\"", shows[4]);
        Assert.Contains("Tips \"兑换成功\"", shows[5]);
        Assert.Contains("lblCnt \"4900\"", shows[5]);
        Assert.Contains("hunliValue \"魂力：1700\"", shows[5]);
        Assert.DoesNotContain("UIExchangeHunli", shows[5]);
    }

    [Fact]
    public void HelpVideoAndBuyingATopGoToThePhone()
    {
        string output = Play.As("10001", "click btnHelp", "click btnCancel", "show", "click btnHelp", "click btnOK",
            "click TurnLeft", "click btnBuyTop");
        Assert.DoesNotContain("UIMessageBox", Play.Shows(output)[0]);
        // Both the help video and buying a top leave the app as device lines in the output.
        Assert.Contains("[device] open url http://v.qq.com/x/page/a0337y5lnp3.html", output);
        Assert.Contains("[device] shop item 540755758824", output);
    }

    [Fact]
    public void IconsShowFriendRequestsMatchResultsAndSystemMessages()
    {
        string screen = Play.As("10000", "show");
        Assert.Contains("btnFriendRequest", screen);
        Assert.Contains("btnMatchResult", screen);
        Assert.Contains("btnSystem", screen);
    }

    [Fact]
    public void MenusCollapseAndOpenAgain()
    {
        // Each show follows a 0.4-second wait after BtnScroll. The second click brings the task
        // button back.
        string[] shows = Play.Shows(Play.Run("click BtnScroll", "wait 0.4", "show", "click BtnScroll", "wait 0.4", "show"));
        Assert.DoesNotContain("leftBtnList", shows[0]);
        Assert.DoesNotContain("buttomBtnList", shows[0]);
        Assert.Contains("BtnTask", shows[1]);
    }

    [Fact]
    public void LosingThePlateAsksToReconnect()
    {
        // When the plate link drops, a reconnect box opens, and btnCancel closes it.
        string[] shows = Play.Shows(Play.Run("plate off", "show", "click btnCancel", "show"));
        Assert.Contains("content \"对战盘已断开，是否重新连接？\"", shows[0]);
        Assert.DoesNotContain("UIMessageBox", shows[1]);
    }
}
