/// <summary>
/// ユニットに結び付いたトリガーイベント（死亡・戦闘・宝箱）
/// </summary>
public struct triggerUnitEventData {
	/// <summary>
	/// As a struct, each copy is independent: changing a copy leaves the stored value unchanged.
	/// </summary>
	public int unitId;
	public int eventId;
	public int mapId;
	public int state;
}
