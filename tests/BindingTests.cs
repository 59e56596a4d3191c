/*
 * Checks the bind-reward window opened with the host's --bind-gift flag, the field checks of the
 * contact-details form and the crumbs of the region picker. Play.Start passes the host arguments
 * ahead of the commands, and the shared BindDetails script fills and confirms the form.
 */
using Xunit;

/// <summary>The bind rewards (shown with the host's --bind-gift), the contact-details form and
/// the region picker.</summary>
public class BindingTests
{
    [Fact]
    public void BindQqAndDetailsThenClaimEachReward()
    {
        // Each qq command sets the account that the next QQ login returns.
        string[] shows = Play.Shows(Play.Start("10002", new[] { "--bind-gift" }, new[] { "click btnBindGift", "click btnQQ", "show",
            "qq qq10001 小明", "click btnQQ", "show", "qq qq20002 小红", "click btnQQ", "show", "click btnQQ", "show", "click btnInfo" }
            .Concat(ActivityTests.BindDetails).Concat(new[] { "show", "wait 2.6", "click btnInfo", "show" }).ToArray()));
        // Clicking btnQQ before any qq command fails the login, and an account already bound
        // elsewhere is refused.
        Assert.Contains("Tips \"QQ登录失败\"", shows[0]);
        Assert.Contains("Tips \"该QQ账号已被绑定\"", shows[1]);
        Assert.Contains("btnQQ (btn_get_bind)\n        text \"领取奖励\"", shows[2]);
        Assert.Contains("Tips \"领取成功！获得200金币，冰霜巨龙获得500魂力\"", shows[3]);
        Assert.Contains("btnQQ (btn_get_bind_h)\n        text \"已领取\"", shows[3]);
        // Claiming the QQ reward gives 200 gold, bringing the count to 3200.
        Assert.Contains("lblCnt \"3200\"", shows[3]);
        Assert.Contains("btnInfo (btn_get_bind)\n        text \"领取奖励\"", shows[4]);
        Assert.Contains("Tips \"领取成功！获得300金币，冰霜巨龙获得500魂力\"", shows[5]);
        // The details reward adds 300 gold to the 3200 from the QQ claim, giving 3500.
        Assert.Contains("lblCnt \"3500\"", shows[5]);
    }

    [Fact]
    public void DetailsFormChecksEachFieldInTurn()
    {
        // Each OK press reports only the first missing field, in the order name, phone, address,
        // so fields are filled one per press.
        string[] shows = Play.Shows(Play.As("10001", "click btnActivity", "click btnVS", "click btnGetReward", "click content1/btnOK",
            "click InfoContent/content/btnOK", "show", "type input1 张三", "click InfoContent/content/btnOK", "show",
            "type input2 1380013800", "type input3 体育西路1号", "click InfoContent/content/btnOK", "show",
            "wait 2.6", "click input4", "click AddressSelectItem(Clone)[1]", "click AddressSelectItem(Clone)[1]", "click AddressSelectItem(Clone)[1]",
            "click InfoContent/content/btnOK", "show"));
        Assert.Contains("Tips \"姓名不能为空\"", shows[0]);
        Assert.Contains("Tips \"电话不能为空\"", shows[1]);
        // The street text alone does not count as an address until a region is picked.
        Assert.Contains("Tips \"地址不能为空\"", shows[2]);
        Assert.Contains("Label3 \"广东省广州市天河区\"", shows[3]);
        // With the region picked, the ten-digit phone is refused for not having 11 digits.
        Assert.Contains("Tips \"请输入11位手机号码\"", shows[3]);
    }

    [Fact]
    public void RegionPickerGoesBackByItsCrumbsAndCloses()
    {
        // Item [2] picks the second province, and clicking select1 goes back to the province
        // level.
        string[] shows = Play.Shows(Play.As("10001", "click btnActivity", "click btnVS", "click btnGetReward", "click content1/btnOK",
            "click input4", "show", "click AddressSelectItem(Clone)[2]", "show", "click select1", "click select1", "show", "click UISelectAddress/mask", "show"));
        Assert.Contains("select1 \"[u][ffd633]请选择\"", shows[0]);
        Assert.Contains("AddressSelectItem(Clone) \"[00fcff]江苏省\"", shows[0]);
        Assert.Contains("select2 \"[u][ffd633]请选择\"", shows[1]);
        Assert.Contains("AddressSelectItem(Clone) \"[00fcff]宁波市\"", shows[1]);
        // Going back by the first crumb lists provinces again, and the second crumb changes its
        // look.
        Assert.Contains("select2 \"[00fcff]请选择\"", shows[2]);
        Assert.Contains("AddressSelectItem(Clone) \"[ffd633]浙江省\"", shows[2]);
        // Clicking the picker's mask closes it and leaves the details form open.
        Assert.DoesNotContain("UISelectAddress", shows[3]);
        Assert.Contains("UIBindingInfo", shows[3]);
    }
}
