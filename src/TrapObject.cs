/// <summary>
/// マスに仕掛けた罠。踏んだユニットに掛かる効果（爆発・毒・暗闇・スタン）の値を持つ
/// onType: 0 どのユニットでも、1 味方側だけ、2 敵だけが踏むと発動
/// </summary>
public class TrapObject {

	public const int TRAP_TYPE_EXPLOSION = 0;
	public const int TRAP_TYPE_POISON = 1;
	public const int TRAP_TYPE_DARK = 2;
	public const int TRAP_TYPE_STAN = 3;

	public int trapType;
	public int mapId;
	public int onType;
	public int triggerEventId = -1;
	public int explosionDamage;
	public int poisonDamage;
	public int poisonTurn;
	public int darkDownHit;
	public int darkTurn;
	public int stanTurn;

	/// <summary>
	/// このユニットが踏むと発動するか
	/// </summary>
	public bool checkOn( UnitObject _unit ) {
		// onType 1 fires for any unit on the ally side; checkEnemy counts friend units as allies,
		// so friend units fire it as well.
		if( onType == 1 ) return ! RouteObject.checkEnemy( _unit.attribute, UnitObject.ATTRIBUTE_ALLY );
		if( onType == 2 ) return _unit.attribute == UnitObject.ATTRIBUTE_ENEMY;
		// onType 0, and any value other than 1 or 2, fires for every unit.
		return true;
	}

	/// <summary>
	/// 中断保存用
	/// </summary>
	public JSONObject getInterruptData() {
		// Each field is written under its own name, so a field added to this class also has to be
		// added here to be kept in an interrupt save.
		JSONObject data = new JSONObject();
		data.AddField( "trapType", trapType );
		data.AddField( "mapId", mapId );
		data.AddField( "onType", onType );
		data.AddField( "triggerEventId", triggerEventId );
		data.AddField( "explosionDamage", explosionDamage );
		data.AddField( "poisonDamage", poisonDamage );
		data.AddField( "poisonTurn", poisonTurn );
		data.AddField( "darkDownHit", darkDownHit );
		data.AddField( "darkTurn", darkTurn );
		data.AddField( "stanTurn", stanTurn );
		return data;
	}
}
