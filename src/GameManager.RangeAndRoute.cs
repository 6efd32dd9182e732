/*
 * Builds and draws the move, attack and heal ranges shown on the map grid, and turns a stored
 * route into the chips a unit will walk through. Each pass over the grid covers only the movable
 * rectangle from GlobalData, with mapMovePossible_w and _h used as exclusive end indices. A search
 * started from a unit's current chip fills each chip's route object (movePower, befor, moveNumber)
 * and attack-range object. The methods here then read those fields to set flash codes and
 * colliders, fill target lists or pick destination chips, so a search has to run before them.
 * offFlashMapChipAll and clearSearchMapChipAll reset that per-chip state.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections;
using System.Collections.Generic;

public partial class GameManager : MonoBehaviour {

    /// <summary>
    /// Runs after the chip pass in both setMovePossible methods. It makes one collider call on
    /// every unit in unitList and on every object in mapObjectList, and it does not skip dead
    /// units.
    /// </summary>
    public void setUnitMapChipCollider() { for (int i=0;i<unitList.Count;i++) unitList[i].setUnitMapChipCollider();        for (int i=0;i<mapObjectList.Count;i++) mapObjectList[i].setMapChipCollider();    }

    /// <summary>
    /// Full reset of the movable rectangle: each chip gets flash code -1, its collider off, and its
    /// route and attack-range data cleared. areaDrawUnit calls this first, so every danger-area
    /// redraw starts from a blank grid. Chips outside the rectangle are left as they are.
    /// </summary>
    public void offFlashMapChipAll()
    {
        for ( int x = GlobalData.Get().mapMovePossible_x; x < GlobalData.Get().mapMovePossible_w; x++ )
        {
            for ( int y = GlobalData.Get().mapMovePossible_y; y < GlobalData.Get().mapMovePossible_h; y++ )
            {
                map[x][y].setActiveFlash( -1, 0 );
                map[x][y].setActiveCollider( false );
                map[x][y].clearRouteObject();
                map[x][y].attackRangeObject.clear();
            }
        }
    }

    /// <summary>
    /// Clears only the search data and leaves flash codes and colliders alone. areaDrawUnit ends
    /// with this call, so the drawn danger areas stay visible while the route data they were built
    /// from is wiped before the next search reads the grid.
    /// </summary>
    public void clearSearchMapChipAll()
    {
        for ( int x = GlobalData.Get().mapMovePossible_x; x < GlobalData.Get().mapMovePossible_w; x++ )
        {
            for ( int y = GlobalData.Get().mapMovePossible_y; y < GlobalData.Get().mapMovePossible_h; y++ )
            {
                map[x][y].clearRouteObject();
                map[x][y].attackRangeObject.clear();
            }
        }
    }

    /// <summary>
    /// Both this method and getMapChipY return a component of the chip transform's localPosition,
    /// not a grid index. _x and _y must already be valid indexes into map.
    /// </summary>
    private float getMapChipX( int _x, int _y )
    {
        return map[_x][_y].transform.localPosition.x;
    }
    
    private float getMapChipY( int _x, int _y )
    {
        return map[_x][_y].transform.localPosition.y;
    }
    
    /// <summary>
    /// Coroutine that runs one route search from _unit's current chip and then yields once. The
    /// search finishes before the yield, and searchUnitRouteFlg is set to true just before it, so a
    /// caller can poll that flag. The static RouteObject.enemyOverAreaflag is raised only for this
    /// search and lowered again right after it. The target checks read actionUnit, not _unit.
    /// </summary>
    private IEnumerator searchUnitRoute( UnitObject _unit )
    {
        // Any of three conditions raises the flag: a value of 0 or more in one of the three target
        // ids, or a non-null chest chip below. All four branches set the same value, so one hit is
        // enough.
        if (0 <= actionUnit.moveTargetUnitMapId)
        {
            RouteObject.enemyOverAreaflag = true;
        }
        else if (0 <= actionUnit.moveTargetUnitId)
        {
            RouteObject.enemyOverAreaflag = true;
        }
        else if (0 <= actionUnit.moveTargetClassId)
        {
            RouteObject.enemyOverAreaflag = true;
        }

        if (actionUnit.targetChestMapChip != null)
        {
            RouteObject.enemyOverAreaflag = true;
        }

        // With aiNearAttack 1 or aiMoveState 2 the search gets a move power of 0 instead of
        // getParamMove(). Attack and heal ranges are 0 in both branches.
        if (_unit.aiNearAttack == 1 || actionUnit.aiMoveState == 2)
        {
                _unit.getNowMapChip().getRouteObject( 0 ).search( _unit, 0, 0, 0, _unit.attribute, true );
        }
        else
        {
                _unit.getNowMapChip().getRouteObject( 0 ).search( _unit, _unit.getParamMove(), 0, 0, _unit.attribute, true );
        }

        // Lowered here so that later searches, such as the ones in setMovePossibleAlly, run
        // without the flag unless they raise it themselves.
        RouteObject.enemyOverAreaflag = false;
        searchUnitRouteFlg = true;
        
        yield return null;
    }

    /// <summary>
    /// Draws the selectable ranges for _unit. One search runs with its move, attack max and heal
    /// max, then one pass turns each chip's route and range state into a flash code and, for
    /// reachable empty chips, a collider. The unit's attack and heal ranges are also stored in
    /// GlobalData for other code to read. With _resetFlashArea true, the enemy danger areas are
    /// redrawn first, so their codes are on the grid when the type-1 tests below run.
    /// </summary>
    private void setMovePossibleAlly(UnitObject _unit, bool _drawOnlyFlag, bool _resetFlashArea)
    {
        if (_resetFlashArea)
        {
            areaDrawUnit();
        }        

        // Reset before the search. Every flash below takes (moveRangeMax - movePower) * 0.05 as
        // its second argument: moveRangeMax 5 and movePower 3 give 0.1.
        moveRangeMax = 0;

        int attackMax    = _unit.getAttackRangeMax();
        int attackMin    = _unit.getAttackRangeMin();

        GlobalData.Get().activeUnitAttackRangeMax    = attackMax;
        GlobalData.Get().activeUnitAttackRangeMin    = attackMin;

        int healMax        = _unit.getHealRangeMax();
        int healMin        = _unit.getHealRangeMin();

        GlobalData.Get().activeUnitHealRangeMax    = healMax;
        GlobalData.Get().activeUnitHealRangeMin    = healMin;

        // The search runs before the loop so the loop reads this unit's route and range flags.
        _unit.getNowMapChip().getRouteObject( 0 ).search( _unit, _unit.getParamMove(),attackMax, healMax, _unit.attribute );

        for ( int x = GlobalData.Get().mapMovePossible_x; x < GlobalData.Get().mapMovePossible_w; x++ )
        {
            for ( int y = GlobalData.Get().mapMovePossible_y; y < GlobalData.Get().mapMovePossible_h; y++ )
            {
                // The chip holding actionUnit gets its own code, 8 or 3, instead of the move,
                // attack and heal codes the other chips get.
                if ( actionUnit != null && map[x][y].getUnitObject() == actionUnit ) 
                {
                    // setMovePossibleEnemy marks every chip of a danger area with code 1. So each
                    // ==1 test in this loop picks the alternate code (8, 7 or 6) for chips inside
                    // such an area.
                    if ( map[x][y].getActiveFlashType() == 1 )
                    {
                        map[x][y].setActiveFlash( 8, ( moveRangeMax - map[x][y].getRouteObject( 0 ).getMovePower() ) * 0.05f );
                    }
                    else
                    {
                        map[x][y].setActiveFlash( 3, ( moveRangeMax - map[x][y].getRouteObject( 0 ).getMovePower() ) * 0.05f );
                    }
                }
                else
                {
                    // A chip that is in several sets gets the move call first, then the attack
                    // call, then the heal call with code 2, in that order within the same
                    // iteration.
                    if ( map[x][y].getRouteObject( 0 ).chechActive() )
                    {
                        if ( map[x][y].getActiveFlashType() == 1 )
                        {
                            map[x][y].setActiveFlash( 7, ( moveRangeMax - map[x][y].getRouteObject( 0 ).getMovePower() ) * 0.05f );
                        }
                        else
                        {
                            map[x][y].setActiveFlash( 0, ( moveRangeMax - map[x][y].getRouteObject( 0 ).getMovePower() ) * 0.05f );
                        }
    
                        // 移動表示のみは壁にあたるとそこからは行けないようにコリジョンを消す
                        if ( _drawOnlyFlag == false && map[x][y].getUnitObject() == null )
                        {
                            map[x][y].setActiveCollider( true );
                        }
                    }
    
                    if ( map[x][y].attackRangeObject.chechAttackRange() )
                    {
                        int movePower = map[x][y].getRouteObject( 0 ).getMovePower();
                        // Chips in attack range that the route did not reach can carry a negative
                        // movePower. Clamping it to 0 caps the argument at moveRangeMax * 0.05:
                        // moveRangeMax 4 and movePower -1 give 0.2 rather than 0.25.
                        if ( movePower < 0 )
                        {
                            movePower = 0;
                        }
                        if ( map[x][y].getActiveFlashType() == 1 )
                        {
                            map[x][y].setActiveFlash( 6, ( moveRangeMax - movePower ) * 0.05f );
                        }
                        else
                        {
                            map[x][y].setActiveFlash( 1, ( moveRangeMax - movePower ) * 0.05f );
                        }
                    }
    
                    // Heal range has a single code, 2, with no danger-area variant, and its
                    // argument uses the unclamped movePower.
                    if ( map[x][y].attackRangeObject.chechHealRange() )
                    {
                        map[x][y].setActiveFlash( 2, ( moveRangeMax - map[x][y].getRouteObject( 0 ).getMovePower() ) * 0.05f );
                    }
                }
            }
        }

        setUnitMapChipCollider();
    }

    /// <summary>
    /// Draws a danger area. It makes the same search and GlobalData writes as setMovePossibleAlly,
    /// but every chip that is reachable or in attack range gets code 1, and the chip pass turns on
    /// no collider. The heal range is stored and passed to the search, yet no chip is flashed for
    /// it. areaDrawUnit calls this with _checkUnitFlashArea false; passing true there would
    /// re-enter areaDrawUnit from itself without end.
    /// </summary>
    private void setMovePossibleEnemy(UnitObject _unit, bool _drawOnlyFlag, bool _checkUnitFlashArea)
    {
        if ( true == _checkUnitFlashArea )
        {
            areaDrawUnit();
        }

        moveRangeMax = 0;

        int attackMax = _unit.getAttackRangeMax();
        int attackMin = _unit.getAttackRangeMin();

        GlobalData.Get().activeUnitAttackRangeMax = attackMax;
        GlobalData.Get().activeUnitAttackRangeMin = attackMin;


        int healMax = _unit.getHealRangeMax();
        int healMin = _unit.getHealRangeMin();

        GlobalData.Get().activeUnitHealRangeMax = healMax;
        GlobalData.Get().activeUnitHealRangeMin = healMin;

        _unit.getNowMapChip().getRouteObject( 0 ).search( _unit, _unit.getParamMove(), attackMax, healMax, _unit.attribute );

        for ( int x = GlobalData.Get().mapMovePossible_x; x < GlobalData.Get().mapMovePossible_w; x++ )
        {
            for ( int y = GlobalData.Get().mapMovePossible_y; y < GlobalData.Get().mapMovePossible_h; y++ )
            {
                // Nothing in this method resets earlier codes, so repeated calls from areaDrawUnit
                // lay each unit's area over the ones already drawn.
                if ( map[x][y].getRouteObject(0).chechActive() )
                {
                    map[x][y].setActiveFlash( 1, ( moveRangeMax - map[x][y].getRouteObject( 0 ).getMovePower()   ) * 0.05f );
                    if ( map[x][y].getUnitObject() == actionUnit )
                    {
                        map[x][y].setActiveFlash( 1, ( moveRangeMax - map[x][y].getRouteObject( 0 ).getMovePower() ) * 0.05f );
                    }
                }

                if ( map[x][y].attackRangeObject.chechAttackRange() )
                {
                    map[x][y].setActiveFlash( 1, ( moveRangeMax - map[x][y].getRouteObject( 0 ).getMovePower() ) * 0.05f );
                    if ( map[x][y].getUnitObject() == actionUnit )
                    {
                        map[x][y].setActiveFlash( 1, ( moveRangeMax - map[x][y].getRouteObject( 0 ).getMovePower() ) * 0.05f );
                    }
                }
            }
        }

        setUnitMapChipCollider();
    }
    
    /// <summary>
    /// Turns the stored route to (_x, _y) into waypoints added to _targetUnit through
    /// addNextMapChip, and returns whether the last waypoint lands on the goal. If only units
    /// sharing _targetUnit's attribute block the route, the goal first moves to a free side chip
    /// next to the route. The walk then keeps only the chips where the route turns, plus the chip
    /// it stops on. Occupied turning chips wait in a pending list until an empty chip follows, so
    /// no waypoint is left standing on a unit.
    /// </summary>
    private bool mapChipMove(UnitObject _targetUnit,int _x,int _y)
    {
        bool    rtnFlag        = true;

        // goalX and goalY can change to the side chip below, and the return value compares against
        // the updated pair.
        int goalX = _x;
        int goalY = _y;

        // 相手ユニットの移動先データ
        List<MapChipObject>    mapChipList            = new List<MapChipObject>();
        // Fills the list with the stored route to (goalX, goalY). The walk below reads it from the last
        // index down and takes consecutive entries as neighbouring steps.
        map[goalX][goalY].getRouteObject(0).getMoveList(mapChipList);

        // Only routes of three or more chips are checked for the ally block.
        if ( 2 < mapChipList.Count )
        {
            // The flag stays true when every entry except the last one, among those with movePower
            // above 0, holds a unit of _targetUnit's attribute. Entries with movePower 0 or less
            // are not tested at all.
            bool    allAllyFlag    = true;
            for ( int i = 0; i < mapChipList.Count-1; ++i )
            {
                if ( 0 < mapChipList[i].getRouteObject( 0 ).getMovePower() )
                {
                    if ( mapChipList[i].getUnitObject() == null || mapChipList[i].getUnitObject().attribute != _targetUnit.attribute )
                    {
                        allAllyFlag    = false;
                        break;
                    }
                }
            }

            if ( true == allAllyFlag )
            {
                // 目的地アンカー
                MapChipObject    anchorMapChip    = null;
    
                // 脇道のあるマスを探す
                for ( int i = 0; i < mapChipList.Count-1; ++i )
                {
                    // Each of the four neighbours of each route chip is tested only when it lies
                    // inside the movable rectangle. Among those with movePower above 0 and no
                    // unit, the one with the smallest movePower becomes the anchor; on a tie the
                    // first one found stays.
                    if ( GlobalData.Get().mapMovePossible_y < mapChipList[i].posY )
                    {
                        MapChipObject    checkMapChip    = map[mapChipList[i].posX][mapChipList[i].posY-1];
                        if ( 0 < checkMapChip.getRouteObject( 0 ).getMovePower() )
                        {
                            if ( null == checkMapChip.getUnitObject() )
                            {
                                if ( anchorMapChip == null || checkMapChip.getRouteObject( 0 ).getMovePower() < anchorMapChip.getRouteObject( 0 ).getMovePower() )
                                {
                                    anchorMapChip    = checkMapChip;
                                }
                            }
                        }
                    }
                    if ( mapChipList[i].posY < GlobalData.Get().mapMovePossible_h - 1 )
                    {
                        MapChipObject    checkMapChip    = map[mapChipList[i].posX][mapChipList[i].posY+1];
                        if ( 0 < checkMapChip.getRouteObject( 0 ).getMovePower() )
                        {
                            if ( null == checkMapChip.getUnitObject() )
                            {
                                if ( anchorMapChip == null || checkMapChip.getRouteObject( 0 ).getMovePower() < anchorMapChip.getRouteObject( 0 ).getMovePower() )
                                {
                                    anchorMapChip    = checkMapChip;
                                }
                            }
                        }
                    }
                    if ( GlobalData.Get().mapMovePossible_x < mapChipList[i].posX )
                    {
                        MapChipObject    checkMapChip    = map[mapChipList[i].posX-1][mapChipList[i].posY];
                        if ( 0 < checkMapChip.getRouteObject( 0 ).getMovePower() )
                        {
                            if ( null == checkMapChip.getUnitObject() )
                            {
                                if ( anchorMapChip == null || checkMapChip.getRouteObject( 0 ).getMovePower() < anchorMapChip.getRouteObject( 0 ).getMovePower() )
                                {
                                    anchorMapChip    = checkMapChip;
                                }
                            }
                        }
                    }
                    if ( mapChipList[i].posX < GlobalData.Get().mapMovePossible_w - 1 )
                    {
                        MapChipObject    checkMapChip    = map[mapChipList[i].posX+1][mapChipList[i].posY];
                        if ( 0 < checkMapChip.getRouteObject( 0 ).getMovePower() )
                        {
                            if ( null == checkMapChip.getUnitObject() )
                            {
                                if ( anchorMapChip == null || checkMapChip.getRouteObject( 0 ).getMovePower() < anchorMapChip.getRouteObject( 0 ).getMovePower() )
                                {
                                    anchorMapChip    = checkMapChip;
                                }
                            }
                        }
                    }
                }

                // With no free side chip, the original goal and route are kept.
                if ( null != anchorMapChip )
                {
                    goalX = anchorMapChip.posX;
                    goalY = anchorMapChip.posY;
                    mapChipList.Clear();
                    map[goalX][goalY].getRouteObject(0).getMoveList(mapChipList);
                }
            }
        }

        List<MapChipObject>    pendingMapChipList    = new List<MapChipObject>();
        MapChipObject            tmpMapChip    = null;

        int                findFlag    = 0;    // 0: 検索開始  1:X方向から  2:Y方向から

        // The walk starts at the last index and moves toward index 0. cursor is the chip at
        // startNum and bef is the next one, list[startNum-1].
        int                startNum    = mapChipList.Count-1;
        bool            endFlag    = false;

        // A route of 0 or 1 chips has no step to walk. Nothing is added, and the result rests on
        // getMoveEndMapChip alone.
        if ( mapChipList.Count < 2 )
        {
            endFlag    = true;
        }

        while ( endFlag == false )
        {
            MapChipObject    cursor    = mapChipList[startNum];
            MapChipObject    bef        = mapChipList[startNum-1];

            // ユニットが居なくて移動可能ならば
            if(cursor.getUnitObject()==null)
            {
                // Reaching an empty chip releases the occupied turning chips held so far, in the
                // order they were met. It also makes this chip the fallback stop in tmpMapChip.
                if(0<pendingMapChipList.Count)
                {
                    for( int i = 0; i < pendingMapChipList.Count; i++ )
                    {
                        _targetUnit.addNextMapChip(pendingMapChipList[i]);
                    }
                    pendingMapChipList.Clear();
                }
                tmpMapChip = cursor;
            }
            // 方向の制御
            // X方向なら
            if ( findFlag == 0 )
            {
                // The first step only records its axis: findFlag 1 when the X positions differ, 2
                // otherwise. Later steps compare against that axis to spot a turn.
                if ( cursor.posX != bef.posX )
                {
                    findFlag    = 1;
                }
                else
                {
                    findFlag    = 2;
                }
            }
            else if ( findFlag == 1 )
            {
                // A Y change while moving along X means cursor is a corner. An empty corner is
                // added at once and clears the fallback; an occupied one waits in pending. The Y
                // branch below mirrors this.
                if ( cursor.posY != bef.posY )
                {
                    if ( cursor.getUnitObject() != null )
                    {
                        pendingMapChipList.Add( cursor );
                    }
                    else
                    {
                        _targetUnit.addNextMapChip( cursor );
                        tmpMapChip = null;
                    }
                    findFlag = 2;
                }
            }
            // Y方向なら
            else
            {
                if ( cursor.posX != bef.posX )
                {
                    if ( cursor.getUnitObject() != null )
                    {
                        pendingMapChipList.Add( cursor );
                    }
                    else
                    {
                        _targetUnit.addNextMapChip( cursor );
                        tmpMapChip = null;
                    }
                    findFlag = 1;
                }
            }
            // 列の終わりを見つけたら
            if ( bef.getActiveFlashType() == 1 )
            {
                // The walk stops before a chip flashed 1, and the last empty chip seen becomes the
                // final waypoint.
                endFlag = true;
                if ( tmpMapChip != null )
                {
                    _targetUnit.addNextMapChip( tmpMapChip );
                    tmpMapChip = null;
                }
            }
            // 移動力が残っていない場合
            else if ( bef.getRouteObject( 0 ).movePower <= 0 )
            {
                // ユニットがあるなら
                if ( cursor.getUnitObject() != null )
                {
                    // When bef has no move power left, the walk ends at cursor. On an empty
                    // cursor, any pending chips and then cursor are added; on an occupied one,
                    // only the fallback empty chip is added.
                    endFlag = true;
                    if ( tmpMapChip != null )
                    {
                        _targetUnit.addNextMapChip( tmpMapChip );
                        tmpMapChip = null;
                    }
                }
                else
                {
                    endFlag = true;
                    if ( 0 < pendingMapChipList.Count )
                    {
                        for( int i = 0; i < pendingMapChipList.Count; i++ )
                        {
                            _targetUnit.addNextMapChip(pendingMapChipList[i]);
                        }
                        pendingMapChipList.Clear();
                    }
                    _targetUnit.addNextMapChip( cursor );
                }
            }
            // リストの始まりなら
            else if ( startNum == 1 )
            {
                // startNum 1 means bef is list[0], the far end of the route. If it is empty, it is
                // added after any pending chips; otherwise the walk stops at the fallback chip.
                endFlag = true;
                // マップチップをつなげる
                if ( bef.getUnitObject() == null )
                {
                    if ( 0 < pendingMapChipList.Count )
                    {
                        for( int i = 0; i < pendingMapChipList.Count; i++ )
                        {
                            _targetUnit.addNextMapChip( pendingMapChipList[i] );
                        }
                        pendingMapChipList.Clear();
                    }
                    _targetUnit.addNextMapChip( bef );
                }
                else if ( tmpMapChip != null )
                {
                    _targetUnit.addNextMapChip( tmpMapChip );
                    tmpMapChip = null;
                }
            }
            // Example: index 2 is (0,0) holding the mover, index 1 is (1,0) and index 0 is (1,1),
            // both empty with movePower above 0. Step one sets findFlag 1 from the X change. Step
            // two finds (1,0) empty, sees the Y change and adds it as a corner. Since startNum is
            // then 1 and (1,1) is empty, that chip is added too, giving waypoints (1,0) and (1,1).
            startNum--;
        }
        mapChipList.Clear();

        MapChipObject    moveEndChip    = _targetUnit.getMoveEndMapChip();
        // True only when a final chip exists and matches goalX and goalY. After the side-chip
        // switch, that pair is the anchor, not (_x, _y).
        if ( null == moveEndChip || moveEndChip.posX != goalX || moveEndChip.posY != goalY )
        {
            rtnFlag    = false;
        }
        else
        {
            rtnFlag    = true;
        }

        return rtnFlag;
    }
    
    /// <summary>
    /// Runs an attack and heal range search from actionUnit's chip and rebuilds attackTargetList,
    /// healTargetList and medicalTargetList from it. The lists are filled whatever _drawActive is.
    /// A value of 1 also flashes the attack range and gives enemy units colliders, 2 flashes the
    /// heal range and turns on colliders of heal targets, and any other value draws nothing.
    /// </summary>
    private void drawAttackRange( int _drawActive )
    {
        int attackMax    = actionUnit.getAttackRangeMax();
        int attackMin    = actionUnit.getAttackRangeMin();

        GlobalData.Get().activeUnitAttackRangeMax    = attackMax;
        GlobalData.Get().activeUnitAttackRangeMin    = attackMin;

        int healMax    = actionUnit.getHealRangeMax();
        int healMin    = actionUnit.getHealRangeMin();

        GlobalData.Get().activeUnitHealRangeMax        = healMax;
        GlobalData.Get().activeUnitHealRangeMin        = healMin;

        MapChipObject    nowMapChip = actionUnit.getNowMapChip();
        // This search covers attack and heal ranges only, not movement, so targets are found from
        // the chip actionUnit stands on now.
        map[nowMapChip.posX][nowMapChip.posY].attackRangeObject.search( actionUnit, attackMax, healMax, actionUnit.attribute );

        // Existing lists are cleared and reused; each list is created only when it is null.
        if ( attackTargetList != null )
        {
            attackTargetList.Clear();
        }
        else
        {
            attackTargetList    = new List<UnitObject>();
        }

        if ( healTargetList != null )
        {
            healTargetList.Clear();
        }
        else
        {
            healTargetList    = new List<UnitObject>();
        }

        if ( medicalTargetList != null )
        {
            medicalTargetList.Clear();
        }
        else
        {
            medicalTargetList    = new List<UnitObject>();
        }

        for ( int x = GlobalData.Get().mapMovePossible_x; x < GlobalData.Get().mapMovePossible_w; x++ )
        {
            for ( int y = GlobalData.Get().mapMovePossible_y; y < GlobalData.Get().mapMovePossible_h; y++ )
            {
                if ( map[x][y].attackRangeObject.chechAttackRange() )
                {
                    // Only chips still unflashed (-1, as offFlashMapChipAll leaves them) or
                    // flashed 1 count for attack. Chips with any other code are skipped for
                    // targets as well as for drawing.
                    if ( ( map[x][y].getActiveFlashType() == -1 ) ||
                         ( map[x][y].getActiveFlashType() == 1 )
                         )
                    {
                        UnitObject    unitObject = map[x][y].getUnitObject();
    
                        if ( unitObject != null )
                        {
                            if ( _drawActive == 1 )
                            {
                                unitObject.setMapChipFlash( 1, 0 );
                            }
                            // A unit in range is flashed whatever its side, but only units whose
                            // attribute differs from actionUnit's become attack targets.
                            if ( unitObject != null && unitObject.attribute != actionUnit.attribute )
                            {
                                if ( _drawActive == 1 )
                                {
                                    unitObject.setUnitMapChipCollider();
                                }
                                attackTargetList.Add( unitObject );
                            }
                        }
                        else
                        {
                            if ( _drawActive == 1 )
                            {
                                map[x][y].setActiveFlash( 1, 0 );
                            }
                        }
                    }
                }
    
                if ( map[x][y].attackRangeObject.chechHealRange() )
                {
                    if ( _drawActive == 2 )
                    {
                        map[x][y].setActiveFlash( 2, 0 );
                    }
    
                    UnitObject unitObject = map[x][y].getUnitObject();
                    // Heal targets must share actionUnit's attribute and have current HP below
                    // maximum. A unit at full HP can still be a medical target when checkMedical()
                    // is true and actionUnit's equipped weapon type is 7, and a unit can land in
                    // both lists.
                    if ( unitObject != null && unitObject.attribute == actionUnit.attribute )
                    {
                        if ( unitObject.getParamHpNow() < unitObject.getParamHpMax() )
                        {
                            if ( _drawActive == 2 )
                            {
                                map[x][y].setActiveCollider( true );
                            }
                            healTargetList.Add( unitObject );
                        }
    
                        if ( unitObject.checkMedical() && actionUnit.getEquipWeaponType() == 7 )
                        {
                            if ( _drawActive == 2 )
                            {
                                map[x][y].setActiveCollider( true );
                            }
                            medicalTargetList.Add( unitObject );
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shades the strips between the camera area and the playable area on each side. The four
    /// sprites are created once and reused: the left one, the right one rotated 180, the top one
    /// rotated 270 and the bottom one rotated 90.
    /// </summary>
    private void setMapChipAreaOutSprite()
    {
        if ( mapChipAreaOutSpriteLeft == null )
        {
            mapChipAreaOutSpriteLeft    = MapChipAreaOutSprite.CreateObject( mapLayerPanel[MAP_LAYER_EFFECT].gameObject, 0, 0 );
        }
        if ( mapChipAreaOutSpriteRight == null )
        {
            mapChipAreaOutSpriteRight    = MapChipAreaOutSprite.CreateObject( mapLayerPanel[MAP_LAYER_EFFECT].gameObject, 0, 0 );
            Util.setRotation( mapChipAreaOutSpriteRight.gameObject, 180 );
        }
        if ( mapChipAreaOutSpriteTop == null )
        {
            mapChipAreaOutSpriteTop    = MapChipAreaOutSprite.CreateObject( mapLayerPanel[MAP_LAYER_EFFECT].gameObject, 0, 0 );
            Util.setRotation( mapChipAreaOutSpriteTop.gameObject, 270 );
        }
        if ( mapChipAreaOutSpriteBottom == null )
        {
            mapChipAreaOutSpriteBottom    = MapChipAreaOutSprite.CreateObject( mapLayerPanel[MAP_LAYER_EFFECT].gameObject, 0, 0 );
            Util.setRotation( mapChipAreaOutSpriteBottom.gameObject, 90 );
        }

        // mx and my are the first movable column and row; mw and mh count the columns and rows
        // past the movable area on the right and bottom. The camera values are read the same way,
        // so each d is the width in chips of the strip between the camera area and the movable
        // area on that side.
        int             mx    = GlobalData.Get().mapMovePossible_x;
        int             my    = GlobalData.Get().mapMovePossible_y;
        int             mw    = GlobalData.Get().mapChipNumber_w - GlobalData.Get().mapMovePossible_w;
        int             mh    = GlobalData.Get().mapChipNumber_h - GlobalData.Get().mapMovePossible_h;

        int             cx    = GlobalData.Get().cameraMoveArea_x;
        int             cy    = GlobalData.Get().cameraMoveArea_y;
        int             cw    = GlobalData.Get().cameraMoveArea_w;
        int             ch    = GlobalData.Get().cameraMoveArea_h;

        // A strip is drawn only when its d is above 0; otherwise its sprite is hidden.
        float           d1    = mx - cx;
        float           d2    = mw - cw;
        float           d3    = my - cy;
        float           d4    = mh - ch;

        // Chip column i is centred at x = i * MAP_CHIP_SIZE, so p1 is the middle of columns cx to
        // mx-1. Example: cx 1 and mx 3 give d1 2 and p1 1.5 chips, midway between columns 1 and 2,
        // less one unit.
        float          p1    = ( mx + cx - 1 ) * DefineData.MAP_CHIP_SIZE / 2.0f - 1;
        // Mirror of p1 for the right side. Example: with 20 columns, mw 3 and cw 1, the strip
        // covers columns 17 and 18, and (20 - 2) * size - size/2 puts its centre at 17.5 chips,
        // plus one unit.
        float          p2    = ( GlobalData.Get().mapChipNumber_w - ( mw + cw ) / 2.0f ) * DefineData.MAP_CHIP_SIZE - DefineData.MAP_CHIP_SIZE / 2.0f + 1;
        // Rows grow toward negative y, hence the sign flip; p3 and p4 mirror p1 and p2 for the top
        // and bottom strips.
        float          p3    = -( my + cy - 1 ) * DefineData.MAP_CHIP_SIZE / 2.0f + 1;
        float          p4    = -( GlobalData.Get().mapChipNumber_h - ( mh + ch ) / 2.0f ) * DefineData.MAP_CHIP_SIZE + DefineData.MAP_CHIP_SIZE / 2.0f - 1;

        if ( 0 < d1 )
        {
            mapChipAreaOutSpriteLeft.gameObject.SetActive( true );
            // The sprite is scaled d1 chips wide and one row taller than the map, and centred on
            // the map's middle row at -(rows - 1) * size / 2.
            Util.set_scale( mapChipAreaOutSpriteLeft.gameObject, d1, GlobalData.Get().mapChipNumber_h + 1.0f );
            Util.set_xy( mapChipAreaOutSpriteLeft.gameObject, p1, -GlobalData.Get().mapChipNumber_h * DefineData.MAP_CHIP_SIZE / 2.0f + DefineData.MAP_CHIP_SIZE / 2.0f );
        }
        else
        {
            mapChipAreaOutSpriteLeft.gameObject.SetActive( false );
        }

        if ( 0 < d2 )
        {
            mapChipAreaOutSpriteRight.gameObject.SetActive( true );
            Util.set_scale( mapChipAreaOutSpriteRight.gameObject, d2, GlobalData.Get().mapChipNumber_h + 1.0f );
            Util.set_xy( mapChipAreaOutSpriteRight.gameObject, p2, -GlobalData.Get().mapChipNumber_h * DefineData.MAP_CHIP_SIZE / 2.0f + DefineData.MAP_CHIP_SIZE / 2.0f );
        }
        else
        {
            mapChipAreaOutSpriteRight.gameObject.SetActive( false );
        }

        if ( 0 < d3 )
        {
            mapChipAreaOutSpriteTop.gameObject.SetActive( true );
            Util.set_scale( mapChipAreaOutSpriteTop.gameObject, d3, GlobalData.Get().mapChipNumber_w + 1.0f );
            // Top and bottom strips are rotated, so their scale is d by map width plus 1, and they
            // sit on the middle column at (columns - 1) * size / 2.
            Util.set_xy( mapChipAreaOutSpriteTop.gameObject, ( GlobalData.Get().mapChipNumber_w - 1 ) * DefineData.MAP_CHIP_SIZE / 2.0f, p3 );
        }
        else
        {
            mapChipAreaOutSpriteTop.gameObject.SetActive( false );
        }

        if ( 0 < d4 )
        {
            mapChipAreaOutSpriteBottom.gameObject.SetActive( true );
            Util.set_scale( mapChipAreaOutSpriteBottom.gameObject, d4, GlobalData.Get().mapChipNumber_w + 1.0f );
            Util.set_xy( mapChipAreaOutSpriteBottom.gameObject, ( GlobalData.Get().mapChipNumber_w - 1 ) * DefineData.MAP_CHIP_SIZE / 2.0f, p4 );
        }
        else
        {
            mapChipAreaOutSpriteBottom.gameObject.SetActive( false );
        }
    }

    /// <summary>
    /// Redraws every enemy danger area from scratch. It resets the whole grid, then calls
    /// setMovePossibleEnemy for each living unit whose areaDrawFlag is set, tinting that unit and
    /// giving the other living units their default colour. Dead units keep whatever colour they
    /// had. It ends with clearSearchMapChipAll, so flash codes outlive the call but route data does
    /// not.
    /// </summary>
    private void areaDrawUnit()
    {
        offFlashMapChipAll();
        for ( int i = 0; i < unitList.Count; i++ )
        {
            if ( unitList[i].checkDead() == false )
            {
                if ( unitList[i].areaDrawFlag == true )
                {
                    // _checkUnitFlashArea must stay false here, because true would call back into
                    // this method.
                    setMovePossibleEnemy( unitList[i], true, false );
                    unitList[i].setColor( 1.0f, 0.5f, 0.5f );
                }
                else
                {
                    unitList[i].setDefaultColor();
                }
            }
        }
        clearSearchMapChipAll();
    }
    
    /// <summary>
    /// Returns (_x, _y) itself when a unit could stand there: move cost allowed for _moveType, no
    /// unit, and either no map object or one with moveFlag set. Otherwise it scans the movable
    /// rectangle for the nearest chip that passes the same three tests, measured by
    /// MapUtil.getMapChipDistance with 1x1 sizes. It returns null when no chip passes.
    /// </summary>
    private MapChipObject serchSpaceMapChip( int _x, int _y, int _moveType = 0 )
    {
        if ( map[_x][_y].checkMoveCost( _moveType ) == true )
        {
            if ( map[_x][_y].getUnitObject() == null )
            {
                if ( map[_x][_y].getMapObject() == null || map[_x][_y].getMapObject().moveFlag == true )
                {
                    return map[_x][_y];
                }
            }
        }

        // 999 is only a start value; the first candidate found overwrites it.
        MapChipObject    targetMapChip    = null;
        int                targetDistance    = 999;
        int                distance        = 0;

        for ( int x = GlobalData.Get().mapMovePossible_x; x < GlobalData.Get().mapMovePossible_w; x++ )
        {
            for ( int y = GlobalData.Get().mapMovePossible_y; y < GlobalData.Get().mapMovePossible_h; y++ )
            {
                if ( map[x][y].checkMoveCost( _moveType ) == true )
                {
                    if ( map[x][y].getUnitObject() == null )
                    {
                        if ( map[x][y].getMapObject() == null || map[x][y].getMapObject().moveFlag == true )
                        {
                            // The first candidate is stored with its distance. Later candidates
                            // replace it only when closer than the best distance measured so far.
                            if ( targetMapChip == null )
                            {
                                targetMapChip    = map[x][y];
                                targetDistance    = MapUtil.getMapChipDistance( map[_x][_y], 1, 1, map[x][y], 1, 1 );
                            }
                            else
                            {
                                distance    = MapUtil.getMapChipDistance( map[_x][_y], 1, 1, map[x][y], 1, 1 );
                                if ( distance < targetDistance )
                                {
                                    targetDistance = distance;
                                    targetMapChip = map[x][y];
                                    // The break leaves only the y loop and the x loop goes on.
                                    // Later chips replace the result only when strictly closer, so
                                    // a distance-1 chip found here is kept. Ties keep the chip met
                                    // first in x-then-y order.
                                    if ( targetDistance == 1 )
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        return targetMapChip;
    }

    //最適な攻撃位置を求める関数
    private MapChipObject    getNearAttackPosition( UnitObject _actionUnit, UnitObject _targetUnit, int _weaponSelectType = 0 )
    {
        //防御者がnull時はnull返却
        if ( _targetUnit == null )
        {
            return null;
        }

        // The search below runs once for each chip of the target's sizeWidth by sizeHeight
        // footprint, counted from this chip. Across cells it keeps the result with the largest
        // getMovePower(), and a cell's result replaces the kept one only when strictly larger.
        MapChipObject targetChip = _targetUnit.getNowMapChip();
        //防御者がチップ状にいないときはnull返却
        if ( targetChip == null )
        {
            return null;
        }

        //見つけ出すマップチップ
        MapChipObject resultMapChip = null;

        //防御者が何チップ幅をとっているかでループする
        for ( int wCount = 0; wCount < _targetUnit.sizeWidth; wCount++ )
        {
            for ( int hCount = 0; hCount < _targetUnit.sizeHeight; hCount++ )
            {
                //今見つかったマップチップ
                MapChipObject foundMapChip = null;
                // Ranges are Manhattan distances from this cell. The box built from maxRange only
                // limits the loops and is clamped to the movable rectangle.
                MapChipObject targetCellMapChip = map[targetChip.posX + wCount][targetChip.posY + hCount];

                //攻撃側の最少、攻撃距離
                int minRange = _actionUnit.getAttackRangeMin_2();
                int maxRange = _actionUnit.getAttackRangeMax_2();

                //防衛側の攻撃射程
                int enemyMinRange  = _targetUnit.getAttackRangeMin();
                int enemyMaxRange = _targetUnit.getAttackRangeMax();

                //武器がジャベリンなら改めて攻撃側の最少、最大射程を設定する
                if ( _weaponSelectType == 1 )
                {
                    // _weaponSelectType 1 swaps in the Short range pair for the attacker; every
                    // other value keeps the _2 pair.
                    minRange = _actionUnit.getAttackRangeMinShort();
                    maxRange = _actionUnit.getAttackRangeMaxShort();
                }

                //改めて攻撃側の最少、最大射程を変数に代入
                int unitMinRange = minRange;
                int unitMaxRange = maxRange;

                //不要なループを減らすために、チェックするマップチップの範囲を絞る
                int tmp_x_min, tmp_x_max, tmp_y_min, tmp_y_max;
                tmp_x_min = targetCellMapChip.posX - unitMaxRange;
                tmp_x_max = targetCellMapChip.posX + unitMaxRange;
                tmp_y_min = targetCellMapChip.posY - unitMaxRange;
                tmp_y_max = targetCellMapChip.posY + unitMaxRange;
                if ( tmp_x_min < GlobalData.Get().mapMovePossible_x )
                {
                    tmp_x_min = GlobalData.Get().mapMovePossible_x;
                }
                if ( GlobalData.Get().mapMovePossible_w - 1 < tmp_x_max )
                {
                    tmp_x_max = GlobalData.Get().mapMovePossible_w - 1;
                }
                if ( tmp_y_min < GlobalData.Get().mapMovePossible_y )
                {
                    tmp_y_min = GlobalData.Get().mapMovePossible_y;
                }
                if ( GlobalData.Get().mapMovePossible_h - 1 < tmp_y_max )
                {
                    tmp_y_max = GlobalData.Get().mapMovePossible_h - 1;
                }

                //===動かす方のユニットに対して行う処理 start===

     
                //相手ユニットがゴーレムなら
                bool golemFlag = false;
                // The first pass narrows the attacker's band to stay out of the target's reach.
                // With attacker 1-2 and target min 2, max becomes 1, so only adjacent chips
                // qualify. With attacker 1-2 and target 1-1, the first test fails (1 < 1 is false)
                // and target max 1 < 2, so min becomes 2 and only chips at distance 2 qualify. The
                // first test takes priority when both hold.
                if ( 0 < enemyMinRange && minRange < enemyMinRange )
                {
                    golemFlag = true;
                    unitMaxRange = enemyMinRange - 1;
                }
                //相手ユニットがアサルトなら
                else if ( 0 < enemyMaxRange && enemyMaxRange < maxRange )
                {
                    golemFlag = true;
                    unitMinRange = enemyMaxRange + 1;
                }
                //ゴーレムorアサルトなら、ゴーレムorアサルトユニットから攻撃を受けず移動力が一番大きいマップチップを探す。
                if ( golemFlag )
                {
                    for ( int i = tmp_x_min; i <= tmp_x_max; i++ )
                    {
                        for ( int j = tmp_y_min; j <= tmp_y_max; j++ )
                        {
                            //ユニットの攻撃範囲内か？
                            int distance = Mathf.Abs( i - targetCellMapChip.posX ) + Mathf.Abs( j - targetCellMapChip.posY );
                            if ( unitMinRange <= distance && unitMaxRange >= distance )
                            {
                                //ユニットがその場所にいるならその位置を探索結果に格納
                                if ( map[i][j].getUnitObject() == _actionUnit )
                                {
                                    // If actionUnit already stands on a qualifying chip, the
                                    // method returns at once and skips the other footprint cells.
                                    foundMapChip = map[i][j];
                                    return foundMapChip;
                                }

                                // A candidate needs a route predecessor from the last search,
                                // terrain passable for the attacker's move type, movePower above 0
                                // and no unit on it.
                                if ( map[i][j].getRouteObject(0).befor == null || map[i][j].checkMoveCost( _actionUnit.getParamMoveType() ) == false || map[i][j].getRouteObject(0).movePower <= 0 || map[i][j].getUnitObject() != null )
                                {
                                    continue;
                                }

                                //なにも見つけていないなら、登録する
                                if ( foundMapChip == null )
                                {
                                    foundMapChip = map[i][j];
                                }
                                else
                                {
                                    //見つけているものより、移動力が大きいなら、交代する
                                    if ( foundMapChip.getRouteObject(0).movePower < map[i][j].getRouteObject(0).movePower )
                                    {
                                        // Larger movePower wins. On equal movePower, the later
                                        // chip replaces the earlier one when its moveNumber is
                                        // equal or larger.
                                        foundMapChip = map[i][j];
                                    }
                                    //移動力が同じだったら
                                    else if ( foundMapChip.getRouteObject(0).movePower == map[i][j].getRouteObject(0).movePower &&
                                        foundMapChip.getRouteObject( 0 ).moveNumber <= map[i][j].getRouteObject( 0 ).moveNumber )
                                    {
                                        foundMapChip = map[i][j];
                                    }
                                }
                            }
                        }
                    }
                }

                //===動かす方のユニットに対して行う処理 end===

                if ( foundMapChip == null )
                {
                    //ゴーレムを考慮しないようにして、もう一度同じ処理を行う。
                    for ( int i = tmp_x_min; i <= tmp_x_max; i++ )
                    {
                        // Fallback when the narrowed pass found nothing or did not run. It uses
                        // the attacker's own min/max band and the same tests, except that
                        // movePower 0 or below is allowed.
                        for ( int j = tmp_y_min; j <= tmp_y_max; j++ )
                        {
                            //ユニットの攻撃範囲内か？
                            int distance = Mathf.Abs( i - targetCellMapChip.posX ) + Mathf.Abs( j - targetCellMapChip.posY );
                            if ( minRange <= distance && distance <= maxRange )
                            {
                                //ユニットがその場所にいるならその位置を探索結果に格納
                                if ( map[i][j].getUnitObject() == _actionUnit )
                                {
                                    foundMapChip = map[i][j];
                                    return foundMapChip;
                                }

                                if ( map[i][j].getRouteObject(0).befor == null || map[i][j].checkMoveCost( _actionUnit.getParamMoveType() ) == false || map[i][j].getUnitObject() != null )
                                {
                                    continue;
                                }

                                //なにも見つけていないなら、登録する
                                if ( foundMapChip == null )
                                {
                                    foundMapChip = map[i][j];
                                }
                                else
                                {
                                    //見つけているものより、移動力が大きいなら、交代する
                                    if ( foundMapChip.getRouteObject(0).movePower < map[i][j].getRouteObject(0).movePower )
                                    {
                                        foundMapChip = map[i][j];
                                    }
                                    //移動力が同じだったら
                                    else if ( foundMapChip.getRouteObject(0).movePower == map[i][j].getRouteObject(0).movePower &&
                                        foundMapChip.getRouteObject( 0 ).moveNumber <= map[i][j].getRouteObject( 0 ).moveNumber )
                                    {
                                        foundMapChip = map[i][j];
                                    }
                                }
                            }
                        }
                    }
                }

                //見つけているものがない
                if ( resultMapChip == null )
                {
                    resultMapChip = foundMapChip;
                }
                //見つけたもの(resultMapChip)より、移動力が大きいなら、resultMapChipチェンジ
                else if ( foundMapChip != null && resultMapChip.getRouteObject(0).getMovePower() < foundMapChip.getRouteObject(0).getMovePower() )
                {
                    resultMapChip = foundMapChip;
                }
            }
        }

        // null when no cell yields a candidate, or when the target or its chip is null.
        return resultMapChip;
    }
    //回復位置を求める関数

    private MapChipObject    getNearHealPosition( UnitObject _actionUnit, UnitObject _targetUnit )
    {
        // Passes the target unit's current chip to the overload below.
        return getNearHealPosition(_actionUnit, _targetUnit.getNowMapChip());
    }

    /// <summary>
    /// Finds where _actionUnit can stand to heal the unit on _targetMapChip. A candidate chip sits
    /// at a Manhattan distance within its heal min/max, was reached by the last route search (befor
    /// set), is passable for its move type and is empty. The largest movePower wins, with the first
    /// in x-then-y order kept on ties. Returns at once if _actionUnit already stands in range, and
    /// null if nothing qualifies.
    /// </summary>
    private MapChipObject getNearHealPosition( UnitObject _actionUnit, MapChipObject _targetMapChip )
    {
        MapChipObject    mtChip    = _targetMapChip;

        //回復射程系
        int minRange = _actionUnit.getHealRangeMin();
        int maxRange = _actionUnit.getHealRangeMax();

        //見つけ出すマップチップ
        MapChipObject resultMapChip = null;
        MapChipObject foundMapChip = null;

        //不要なループを減らすために、チェックするマップチップの範囲を絞る
        int tmp_x_min, tmp_x_max, tmp_y_min, tmp_y_max;
        tmp_x_min = mtChip.posX - maxRange;
        tmp_x_max = mtChip.posX + maxRange;
        tmp_y_min = mtChip.posY - maxRange;
        tmp_y_max = mtChip.posY + maxRange;
        if ( tmp_x_min < GlobalData.Get().mapMovePossible_x )
        {
            tmp_x_min = GlobalData.Get().mapMovePossible_x;
        }
        if ( GlobalData.Get().mapMovePossible_w - 1 < tmp_x_max )
        {
            tmp_x_max = GlobalData.Get().mapMovePossible_w - 1;
        }
        if ( tmp_y_min < GlobalData.Get().mapMovePossible_y )
        {
            tmp_y_min = GlobalData.Get().mapMovePossible_y;
        }
        if ( GlobalData.Get().mapMovePossible_h - 1 < tmp_y_max )
        {
            tmp_y_max = GlobalData.Get().mapMovePossible_h - 1;
        }

        for ( int i = tmp_x_min; i <= tmp_x_max; i++ )
        {
            for ( int j = tmp_y_min; j <= tmp_y_max; j++ )
            {
                //ユニットの攻撃範囲内か？
                int distance = Mathf.Abs( i - mtChip.posX ) + Mathf.Abs( j - mtChip.posY );
                if ( minRange <= distance && distance <= maxRange )
                {
                    //ユニットがその場所にいるならその位置を探索結果に格納
                        if ( map[i][j].getUnitObject() == _actionUnit )
                        {
                            foundMapChip = map[i][j];
                            return foundMapChip;
                        }

                        //経路のないマスは飛ばす
                        if ( map[i][j].getRouteObject(0).befor == null )
                        {
                            continue;
                        }

                        // Only passable chips feed resultMapChip, which is the value returned at
                        // the end.
                        if( map[i][j].checkMoveCost( _actionUnit.getParamMoveType() ) == true )
						{
							if ( map[i][j].getUnitObject() != null )
							{
								continue;
							}

	                        //なにも見つけていないなら、登録する
	                        if ( resultMapChip == null )
	                        {
	                            resultMapChip = map[i][j];
				    		}
							else
							{
								//見つけているものより、移動力が大きいなら、交代する
								if ( resultMapChip.getRouteObject(0).movePower < map[i][j].getRouteObject(0).movePower )
								{
									// Only a strictly larger movePower replaces the kept chip, so
									// ties keep the earlier one, unlike the attack search.
									resultMapChip = map[i][j];
								}
							}
    	                }
    	                else
    	                {
    	                    if ( map[i][j].getUnitObject() != null )
    	                    {
    	                        continue;
    	                    }

    	                    //なにも見つけていないなら、登録する
    	                    if ( foundMapChip == null )
    	                    {
    	                        foundMapChip = map[i][j];
    	                    }
    	                    else
    	                    {
    	                        //見つけているものより、移動力が大きいなら、交代する
    	                        if ( foundMapChip.getRouteObject(0).movePower < map[i][j].getRouteObject(0).movePower )
    	                        {
    	                            foundMapChip = map[i][j];
    	                        }
    	                    }
    	                }
    	            }
            }
        }

        return resultMapChip;
    }
    
    /// <summary>
    /// Takes the stored route list from the target unit's chip, which the last route search must
    /// have filled. Returns the first entry in list order with no unit on it, or null if every
    /// entry is occupied or the list is empty.
    /// </summary>
    private MapChipObject    getNearMovePosition( UnitObject _actionUnit, UnitObject _targetUnit )
    {
        MapChipObject rtnMapChip = null;

        List<MapChipObject> list = new List<MapChipObject>();
        _targetUnit.getNowMapChip().getRouteObject( 0 ).getMoveList( list );
        for ( int i = 0; i < list.Count; i++ )
        {
            if ( list[i].getUnitObject() == null )
            {
                rtnMapChip = list[i];
                break;
            }
        }
        
        return rtnMapChip;
    }
}
