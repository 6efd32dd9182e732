/// <summary>
/// ワープ回数で発動するトリガーイベント
/// </summary>
public class mapWarpCounterTriggerData {
	public int id;
	public int counter;
	public int triggerId;
}
