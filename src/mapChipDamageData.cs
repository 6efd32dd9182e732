/// <summary>
/// ダメージ床（マップチップIDごとのダメージ・回復）
/// </summary>
public class mapChipDamageData {
	public int mapChipId;
	public int damageType;
	public int damageValue;
}
