using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// ステージデータ
/// Read from Resources/StageData/{selectStageDataId}.txt, one row a line, the first column naming it:
///   version,N  image,N (map chip image set)  bgm,N  size,W,H
///   map,c,c,...   one map row from the top; a cell "12/40" stacks chip 40 on chip 12
///   unit,id,unitId,level,aiId,dropItemParcent,dropItemTreasureId,items ("type:id:number" joined by "/")
///   group,id,stageUnitId/stageUnitId/...   ai,id,v,v,...
///   object,mapObjectId,typeId,x,y,treasureLotId,chestType
///   str,text (strList, named by index in the script)   event,token,arg,...  (mapEventData)
/// </summary>
public class StageData {

	/// <summary>
	/// ステージに出るユニット
	/// </summary>
	public class UnitSetData {
		public int id;
		public int unitId;
		public int level;
		public int aiId;
		public int dropItemParcent;
		public int dropItemTreasureId;
		public List<int[]> items = new List<int[]>();	// { type, id, number }
	}

	/// <summary>
	/// ステージに置くマップオブジェクト（扉・家・宝箱）
	/// </summary>
	public class MapObjectSetData {
		public int mapObjectId;
		public int typeId;
		public int x;
		public int y;
		public int treasureLotId;
		public int chestType;
	}

	public int dataVersion;
	public int mapChipImageId;
	public int bgmId;
	public Dictionary<int, UnitSetData> unitData = new Dictionary<int, UnitSetData>();
	public Dictionary<int, List<int>> groupData = new Dictionary<int, List<int>>();
	public Dictionary<int, List<int>> aiData = new Dictionary<int, List<int>>();
	public List<MapObjectSetData> mapObjectData = new List<MapObjectSetData>();
	public List<string> strList = new List<string>();
	public List<List<int>> mapEventData = new List<List<int>>();

	/// <summary>
	/// 読み込み（マップは MapData に入る）
	/// </summary>
	public void Load( string _stageDataId ) {
		TextAsset file = Resources.Load<TextAsset>( "StageData/" + _stageDataId );
		MapData mapData = MapData.Create();
		StringReader reader = new StringReader( file.text );
		string line;
		while( ( line = reader.ReadLine() ) != null ) {
			if( line.Length == 0 || line[0] == '#' ) continue;
			string[] values = line.Split( ',' );
			switch( values[0] ) {
			case "version": dataVersion = int.Parse( values[1] ); break;
			case "image": mapChipImageId = int.Parse( values[1] ); break;
			case "bgm": bgmId = int.Parse( values[1] ); break;
			case "size": mapData.setSize( int.Parse( values[1] ), int.Parse( values[2] ) ); break;
			case "map": mapData.addRow( values ); break;
			case "unit":
				UnitSetData unit = new UnitSetData();
				unit.id = int.Parse( values[1] );
				unit.unitId = int.Parse( values[2] );
				unit.level = int.Parse( values[3] );
				unit.aiId = int.Parse( values[4] );
				unit.dropItemParcent = int.Parse( values[5] );
				unit.dropItemTreasureId = int.Parse( values[6] );
				if( 7 < values.Length && values[7].Length != 0 ) {
					foreach( string item in values[7].Split( '/' ) ) unit.items.Add( parseInts( item.Split( ':' ), 0 ).ToArray() );
				}
				unitData.Add( unit.id, unit );
				break;
			case "group": groupData.Add( int.Parse( values[1] ), parseInts( values[2].Split( '/' ), 0 ) ); break;
			case "ai": aiData.Add( int.Parse( values[1] ), parseInts( values, 2 ) ); break;
			case "object":
				MapObjectSetData obj = new MapObjectSetData();
				obj.mapObjectId = int.Parse( values[1] );
				obj.typeId = int.Parse( values[2] );
				obj.x = int.Parse( values[3] );
				obj.y = int.Parse( values[4] );
				obj.treasureLotId = int.Parse( values[5] );
				obj.chestType = int.Parse( values[6] );
				mapObjectData.Add( obj );
				break;
			// The text may itself hold commas.
			case "str": strList.Add( line.Substring( 4 ).Replace( "@", "\n" ) ); break;
			case "event": mapEventData.Add( parseInts( values, 1 ) ); break;
			}
		}
		reader.Close();
	}

	private static List<int> parseInts( string[] _values, int _start ) {
		List<int> list = new List<int>();
		for( int i = _start; i < _values.Length; i++ ) list.Add( int.Parse( _values[i] ) );
		return list;
	}
}
