/*
 * Checks the shop by scripting the app through Play and reading what it prints. It covers which
 * builds open the shop, what each accessory tab lists, how periods and prices change, and how
 * buying spends a top's hunli. Each test indexes its screens in the order of its show steps. The
 * player and top data come from the accounts passed to Play.As.
 */
using Xunit;

public class ShopTests
{
    [Fact]
    public void ShopOpensOnTheTopCardsAndBuyingATopGoesToTheWebShop()
    {
        // Not logged in (no activated top): the Chinese build opens the shop, without accessory tabs.
        string screen = Play.Run("click BtnShop", "show", "click btnBuy[3]", "click btnClose", "show");
        string[] shows = Play.Shows(screen);
        Assert.Contains("lblName \"雷霆猎豹\"", shows[0]);
        Assert.Contains("topIcon (topicon_4)", shows[0]);
        Assert.DoesNotContain("btnHalo", shows[0]);
        Assert.Contains("[device] shop item 540755758824", screen);
        Assert.Contains("UIMain", shows[1]);
        Assert.DoesNotContain("UIShop", shows[1]);
    }

    [Fact]
    public void TheEnglishBuildNeedsAnActivatedTopToOpenTheShop()
    {
        // With no account and the English language switch, there is no activated top, so a tip
        // appears and the shop never opens.
        string screen = Play.Start(null, new[] { "--language", "EN_US" }, "click BtnShop", "show");
        Assert.Contains("Tips \"You need an activated top to open the shop.\"", screen);
        Assert.DoesNotContain("UIShop", screen);
    }

    [Fact]
    public void AccessoryTabsShowEachKindWithItsPeriodsAndPrices()
    {
        // The pet tab starts at 30 days for 1000. Two more btnAddTime clicks reach permanent,
        // where btnAddTime is gone, so the period has a top step.
        string[] shows = Play.Shows(Play.As("10001", "click BtnShop", "click btnHalo", "show",
            "click btnPet", "click btnRight", "click btnAddTime", "show",
            "click btnAddTime", "click btnRun", "show",
            "click btnSkin", "click AccessoryItem(Clone)[2]", "show",
            "click btnAdd", "show"));
        Assert.Contains("lblEt \"光环效果\"", shows[0]);
        Assert.Contains("tips \"光环在对战中可获得额外加成\"", shows[0]);
        Assert.Contains("lblName \"战鹰\"", shows[1]);
        Assert.Contains("lblEt \"宠物效果\"", shows[1]);
        Assert.Contains("lblTime \"30天\"", shows[1]);
        Assert.Contains("lblPrice \"1000\"", shows[1]);
        Assert.Contains("btnSubTime", shows[1]);
        Assert.Contains("lblTime \"永久\"", shows[2]);
        Assert.DoesNotContain("btnAddTime", shows[2]);
        // The skin tab's third item shows its own name, effect and a 7-day period.
        Assert.Contains("lblName \"暗夜战甲\"", shows[3]);
        Assert.Contains("lblEt \"皮肤效果\"", shows[3]);
        Assert.Contains("lblTime \"7天\"", shows[3]);
        // Add hunli: the gold exchange opens over the shop.
        Assert.Contains("UIExchangeHunli", shows[4]);
        Assert.Contains("UIShop", shows[4]);
    }

    [Fact]
    public void BuyingAnAccessoryTakesTheTopsHunliAndTheHomeScreenShowsIt()
    {
        // The readings give the permanent halo's price: the second top goes from 6000 to 1000
        // hunli, so it costs 5000. The first top has only 1200, so that purchase stops at a tip
        // and no confirmation box opens.
        string output = Play.As("10001", "click BtnShop", "click btnHalo", "click ShopTopNameItem(Clone)[2]", "show",
            "click btnAddTime", "click btnAddTime", "click btnBuy", "show", "click btnOK", "show",
            "click btnBuy", "show",
            "click ShopTopNameItem(Clone)[1]", "click btnAddTime", "click btnAddTime", "click btnBuy", "show",
            "click btnClose", "show", "click TurnRight", "show");
        string[] shows = Play.Shows(output);
        Assert.Contains("lblHunli \"6000\"", shows[0]);
        Assert.Contains("content \"确定购买烈焰光环（永久）吗？\"", shows[1]);
        Assert.Contains("lblHunli \"1000\"", shows[2]);
        // Once the halo is owned permanently, the tab marks it cannotBuy, and btnBuy answers with
        // a tip instead of a confirmation.
        Assert.Contains("cannotBuy", shows[2]);
        Assert.Contains("Tips \"你已永久拥有该饰品，无需再购买\"", shows[3]);
        Assert.Contains("lblHunli \"1200\"", shows[4]);
        Assert.Contains("Tips \"魂力不足，无法购买\"", shows[4]);
        Assert.DoesNotContain("UIMessageBox", shows[4]);
        // The next profile: the top has 1000 hunli and wears the halo.
        Assert.Contains(shows.Skip(5), s => s.Contains("hunliValue \"魂力：1000\"") && s.Contains("btnHaloInfo"));
    }

    [Fact]
    public void BuyingAPetKeepsTheHaloOn()
    {
        // 10000's top wears a pet and the halo 烈焰光环.
        string screen = Play.As("10000", "click BtnShop", "click btnPet", "click btnBuy", "click btnOK", "click btnClose",
            "click btnHaloInfo", "show");
        // The halo panel still names the worn halo and offers to hide it, so buying the pet did
        // not take the halo off.
        Assert.Contains("lblName \"光环：烈焰光环\"", screen);
        Assert.Contains("Label \"隐藏\"", screen);
    }
}
