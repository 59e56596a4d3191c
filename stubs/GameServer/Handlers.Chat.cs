// The game-server stand-in's answers to the chat protocols: a message waits on the server for its
// receiver, who is told by a chat tip and fetches it by polling; the system account's chat is the
// whole list of system messages.
using System.Linq;

namespace GameServer
{
    public partial class Handlers
    {
        // ok false for a receiver the server does not know.
        public SpObject CG_SEND_CHAT_MSG(SpObject req)
        {
            string from = Str(req, "account"), to = Str(req, "friend_account");
            Player r = world.Player(to);
            if (r == null && to != world.system_account && !world.coaches.Any(c => c.account == to)) return Sp("ok", false);
            world.chats.Add(new ChatMsg { from = from, to = to, msg = Str(req, "chat_msg") });
            if (r != null && !r.chat_tips.Contains(from)) r.chat_tips.Add(from);
            return Sp("ok", true);
        }

        // The messages from friend_account not fetched yet (all system messages for the system
        // account); the chat tip from that account is cleared.
        public SpObject CG_RECEIVE_CHAT_MSG(SpObject req)
        {
            string account = Str(req, "account"), from = Str(req, "friend_account");
            Player p = world.Player(account);
            if (p != null) p.chat_tips.Remove(from);
            if (from == world.system_account) return Sp("chat_msg_list", world.system_msgs);
            var msgs = world.chats.Where(m => m.from == from && m.to == account).ToList();
            world.chats.RemoveAll(msgs.Contains);
            return Sp("chat_msg_list", msgs.Select(m => m.msg).ToList());
        }
    }
}
