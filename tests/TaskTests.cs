/*
 * Checks tasks and notices from both sides: a player's task list and claiming, a coach posting
 * notices and tasks to a guild, the coach's assessment counts, and what a logout or restart keeps.
 * Steps run through Play.As, Play.Run or Play.Start, and the screens are read in show order.
 */
using Xunit;

public class TaskTests
{
    /// <summary>
    /// The same coach login steps as in SmallMatchTests, kept as a private copy.
    /// </summary>
    const string CoachLogin = "click HeadIcon\nclick btnCoachLogin\ntype account/input coach01\ntype password/input 123456\nclick btnLogin";

    [Fact]
    public void PlayerSeesTasksAndClaimsOnlyAFinishedOne()
    {
        // The weekly task at 6/10 opens no rewards. The finished sign-in task pays 50 gold, taking
        // the balance from 5000 to 5050.
        string[] shows = Play.Shows(Play.As("10001", "click BtnTask", "show", "click MatchTaskItem2/bg", "show",
            "click SignTaskItem/bg", "show", "wait 2.2", "click UITask/Content/btnClose", "show"));
        Assert.Contains("desc \"今日签到(1/1)\"", shows[0]);
        Assert.Contains("desc \"本周赢得10场对战(6/10)\"", shows[0]);
        Assert.Contains("desc \"训练陀螺2次(2/2)\"", shows[0]);
        Assert.Contains("desc \"周六下午训练，请准时到场\"", shows[0]);
        Assert.DoesNotContain("UIShowRewards", shows[1]);
        Assert.Contains("cnt \"X50\"", shows[2]);
        Assert.Contains("lblCnt \"5050\"", shows[2]);
        // After the 2.2-second wait and closing, neither the task panel nor the reward panel is
        // left.
        Assert.DoesNotContain("UITask", shows[3]);
        Assert.DoesNotContain("UIShowRewards", shows[3]);
    }

    [Fact]
    public void CoachPostsNoticesAndTasks()
    {
        string[] shows = Play.Shows(Play.Run(CoachLogin, "click btnNotice", "show", "click btnUnion2",
            "type Content/Notice/Release/ScrollView/input 短通知", "click Content/Notice/Release/btnRelease", "show",
            "click Content/Notice/Release/SelectTime/btnPullDown", "click Content/Notice/Release/SelectTime/effectTimes/time2",
            "type Content/Notice/Release/ScrollView/input 明天上午九点集合训练", "click Content/Notice/Release/btnRelease",
            "click Content/Task/Release/btnTask3", "click Content/Task/Release/btnRelease", "show",
            "click Content/Notice/Show/btnReAgain", "click Content/Task/Show/btnReAgain", "show",
            "click btnUnion1", "click btnUnion2", "show", "click UINotice/Content/btnClose", "show"));
        Assert.Contains("title \"星火战队\"", shows[0]);
        Assert.Contains("lblNotice \"周六下午训练，请准时到场\"", shows[0]);
        // A three-character notice is below the six-character minimum.
        Assert.Contains("Tips \"公告内容不能少于6个字\"", shows[1]);
        Assert.Contains("lblNotice \"明天上午九点集合训练\"", shows[2]);
        // Only the prefix is matched, because the minutes left depend on when the show runs.
        Assert.Contains("leftTime \"剩余时间：2天23小时", shows[2]);
        Assert.Contains("lblTask \"参加1场小型赛\"", shows[2]);
        // btnReAgain reopens both release forms, which show a 1-day and a 6-hour choice.
        Assert.Contains("Label \"1天\"", shows[3]);
        Assert.Contains("Label \"6小时\"", shows[3]);
        // Switching to the other guild and back still shows the posted notice.
        Assert.Contains("lblNotice \"明天上午九点集合训练\"", shows[4]);
        Assert.DoesNotContain("UINotice", shows[5]);
    }

