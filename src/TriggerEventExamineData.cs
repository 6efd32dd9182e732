/// <summary>
/// 調べる時のトリガーイベント
/// </summary>
public class TriggerEventExamineData {
	public int id;
	public int x;
	public int y;
	public int w;
	public int h;
	public MapObject target;		// 調べる相手（あれば x,y,w,h の代わりにその今のマス）
	public int triggerEventId;
	public int examineCounter;
}
