/*
 * Builds nested dictionaries for a POST from the data returned by UserLegionData.Get(), and adds
 * them to the caller's form dictionary. setPostUnitDataUnitData adds "unit" and "unit_item", and
 * setPostUnitDataBoxItem adds "box_item". Each method calls formData.Add, which throws if the key
 * is already there, so call each one at most once per form dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class ConnectObject : MonoBehaviour
{
	/**
	 * POST用データ作成(ユニット)
	 */
	private void setPostUnitDataUnitData(Dictionary<string, object> formData)
	{
		List<UnitData> unitList = UserLegionData.Get().getUnitList();

		// Holds one entry per unit, keyed by the unit's list index as a string ("0", "1", …).
		Dictionary<string, object> unitDictionary = new Dictionary<string, object>();
		// Holds the equipped items of every unit in one flat table instead of nesting them under
		// each unit.
		Dictionary<string, object> itemDictionary = new Dictionary<string, object>();
		// Running key for itemDictionary. It is not reset per unit, so item keys stay unique
		// across all units.
		int itemIndex = 0;

		// Each unit's skillLearningList must hold at least six entries, because indexes 0 to 5 are
		// read directly.
		for (int unitIndex = 0; unitIndex < unitList.Count; unitIndex++)
		{
			// ユニットデータ
			Dictionary<string, object> unit = new Dictionary<string, object>();

			// データID
			unit.Add("_dataId", unitList[unitIndex].dataId);
			// ステータス
			unit.Add(CONNECT_KEY_UNIT_DATA_STATE, unitList[unitIndex].state);
			// 再起動時間
			unit.Add(CONNECT_KEY_UNIT_DATA_RECOVERY_TIME, unitList[unitIndex].recoveryTime);
			// ユニットID
			unit.Add(CONNECT_KEY_UNIT_DATA_UNIT_ID, unitList[unitIndex].getUnitId());
			// クラスID
			unit.Add(CONNECT_KEY_UNIT_DATA_CLASS_ID, unitList[unitIndex].getClassId());
			// レベル
			unit.Add("_level", unitList[unitIndex].getLevel());
			// 経験値
			unit.Add(CONNECT_KEY_UNIT_DATA_EXP, unitList[unitIndex].getExp());
			// 体力
			unit.Add(CONNECT_KEY_UNIT_DATA_PARAM_HP_MAX, unitList[unitIndex].getConnectParamHpMax());
			// 力
			unit.Add(CONNECT_KEY_UNIT_DATA_PARAM_POWER, unitList[unitIndex].getConnectParamPower());
			// 魔力
			unit.Add(CONNECT_KEY_UNIT_DATA_PARAM_MAGIC, unitList[unitIndex].getConnectParamMagic());
			// 技
			unit.Add(CONNECT_KEY_UNIT_DATA_PARAM_TECHNIQUE, unitList[unitIndex].getConnectParamTechnique());
			// 早さ
			unit.Add(CONNECT_KEY_UNIT_DATA_PARAM_SPEED, unitList[unitIndex].getConnectParamSpeed());
			// 運
			unit.Add(CONNECT_KEY_UNIT_DATA_PARAM_LUCK, unitList[unitIndex].getConnectParamLuck());
			// 魅力
			unit.Add(CONNECT_KEY_UNIT_DATA_PARAM_CHARM, unitList[unitIndex].getConnectParamCharm());
			// 防御力
			unit.Add(CONNECT_KEY_UNIT_DATA_PARAM_DEFENSE, unitList[unitIndex].getConnectParamDefense());
			// 魔法防御力
			unit.Add(CONNECT_KEY_UNIT_DATA_PARAM_MAGIC_DEFENSE, unitList[unitIndex].getConnectParamMagicDefense());
			// 装備している配列番号
			unit.Add(CONNECT_KEY_UNIT_DATA_EQUIP_ITEM_INDEX, unitList[unitIndex].equipItemIndex);
			// スキル修得リスト1
			unit.Add(CONNECT_KEY_UNIT_SKILL_LEARNING_ID_1, unitList[unitIndex].skillLearningList[0]);
			// スキル修得リスト2
			unit.Add(CONNECT_KEY_UNIT_SKILL_LEARNING_ID_2, unitList[unitIndex].skillLearningList[1]);
			// スキル修得リスト3
			unit.Add(CONNECT_KEY_UNIT_SKILL_LEARNING_ID_3, unitList[unitIndex].skillLearningList[2]);
			// スキル修得リスト4
			unit.Add(CONNECT_KEY_UNIT_SKILL_LEARNING_ID_4, unitList[unitIndex].skillLearningList[3]);
			// スキル修得リスト5
			unit.Add(CONNECT_KEY_UNIT_SKILL_LEARNING_ID_5, unitList[unitIndex].skillLearningList[4]);
			// スキル修得リスト6
			unit.Add(CONNECT_KEY_UNIT_SKILL_LEARNING_ID_6, unitList[unitIndex].skillLearningList[5]);
			// パラメータ情報
			unit.Add(CONNECT_KEY_UNIT_GENERAL_PARAMETER, unitList[unitIndex].getConnectClassChangeData());
			// ログ
			unit.Add(CONNECT_KEY_UNIT_LOG_WIN, unitList[unitIndex].getLogWin());
			// ログ
			unit.Add(CONNECT_KEY_UNIT_LOG_LOSE, unitList[unitIndex].getLogLose());

			// ユニット格納
			unitDictionary.Add("" + unitIndex, unit);

			// An item links back to its unit only through the unit's dataId and its slot. For
			// example, if unit 0 has 2 items and unit 1 has 3, the items get keys "0" to "4", and
			// unit 1's items carry _slot 0 to 2.
			for (int unitItemIndex = 0; unitItemIndex < unitList[unitIndex].equipItem.Count; unitItemIndex++)
			{
				// ユニットアイテムデータ
				Dictionary<string, object> unitItem = new Dictionary<string, object>();

				// データID
				unitItem.Add("_dataId", unitList[unitIndex].dataId);
				// _slot is the item's position within this unit's equipItem list, not the flat
				// key.
				unitItem.Add("_slot", unitItemIndex);
				unitItem.Add("_type", unitList[unitIndex].equipItem[unitItemIndex].type);
				unitItem.Add("_id", unitList[unitIndex].equipItem[unitItemIndex].id);
				unitItem.Add("_number", unitList[unitIndex].equipItem[unitItemIndex].number);

				// The add-skill field is sent only when getAddSkillString returns non-null, so the
				// receiver must allow the key to be missing.
				if (unitList[unitIndex].equipItem[unitItemIndex].getAddSkillString() != null)
				{
					unitItem.Add(CONNECT_KEY_UNIT_ITEM_ADD_SKILL, unitList[unitIndex].equipItem[unitItemIndex].getAddSkillString());
				}

				// ユニット格納
				itemDictionary.Add("" + itemIndex, unitItem);
				// Increment after storing so the next item, even under a later unit, gets the next
				// free key.
				itemIndex++;
			}
		}

		// Both tables go in together, so a unit with no items still yields an empty "unit_item"
		// entry instead of no key.
		formData.Add("unit", unitDictionary);
		formData.Add("unit_item", itemDictionary);
	}

	/**
	 * POST用データ作成(アイテムボックス)
	 */
	private void setPostUnitDataBoxItem(Dictionary<string, object> formData)
	{
		// Storage items are flat, so the list index serves as both dictionary key and _slot.
		List<ItemData> storageItemList = UserLegionData.Get().getStorageItemList();

		Dictionary<string, object> storageItemDictionary = new Dictionary<string, object>();

		for (int storageIndex = 0; storageIndex < storageItemList.Count; storageIndex++)
		{
			// アイテムボックスデータ
			Dictionary<string, object> storageItem = new Dictionary<string, object>();

			// データID
            storageItem.Add("_dataId", 1);
			// _slot matches the storage list position, for example the third item gets slot 2.
			storageItem.Add("_slot", storageIndex);
			storageItem.Add("_type", storageItemList[storageIndex].type);
			storageItem.Add("_id", storageItemList[storageIndex].id);
			storageItem.Add("_number", storageItemList[storageIndex].number);

			// As with equipped items, the add-skill key appears only when the string is non-null.
			if (storageItemList[storageIndex].getAddSkillString() != null)
			{
				storageItem.Add(CONNECT_KEY_UNIT_ITEM_ADD_SKILL, storageItemList[storageIndex].getAddSkillString());
			}

			// アイテムボックス格納
			storageItemDictionary.Add("" + storageIndex, storageItem);
		}

		// An empty storage list still adds "box_item" as an empty dictionary.
		formData.Add("box_item", storageItemDictionary);
	}	
}
