using System.Collections.Generic;

/// <summary>
/// 広告動画の報酬: the rewards of each advert, from the server's answer to the advert check
/// (request 63). For item type 7 (AP) the amount lies between number_min and number_max.
/// </summary>
public class AdMovieRewardData {
	public class Data {
		public int reward_id;
		public int item_type;
		public int item_id;
		public int number_min;
		public int number_max;
	}
	private static List<Data> dataList = new List<Data>();

	/// <summary>
	/// 報酬IDの報酬、無ければnull
	/// </summary>
	public static List<Data> GetRewardList( int _rewardId ) {
		List<Data> list = dataList.FindAll( _data => _data.reward_id == _rewardId );
		return list.Count == 0 ? null : list;
	}

	public static void LoadServerData( object[] _list ) {
		dataList = new List<Data>();
		foreach( Dictionary<object, object> row in _list ) {
			Data data = new Data();
			data.reward_id = System.Convert.ToInt32( row["reward_id"] );
			data.item_type = System.Convert.ToInt32( row["item_type"] );
			data.item_id = System.Convert.ToInt32( row["item_id"] );
			data.number_min = System.Convert.ToInt32( row["number_min"] );
			data.number_max = System.Convert.ToInt32( row["number_max"] );
			dataList.Add( data );
		}
	}
}
