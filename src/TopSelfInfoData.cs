/*
 * Holds one top's data read from a server object, along with the accessories it owns, and answers
 * questions about them. An accessory's type divided by 100 gives its category: 1 in the pet
 * methods, 2 in the halo methods and 3 in the skin methods. The remainder-based getters return a
 * value from the last equipped accessory of a category. AddAccessoryTime equips or extends an
 * accessory while unequipping others of its category.
 */
using UnityEngine;
using System.Collections.Generic;

public class TopData
{
	//type加载TopModel
	public int type;
	//头顶显示
	public string topName;
	//熟悉度
	public int hunli;
	//锁住
	public bool isLock;
	//id
	public int top_id;
	//战绩
	public bool is_train;
	//战绩显示
	public int showType;
	//胜场次
	public int winCnt;
	//总场次
	public int allCnt;
	//显示时长
	public int leftTime;
	//饰品列表
	public List<AccessoryData> accessories = new List<AccessoryData> ();

	public static TopData GetTopDataByTopInfo (SpObject topInfo)
	{
		TopData tmp = new TopData ();
		// Missing keys fall back to 0 or an empty name; accessories are only read when
		// accessory_datas is present.
		tmp.type = SOReader.ReadInt (topInfo, "top_type", 0);
		tmp.topName = SOReader.ReadString (topInfo, "top_name", string.Empty);
		tmp.hunli = SOReader.ReadInt (topInfo, "top_hunli", 0);
		tmp.top_id = SOReader.ReadInt (topInfo, "top_id", 0);

		if (topInfo ["accessory_datas"] != null) {
			for (int i = 0; i < topInfo["accessory_datas"].GetCount(); i ++) {
				AccessoryData data = new AccessoryData();
				data.type = SOReader.ReadInt(topInfo["accessory_datas"][i], "type", 0);
				data.left_time = SOReader.ReadInt(topInfo["accessory_datas"][i], "left_time", 0);
				data.left_cnt = SOReader.ReadInt(topInfo["accessory_datas"][i], "left_cnt", 0);
				data.is_use = SOReader.ReadBool(topInfo["accessory_datas"][i], "is_use", false);
				tmp.accessories.Add(data);
			}
		}

		return tmp;
	}

	//获取装扮皮肤
	public int GetSkinType ()
	{
		int skinType = 0;
		// The last equipped category-3 accessory wins; its type is reduced modulo 30 plus the top
		// type.
		int offset = 30 + type;
		for (int i = 0; i < accessories.Count; i ++) {
			if (accessories[i].is_use && accessories[i].type / 100 == 3) {
				skinType = accessories[i].type % offset;
			}
		}
		return skinType;
	}

	//获取装扮宠物
	public int GetPetType ()
	{
		int petType = 0;
		for (int i = 0; i < accessories.Count; i ++) {
			if (accessories[i].is_use && accessories[i].type / 100 == 1) {
				// For example, an equipped 103 gives pet type 3; 0 means none is equipped.
				petType = accessories[i].type % 100;
			}
		}
		return petType;
	}

	//获取装扮光环
	public int GetHaloType ()
	{
		int haloType = 0;
		for (int i = 0; i < accessories.Count; i ++) {
			if (accessories[i].is_use && accessories[i].type / 100 == 2) {
				// For example, type 203 gives halo 3.
				haloType = accessories[i].type % 200;
			}
		}
		return haloType;
	}

	//是否有记胜大棒能量
	public bool IsHasPetReward ()
	{
		for (int i = 0; i < accessories.Count; i ++) {
			// True only while accessory 103 is equipped with left_cnt exactly 5, the count new
			// accessories start with, so one SetHasGotPetReward call makes it false.
			if (accessories[i].is_use && accessories[i].type == 103 && accessories[i].left_cnt == 5) {
				return true;
			}
		}
		return false;
	}

	//设置为已获取宠物奖励
	public void SetHasGotPetReward ()
	{
		for (int i = 0; i < accessories.Count; i ++) {
			if (accessories[i].is_use && accessories[i].type == 103) {
				accessories[i].left_cnt = accessories[i].left_cnt - 1;
			}
		}
	}

	//是否是永久的饰品
	public bool IsAccessoryForEver (int accessory_type)
	{
		for (int i = 0; i < accessories.Count; i ++) {
			// A left_time of -1 marks a permanent accessory, as set by time_type 3 in
			// AddAccessoryTime.
			if (accessories[i].type == accessory_type && accessories[i].left_time == -1) {
				return true;
			}
		}
		return false;
	}

	//增加饰品时间
	public void AddAccessoryTime (int accessory_type, int time_type)
	{
		bool isFind = false;
		for (int i = 0; i < accessories.Count; i ++) {
			// A matching entry counts as found only when it is not already permanent. It is then
			// equipped and gains 604800 seconds (7 days) for time_type 1 or 2592000 (30 days) for
			// time_type 2, or becomes permanent for time_type 3.
			if (accessories[i].type == accessory_type && accessories[i].left_time != -1) {
				isFind = true;
				accessories[i].is_use = true;
				if (time_type == 1) {
					accessories[i].left_time = accessories[i].left_time + 604800;
				} else if (time_type == 2) {
					accessories[i].left_time = accessories[i].left_time + 2592000;
				} else if (time_type == 3) {
					accessories[i].left_time = -1;
				}
			} else if (accessories[i].type / 100 == accessory_type / 100) {
				// Only the other accessories of the same category come off.
				accessories[i].is_use = false;
			}
		}

		// Without a match, a new equipped entry is added with left_cnt 5; a time_type outside 1 to
		// 3 leaves its left_time at 0.
		if (!isFind) {
			AccessoryData data = new AccessoryData();
			data.type = accessory_type;
			if (time_type == 1) {
				data.left_time = 604800;
			} else if (time_type == 2) {
				data.left_time = 2592000;
			} else if (time_type == 3) {
				data.left_time = -1;
			}
			data.left_cnt = 5;
			data.is_use = true;
			accessories.Add(data);
		}
	}

	//是否有宠物
	public bool IsHasPet ()
	{
		for (int i = 0; i < accessories.Count; i ++) {
			if (accessories[i].type / 100 == 1) {
				return true;
			}
		}
		return false;
	}

	//是否有光环
	public bool IsHasHalo ()
	{
		for (int i = 0; i < accessories.Count; i ++) {
			if (accessories[i].type / 100 == 2) {
				return true;
			}
		}
		return false;
	}

	//是否有皮肤
	public bool IsHasSkin ()
	{
		for (int i = 0; i < accessories.Count; i ++) {
			if (accessories[i].type / 100 == 3) {
				return true;
			}
		}
		return false;
	}

	//获取某一类的饰品信息
	public List<AccessoryData> GetListByType (int type)
	{
		List<AccessoryData> typeList = new List<AccessoryData> ();

		for (int i = 0; i < accessories.Count; i ++) {
			// The list holds the same AccessoryData objects, so changes made through it reach this
			// TopData.
			if (accessories[i].type / 100 == type) {
				typeList.Add(accessories[i]);
			}
		}

		return typeList;
	}
}

public class AccessoryData
{
	public int type;
	public int left_time;
	public int left_cnt;
	public bool is_use;
}
