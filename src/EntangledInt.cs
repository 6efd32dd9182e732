/// <summary>
/// 値を保持する整数
/// </summary>
public class EntangledInt {
	public int Value;
}
