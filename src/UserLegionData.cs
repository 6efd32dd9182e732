/*
 * Holds the user's legion state as one lazily created shared instance: money, action points,
 * units, stored and stage-gained items, received gifts and get/delete logs. Get creates it and
 * fills it from the JSON kept in PlayerPrefs, and Save writes it back, with public fields included
 * by the serializer options. Action points recover over time, applied lazily whenever they are
 * read or spent. Items gained during a stage sit in tempItemList until addTempItemSave moves them
 * into storage. The logs build up until they are serialized or cleared by logPostFinish.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

/// <summary>
/// ユーザーの軍団データ( 所持金・AP・ユニット・倉庫・ログ )、PlayerPrefsに保存する
/// </summary>
public class UserLegionData {

	private const string SAVE_KEY = "UserLegionData";
	/// <summary>
	/// IncludeFields is needed because every piece of state here is a public field, which
	/// System.Text.Json skips by default.
	/// </summary>
	private static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions{ IncludeFields = true };
	private static UserLegionData instance;

	// 受け取りボックスの贈与品
	public class BoxGiftData {
		public int index;
		public int type;
		public int id;
		public int count;
		public int flag;
		public string date;
	}

	// 取得・削除ログ
	public class GetItemData {
		public int getType;
		public int itemType;
		public int itemId;
		public string date;
		public string note;
	}

	// クリア報酬
	public class RewardData {
		public int type;
		public int id;
		public int number;
	}

	public string userId = string.Empty;
	public int ver_user;
	public int version_save_data = 1;
	public string stageTokenId = string.Empty;
	public string userName = string.Empty;
	public int userLevel = 1;
	public int userExp;
	public bool userRankMaxFlag;
	public int money;
	public int chargeMoney;
	public int ticket;
	public int unitDataIdIndex;

	public int actionPowerNow;
	/// <summary>
	/// Unix seconds in UTC; any time left over after whole recovery steps stays counted from here.
	/// </summary>
	public long actionPowerTime;	// 回復計算の基準時刻(秒)
	public EntangledInt actionPowerMax = new EntangledInt();
	public EntangledInt oneActionAct = new EntangledInt();
	public EntangledInt oneActionRecoveryTime = new EntangledInt();

	public List<UnitData> unitList = new List<UnitData>();
	public List<ItemData> storageItemList = new List<ItemData>();
	public List<ItemData> tempItemList = new List<ItemData>();
	public List<BoxGiftData> boxGiftDataList = new List<BoxGiftData>();
	public List<GetItemData> getItemList = new List<GetItemData>();
	public List<GetItemData> deleteItemList = new List<GetItemData>();
	public int getItemIndex;
	public int deleteItemIndex;
	public string stageSortie;

	// サーバーの応答( 保存しない )
	[JsonIgnore] public int questStatus;
	[JsonIgnore] public string questStatusText;
	[JsonIgnore] public List<RewardData> sectionRewardList;
	[JsonIgnore] public List<RewardData> chapterRewardList;

	public static UserLegionData Get() {
		if( instance == null ) {
			instance = new UserLegionData();
			instance.Load( false );
		}
		return instance;
	}

	/// <summary>
	/// 保存データの読み込み( 保存が無ければ今のまま )
	/// </summary>
	public void Load( bool _flag ) {
		string text = PlayerPrefs.GetString( SAVE_KEY, string.Empty );
		if( text.Length == 0 ) return;
		// The loaded object replaces the shared instance rather than filling this one, so
		// references still held to the old object do not see the loaded values.
		UserLegionData data = JsonSerializer.Deserialize<UserLegionData>( text, jsonOptions );
		// These JsonIgnore fields are never in the saved text, so they are copied from the current
		// object to keep the latest server response.
		data.questStatus = questStatus;
		data.questStatusText = questStatusText;
		data.sectionRewardList = sectionRewardList;
		data.chapterRewardList = chapterRewardList;
		instance = data;
	}

	/// <summary>
	/// 保存、_saveFlag なら即座に書き出す
	/// </summary>
	public void Save( bool _saveFlag ) {
		PlayerPrefs.SetString( SAVE_KEY, JsonSerializer.Serialize( this, jsonOptions ) );
		// Without _saveFlag the text only goes to PlayerPrefs in memory and is written to disk
		// whenever Unity next flushes.
		if( _saveFlag ) PlayerPrefs.Save();
	}

	public string getUserName() { return userName; }
	public int getUserLevel() { return userLevel; }
	public int getUserExp() { return userExp; }
	public int getTicketNumber() { return ticket; }

	#region お金
	public static string getChargeMoneyText( int _number ) {
		return "金塊" + _number + "個";
	}
	public int getMoneyHand() { return money; }
	// 取得
	public void getMoneyHand( int _number ) {
		// Gains are capped at 999999; for example 999000 plus 5000 gives 999999.
		money = System.Math.Min( 999999, money + _number );
	}
	public void payMoneyHand( int _number ) {
		// Spending more than is held leaves 0 rather than a negative amount.
		money = System.Math.Max( 0, money - _number );
	}
	public int getChargeMoneyHand() { return chargeMoney; }
	#endregion

	#region AP
	// 経過時間分の回復を反映
	private void updateActionPower() {
		long now = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		// When AP is full or no recovery time is set, the base time moves to now, so time spent
		// full never turns into stored recovery later.
		if( actionPowerMax.Value <= actionPowerNow || oneActionRecoveryTime.Value <= 0 ) {
			actionPowerTime = now;
			return;
		}
		// For example, with max 10, now 3, a 300 second step and 950 seconds elapsed: recovery is
		// 3, AP becomes 6, and the base time moves on by 900 seconds, keeping the last 50 seconds
		// for the next step.
		long recovery = ( now - actionPowerTime ) / oneActionRecoveryTime.Value;
		actionPowerNow = (int)System.Math.Min( actionPowerMax.Value, actionPowerNow + recovery );
		actionPowerTime += recovery * oneActionRecoveryTime.Value;
	}
	public int getActionPowerNow() {
		updateActionPower();
		return actionPowerNow;
	}
	public int getActionPowerMax() { return actionPowerMax.Value; }
	public void payActionPower( int _number ) {
		updateActionPower();
		// Recovery is applied first so the cost comes out of the up-to-date value; the result
		// never drops below 0.
		actionPowerNow = System.Math.Max( 0, actionPowerNow - _number );
	}
	// サーバーの値を反映
	public void setActionPower( int _now, int _max ) {
		actionPowerMax.Value = _max;
		actionPowerNow = _now;
		// The server values replace the local ones and the recovery clock restarts at now.
		actionPowerTime = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}
	#endregion

	#region ユニット
	public List<UnitData> getUnitList() { return unitList; }
	public UnitData getUnitData( int _unitId ) {
		// Returns the first unit with that unit id, or null if there is none.
		return unitList.Find( u => u.getUnitId() == _unitId );
	}
	public bool checkUnitId( int _unitId ) { return getUnitData( _unitId ) != null; }
	// 主人公以外の仲間の数
	public int getFellowUnitNumber() { return System.Math.Max( 0, unitList.Count - 1 ); }
	/// <summary>
	/// ユニット追加、_newIdFlag なら付与IDを振る
	/// </summary>
	public void addNewUnitData( UnitData _unitData, bool _newIdFlag ) {
		// The counter is pre-incremented, so starting from 0 the first id handed out is 1; without
		// _newIdFlag the unit keeps its existing dataId.
		if( _newIdFlag ) _unitData.dataId = ++unitDataIdIndex;
		unitList.Add( _unitData );
	}
	#endregion

	#region 倉庫
	public List<ItemData> getStorageItemList() { return storageItemList; }
	public ItemData getStorageItem( int _index ) { return storageItemList[_index]; }
	public int getStorageItemNumber() { return storageItemList.Count; }
	public void deleteStorageItem( int _index ) { storageItemList.RemoveAt( _index ); }
	public bool checkHaveItemType( int _type ) { return storageItemList.Exists( i => i.type == _type ); }
	// 倉庫とユニットの手持ちの個数
	public int getBothAllItemCounter( int _type, int _id ) {
		// Counts matching entries in storage and in every unit's equipment, not their use counts.
		int counter = storageItemList.FindAll( i => i.type == _type && i.id == _id ).Count;
		foreach( UnitData unit in unitList ) counter += unit.equipItem.FindAll( i => i.type == _type && i.id == _id ).Count;
		return counter;
	}
	public List<ItemData> getTempItemList() { return tempItemList; }
	public int getTempStrorageHasNum( int _type, int _id ) {
		return tempItemList.FindAll( i => i.type == _type && i.id == _id ).Count;
	}
	// ステージ中に得たアイテム( 武器・道具は最大使用回数、素材は1個 )
	public void addTempItemData( int _type, int _id ) {
		int number = 1;
		// Type 1 takes the weapon's durability and type 2 the item's use count; any other type
		// gets 1.
		if( _type == 1 ) number = WeaponMasterData.Get( _id ).maxUseCounter;
		else if( _type == 2 ) number = ItemMasterData.Get( _id ).maxUseCounter;
		tempItemList.Add( ItemData.CreateData( _type, _id, number, null ) );
	}
	// ステージ中に得たアイテムを倉庫へ
	public void addTempItemSave() {
		// Adds the same objects to storage and then empties the temporary list; anything gained
		// after this goes into the emptied list.
		storageItemList.AddRange( tempItemList );
		tempItemList.Clear();
	}
	#endregion

	#region ステージ
	public int checkQuestStatus() { return questStatus; }
	/// <summary>
	/// Stores the pair as one key string, so quest type 2 and stage 15 give "2_15", which
	/// checkStageSortie compares as a whole.
	/// </summary>
	public void setStageSortie( int _questType, int _stageId ) { stageSortie = _questType + "_" + _stageId; }
	public bool checkStageSortie( int _questType, int _stageId ) { return stageSortie == _questType + "_" + _stageId; }
	// 出撃前の状態に戻す
	public void sortieBefor() {
		stageSortie = null;
		// Besides clearing the stage key, every unit's sortie mark is dropped.
		foreach( UnitData unit in unitList ) unit.sortieFlag = false;
	}
	#endregion

	#region ログ
	private static GetItemData createLog( int _type, int _itemType, int _itemId, Component _unit ) {
		GetItemData data = new GetItemData();
		data.getType = _type;
		data.itemType = _itemType;
		data.itemId = _itemId;
		// The time is local time, not UTC like the AP clock.
		data.date = System.DateTime.Now.ToString( "yyyy-MM-dd HH:mm:ss" );
		// The note holds the name of the unit's GameObject when one is given.
		data.note = _unit != null ? _unit.name : null;
		return data;
	}
	public void logAddGetItem( int _getType, int _itemType, int _itemId, Component _unit ) {
		getItemList.Add( createLog( _getType, _itemType, _itemId, _unit ) );
	}
	public void logAddDeleteItem( int _delType, int _itemType, int _itemId, bool _unitNoteFlag, Component _unit ) {
		// The unit is recorded only when _unitNoteFlag is true.
		deleteItemList.Add( createLog( _delType, _itemType, _itemId, _unitNoteFlag ? _unit : null ) );
	}
	// 中断データに残すログ
	public string logSaveGetItemJson() { return JsonSerializer.Serialize( getItemList, jsonOptions ); }
	public string logSaveDeleteItemJson() { return JsonSerializer.Serialize( deleteItemList, jsonOptions ); }
	public void logClearGetItem() { getItemList.Clear(); }
	public void logClearDeleteItem() { deleteItemList.Clear(); }
	// 送信済みのログを消して次の番号へ
	public void logPostFinish() {
		// Each index moves on only when its list held entries, so an empty send leaves its number
		// unchanged.
		if( 0 < getItemList.Count ) getItemIndex++;
		if( 0 < deleteItemList.Count ) deleteItemIndex++;
		getItemList.Clear();
		deleteItemList.Clear();
	}
	#endregion
}
