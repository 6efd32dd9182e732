/// <summary>
/// 宝（アイテムの種類・ID・個数。お金なら個数が金額）
/// </summary>
public class TreasureData {
	public int id;
	public int itemType;
	public int itemId;
	/// <summary>
	/// Defaults to 1, so a treasure created without a count is a single item.
	/// </summary>
	public int number = 1;

	/// <summary>
	/// A read-only view of number.
	/// </summary>
	public int getNumber {
		get { return number; }
	}
}
