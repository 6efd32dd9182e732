/// <summary>
/// ワープエリア（A地点とB地点）
/// </summary>
public class mapWarpArea {
	public int id;
	/// <summary>
	/// Point A as integer x and y; b_posX and b_posY hold point B.
	/// </summary>
	public int a_posX;
	public int a_posY;
	public int b_posX;
	public int b_posY;
	public int warpType;
}
