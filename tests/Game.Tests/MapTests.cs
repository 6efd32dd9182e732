/*
 * Loads stage "1" into StageData and the MapData singleton, builds a column-major grid of chips
 * addressed as map[x][y], and checks route flooding, attack range marking, traps and treasure
 * draws on it. BuildMap and CreateUnit are shared helpers that MapUtilTests also uses. Searches
 * leave marks on the chips, so each chip's route object is cleared before the next search from the
 * same grid.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The bundled stage "1" (src/Resources/StageData/1.txt) built into a grid of chips as the stage scene does.
public class MapTests : TestScene
{
	internal static List<List<MapChipObject>> BuildMap(StageData stage)
	{
		// Load also fills MapData.Get(), which supplies the grid size and chip ids below.
		stage.Load("1");
		GlobalData.Get().stageData = stage;
		GameObject root = new GameObject("map");
		MapData data = MapData.Get();
		List<List<MapChipObject>> map = new List<List<MapChipObject>>();
		// The outer index runs over the width (10) and the inner over the height (8), so map[7][5]
		// is the chip at x 7, y 5.
		for (int x = 0; x < data.mapChipNumber_w; x++)
		{
			map.Add(new List<MapChipObject>());
			for (int y = 0; y < data.mapChipNumber_h; y++) map[x].Add(MapChipObject.CreateObject(root, root, x, y, data.mapChipId[x][y]));
		}
		// Routes are linked in a second pass, once every column exists, because createRouteObject
		// receives the whole grid. Linking inside the first loop would see columns that are not
		// yet added.
		foreach (List<MapChipObject> column in map) foreach (MapChipObject chip in column) chip.createRouteObject(map);
		return map;
	}

	/// <summary>
	/// Each call makes fresh UnitData from the unit master id and its own "units" parent, then
	/// places the unit on map[x][y].
	/// </summary>
	internal static UnitObject CreateUnit(List<List<MapChipObject>> map, int unitId, int attribute, int x, int y)
	{
		UnitData unitData = new UnitData();
		unitData.createUnitData(unitId);
		return UnitObject.CreateObject(new GameObject("units"), unitData, attribute, map[x][y], map, 1);
	}

	[Fact]
	public void StageFileLoadsIntoItsParts()
	{
		StageData stage = new StageData();
		stage.Load("1");
		Assert.Equal(236, stage.dataVersion);
		Assert.Equal(1, stage.mapChipImageId);
		Assert.Equal(10, MapData.Get().mapChipNumber_w);
		Assert.Equal(8, MapData.Get().mapChipNumber_h);
		// A chip's id entry is a list of ints, not a single id.
		Assert.Equal(new List<int> { 1, 9 }, MapData.Get().mapChipId[7][5]);
		Assert.Equal(8, stage.unitData.Count);
		Assert.Equal(new[] { 2, 1, 3 }, stage.unitData[1].items[1]);
		Assert.Equal(new List<int> { 5, 6 }, stage.groupData[1]);
		Assert.Equal(new List<int> { 1, 1, 1, 0, 30, 0 }, stage.aiData[2]);
		Assert.Equal(6, stage.mapObjectData[1].x);
		Assert.Equal("敵を全滅させろ", stage.strList[0]);
		Assert.Equal(new List<int> { 7, 1, 1, 2, 2 }, stage.mapEventData[0]);
		Assert.Equal(new List<int> { 167, 2 }, stage.mapEventData[stage.mapEventData.Count - 1]);
		Assert.Contains(new List<int> { 59 }, stage.mapEventData);
	}

	[Fact]
	public void RouteCostFollowsTerrainUnitsAndDoors()
	{
		List<List<MapChipObject>> map = BuildMap(new StageData());
		// Ally at (1,1), move 5: plains cost 1, forest (3,1) 2, water (4,3) can't be entered.
		UnitObject ally = CreateUnit(map, 1, UnitObject.ATTRIBUTE_ALLY, 1, 1);
		// The start chip holds move plus one. Trace: (1,1) has 6, the plains step to (2,1) leaves
		// 5, and the forest step to (3,1) costs 2, leaving 3.
		map[1][1].getRouteObject(0).search(ally, ally.getParamMove(), 0, 0, ally.attribute);
		Assert.Equal(6, map[1][1].getRouteObject(0).getMovePower());
		Assert.Equal(5, map[2][1].getRouteObject(0).getMovePower());
		Assert.Equal(3, map[3][1].getRouteObject(0).getMovePower());
		Assert.False(map[4][3].getRouteObject(0).chechActive());
		Assert.False(map[0][0].getRouteObject(0).chechActive());
		List<MapChipObject> route = new List<MapChipObject>();
		// getMoveList walks back from the target to the start, so the route lists the target
		// first.
		map[3][1].getRouteObject(0).getMoveList(route);
		Assert.Equal(new[] { map[3][1], map[2][1], map[1][1] }, route);

		// An enemy on (2,1) blocks the way east along the row; a friend doesn't.
		foreach (List<MapChipObject> column in map) foreach (MapChipObject chip in column) chip.clearRouteObject();
		UnitObject enemy = CreateUnit(map, 3, UnitObject.ATTRIBUTE_ENEMY, 2, 1);
		map[1][1].getRouteObject(0).search(ally, ally.getParamMove(), 0, 0, ally.attribute);
		Assert.False(map[2][1].getRouteObject(0).chechActive());
		Assert.False(map[3][1].getRouteObject(0).chechActive());
		// Only the side changes. The same unit stays on (2,1), and as a friend it no longer stops
		// the flood.
		enemy.InitAttribute(UnitObject.ATTRIBUTE_FRIEND);
		// Without clearing, the marks from the previous search would stay on the chips and decide
		// the asserts.
		foreach (List<MapChipObject> column in map) foreach (MapChipObject chip in column) chip.clearRouteObject();
		map[1][1].getRouteObject(0).search(ally, ally.getParamMove(), 0, 0, ally.attribute);
		Assert.Equal(3, map[3][1].getRouteObject(0).getMovePower());

		// A closed door stops the flood until it opens.
		MapObject door = MapObject.CreateObject(new GameObject("objects"), MapObject.TYPE_DOOR, map[2][2].x, map[2][2].y, map);
		// The door must be tied to its chip and set on the map before it blocks the search.
		door.setMapChipObject(map[2][2]);
		door.setMapObject();
		foreach (List<MapChipObject> column in map) foreach (MapChipObject chip in column) chip.clearRouteObject();
		map[1][1].getRouteObject(0).search(ally, ally.getParamMove(), 0, 0, ally.attribute);
		Assert.False(map[2][2].getRouteObject(0).chechActive());
		door.openDoor(false);
		foreach (List<MapChipObject> column in map) foreach (MapChipObject chip in column) chip.clearRouteObject();
		map[1][1].getRouteObject(0).search(ally, ally.getParamMove(), 0, 0, ally.attribute);
		// Trace: 6 at (1,1), 5 on a neighbour, 4 once the open door at (2,2) is entered.
		Assert.Equal(4, map[2][2].getRouteObject(0).getMovePower());
	}

	[Fact]
	public void RangeIsMarkedAroundTheMoveAreaOnly()
	{
		List<List<MapChipObject>> map = BuildMap(new StageData());
		UnitObject ally = CreateUnit(map, 1, UnitObject.ATTRIBUTE_ALLY, 1, 1);
		// attackRangeMin is private and is set through reflection.
		typeof(UnitObject).GetField("attackRangeMin", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(ally, 1);
		map[1][1].getRouteObject(0).search(ally, 1, 1, 0, ally.attribute);
		// Move 1 reaches (2,1) and (1,2); one more step is attack range, the reached chips aren't.
		Assert.True(map[2][1].getRouteObject(0).chechActive());
		Assert.False(map[2][1].attackRangeObject.chechAttackRange());
		Assert.True(map[3][1].attackRangeObject.chechAttackRange());
		Assert.True(map[0][1].attackRangeObject.chechAttackRange());
		// (4,1) is two steps past the move edge at (2,1), beyond range 1.
		Assert.False(map[4][1].attackRangeObject.chechAttackRange());
		// From the chip alone, range 1..1 marks the four neighbours, not the chip itself.
		map[5][5].attackRangeObject.search(ally, 1, 0, ally.attribute);
		Assert.True(map[5][4].attackRangeObject.chechAttackRange());
		Assert.False(map[5][5].attackRangeObject.chechAttackRange());
	}

	[Fact]
	public void TrapFiresForItsSideOnly()
	{
		List<List<MapChipObject>> map = BuildMap(new StageData());
		TrapObject trap = new TrapObject();
		trap.trapType = TrapObject.TRAP_TYPE_POISON;
		// From the asserts: onType 2 fires only for an enemy on the chip, 1 does not fire for that
		// enemy, and 0 fires for either side.
		trap.onType = 2;
		map[2][1].setTrapObject(trap);
		UnitObject ally = CreateUnit(map, 1, UnitObject.ATTRIBUTE_ALLY, 2, 1);
		Assert.False(map[2][1].checkTrap());
		ally.InitAttribute(UnitObject.ATTRIBUTE_ENEMY);
		Assert.True(map[2][1].checkTrap());
		trap.onType = 1;
		Assert.False(map[2][1].checkTrap());
		trap.onType = 0;
		Assert.True(map[2][1].checkTrap());
		map[2][1].deleteTrapObject();
		Assert.False(map[2][1].checkTrap());
	}

	[Fact]
	public void ChestLotDrawsByWeight()
	{
		TreasureManager treasure = new TreasureManager();
		// The fixed seed makes the 1000 draws repeatable. Each range allows 50 either side of a
		// 30/50/20 split.
		Random.InitState(1);
		Dictionary<int, int> count = new Dictionary<int, int> { { 1, 0 }, { 2, 0 }, { 3, 0 } };
		for (int i = 0; i < 1000; i++) count[treasure.lotItem(1)]++;
		Assert.InRange(count[1], 250, 350);
		Assert.InRange(count[2], 450, 550);
		Assert.InRange(count[3], 150, 250);
		Assert.Equal(4, treasure.lotItem(2));
		// A lot id with no entry gives -1 instead of an item.
		Assert.Equal(-1, treasure.lotItem(99));
		TreasureData money = treasure.getTreasureData(3);
		Assert.Equal(3, money.itemType);
		Assert.Equal(500, money.getNumber);
	}
}
