/*
 * Plays the month match across two hosts on one server. The owner's phone runs the server and
 * creates a password room, while the second phone signs in as two other coaches in turn and plays
 * groups in that room. Each Do batch sees the state the other phone left, so the batches must run
 * in this order. Login and PlayGroup build multi-line command strings that the host reads one line
 * at a time.
 */
using Xunit;

/// <summary>The month match: the hall's rooms, a room's groups and the final.</summary>
public class MonthMatchTests
{
    static string Login(string account, string password)
    {
        // Each part sits on its own line, so the host reads five commands.
        return "click HeadIcon\nclick btnCoachLogin\ntype account/input " + account + "\ntype password/input " + password + "\nclick btnLogin";
    }

    /// <summary>The coach starts its group with these tops and decides its one pairing.</summary>
    static string PlayGroup(int top1, int top2)
    {
        // btnLeftWin decides the group's one pairing for its left side.
        return "click btnStart\n" + SmallMatchTests.Register(top1, top2) + "\nclick btnStartMatch\nclick btnResult\nclick btnLeftWin";
    }

    [Fact]
    public void ARoomIsEnteredWithItsPasswordPlayedInGroupsAndTakenToTheFinal()
    {
        int port = Play.FreePort();
        using Phone owner = new Phone(port, true);
        // The owner makes the room with a name, a hunli limit of 500 and password 888.
        string[] a = Play.Shows(owner.Do(SmallMatchTests.CoachLogin, "click btnMatch", "click btnLarge", "click btnCreate",
            "type InputName 周末赛", "type InputHunli 500", "type CreateRoom/InputPassword 888", "click btnCreateOK", "show"));
        Assert.Contains("Title \"周末赛\"", a[0]);
        Assert.Contains("lblHunli \"500\"", a[0]);
        Assert.Contains("lblName \"王教练\"", a[0]);
        Assert.Contains("btnFinalMatch", a[0]);

        // Another coach on another phone plays the second group, leaves, and a third coach enters.
        using Phone coach = new Phone(port, false);
        // The second coach fails with password 111, enters with 888, plays group 2 with tops 3 and
        // 4, and leaves. A third coach then enters and plays its pairing with tops 5 and 6.
        string[] b = Play.Shows(coach.Do(Login("coach02", "654321"), "click btnMatch", "click btnLarge", "show",
            "click RoomItem(Clone)", "type EnterRoom/InputPassword 111", "click btnEnterOK", "show", "type EnterRoom/InputPassword 888", "click btnEnterOK", "show",
            PlayGroup(3, 4), "show", "click btnNext", "show", "click btnClose", "show",
            "click BasicContent/btnClose", "click btnClose", "show", "click btnClose", "click btnSetting", "click btnLogout",
            Login("coach03", "112233"), "click btnMatch", "click btnLarge", "click RoomItem(Clone)", "type EnterRoom/InputPassword 888", "click btnEnterOK",
            PlayGroup(5, 6)));
        Assert.Contains("lblName \"周末赛\"", b[0]);
        Assert.DoesNotContain("btnCreate", b[0]);
        Assert.Contains("Tips \"密码错误\"", b[1]);
        Assert.Contains("lblNo \"2号教练\"", b[2]);
        Assert.Contains("lblName \"李教练\"", b[2]);
        // Only the owner's screen has the final button.
        Assert.DoesNotContain("btnFinalMatch", b[2]);
        Assert.Contains("Title \"小组赛决赛\"", b[3]);
        Assert.Contains("Title \"周末赛小组赛\"", b[4]);
        // The rank has two rows, one for each top in the group.
        Assert.Equal(2, b[4].Split("SmallMatchRankItem(Clone)").Length - 1);
        // The winner is one of the group's two tops.
        Assert.Matches("win\n +name \"小[红刚]\"", b[5]);
        Assert.Contains("UIMatchTypeSelect", b[6]);

        // The owner plays the first group and takes the room to its final before the third ends.
        a = Play.Shows(owner.Do("click btnRefresh", "click btnFinalMatch", "show", PlayGroup(1, 7), "click btnNext", "click btnClose",
            "click btnFinalMatch", "show", "click btnOK", "show", "click btnResult", "click btnLeftWin", "click btnNext", "show", "click btnClose", "show",
            "click btnCreate", "type InputName 周末赛", "click btnCreateOK", "show"));
        // Before the owner's own group ends, only one group has finished, which is too few for the
        // final.
        Assert.Contains("Tips \"至少两个小组结束后才能进入决赛\"", a[0]);
        // With two groups done and the third still open, the final asks the owner to confirm.
        Assert.Contains("content \"还有小组赛没有结束，确定进入决赛吗？\"", a[1]);
        Assert.Contains("Title \"周末赛决赛\"", a[2]);
        Assert.Contains("lblNo \"2\"", a[2]);
        Assert.Contains("Title \"周末赛决赛\"", a[3]);
        Assert.Equal(2, a[3].Split("SmallMatchRankItem(Clone)").Length - 1);
        // Closing the final returns to the hall.
        Assert.Contains("UIMonthMatchHall", a[4]);
        // The room's name is still taken, so a new room with that name is refused.
        Assert.Contains("Tips \"已有同名房间，请换一个名字\"", a[5]);

        b = Play.Shows(coach.Do("click btnNext", "show", "click BasicContent/btnClose", "click btnOK", "show",
            "click RoomItem(Clone)", "type EnterRoom/InputPassword 888", "click btnEnterOK", "show"));
        // The third coach's group was still open when the final began, and it can no longer go on.
        Assert.Contains("Tips \"比赛已进入决赛或已结束\"", b[0]);
        Assert.Contains("UIMonthMatchHall", b[1]);
        // Entering again with the right password is refused because the match is over.
        Assert.Contains("Tips \"比赛已结束\"", b[2]);
    }

