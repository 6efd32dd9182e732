/// <summary>
/// イベントで追加・削除したマップチップの履歴（mapChipId -1 は削除）
/// </summary>
public class MapChipAddHistoryData {
	public int x;
	public int y;
	public int mapChipId;
}