    [Fact]
    public void ATaskPostedByTheCoachReachesTheGuildsPlayers()
    {
        // The coach posts task 3 and logs out. The player signed in by TOP0001 then sees it with
        // no progress.
        string[] shows = Play.Shows(Play.Run(CoachLogin, "click btnNotice", "click Content/Task/Show/btnReAgain",
            "click Content/Task/Release/btnTask3", "click Content/Task/Release/btnRelease", "click UINotice/Content/btnClose",
            "click btnSetting", "click btnLogout", "click HeadIcon", "click btnLogin", "click btnQrCode", "qr TOP0001",
            "click BtnTask", "show"));
        Assert.Contains("desc \"参加1场小型赛(0/1)\"", shows[0]);
    }

    [Fact]
    public void CoachAssessmentFiguresCountASettledMatch()
    {
        string screen = Play.Run(CoachLogin, "click btnAssessData", "show", "click UICoachAssessData/Content/btnClose", "show",
            "click btnMatch", "click btnNormal", "click btn1v1", "nfc 04A10001", "wait 0.5", "nfc 04A10003", "click SelectValue/Value_1/btn",
            "wait 5", "click btnJiesuan", "nfc 04A10001", "wait 1", "click btnClose", "click btnClose", "click btnAssessData", "show");
        string[] shows = Play.Shows(screen);
        // Counts before and after one settled 1v1 match between two NFC tops. The 1v1 count goes
        // from 3 to 4, and lblTopCnt1 goes from 16 to 18.
        Assert.Contains("lbl1v1Cnt \"3\"", shows[0]);
        Assert.Contains("lblTopCnt1 \"16\"", shows[0]);
        Assert.Contains("lblTopCnt2 \"8\"", shows[0]);
        Assert.Contains("lblUnionCnt \"2\"", shows[0]);
        Assert.Contains("lblUnionMemCnt \"3\"", shows[0]);
        // The time's value varies, so only its label is checked.
        Assert.Contains("lblTime \"", shows[0]);
        Assert.DoesNotContain("UICoachAssessData", shows[1]);
        Assert.Contains("lbl1v1Cnt \"4\"", shows[2]);
        Assert.Contains("lblTopCnt1 \"18\"", shows[2]);
    }

    [Fact]
    public void LogoutLeavesNoWeeklyTasksForTheNextAccount()
    {
        string[] shows = Play.Shows(Play.As("10001", "click HeadIcon", "click btnLogout", "click HeadIcon", "click btnLogin",
            "click btnQrCode", "qr TOP0003", "click BtnTask", "show"));
        Assert.Contains("UITask", shows[0]);
        // After logging in with TOP0003, the task list lacks 10001's weekly win task.
        Assert.DoesNotContain("本周赢得10场对战", shows[0]);
    }

    [Fact]
    public void CoachHomeAfterARestartShowsTheGuildsAndTheirStudents()
    {
        // Both runs keep PlayerPrefs in one folder: the host takes the last --data given.
        string[] data = { "--data", Directory.CreateTempSubdirectory("tops-test-").FullName };
        // The first run only logs the coach in. The second run starts on the coach home, so the
        // login was kept in the shared folder.
        Play.Start(null, data, CoachLogin);
        string[] shows = Play.Shows(Play.Start(null, data, "show", "click Union1", "show", "click btnNotice", "show"));
        // The folder is deleted before the assertions, so a failing assertion doesn't leave it
        // behind.
        Directory.Delete(data[1], true);
        Assert.Contains("name \"小红\"", shows[0]);
        Assert.Contains("name \"小亮\"", shows[1]);
        Assert.Contains("title \"星火战队\"", shows[2]);
    }

    [Fact]
    public void StudentRowsOpenTheProfileAndTheChat()
    {
        string[] shows = Play.Shows(Play.Run(CoachLogin, "click Student0/bg1", "show", "click UIFriendInfo/btnClose", "show",
            "click Student1/btnChat2", "show"));
        // Row 0 opens 小明's profile with no delete button. Row 1's chat button opens the chat with
        // 小红.
        Assert.Contains("lblPlayerName \"小明\"", shows[0]);
        Assert.DoesNotContain("btnDelete", shows[0]);
        Assert.Contains("UIMainCoach", shows[1]);
        Assert.DoesNotContain("UIFriendInfo", shows[1]);
        Assert.Contains("title \"与小红聊天\"", shows[2]);
    }
}
