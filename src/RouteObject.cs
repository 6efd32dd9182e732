using System.Collections.Generic;

/// <summary>
/// マスごとの経路探索と攻撃・回復範囲
/// search floods the map from this chip: movePower is the move left on arriving plus one, so a
/// chip the unit can reach holds 1 or more, and befor names the chip it came from (the start
/// names itself; null is unreached). Chips held by a hostile unit or a closed door stop the flood.
/// With enemyOverAreaflag the flood goes on past the unit's move, with 0 or less, so that a route
/// toward a far target is known.
/// </summary>
public class RouteObject {

	public static bool enemyOverAreaflag;

	public MapChipObject befor;
	public int movePower;
	public int moveNumber;		// 出発マスからの歩数
	private bool attackRange;
	private bool healRange;

	private MapChipObject mapChip;
	private List<List<MapChipObject>> map;
	public List<MapChipObject> next = new List<MapChipObject>();

	public RouteObject( MapChipObject _mapChip ) {
		mapChip = _mapChip;
	}

	/// <summary>
	/// 隣のマス（上下左右）を繋ぐ
	/// </summary>
	public void setNext( List<List<MapChipObject>> _map ) {
		map = _map;
		next.Clear();
		int x = mapChip.posX;
		int y = mapChip.posY;
		if( 0 < y ) next.Add( _map[x][y - 1] );
		if( y < _map[x].Count - 1 ) next.Add( _map[x][y + 1] );
		if( 0 < x ) next.Add( _map[x - 1][y] );
		if( x < _map.Count - 1 ) next.Add( _map[x + 1][y] );
	}

	public void clear() {
		befor = null;
		movePower = 0;
		moveNumber = 0;
		attackRange = false;
		healRange = false;
	}

	public bool chechActive() {
		return befor != null && 0 < movePower;
	}

	public int getMovePower() {
		return movePower;
	}

	public bool chechAttackRange() {
		return attackRange;
	}

	public bool chechHealRange() {
		return healRange;
	}

	/// <summary>
	/// ここまでの経路（先頭がこのマス、末尾が出発マス）
	/// </summary>
	public void getMoveList( List<MapChipObject> _list ) {
		MapChipObject chip = mapChip;
		while( chip != null ) {
			_list.Add( chip );
			RouteObject route = chip.getRouteObject( 0 );
			chip = route.befor == chip ? null : route.befor;
		}
	}

	/// <summary>
	/// 移動範囲と、そこから届く（移動範囲外の）攻撃・回復範囲
	/// </summary>
	public void search( UnitObject _unit, int _move, int _attackMax, int _healMax, int _attribute, bool _routeOnly = false ) {
		int moveType = _unit.getParamMoveType();
		befor = mapChip;
		movePower = _move + 1;
		moveNumber = 0;
		List<MapChipObject> open = new List<MapChipObject>();
		open.Add( mapChip );
		while( 0 < open.Count ) {
			MapChipObject chip = open[0];
			open.RemoveAt( 0 );
			int power = chip.getRouteObject( 0 ).movePower;
			foreach( MapChipObject nextChip in chip.getRouteObject( 0 ).next ) {
				if( ! nextChip.checkMoveCost( moveType ) ) continue;
				if( nextChip.getUnitObject() != null && checkEnemy( nextChip.getUnitObject().attribute, _attribute ) ) continue;
				if( nextChip.getMapObject() != null && nextChip.getMapObject().checkBlock() ) continue;
				int nextPower = power - nextChip.getMoveCost( moveType );
				if( nextPower <= 0 && ! enemyOverAreaflag && ! _routeOnly ) continue;
				RouteObject route = nextChip.getRouteObject( 0 );
				if( route.befor != null && nextPower <= route.movePower ) continue;
				route.befor = chip;
				route.movePower = nextPower;
				route.moveNumber = chip.getRouteObject( 0 ).moveNumber + 1;
				open.Add( nextChip );
			}
		}
		if( _routeOnly ) return;
		for( int x = 0; x < map.Count; x++ ) {
			for( int y = 0; y < map[x].Count; y++ ) {
				if( map[x][y].getRouteObject( 0 ).chechActive() ) {
					setRange( map[x][y], _unit.getAttackRangeMin(), _attackMax, _unit.getHealRangeMin(), _healMax, true );
				}
			}
		}
	}

	/// <summary>
	/// このマスから届く攻撃・回復範囲
	/// </summary>
	public void search( UnitObject _unit, int _attackMax, int _healMax, int _attribute ) {
		setRange( mapChip, _unit.getAttackRangeMin(), _attackMax, _unit.getHealRangeMin(), _healMax, false );
	}

	private void setRange( MapChipObject _from, int _attackMin, int _attackMax, int _healMin, int _healMax, bool _outOfMoveOnly ) {
		for( int x = 0; x < map.Count; x++ ) {
			for( int y = 0; y < map[x].Count; y++ ) {
				if( _outOfMoveOnly && map[x][y].getRouteObject( 0 ).chechActive() ) continue;
				int distance = System.Math.Abs( x - _from.posX ) + System.Math.Abs( y - _from.posY );
				RouteObject range = map[x][y].attackRangeObject;
				// 範囲 0～0 は武器( 杖 )が無い
				if( 0 < _attackMax && _attackMin <= distance && distance <= _attackMax ) range.attackRange = true;
				if( 0 < _healMax && _healMin <= distance && distance <= _healMax ) range.healRange = true;
			}
		}
	}

	/// <summary>
	/// 敵対する属性か（味方と友軍は同じ側）
	/// </summary>
	public static bool checkEnemy( int _attribute_1, int _attribute_2 ) {
		return getSide( _attribute_1 ) != getSide( _attribute_2 );
	}

	private static int getSide( int _attribute ) {
		return _attribute == UnitObject.ATTRIBUTE_FRIEND ? UnitObject.ATTRIBUTE_ALLY : _attribute;
	}
}
