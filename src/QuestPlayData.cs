/*
 * Keeps the best clear turns of each main and sub quest section in memory, in one instance that is
 * created lazily. The first lookup of a section id creates a record with zeros, and later lookups
 * return that same object, so callers change it in place.
 */
using System.Collections.Generic;

/// <summary>
/// クエストのプレイ記録( 節ごとのクリアターン )
/// A section never cleared has its bests at 0 (no record).
/// </summary>
public class QuestPlayData {

	private static QuestPlayData instance;
	private Dictionary<int, QuestMainSectionSaveData> mainSectionDic = new Dictionary<int, QuestMainSectionSaveData>();
	private Dictionary<int, QuestSubSectionSaveData> subSectionDic = new Dictionary<int, QuestSubSectionSaveData>();

	public static QuestPlayData Get {
		get {
			if( instance == null ) {
				instance = new QuestPlayData();
			}
			return instance;
		}
	}

	public class QuestMainSectionSaveData {
		public int clearTurnPersonalBest;
		public int clearTurnWorldBest;
	}

	public class QuestSubSectionSaveData {
		public int clearTurnPersonalBest;
		public int clearTurnWorldBest;
	}

	public QuestMainSectionSaveData GetMainSection( int _sectionId ) {
		// A lookup never returns null. Main and sub ids live in separate dictionaries, so the same
		// id in each refers to a different record.
		if( ! mainSectionDic.ContainsKey( _sectionId ) ) mainSectionDic.Add( _sectionId, new QuestMainSectionSaveData() );
		return mainSectionDic[_sectionId];
	}

	public QuestSubSectionSaveData GetSubSection( int _sectionId ) {
		if( ! subSectionDic.ContainsKey( _sectionId ) ) subSectionDic.Add( _sectionId, new QuestSubSectionSaveData() );
		return subSectionDic[_sectionId];
	}
}
