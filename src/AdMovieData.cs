using System.Collections.Generic;

/// <summary>
/// 広告動画: the adverts the server offers now, from its answer to the advert check (request 63)
/// </summary>
public class AdMovieData {
	public class Data {
		public int id;
		public int reward_id;
	}
	private static List<Data> dataList = new List<Data>();

	public static int Length {
		get { return dataList.Count; }
	}

	public static List<Data> GetDataList() {
		return dataList;
	}

	public static void LoadServerData( object[] _list ) {
		dataList = new List<Data>();
		foreach( Dictionary<object, object> row in _list ) {
			Data data = new Data();
			data.id = System.Convert.ToInt32( row["id"] );
			data.reward_id = System.Convert.ToInt32( row["reward_id"] );
			dataList.Add( data );
		}
	}
}
