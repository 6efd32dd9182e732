/// <summary>
/// 戦闘演出トークンの基本: 種類と引数を持つ. BattleManager plays a token by its type.
/// </summary>
public class BT_Base
{
	public string type;			// 種類（BattleTokenの生成メソッド名。移動は時間指定と速度指定で分ける）
	public int unit;			// 対象ユニット（BattleUnitObject.ATTRIBUTE_*）またはエフェクトID
	public int id;				// アニメID、SE ID、エフェクト種類など
	public bool flag;
	public string text;
	public float[] param;		// 数値の引数（座標、時間、速度など）
	public int strike;			// 何番目の攻撃のトークンか（BattleManagerが設定）
}
