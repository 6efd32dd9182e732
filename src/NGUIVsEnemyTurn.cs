using UnityEngine;

/// <summary>
/// 対戦で相手のターン中に出す表示
/// </summary>
public class NGUIVsEnemyTurn : MonoBehaviour {

	void Awake() {
		transform.Find( "label_turn" ).GetComponent<UILabel>().text = "相手のターンです";
	}
}
