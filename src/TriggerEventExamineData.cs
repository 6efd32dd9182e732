/// <summary>
/// 調べる時のトリガーイベント
/// </summary>
public class TriggerEventExamineData {
	public int id;
	public int x;
	public int y;
	public int w;
	public int h;
	public int target;
	public int triggerEventId;
	public int examineCounter;
}
