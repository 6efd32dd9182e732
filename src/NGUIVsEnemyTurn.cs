using UnityEngine;

/// <summary>
/// 対戦で相手のターン中に出す表示
/// </summary>
public class NGUIVsEnemyTurn : MonoBehaviour {
}
