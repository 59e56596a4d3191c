/*
 * Drives the community screens end to end: the friend list, likes, requests, search, profiles and
 * chat. Each test feeds commands to the host program through Play or Phone and matches the printed
 * screen dumps. Tests that need two players keep one host alive with SharedServer and point later
 * runs at its port with --no-server, so a request or message written by one run is read by the
 * next. The runs inside a test depend on the state the runs before them saved, so they must stay
 * in their order. Screens cuts each show at the next echoed command, so assertions never match
 * command text.
 */
using Xunit;

public class FriendTests
{
    /// <summary>One game server for several runs, as two phones meet on one server: a run that holds
    /// it until the test ends, and the options of the runs that use it.</summary>
    static Phone SharedServer(out string[] options)
    {
        // FreePort also checks the two ports after this one, which the host takes alongside it.
        int port = Play.FreePort();
        // The true argument makes this host run the game server. The server keeps running until
        // the caller disposes the returned Phone, so data written by later runs lasts that long.
        Phone server = new Phone(port, true);
        // An empty batch returns only once the host has printed the batch mark, so the host has
        // started and read its input before any run uses the port.
        server.Do();
        // --no-server keeps each later run from starting a server of its own, and --port points it
        // at this one.
        options = new[] { "--no-server", "--port", port.ToString() };
        return server;
    }

    /// <summary>What each show printed, without the commands after it.</summary>
    static string[] Screens(string output) { return Play.Shows(output).Select(s => s.Split("\n> ")[0]).ToArray(); }

    [Fact]
    public void CommunityListsCoachSystemAndFriendsAndKeepsALike()
    {
        // The like is given and the window is closed and reopened, so the final show checks that
        // the like count was kept and not only drawn by the open window.
        string screen = Screens(Play.As("10001", "click BtnCommunity", "click btnLike", "click btnClose", "click BtnCommunity", "show"))[0];
        Assert.Contains("lblPlayerName \"王教练\"", screen);
        Assert.Contains("lblPlayerLevel \"中级教练\"", screen);
        Assert.Contains("lblPlayerName \"系统消息\"", screen);
        Assert.Contains("lblPlayerName \"小红\"", screen);
        Assert.Contains("rankIcon (f_rank_1)", screen);
        Assert.Contains("lblLikeCnt \"1\"", screen);
        // Once the player has liked a row, that row no longer shows the like button.
        Assert.DoesNotContain("btnLike", screen);
    }

    [Fact]
    public void RequestSentAsOnePlayerShowsUpForTheOther()
    {
        using Phone host = SharedServer(out string[] server);
        // Account 10001 opens the add-friend list and sends requests to its first two rows; the
        // tip names the second row.
        string[] sent = Screens(Play.Start("10001", server, "click BtnCommunity", "click btnAddFriend", "show",
            "click AddFriendItem1/btnAdd", "click AddFriendItem2/btnAdd", "show"));
        Assert.Contains("name \"小华\"", sent[0]);
        Assert.Contains("name \"小强\"", sent[0]);
        Assert.Contains("Tips \"已向小强发送好友申请\"", sent[1]);
        // Split returns one more piece than there are matches, so this counts exactly two btnAdded
        // buttons, one per request sent.
        Assert.Equal(2, sent[1].Split("btnAdded").Length - 1);

        // Account 10004, on its own run against the same server, sees the request, accepts it and
        // then finds the sender in its community list.
        string[] accepted = Screens(Play.Start("10004", server, "show", "click btnFriendRequest", "show",
            "click btnAccept", "show", "click BtnCommunity", "show"));
        Assert.Contains("btnFriendRequest", accepted[0]);
        Assert.Contains("name \"小明\"", accepted[1]);
        Assert.Contains("Tips \"添加好友成功\"", accepted[2]);
        // Accepting the request closes the request window and removes the request button.
        Assert.DoesNotContain("UIFriendRequest", accepted[2]);
        Assert.DoesNotContain("btnFriendRequest", accepted[2]);
        Assert.Contains("lblPlayerName \"小明\"", accepted[3]);

        // Account 10005 refuses its request, which removes the request button without showing any
        // tip.
        string refused = Screens(Play.Start("10005", server, "click btnFriendRequest", "click btnRefuse", "show"))[0];
        Assert.DoesNotContain("btnFriendRequest", refused);
        Assert.DoesNotContain("UITips", refused);

        // 小华 has no tops: the profile still fills in
        string[] list = Screens(Play.Start("10001", server, "click BtnCommunity", "show", "click 10004", "show"));
        // Back on 10001, the player who accepted is listed and the one who refused is not.
        Assert.Contains("lblPlayerName \"小华\"", list[0]);
        Assert.DoesNotContain("小强", list[0]);
        // The profile of a friend with no tops shows a count of zero and prints no exception text.
        Assert.Contains("cnt \"陀螺数： 0\"", list[1]);
        Assert.DoesNotContain("exception", list[1]);
    }

