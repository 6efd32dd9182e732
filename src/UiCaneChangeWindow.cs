using UnityEngine;

/// <summary>
/// 回復・治療に使う杖の選択( 武器の選択と同じ働きで、杖だけを並べる )
/// </summary>
public class UiCaneChangeWindow : UiWeaponChangeWindow {
	private static readonly string[] TITLE = { "のHPを回復", "の毒を治療", "のスタンを治療", "を治療" };

	/// <summary>
	/// _type 0 : HP回復 1 : 毒 2 : スタン 3 : その他。その距離に届く一番良い杖を装備する
	/// </summary>
	public void open( UnitObject _unitObject, UnitObject _targetUnitObject, int _distance, int _type ) {
		_unitObject.bestHealWeapon( _distance );
		open( _unitObject, _targetUnitObject.getParamName() + TITLE[_type] + "( 距離" + _distance + " )", _distance, true );
	}
}
