/*
 * Holds a monthly match room: room details and the group list in group_datas, plus two
 * Model10v10Data instances that run the group stage and the final as separate elimination matches.
 * The group helpers scan group_datas by coach_no, coach_name or match_status, and treat a null
 * list as having no data.
 */
using UnityEngine;

public class ModelMonthMatchData
{
    public int                  selectHunli = 0;                //当前比赛挂注的魂力
    public SpObject             group_datas = null;             //分组比赛信息
    public SpObject             final_member_infos = null;      //决赛人员信息
    public string               room_name = string.Empty;       //房间名
    public int                  my_match_status = 0;            //比赛状态
    public string               pk_key = string.Empty;          //房间的key
    public string               room_owner_account = string.Empty;  //房主账号

    public Model10v10Data       groupModelData = new Model10v10Data();      //分组数据
    public Model10v10Data       finalModelData = new Model10v10Data();      //决赛数据

    public void ResetData()
    {
        room_name = string.Empty;
        selectHunli = 0;
        pk_key = string.Empty;
        my_match_status = 0;
        room_owner_account = string.Empty;

        // Also resets both elimination matches, each drawing its own new pk_key; group_datas and
        // final_member_infos keep their values.
        groupModelData.ResetData();
        finalModelData.ResetData();
    }
    public SpObject GetGroupDataByNO(int no)
    {
        if (group_datas == null)
            return null;

        // Returns the first group with that number, or null when none matches.
        for (int i = 0; i < group_datas.GetCount(); i++)
        {
            if (group_datas[i]["coach_no"].AsInt() == no)
            {
                return group_datas[i];
            }
        }
        return null;
    }
    public SpObject GetGroupDataByName(string name)
    {
        if (group_datas == null)
            return null;

        for (int i = 0; i < group_datas.GetCount(); i++)
        {
            if (group_datas[i]["coach_name"].AsString() == name)
            {
                return group_datas[i];
            }
        }
        return null;
    }
    public bool IsAllGroupFinish()
    {
        if (group_datas != null)
        {
            for (int i = 0; i < group_datas.GetCount(); i++ )
            {
                // A status of 0 means unfinished; a null list gives false, but an empty list gives
                // true.
                if (group_datas[i]["match_status"].AsInt() == 0)
                {
                    return false;
                }
            }
            return true;
        }
        return false;
    }
    public bool IsCanStartFinalMatch()
    {
        int succeed_num = 0;
        if (group_datas != null)
        {
            for (int i = 0; i < group_datas.GetCount(); i++)
            {
                // Only status 1 counts; for example, statuses 1, 0, 1 give succeed_num 2, which is
                // enough to start the final.
                if (group_datas[i]["match_status"].AsInt() == 1)
                {
                    succeed_num++;
                }
            }
        }
        if (succeed_num >= 2)
        {
            return true;
        }
        return false;
    }
    public int GetMyCoachNo()
    {
        if (group_datas != null)
        {
            for (int i = 0; i < group_datas.GetCount(); i++)
            {
                // Matches the local player's name against coach_name; 0 means no group has that
                // name.
                if (GameData.playerData.name == group_datas[i]["coach_name"].AsString())
                {
                    return group_datas[i]["coach_no"].AsInt();
                }
            }
        }
        return 0;
    }
}
