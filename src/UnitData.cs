/*
 * Plain data record for one owned unit: ids, level and experience, per-stat bonus values, hand
 * items with the index of the equipped one, win and loss counters, and sortie settings. UnitObject
 * reads it for stats and changes its items and level in place.
 */
using System.Collections.Generic;

/// <summary>
/// 所持ユニット
/// </summary>
public class UnitData {

	public const int EQUIP_ITEM_MAX = 5;	// 手持ちアイテム枠

	public int dataId;			// 軍団内の付与ID
	public int state;
	public int recoveryTime;	// 再起動時間
	public int unitId;
	public int classId;
	public int level = 1;
	public int exp;
	// 体力,力,魔力,技,早さ,運,魅力,防御力,魔法防御力 の成長値
	public int[] param = new int[9];
	public List<ItemData> equipItem = new List<ItemData>();
	/// <summary>
	/// Index into equipItem; UnitObject.useHandItem sets -1 when the equipped item is used up.
	/// </summary>
	public int equipItemIndex;
	public List<int> skillLearningList = new List<int>{ 0, 0, 0, 0, 0, 0 };
	public string classChangeData = string.Empty;
	public int logWin;
	public int logLose;
	public int enemyAiId;
	public int sortieType;		// 1 : 味方出撃 2 : 敵/ゲスト
	public bool sortieFlag;
	public bool changeItemFlag;	// 交換で手に入れたユニット
	public int dropItemParcent;
	public int dropItemTreasureId;

	/// <summary>
	/// ユニットIDから作成
	/// </summary>
	public void createUnitData( int _unitId ) {
		unitId = _unitId;
		// classId starts equal to the unit id, and UnitObject looks up the master row by classId.
		classId = _unitId;
		level = 1;
		exp = 0;
	}

	public void setSortieType( int _type ) { sortieType = _type; }
	public bool CheckChangeItemUnit() { return changeItemFlag; }

	public int getUnitId() { return unitId; }
	public int getClassId() { return classId; }
	public int getLevel() { return level; }
	public int getExp() { return exp; }
	public int getConnectParamHpMax() { return param[0]; }
	public int getConnectParamPower() { return param[1]; }
	public int getConnectParamMagic() { return param[2]; }
	public int getConnectParamTechnique() { return param[3]; }
	public int getConnectParamSpeed() { return param[4]; }
	public int getConnectParamLuck() { return param[5]; }
	public int getConnectParamCharm() { return param[6]; }
	public int getConnectParamDefense() { return param[7]; }
	public int getConnectParamMagicDefense() { return param[8]; }
	public string getConnectClassChangeData() { return classChangeData; }
	// クラスチェンジした回数だけ得る経験値が減る( classChangeData はクラスIDの","区切り )
	public int getClassChangeConvertExp( int _exp ) {
		// Exp is divided by the number of entries plus one, rounding down: "3,7" splits into 2
		// entries, so 90 becomes 90 / 3 = 30; an empty string leaves exp unchanged.
		return classChangeData.Length == 0 ? _exp : _exp / ( classChangeData.Split( ',' ).Length + 1 );
	}

	public int getLogWin() { return logWin; }
	public int getLogLose() { return logLose; }
	public void addLogWin() { logWin++; }
	public void addLogLose() { logLose++; }
	// 復活したので敗北を取り消す
	public void backLogLose() { if( 0 < logLose ) logLose--; }

	/// <summary>
	/// 空いている手持ち枠、無ければ -1
	/// </summary>
	public int getBlankHandItemIndex() {
		// Items are appended, so the free slot is the next index: 3 items give 3, 5 items give -1.
		return equipItem.Count < EQUIP_ITEM_MAX ? equipItem.Count : -1;
	}
}
