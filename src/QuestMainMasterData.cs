using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// メインクエスト( 章・節 )
/// Each row of questMainData.txt is a section: id, stage id.
/// </summary>
public class QuestMainMasterData {

	private static QuestMainMasterData instance;
	private List<SectionData> sectionList;

	public static QuestMainMasterData Get {
		get {
			if( instance == null ) {
				instance = new QuestMainMasterData();
				instance.Load( "questMainData.txt" );
			}
			return instance;
		}
	}

	public class SectionData {
		public int id;
		public int stageId;
	}

	/// <summary>
	/// 読み込み
	/// </summary>
	protected void Load( string _fileName ) {
		sectionList = new List<SectionData>();
		foreach( string[] values in AssetBundleManager.instance.LoadMstDataRows( _fileName ) ) {
			SectionData data = new SectionData();
			data.id = int.Parse( values[0] );
			data.stageId = int.Parse( values[1] );
			sectionList.Add( data );
		}
	}

	/// <summary>
	/// ステージIDの節、無ければnull
	/// </summary>
	public SectionData GetSectionData( int _stageId ) {
		return sectionList.Find( s => s.stageId == _stageId );
	}
}
