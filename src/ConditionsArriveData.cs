/// <summary>
/// 到達エリア（勝利・敗北条件）
/// </summary>
public struct ConditionsArriveData {
	public int id;
	public int x;
	public int y;
	public int w;
	public int h;
}
