/// <summary>
/// アドベンチャー終了後のイベント
/// </summary>
public class AdvEventData {
	public int advId;
	public int eventType;
	public int eventValue;
}