    [Fact]
    public void TwoRequestsAnsweredBeforeTheServerRepliesLeaveTheUnansweredOne()
    {
        int port = Play.FreePort();
        using Phone server = new Phone(port, true, "10001");
        server.Do("click BtnCommunity", "click btnAddFriend", "type BG/input 10000", "click btnSearchID", "click btnAdd");
        using Phone phone = new Phone(port, false, "10000");
        phone.Do("click btnFriendRequest");
        // The delay command goes through the server phone and holds the server's replies for 3 s,
        // so both accepts below go out before either reply comes back.
        server.Do("server delay 3");
        // The bracketed index picks the first and then the second btnAccept on the screen.
        string screen = Screens(phone.Do("click btnAccept[1]", "click btnAccept[2]", "wait 2", "show"))[0];
        Assert.Contains("Tips \"添加好友成功\"", screen);
        Assert.Contains("name \"小明\"", screen);
        // Of the two requests, only the one named in the assertion above is still listed.
        Assert.DoesNotContain("name \"小红\"", screen);
    }

    [Fact]
    public void AddFriendChecksWhatItIsGiven()
    {
        // Each show follows one search input: an empty name, the player's own name, a name that is
        // already a friend, an ID with a letter in it, an ID nobody has, an ID that exists, and
        // the same-city search.
        string[] shows = Screens(Play.As("10001", "click BtnCommunity", "click btnAddFriend",
            "click btnSearch", "show",
            "type BG/input 小明", "click btnSearch", "click btnAdd", "show",
            "type BG/input 小红", "click btnSearch", "click btnAdd", "show",
            "type BG/input 1a", "click btnSearchID", "show",
            "type BG/input 99999", "click btnSearchID", "show",
            "type BG/input 10005", "click btnSearchID", "show",
            "click btnSameCity", "show"));
        Assert.Contains("Tips \"请输入玩家名字\"", shows[0]);
        Assert.Contains("Tips \"不能添加自己为好友\"", shows[1]);
        Assert.Contains("Tips \"对方已经是你的好友\"", shows[2]);
        Assert.Contains("Tips \"玩家ID只能是数字\"", shows[3]);
        Assert.Contains("Tips \"没有找到该玩家\"", shows[4]);
        // An ID that is not found leaves no result row behind.
        Assert.DoesNotContain("AddFriendItem1", shows[4]);
        Assert.Contains("name \"小强\"", shows[5]);
        // Account 10001 has no bound personal info, so the same-city search asks the player to
        // bind first.
        Assert.Contains("content \"查找同城好友需要先绑定个人信息，是否现在绑定？\"", shows[6]);
    }

    [Fact]
    public void SameCitySearchFindsPlayersOfTheBoundCity()
    {
        // Account 10004 has a bound city, so the results hold a player of that city and leave out
        // 10001.
        string screen = Play.As("10004", "click BtnCommunity", "click btnAddFriend", "click btnSameCity", "show");
        Assert.Contains("name \"小强\"", screen);
        Assert.DoesNotContain("name \"小明\"", screen);
    }

