/*
 * Draws one unit's icon in the action-order window and keeps the unit and its state. The sprite
 * comes from the unit's current chara id and attribute color, and the map unit id and state can be
 * handed back as JSON for interrupt data.
 */
using UnityEngine;

/// <summary>
/// 行動順の窓に並ぶユニットのアイコン（顔と陣営の色）
/// </summary>
public class UiActiveBattleIcon : MonoBehaviour {

	public UnitObject unitObject;
	public int state;
	private UISprite iconSprite;

	/// <summary>
	/// 行動順の窓に生成（_state 0: 通常、2: 途中で現れた）
	/// </summary>
	public static UiActiveBattleIcon CreateObject( GameObject _parent, UnitObject _unitObject, int _state ) {
		GameObject obj = (GameObject)Instantiate( Resources.Load( "Prefabs/MapUI/active_battle_icon" ), _parent.transform );
		UiActiveBattleIcon component = obj.GetComponent<UiActiveBattleIcon>();
		component.unitObject = _unitObject;
		component.state = _state;
		component.iconSprite = obj.transform.Find( "icon" ).GetComponent<UISprite>();
		component.rsetIconSprite();
		return component;
	}

	/// <summary>
	/// ユニットの今の顔と陣営で描き直す
	/// </summary>
	public void rsetIconSprite() {
		// Chara id 12 with color 3 gives the sprite "icon_12_3". Call this again after the unit's
		// chara or side changes.
		iconSprite.spriteName = "icon_" + unitObject.getParamCharaId() + "_" + unitObject.attributeColorId;
	}

	public JSONObject getInterruptData() {
		JSONObject data = new JSONObject();
		data.AddField( "mapUnitId", unitObject.getMapUnitId() );
		data.AddField( "state", state );
		return data;
	}
}
