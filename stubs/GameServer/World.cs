// The game-server stand-in's state: accounts, coach accounts and guilds, tops with their QR and
// NFC ids, tasks and activities. Loaded from seed.json; every handler reads and changes it.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace GameServer
{
    public class Accessory
    {
        public int type;
        public int left_time;
        public int left_cnt;
        public bool is_use;
    }

    public class Top
    {
        public int top_id;
        public int type;
        public string name;
        public int hunli;
        public string qr;
        public string nfc;
        /// <summary>The account that activated the top; empty while it is not activated.</summary>
        public string owner = "";
        public int win_cnt;
        public int all_cnt;
        /// <summary>When the top's training ends, in Unix seconds; once past, the top trains again.</summary>
        public long train_end;
        public List<Accessory> accessories = new List<Accessory>();
        /// <summary>The hunli the top had when activated (every top starts with 1000); the rank of hunli gained counts from it.</summary>
        public int start_hunli = 1000;

        public bool Training { get { return train_end > World.Now; } }
    }

    public class TaskState
    {
        public int task_type;
        public int task_id;
        public int task_value;
        public int status;
        public int left_time;
    }

    public class Activity
    {
        public int activity_type;
        public int activity_id;
        public int activity_status;
        public int reward_status;
        public int activity_value;
    }

    public class Player
    {
        public string account;
        public string name;
        /// <summary>The QQ id bound to the account, if any.</summary>
        public string qq = "";
        public string qq_nick = "";
        public int gold;
        public int exp;
        public int icon = 1;
        public int coach_id;
        public int union_id;
        public int win_cnt;
        public int all_cnt;
        public int max_score;
        public int magic_medal;
        public int hero_medal;
        public int userid;
        public int qq_reward_status;
        public int addr_reward_status;
        public string real_name = "";
        public string tel = "";
        public string addr = "";
        public bool is_apply_cycc;
        public bool seized;
        public string match_pk_key = "";
        public List<string> friends = new List<string>();
        public List<string> friend_requests = new List<string>();
        public List<string> chat_tips = new List<string>();
        public List<TaskState> tasks = new List<TaskState>();
        public List<Activity> activities = new List<Activity>();
        /// <summary>Progress on the guild task the coach last posted.</summary>
        public TaskState union_task;
        /// <summary>The activity prizes, tickets and ranks (CG_GET_ACTIVITY_DATA).</summary>
        public Prizes prizes = new Prizes();
        public string addr_id = "";
        /// <summary>The national competition entry: age, class, qq, school.</summary>
        public Dictionary<string, string> cycc_entry = new Dictionary<string, string>();
        /// <summary>Likes from friends, and the friends this player liked today.</summary>
        public int like_cnt;
        public List<string> liked_today = new List<string>();
        /// <summary>The messages friends left on this player's board.</summary>
        public List<BoardMsg> board = new List<BoardMsg>();
        /// <summary>Whether the QQ-share reward was got.</summary>
        public bool share_reward_got;
    }

    public class Union
    {
        public int union_id;
        public string name;
        public string notice_info = "";
        /// <summary>Unix end times in seconds; 0 means for ever.</summary>
        public long notice_left_time;
        public int task_id;
        public long task_left_time;
    }

    public class Coach
    {
        public string account;
        public string pwd;
        public int uid;
        public int level;
        public string name;
        public List<int> union_ids = new List<int>();
        /// <summary>The matches the coach has run, for the assessment figures.</summary>
        public int m1v1_cnt;
        public int m2v2_cnt;
        public int m3v3_cnt;
        public int m10v10_cnt;
        public int m10v10_top_cnt;
    }

    public class World
    {
        public List<Player> players = new List<Player>();
        public List<Top> tops = new List<Top>();
        public List<Coach> coaches = new List<Coach>();
        public List<Union> unions = new List<Union>();
        /// <summary>Whether the activity centre is open (CG_GET_ACTIVITY_DATA err_code 1).</summary>
        public bool activity_open;
        /// <summary>The tasks and activities a new account starts with.</summary>
        public List<TaskState> new_tasks = new List<TaskState>();
        public List<Activity> new_activities = new List<Activity>();
        /// <summary>The version the app stores report, by the app asked (the QQ store's appid, the
        /// App Store's id, the Android store's package).</summary>
        public Dictionary<string, string> store_versions = new Dictionary<string, string>();
        public bool recharge_open;
        public List<Dictionary<string, int>> goods = new List<Dictionary<string, int>>();
        public List<string> orders = new List<string>();

        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static World Load(string file) { return JsonSerializer.Deserialize<World>(File.ReadAllText(file), options); }

        public Player Player(string account) { return players.FirstOrDefault(p => p.account == account); }
        public Coach Coach(string account) { return coaches.FirstOrDefault(c => c.account == account); }
        public Union Union(int id) { return unions.FirstOrDefault(u => u.union_id == id); }

        public static long Now { get { return System.DateTimeOffset.UtcNow.ToUnixTimeSeconds(); } }

        /// <summary>An end time in Unix seconds, lifetime seconds from now; 0 stays for ever.</summary>
        public static long EndTime(int lifetime) { return lifetime == 0 ? 0 : Now + lifetime; }
        public static bool Expired(long end) { return end != 0 && end < Now; }

        public Top TopByTag(int type, string id)
        {
            // type 1 is NFC, 2 a QR code, as the scans send them
            return tops.FirstOrDefault(t => type == 1 ? t.nfc == id : t.qr == id);
        }

        /// <summary>A new account with the next free number, the starting tasks and activities.</summary>
        public Player NewPlayer(string name)
        {
            int next = players.Select(p => int.Parse(p.account)).DefaultIfEmpty(10000).Max() + 1;
            Player p = new Player { account = next.ToString(), name = name, userid = next };
            p.tasks = new_tasks.Select(t => new TaskState { task_type = t.task_type, task_id = t.task_id }).ToList();
            p.activities = new_activities.Select(a => new Activity { activity_type = a.activity_type, activity_id = a.activity_id, activity_status = a.activity_status }).ToList();
            players.Add(p);
            return p;
        }

        /// <summary>The wheel slots of the sign-in and hero draws, [reward_type, reward_value]
        /// each; the VS entries [target, exp, tickets]; the sprint tasks [target, gold]; the bind
        /// rewards of QQ and contact details [gold, hunli].</summary>
        public List<int[]> sign_rewards = new List<int[]>(), hero_rewards = new List<int[]>();
        public List<int[]> vs_rewards = new List<int[]>(), sprint_rewards = new List<int[]>();
        public List<int[]> bind_rewards = new List<int[]>();
        /// <summary>The next VS ticket number; this week's phone-winning ticket; the hunli of
        /// last week's 50th hero.</summary>
        public int next_ticket;
        public int win_phone_ticket;
        public int last_week_50rank_hunli;
        /// <summary>The national competition's city matches and activities (name, time, addr,
        /// reward, other), and its three contestant lists.</summary>
        public List<Dictionary<string, string>> cycc_cities = new List<Dictionary<string, string>>();
        public List<Dictionary<string, string>> cycc_acts = new List<Dictionary<string, string>>();
        public List<string> contestants = new List<string>();
        /// <summary>The most friends an account may have (CG_FRIEND_ADD err_code 1 and 2).</summary>
        public int friend_max = 50;
        /// <summary>Chat messages not yet fetched by their receiver.</summary>
        public List<ChatMsg> chats = new List<ChatMsg>();
        /// <summary>The system account; its chat is the whole list of system messages.</summary>
        public string system_account;
        public List<string> system_msgs = new List<string>();
        /// <summary>Tops the players got for gold, as the exchange records list them.</summary>
        public List<ExchangeRecord> exchange_records = new List<ExchangeRecord>();
        /// <summary>The table matches, settled or not.</summary>
        public List<Match> matches = new List<Match>();
        /// <summary>The month-match rooms, and the results of matches by their key.</summary>
        public List<Room> rooms = new List<Room>();
        public int room_seq;
        public Dictionary<string, MatchResult> results = new Dictionary<string, MatchResult>();
    }

    public class Prizes
    {
        public bool is_win_top, is_win_ipad;
        public List<int> this_week_tickets = new List<int>(), last_week_tickets = new List<int>();
        public int last_week_hero_myrank, last_week_hero_myhunli;
        /// <summary>0 not earned, 1 earned and not claimed, 2 claimed.</summary>
        public int sprint_medal;
        /// <summary>Delivery details per prize (1 top, 2 phone, 3 iPad): tel, address, name.</summary>
        public Dictionary<int, string[]> deliveries = new Dictionary<int, string[]>();
    }

    public class BoardMsg
    {
        public string f_account;
        public string msg;
        public int leave_time;
    }

    public class ChatMsg
    {
        public string from;
        public string to;
        public string msg;
    }

    public class ExchangeRecord
    {
        public string account;
        public string name;
        public string tel;
        public string addr;
        /// <summary>Unix seconds.</summary>
        public int exchange_time;
        public int top_type;
    }

    /// <summary>A table match from its line-up (CG_SET_*_TOPS) to its result, kept by pk_key.</summary>
    public class Match
    {
        public string pk_key;
        /// <summary>The tops by seat: the left side first, then the right.</summary>
        public List<int> tops = new List<int>();
        public int hunli;
        public string coach_account = "";
        public bool settled;
    }

    /// <summary>A month-match room: a group for each coach in it (20 at most), then the final.</summary>
    public class Room
    {
        public string pk_key;
        public string room_name;
        public string room_password;
        public string owner;
        public int hunli;
        public bool final_started;
        public List<Group> groups = new List<Group>();
    }

    public class Group
    {
        public int coach_no;
        public string account;
        public string coach_name;
        /// <summary>0 playing, 1 finished with its winner.</summary>
        public int match_status;
        public string win_name = "";
        public int win_top_id;
    }

    /// <summary>1 small match, 2 month-match group; the rows come champion first.</summary>
    public class MatchResult
    {
        public int match_type;
        public string room_name = "";
        public List<ResultRow> rows = new List<ResultRow>();
    }

    public class ResultRow
    {
        public int player_no;
        public string char_name;
        public string top_name;
    }
}
