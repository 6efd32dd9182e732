/*
 * Lists section (type 0) or chapter rewards from UserLegionData, one line each. It marks the
 * special item with ★ and grows the window in vertically. The base class closes it on a tap of bg.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 節( 0 )・章( 1 )クリア報酬の一覧、タップで閉じる
/// </summary>
public class UiStageClearRewardWindow : UiTapCloseWindow {
	// 特別な報酬( 水晶の骨 )
	private const int SPECIAL_ITEM_TYPE = 2;
	private const int SPECIAL_ITEM_ID = 100005;

	public static UiStageClearRewardWindow CreateObject( GameObject _parent ) {
		GameObject obj = (GameObject)Instantiate( Resources.Load( "Prefabs/UI/stage_clear_reward_window" ), _parent.transform );
		UiStageClearRewardWindow window = obj.GetComponent<UiStageClearRewardWindow>();
		window.setTapClose();
		obj.SetActive( false );
		return window;
	}

	public static bool checkSpecialItem( int _type, int _id ) {
		return _type == SPECIAL_ITEM_TYPE && _id == SPECIAL_ITEM_ID;
	}

	public void open( int _type ) {
		// Any type other than 0 reads the chapter list.
		List<UserLegionData.RewardData> list = _type == 0 ? UserLegionData.Get().sectionRewardList : UserLegionData.Get().chapterRewardList;
		transform.Find( "label_title" ).GetComponent<UILabel>().text = _type == 0 ? "節クリア報酬" : "章クリア報酬";
		string text = string.Empty;
		// A null list leaves the text empty.
		for( int i = 0; list != null && i < list.Count; i++ ) {
			// Each line reads like "★name ×1" for the special item and "・name ×3" for the rest.
			text += ( checkSpecialItem( list[i].type, list[i].id ) ? "★" : "・" ) + UiUnitHandItemWindow.getItemName( list[i].type, list[i].id ) + " ×" + list[i].number + "\n";
		}
		// Trimming drops the newline left after the last line.
		transform.Find( "label_reward" ).GetComponent<UILabel>().text = text.TrimEnd( '\n' );
		gameObject.SetActive( true );
		Util.set_scale( gameObject, 1f, 0f );
		MyTween.Add( gameObject, 0.15f, 0f, MyTween.Loop.ONCE ).Scale( Vector3.one );
	}
}
