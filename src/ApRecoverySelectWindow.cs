using UnityEngine;

/// <summary>
/// AP不足時の回復方法の選択: 0 中断する 1 金塊で回復 2 動画を見て回復
/// </summary>
public class ApRecoverySelectWindow : SelectWindow {

	/// <summary>
	/// 生成、_backFlag なら後ろを暗くする
	/// </summary>
	public static new ApRecoverySelectWindow CreateObject( GameObject _parent, string _text, int _height, bool _backFlag ) {
		return Create<ApRecoverySelectWindow>( "Prefabs/AdMovie/ap_recovery_select_window", _parent, _text, _height, _backFlag, new string[] { "select_interrupt", "select_gold", "select_movie" }, new string[] { "中断する", "金塊で回復", "動画を見て回復" } );
	}

	/// <summary>
	/// 行数に合わせたウィンドウの高さ( ボタン3つ分を含む )
	/// </summary>
	public static new int getHeight( int _line ) {
		return MessageWindow.getHeight( _line ) + 180;
	}
}
