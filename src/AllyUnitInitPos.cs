/// <summary>
/// 味方初期設置エリア
/// </summary>
public class AllyUnitInitPos {
	public int id;
	public int x;
	public int y;
	public int w;
	public int h;
}