    [Fact]
    public void FriendProfileTakesMessagesAndDeletes()
    {
        // Opens friend 10002's profile and its win rate. It then sends an empty message and a real
        // one, closes the profile, and deletes the friend after confirming.
        string[] shows = Screens(Play.As("10001", "click BtnCommunity", "click 10002", "show",
            "click btnPlayerWinRate", "show", "click playerWinRateView/mask",
            "click btnLeaveMsg", "show", "type inputbg 你好", "click btnLeaveMsg", "show",
            "click UIFriendInfo/btnClose", "show",
            "click 10002", "click btnDelete", "click btnOK", "show"));
        Assert.Contains("lblPlayerName \"小红\"", shows[0]);
        Assert.Contains("lblID \"ID:10002\"", shows[0]);
        Assert.Contains("topName \"冰霜巨龙\"", shows[0]);
        Assert.Contains("hunliValue \"魂力：1000\"", shows[0]);
        // With no messages yet, the board shows its tips element directly under it.
        Assert.Contains("MessageBoard\n    tips", shows[0]);
        Assert.Contains("winRate \"33.3%\"", shows[1]);
        Assert.Contains("Tips \"留言不能为空\"", shows[2]);
        Assert.Contains("lblMsg \"你好\"", shows[3]);
        // Sending a message clears the input field.
        Assert.Contains("inputbg []", shows[3]);
        // The newline stops UIFriendInfo from satisfying the match, which shows the profile has
        // closed back to the friend window.
        Assert.Contains("UIFriend\n", shows[4]);
        Assert.DoesNotContain("UIFriendInfo", shows[4]);
        Assert.Contains("UIFriend\n", shows[5]);
        // After the delete and the OK, the friend no longer appears.
        Assert.DoesNotContain("小红", shows[5]);
    }

    [Fact]
    public void MessageSentAsOnePlayerAppearsInTheOthersChat()
    {
        using Phone host = SharedServer(out string[] server);
        // btnChat2 inside row 10002 opens the chat with that friend from 10001's side.
        string sent = Screens(Play.Start("10001", server, "click BtnCommunity", "click 10002/Player/btnChat2",
            "type Content/input 在吗", "click btnSend", "show"))[0];
        Assert.Contains("lblMsg \"小明：在吗\"", sent);
        // No red mark means the message did not fail.
        Assert.DoesNotContain("red", sent);

        string[] got = Screens(Play.Start("10002", server, "show", "click BtnCommunity", "click 10001/Player/btnChat1", "show"));
        // Before anything is opened, 10002's community button carries the hot mark for the unread
        // message.
        Assert.Contains("BtnCommunity\n        hot", got[0]);
        Assert.Contains("title \"与小明聊天\"", got[1]);
        // The message sits under His, the part of the chat that holds the other player's lines.
        Assert.Contains("His\n              lblMsg \"小明：在吗\"", got[1]);
    }

    [Fact]
    public void SystemChatIsReadOnlyAndAFailedMessageIsResent()
    {
        // The system row opens a read-only chat. A 7 s server delay then keeps the send's reply
        // from coming back in time. The delay is lifted and the red mark is clicked to send the
        // message again.
        string[] shows = Screens(Play.As("10001", "click BtnCommunity", "click account14480/Player/btnChat2", "show",
            "click Content/btnClose", "click 10002/Player/btnChat2", "server delay 7",
            "type Content/input 在吗", "click btnSend", "wait 5", "show", "server delay 0", "click My/red", "show"));
        Assert.Contains("lblMsg \"系统消息：欢迎来到陀螺世界！\"", shows[0]);
        Assert.Contains("input [] disabled", shows[0]);
        // The system chat shows notSend in place of the send button, and its input is disabled.
        Assert.Contains("notSend", shows[0]);
        Assert.DoesNotContain("btnSend", shows[0]);
        Assert.Contains("red", shows[1]);
        Assert.Contains("lblMsg \"小明：在吗\"", shows[2]);
        Assert.DoesNotContain("red", shows[2]);
    }
}
