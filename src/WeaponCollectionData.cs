using System.Collections.Generic;

/// <summary>
/// 武器図鑑: 一度でも手に入れた武器
/// </summary>
public class WeaponCollectionData {

	/// <summary>
	/// The weapon is in the collection once the user's get log holds it (item type 1).
	/// </summary>
	public static bool checkWeaponId( int _weaponId ) {
		return UserLegionData.Get().getItemList.Exists( d => d.itemType == 1 && d.itemId == _weaponId );
	}
}
