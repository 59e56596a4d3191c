// The game-server stand-in's answers for tasks, guild notices and tasks, the coach's students
// and assessment figures.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace GameServer
{
    public partial class Handlers
    {
        /// <summary>The player's tasks, and its guild's task while the coach's post lasts.</summary>
        IEnumerable<TaskState> Tasks(Player p)
        {
            Union u = world.Union(p.union_id);
            if (p.union_task != null && u != null && u.task_id == p.union_task.task_id && !World.Expired(u.task_left_time))
                return p.tasks.Concat(new[] { p.union_task });
            return p.tasks;
        }

        public SpObject CG_GET_TASK_LIST(SpObject req)
        {
            Player p = world.Player(Str(req, "account"));
            if (p == null) return Sp();
            SpObject res = Sp("task_datas", Items(Tasks(p), t => Sp("task_type", t.task_type, "task_id", t.task_id, "task_value", t.task_value,
                "status", t.status, "left_time", t.task_type == 3 ? (int)world.Union(p.union_id).task_left_time : t.left_time)));
            Union u = world.Union(p.union_id);
            if (u != null && !World.Expired(u.notice_left_time)) res.Insert("union_notice", u.notice_info);
            return res;
        }

        static readonly string[] taskSections = { "SignTaskConfig", "MatchTaskConfig", "UnionTaskConfig", "WeekTaskConfig" };

        /// <summary>A task's row in the game's TaskConfig: the section by type, the id by position.</summary>
        static XElement TaskRow(int type, int id)
        {
            XElement[] rows = type >= 1 && type <= 4 ? GameTable("TaskConfig", taskSections[type - 1]) : new XElement[0];
            return id >= 1 && id <= rows.Length ? rows[id - 1] : null;
        }

        static int Attr(XElement row, string name) { return row.Attribute(name) == null ? 0 : (int)row.Attribute(name); }

        // ok when the task is finished and not yet claimed; the rewards go to the account (hunli
        // to its first top) at rate 1.
        public SpObject CG_GET_TASK_REWARD(SpObject req)
        {
            Player p = world.Player(Str(req, "account"));
            TaskState t = p == null ? null : Tasks(p).FirstOrDefault(x => x.task_type == Int(req, "task_type") && x.task_id == Int(req, "task_id"));
            XElement c = t == null ? null : TaskRow(t.task_type, t.task_id);
            if (c == null || t.status != 0 || t.task_value < Attr(c, "taskValue")) return Sp("ok", false);
            t.status = 2;
            p.gold += Attr(c, "rewardGold");
            p.exp += Attr(c, "rewardExp");
            Top top = world.tops.FirstOrDefault(x => x.owner == p.account);
            if (top != null) top.hunli += Attr(c, "rewardHunli");
            return Sp("ok", true, "rate", 1, "top_id", top == null ? 0 : top.top_id);
        }

        Union CoachUnion(SpObject req)
        {
            Coach c = world.Coach(Str(req, "account"));
            Union u = world.Union(Int(req, "union_id"));
            return c != null && u != null && c.union_ids.Contains(u.union_id) ? u : null;
        }

        public SpObject CG_COACH_GET_NOTICE_TASK(SpObject req)
        {
            Union u = CoachUnion(req);
            if (u == null) return Sp();
            bool notice = !World.Expired(u.notice_left_time);
            bool task = u.task_id != 0 && !World.Expired(u.task_left_time);
            return Sp("union_name", u.name, "notice_info", notice ? u.notice_info : "", "notice_left_time", notice ? (int)u.notice_left_time : 0,
                "task_id", task ? u.task_id : 0, "task_left_time", task ? (int)u.task_left_time : 0);
        }

        public SpObject CG_COACH_RELEASE_NOTICE(SpObject req)
        {
            Union u = CoachUnion(req);
            if (u == null) return Sp("ok", false);
            u.notice_info = Str(req, "notice_info");
            u.notice_left_time = World.EndTime(Int(req, "left_time"));
            return Sp("ok", true);
        }

        // err_code 1 when the guild is not the coach's. The guild's players start the task afresh.
        public SpObject CG_COACH_RELEASE_TASK(SpObject req)
        {
            Union u = CoachUnion(req);
            if (u == null) return Sp("err_code", 1);
            u.task_id = Int(req, "task_id");
            u.task_left_time = World.EndTime(Int(req, "left_time"));
            foreach (Player p in world.players.Where(x => x.union_id == u.union_id))
                p.union_task = new TaskState { task_type = 3, task_id = u.task_id };
            return Sp("err_code", 0);
        }

        public SpObject CG_GET_COACH_ASSESS_DATA(SpObject req)
        {
            Coach c = world.Coach(Str(req, "account"));
            if (c == null) return Sp();
            return Sp("m1v1_cnt", c.m1v1_cnt, "m2v2_cnt", c.m2v2_cnt, "m3v3_cnt", c.m3v3_cnt, "m10v10_cnt", c.m10v10_cnt,
                "m10v10_top_cnt", c.m10v10_top_cnt, "union_member_cnt", world.players.Count(p => c.union_ids.Contains(p.union_id)));
        }

        /// <summary>The players of one of the coach's guilds, for the coach home's student rows.</summary>
        public SpObject CG_GET_UNION_MEMBERS(SpObject req)
        {
            Union u = CoachUnion(req);
            IEnumerable<Player> members = u == null ? new Player[0] : world.players.Where(p => p.union_id == u.union_id);
            return Sp("members", Items(members, p => Sp("account", p.account, "name", p.name, "icon", p.icon, "exp", p.exp,
                "top_cnt", world.tops.Count(t => t.owner == p.account))));
        }
    }
}
