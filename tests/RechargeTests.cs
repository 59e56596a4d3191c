/*
 * Opens the recharge window, picks packs, and starts one Alipay order and one Wechat order, each
 * ending unpaid in the device log. Order ids count up per order and carry the account and the
 * chosen pack. The gold must stay as the server loaded it.
 */
using Xunit;

public class RechargeTests
{
    [Fact]
    public void RechargeListsThePayEndpointsPacksAndAnOrderEndsUnpaid()
    {
        string output = Play.As("10001", "click btnRecharge", "click RechargeItem(Clone)[2]", "show",
            "click btnAlipay", "click RechargeItem(Clone)[3]", "click btnWechat",
            "click btnClose", "click BtnShop", "click btnClose", "show");
        string[] shows = Play.Shows(output);
        Assert.Contains("lblGold \"300金币\"", shows[0]);
        Assert.Contains("lblExtra \"加送30金币\"", shows[0]);
        Assert.Contains("lblPrice \"98元\"", shows[0]);
        Assert.Contains("btnWechat", shows[0]);
        Assert.Contains("[device] pay Alipay order order-1-10001-2: not paid", output);
        Assert.Contains("[device] pay Wechat order order-2-10001-3: not paid", output);
        // The profile loaded again from the server: no gold was added.
        Assert.Contains("lblCnt \"5000\"", shows[1]);
        Assert.DoesNotContain("UIRecharge", shows[1]);
    }
}
