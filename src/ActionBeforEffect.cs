/// <summary>
/// 行動前に掛かる効果（ダメージ・回復）
/// </summary>
public class ActionBeforEffect {
	public int type;
	public int value;
	public int valueType;
}