    [Fact]
    public void MyGroupSignsInAndTheOwnerClosesTheRoom()
    {
        // The create reply is held for 1.5 s, so the close clicked meanwhile asks the owner to
        // confirm dissolving the room. After cancelling, the room opens with its default title and
        // no hunli. Registering the same top twice is refused, the plate is turned off during
        // sign-in, and the owner finally closes the room.
        string[] shows = Play.Shows(Play.Run(SmallMatchTests.CoachLogin, "click btnMatch", "click btnLarge", "click btnCreate",
            "server delay 1.5", "click btnCreateOK", "click BasicContent/btnClose", "show", "click btnCancel", "server delay 0", "wait 1.5", "show",
            "click btnStart", SmallMatchTests.Register(1, 1), "show", "click btnAllMatch", "show", "click btnMyMatch", "show",
            "click btnCancel", "wait 2.5", "plate off", "show", "click BasicContent/btnClose", "click btnOK", "show"));
        Assert.Contains("content \"你是房主，退出后房间将解散，确定退出吗？\"", shows[0]);
        Assert.Contains("Title \"英雄争霸赛\"", shows[1]);
        Assert.DoesNotContain("Hunli", shows[1]);
        Assert.Contains("Tips \"该陀螺已经加入\"", shows[2]);
        // The all-matches tab shows no Connect node at the top level.
        Assert.DoesNotContain("\n  Connect\n", shows[3]);
        Assert.Contains("lblName \"小明\"", shows[4]);
        // Turning the plate off drops the signed-in top and shows a tip to reconnect by NFC or
        // scan.
        Assert.Contains("Tips \"对战盘已断开，请用NFC或扫码连接陀螺\"", shows[5]);
        Assert.DoesNotContain("小明", shows[5]);
        Assert.Contains("UIMonthMatchHall", shows[6]);
        // The dissolved room is gone from the hall.
        Assert.DoesNotContain("RoomItem", shows[6]);
    }
}
