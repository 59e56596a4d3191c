/*
 * Holds task definitions in four lists, one per TaskStruct type code (1 sign, 2 match, 3 union, 4
 * weekly), each filled by its own Add method and emptied together by Clear. GetTaskConfig picks
 * the list by type and returns the first entry with the given id.
 */
using System.Collections.Generic;

public class TaskConfig
{
    /// <summary>
    /// taskValue is the target GameData compares a task's curTaskValue against before reporting a
    /// reward.
    /// </summary>
    public class TaskStruct {
        public int id;
        public int type;//1签到任务 2对战任务 3联盟任务 4周常任务
        public string name;
        public string desc;
        public int taskValue;
        public int rewardGold;
        public int rewardExp;
        public int rewardHunli;
    }

    private List<TaskStruct> signTaskConfigs = new List<TaskStruct>();
    private List<TaskStruct> matchTaskConfigs = new List<TaskStruct>();
    private List<TaskStruct> unionTaskConfigs = new List<TaskStruct>();
    private List<TaskStruct> weeklyTaskConfigs = new List<TaskStruct>();

	public TaskConfig ()
	{
	}

    public void Clear()
    {
        signTaskConfigs.Clear();
        matchTaskConfigs.Clear();
        unionTaskConfigs.Clear();
        weeklyTaskConfigs.Clear();
    }

    public void SignTaskAdd(TaskStruct config) {
        signTaskConfigs.Add(config);
    }

    public void MatchTaskAdd(TaskStruct config) {
        matchTaskConfigs.Add(config);
    }

    public void UnionTaksAdd(TaskStruct config) {
        unionTaskConfigs.Add(config);
    }

    public void WeeklyTaskAdd(TaskStruct config) {
        weeklyTaskConfigs.Add(config);
    }

    /// <summary>
    /// Linear search, so with duplicate ids the first one added wins; a type outside 1 to 4 or an
    /// id with no match returns null.
    /// </summary>
    public TaskStruct GetTaskConfig(int type,int id) {
        if (type == 1) {
            for (int i = 0; i < signTaskConfigs.Count; i++) {
                if (signTaskConfigs[i].id == id)
                    return signTaskConfigs[i];
            }
        } else if (type == 2) {
            for (int i = 0; i < matchTaskConfigs.Count; i++) {
                if (matchTaskConfigs[i].id == id)
                    return matchTaskConfigs[i];
            }
        } else if (type == 3) {
            for (int i = 0; i < unionTaskConfigs.Count; i++) {
                if (unionTaskConfigs[i].id == id)
                    return unionTaskConfigs[i];
            }
        } else if (type == 4) {
            for (int i = 0; i < weeklyTaskConfigs.Count; i++) {
                if (weeklyTaskConfigs[i].id == id)
                    return weeklyTaskConfigs[i];
            }
        }
     
        return null;
    }
}
