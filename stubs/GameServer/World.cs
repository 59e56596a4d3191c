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
        public bool is_train;
        public int win_cnt;
        public int all_cnt;
        public int left_time;
        public List<Accessory> accessories = new List<Accessory>();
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
    }

    public class Union
    {
        public int union_id;
        public string name;
    }

    public class Coach
    {
        public string account;
        public string pwd;
        public int uid;
        public int level;
        public string name;
        public List<int> union_ids = new List<int>();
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
        /// <summary>The version the app stores report.</summary>
        public string store_version;
        public bool recharge_open;
        public List<Dictionary<string, int>> goods = new List<Dictionary<string, int>>();
        public List<string> orders = new List<string>();

        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static World Load(string file) { return JsonSerializer.Deserialize<World>(File.ReadAllText(file), options); }

        public Player Player(string account) { return players.FirstOrDefault(p => p.account == account); }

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

        /// <summary>The month-match rooms, and the results of matches by their key.</summary>
        public List<Room> rooms = new List<Room>();
        public int room_seq;
        public Dictionary<string, MatchResult> results = new Dictionary<string, MatchResult>();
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
