/// <summary>
/// メモリ改ざん対策の整数:値は乱数の鍵と混ぜて持つ
/// </summary>
public class EntangledInt {
	private int key = new System.Random().Next();
	private int value;

	public int Value {
		get { return value ^ key; }
		set { this.value = value ^ key; }
	}
}
