/// <summary>
/// 開発用の設定: 通信先の切り替え
/// </summary>
public class DebugDefine {
	public const int POST_URL_FLAG_RELEASE = 0;

	// This build posts to the release target, so the debug win stays off.
	public static int postUrlFlag = POST_URL_FLAG_RELEASE;
}
