/// <summary>
/// AI待機を解除するエリア
/// </summary>
public class AiWaitReleaseAreaData {
	public int id;
	public int x;
	public int y;
	public int w;
	public int h;
}
