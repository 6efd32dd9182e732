/// <summary>
/// リスポーン範囲（グループから敵を湧かせる）
/// </summary>
public class RebornEnemyData {
	/// <summary>
	/// A plain data holder: every field is public, starts at its default value and is never
	/// checked.
	/// </summary>
	public int id;
	public int x;
	public int y;
	public int w;
	public int h;
	public int groupId;
	public int firstTurn;
	public int rebornTurn;
	public int loop;
	public int rebornCounter;
	public int nextReborn;
	public bool doFlag;
	public UnitObject checkUnitObject;
}
