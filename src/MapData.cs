using System.Collections.Generic;

/// <summary>
/// 今のステージのマップ（チップ数と、各マスに重ねたマップチップID）
/// StageData.Load makes it the current one.
/// </summary>
public class MapData {
	private static MapData instance;

	public int mapChipNumber_w;
	public int mapChipNumber_h;
	// mapChipId[x][y]: the chip ids stacked on the cell, bottom first
	public List<List<List<int>>> mapChipId = new List<List<List<int>>>();

	public static MapData Get() {
		return instance;
	}

	public static MapData Create() {
		instance = new MapData();
		return instance;
	}

	public void setSize( int _w, int _h ) {
		mapChipNumber_w = _w;
		mapChipNumber_h = _h;
		mapChipId.Clear();
		for( int x = 0; x < _w; x++ ) mapChipId.Add( new List<List<int>>() );
	}

	/// <summary>
	/// 一行分（"map",c,c,...）を次の y に加える
	/// </summary>
	public void addRow( string[] _values ) {
		for( int x = 0; x < mapChipNumber_w; x++ ) {
			List<int> cell = new List<int>();
			foreach( string id in _values[x + 1].Split( '/' ) ) cell.Add( int.Parse( id ) );
			mapChipId[x].Add( cell );
		}
	}
}
