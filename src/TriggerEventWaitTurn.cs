/// <summary>
/// 指定ターン後のトリガーイベント
/// </summary>
public class TriggerEventWaitTurn {
	public int triggerEventId;
	public int waiTurn;
}
