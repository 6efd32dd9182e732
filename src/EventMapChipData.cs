/// <summary>
/// マップチップに置かれたイベント（範囲と、アドベンチャー・トリガーイベントのID）
/// </summary>
public class EventMapChipData {
	/// <summary>
	/// These are the position and size of the event's chip area; every field is public and is 0
	/// until set.
	/// </summary>
	public int x;
	public int y;
	public int w;
	public int h;
	public int mapChipAdvEventId;
	public int mapChipAdvUnitId;
	public int mapChipCallAdvEventId;
	public int mapChipTriggerEventId_1;
	public int mapChipTriggerEventId_2;
	public int mapChipTriggerEventUnitId_1;
	public int mapChipTriggerEventUnitId_2;
}
