/*
 * Fills the detail window from the static UiUnitInfoWindow.drawUnitObject, so it shows whichever
 * unit last had an info window created; a tap on the background hides it again.
 */
using UnityEngine;

/// <summary>
/// ユニット詳細:最後に情報ウインドウに出したユニットの能力と装備中の武器、タップで閉じる
/// </summary>
public class UiUnitDetailInfoWindow : MonoBehaviour {

	void Awake() {
		MyEventListener.Get( transform.Find( "bg" ).gameObject ).onUp = _go => gameObject.SetActive( false );
	}

	public void open() {
		// No unit is passed in; a UiUnitInfoWindow.CreateObject call must come first, or unit is
		// null and the first getter throws.
		UnitObject unit = UiUnitInfoWindow.drawUnitObject;
		transform.Find( "label_name" ).GetComponent<UILabel>().text = unit.getParamName() + " Lv" + unit.getParamLevel() + " EXP " + unit.getParamExp();
		transform.Find( "label_param" ).GetComponent<UILabel>().text = "HP " + unit.getParamHpNow() + "/" + unit.getParamHpMax() + "\n速さ " + unit.getParamSpeed() + "\n魅力 " + unit.getParamCharm() + "\n移動 " + unit.getParamMove() + "\n装備 " + unit.getEquipWeapon().name;
		gameObject.SetActive( true );
	}
}
