using UnityEngine;

// 中断データ（JSONObjectを使う部分）
public partial class BattleManager
{
	// 中断保存用
	public JSONObject getInterruptData()
	{
		JSONObject data = new JSONObject();
		data.AddField("attackSlot", attackSlot);
		data.AddField("defenseSlot", defenseSlot);
		data.AddField("attributeColor", attributeColor);
		for (int i = 0; i < 3; i++)
		{
			data.AddField("hp" + i, hp[i]);
			data.AddField("damage" + i + "_1", damage[i, 0]);
			data.AddField("damage" + i + "_2", damage[i, 1]);
			data.AddField("drain" + i + "_1", drain[i, 0]);
			data.AddField("drain" + i + "_2", drain[i, 1]);
		}
		for (int i = 0; i < 2; i++)
		{
			data.AddField("classId" + i, classId[i]);
			data.AddField("charaId" + i, charaId[i]);
			data.AddField("weaponType" + i, weaponType[i]);
			data.AddField("weaponImageId" + i, weaponImageId[i]);
			data.AddField("weaponEffect" + i, weaponEffect[i]);
			data.AddField("bgId" + i, bgId[i]);
		}
		for (int i = 0; i < 4; i++)
		{
			data.AddField("strikeUnit" + i, strikeUnit[i]);
			data.AddField("dead" + i, deadFlag[i]);
			data.AddField("miss" + i, missFlag[i]);
			data.AddField("critical" + i, criticalFlag[i]);
			data.AddField("guard" + i, guardFlag[i]);
			data.AddField("abnormal" + i, abnormalState[i]);
		}
		return data;
	}
}
