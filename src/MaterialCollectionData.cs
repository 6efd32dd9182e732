using System.Collections.Generic;

/// <summary>
/// 素材図鑑: 一度でも手に入れた強化素材
/// </summary>
public class MaterialCollectionData {

	/// <summary>
	/// The material is in the collection once the user's get log holds it (item type 8).
	/// </summary>
	public static bool checkMaterialId( int _materialId ) {
		return UserLegionData.Get().getItemList.Exists( d => d.itemType == 8 && d.itemId == _materialId );
	}
}
