/*
 * Tests the stage screen's windows by building each one from a MapUI prefab or a create call,
 * advancing frames with FrameLoop, clicking objects by name, and checking labels, transforms and
 * the windows' own state queries. Several windows close or fade over a short animation, so the
 * tests check a finish or close flag once before running about 0.3 s and once after. Unit-based
 * windows get their units from MapTests' map helpers. Legion data lives in a static on
 * UserLegionData that each test starts from scratch.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// The stage screen's windows, opened as GameManager opens them and answered through touches.
public class WindowTests : TestScene
{
	/// <summary>
	/// Parent object passed to the windows that are built through CreateObject rather than from a
	/// prefab.
	/// </summary>
	readonly GameObject panel;

	public WindowTests()
	{
		panel = new GameObject("ui_panel");
		// xUnit constructs the class anew for every test, so this clears UserLegionData's
		// non-public static field named instance before each one. If the field were renamed,
		// GetField would return null and SetValue would throw here.
		typeof(UserLegionData).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	/// <summary>
	/// Paths are relative to Prefabs/MapUI/, so "../UI/fade" reaches the sibling UI folder. The
	/// cast throws if the resource is not a GameObject.
	/// </summary>
	static GameObject Scene(string prefab)
	{
		return (GameObject)Object.Instantiate(Resources.Load("Prefabs/MapUI/" + prefab));
	}

	/// <summary>
	/// If Find returns nothing, the GetComponent call throws, which fails the test rather than
	/// comparing against null.
	/// </summary>
	static string Label(string path)
	{
		return FrameLoop.Find(path).GetComponent<UILabel>().text;
	}

	[Fact]
	public void PayJemWindowReportsTheButtonOnceClosed()
	{
		SelectPayJemWindow window = SelectPayJemWindow.CreateObject(panel, "復活させますか？", false);
		FrameLoop.Run(0.3f);
		Assert.Contains("label_message  label=\"復活させますか？\"", FrameLoop.ScreenText());
		Transform buy = window.transform.Find("button_buy");
		// After hovering for 0.5 s the buy button is expected to have scaled down to 0.9, compared
		// to three decimals.
		FrameLoop.Hover("button_buy", true);
		FrameLoop.Run(0.5f);
		Assert.Equal(0.9f, buy.localScale.x, 3);
		FrameLoop.Click("button_buy");
		FrameLoop.Click("button_pay");
		// Finishing waits for the close animation, so the flag is false straight after the clicks
		// and true 0.3 s later, when the window and its buttons are gone.
		Assert.False(window.checkFinish());
		FrameLoop.Run(0.3f);
		Assert.True(window.checkFinish());
		Assert.Equal(2, window.getSelectButton());
		Assert.Null(FrameLoop.Find("button_buy"));
	}

	[Fact]
	public void CommandWindowStacksTheShownCommandsAndReportsTheOneTouched()
	{
		UiUnitCommandWindow window = Scene("unit_command_window").GetComponent<UiUnitCommandWindow>();
		window.CloseNonAnime();
		// Only the first, second and last of the sixteen flags are true. No item button appears,
		// and the shown buttons stack 80 apart, with wait at 80 and examine at 160.
		window.setActive(true, true, false, false, false, false, false, false, false, false, false, false, false, false, false, true);
		FrameLoop.Run(0.3f);
		Assert.Null(FrameLoop.Find("button_item"));
		Assert.Equal(80f, FrameLoop.Find("button_wait").transform.localPosition.y);
		Assert.Equal(160f, FrameLoop.Find("button_examine").transform.localPosition.y);
		Assert.Equal("調べる", Label("button_examine/label"));
		FrameLoop.Click("button_wait");
		Assert.False(window.checkClose());
		FrameLoop.Run(0.3f);
		Assert.True(window.checkClose());
		Assert.Equal(1, window.getSelectButton());
		// Opening the action-order buttons drops the earlier choice back to -1 until one of them
		// is touched.
		window.setActiveActionOrder(true, true, true);
		Assert.Equal(-1, window.getSelectButton());
		FrameLoop.Click("button_order_back");
		FrameLoop.Run(0.3f);
		Assert.Equal(18, window.getSelectButton());
	}

	static void Unit(int unitId)
	{
		UnitData unit = new UnitData();
		unit.createUnitData(unitId);
		UserLegionData.Get().addNewUnitData(unit, true);
	}

	[Fact]
	public void SortieKeepsForcedAndBannedUnitsAndStartsOnlyWithItsConditionMet()
	{
		foreach (int id in new[] { 1, 2, 3, 4 }) Unit(id);
		UiSortiePrepareWindow window = Scene("sortie_prepare_window").GetComponent<UiSortiePrepareWindow>();
		window.GetComponentInChildren<UiSortieUnitSelect>().setSortieNumberMax(2);
		window.setSortieForceUnitId(1);
		window.setSortieBanUnitId(3);
		window.setSortieCondition(4);
		window.open();
		FrameLoop.Run(0.3f);
		// With at most two sorties, clicking 1, 3, 2, 4 leaves 1 (forced) and 2 checked. Unit 3 is
		// refused as banned, and unit 4 finds both places taken.
		foreach (string unit in new[] { "unit_1", "unit_3", "unit_2", "unit_4" }) FrameLoop.Click(unit);
		Assert.NotNull(FrameLoop.Find("unit_1/check"));
		Assert.Null(FrameLoop.Find("unit_3/check"));
		Assert.Equal("兵士 Lv1 出撃不可", Label("unit_3/label"));
		Assert.Null(FrameLoop.Find("unit_4/check"));
		// Condition 4 is not met by units 1 and 2, so start is refused with a message and the
		// window stays open.
		FrameLoop.Click("button_start");
		Assert.False(window.checkFinish());
		Assert.Equal("出撃条件を満たしていません", Label("label_message"));
		// Turning the window off reports a pause, and turning it back on resumes the same
		// selection.
		window.setActive(false);
		Assert.True(window.checkPause());
		window.setActive(true);
		// Unchecking 2 and checking 4 meets the condition. The legion's sortie flags end as true,
		// false, false, true for units 1 to 4.
		FrameLoop.Click("unit_2");
		FrameLoop.Click("unit_4");
		FrameLoop.Click("button_start");
		Assert.True(window.checkFinish());
		Assert.False(window.checkBackGame());
		Assert.False(window.checkPause());
		List<UnitData> units = UserLegionData.Get().getUnitList();
		Assert.Equal(new[] { true, false, false, true }, units.ConvertAll(u => u.sortieFlag).ToArray());
	}

	[Fact]
	public void GemPurchaseAskedOfTheServerStaysUnpaid()
	{
		GameServer.Server server = StartServer();
		// The finally block stops the server even when an assertion throws, so a failed run does
		// not leave it running for the next test.
		try
		{
			JemBuyListWindow window = JemBuyListWindow.CreateObject(panel, null, true);
			window.SetStart(false);
			FrameLoop.Click("button_item_2");
			Assert.Equal("通信中", Label("label_message"));
			// RunUntil keeps advancing frames until the message changes from the connecting text
			// or its limit of 10 is reached, and it returns false on the limit.
			Assert.True(FrameLoop.RunUntil(() => Label("label_message") != "通信中", 10));
			Assert.Equal("所持　金塊5個", Label("label_charge"));
			FrameLoop.Click("button_item_2");
			Assert.Equal("購入処理中", Label("label_message"));
			Assert.True(FrameLoop.RunUntil(() => Label("label_message") != "購入処理中", 10));
			Assert.Equal("購入できませんでした", Label("label_message"));
			// The refused purchase leaves the 5 gold held unchanged, and the window stays open
			// until its close button is touched.
			Assert.Equal(5, UserLegionData.Get().getChargeMoneyHand());
			Assert.False(window.isFinished());
			FrameLoop.Click("button_close");
			Assert.True(window.isFinished());
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void EventFadeDarkensToItsAlphaAndStaysDarkUntilFadedOut()
	{
		FadeObject fade = Scene("../UI/fade").GetComponent<FadeObject>();
		UISprite sprite = fade.GetComponent<UISprite>();
		fade.Init();
		fade.alpha_in = 1;
		fade.time = 0.5f;
		// With time 0.5, the fade is unfinished at 0.2 s and finished by 0.6 s, reaching alpha_in
		// and staying dark.
		fade.fadeIn(0);
		FrameLoop.Run(0.2f);
		Assert.False(fade.checkFinish());
		FrameLoop.Run(0.4f);
		Assert.True(fade.checkFinish());
		Assert.True(fade.checkFadeIn());
		// Resetting the alpha holds the sprite at 1. fadeOut then brings it to 0 within 0.4 s and
		// clears the faded-in state.
		fade.resetAlhpa();
		Assert.Equal(1f, sprite.alpha);
		fade.fadeOut();
		FrameLoop.Run(0.4f);
		Assert.Equal(0f, sprite.alpha);
		Assert.False(fade.checkFadeIn());
	}

	[Fact]
	public void StageClearBannerHidesItselfAfterShowing()
	{
		StageClearWindow window = Scene("stage_clear_window").GetComponent<StageClearWindow>();
		// The banner starts inactive, and setActive(1) shows it. Its text is there at 1 s, and by
		// 2.2 s it has turned itself off.
		window.gameObject.SetActive(false);
		window.setActive(1);
		FrameLoop.Run(1f);
		Assert.Equal("STAGE CLEAR", Label("label_text"));
		FrameLoop.Run(1.2f);
		Assert.False(window.gameObject.activeSelf);
	}

	[Fact]
	public void PersuasionShowsItsRateAndPriceAndItsLotsHitThatManyInAHundred()
	{
		List<List<MapChipObject>> map = MapTests.BuildMap(new StageData());
		UnitObject ally = MapTests.CreateUnit(map, 1, UnitObject.ATTRIBUTE_ALLY, 1, 1);
		UnitObject enemy = MapTests.CreateUnit(map, 3, UnitObject.ATTRIBUTE_ENEMY, 2, 1);
		enemy.setPersuasionEventParcent(30, 3, 500);
		UiPersuasionWindow window = Scene("persuasion_window").GetComponent<UiPersuasionWindow>();
		window.close();
		// The rate given here, 34, is what the window shows, overriding the 30 set on the enemy,
		// while the 500 price comes from the enemy.
		window.open(ally, enemy, 34, 0);
		FrameLoop.Run(0.3f);
		Assert.Equal("成功率 34%", Label("label_percent"));
		Assert.Equal(500, window.persuationMoney);
		FrameLoop.Click("button_ok");
		FrameLoop.Run(0.3f);
		Assert.True(window.checkClose());
		Assert.Equal(0, window.getSelectButton());
		int hits = 0;
		// The draws come from lots rather than free chance, so exactly 34 of 100 draws hit.
		for (int i = 0; i < 100; i++) if (window.checkPersuasionSuccess()) hits++;
		Assert.Equal(34, hits);
		// A round restored from the interrupt data goes on where it stood: from its hit point on,
		// the next 34 draws hit.
		window.lotAmount = 10;
		window.lotAmountHitPoint = 10;
		for (int i = 0; i < 34; i++) Assert.True(window.checkPersuasionSuccess());
		Assert.False(window.checkPersuasionSuccess());

		List<List<int>> advData = new List<List<int>>();
		List<string> advString = new List<string>();
		window.createPersuasionAdvData(ref advData, ref advString, 4, false);
		// Each command list holds its command id at index 0 followed by exactly paramNumber[id]
		// parameters.
		foreach (List<int> command in advData) Assert.Equal(1 + AdvDefine.paramNumber[command[0]], command.Count);
		// The talk plays through the ADV player as GameManager hands it over, to its end by taps.
		AdvManager adv = new GameObject("adv_manager").AddComponent<AdvManager>();
		adv.setActive(true, true);
		adv.startAdvLoad(advData, advString, true);
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.Find("adv_letter") != null, 2));
		Assert.Equal("兵士、我々の仲間にならないか！", Label("adv_letter"));
		Assert.Contains("adv_bg  sprite=adv_bg_4", FrameLoop.ScreenText());
		FrameLoop.Click("adv_touch_area");
		FrameLoop.Run(0.1f);
		Assert.Equal("断る！", Label("adv_letter"));
		FrameLoop.Click("adv_touch_area");
		Assert.True(FrameLoop.RunUntil(adv.checkEnd, 2));
	}

	[Fact]
	public void TurnOrderIconsMoveBackAsUnitsActAndComeBackAtTheTurnStart()
	{
		List<List<MapChipObject>> map = MapTests.BuildMap(new StageData());
		UnitObject a = MapTests.CreateUnit(map, 1, UnitObject.ATTRIBUTE_ALLY, 1, 1);
		UnitObject b = MapTests.CreateUnit(map, 2, UnitObject.ATTRIBUTE_ALLY, 2, 1);
		UnitObject c = MapTests.CreateUnit(map, 3, UnitObject.ATTRIBUTE_ENEMY, 3, 1);
		UiActiveBattleWindow window = Scene("active_battle_window").GetComponent<UiActiveBattleWindow>();
		window.close();
		window.open();
		Assert.True(window.checkOpen());
		// a and b get icons with 0 and c with 2. When a finishes acting it leaves iconList and
		// joins iconListNext after c, moving to x 120 at half alpha.
		foreach (UnitObject unit in new[] { a, b }) unit.setUiActiveBattleIcon(window.createIcon(unit, 0));
		c.setUiActiveBattleIcon(window.createIcon(c, 2));
		window.setIconState();
		window.setTurnNumber(3);
		window.unitActionFinish(a.getUiActiveBattleIcon());
		Assert.Equal(new[] { b.getUiActiveBattleIcon() }, window.iconList);
		Assert.Equal(new[] { c.getUiActiveBattleIcon(), a.getUiActiveBattleIcon() }, window.iconListNext);
		Assert.Equal(120f, a.getUiActiveBattleIcon().transform.localPosition.x);
		Assert.Equal(0.5f, a.getUiActiveBattleIcon().transform.Find("icon").GetComponent<UISprite>().alpha);
		window.setActiveIconPosition(b);
		// The unit about to act has its icon raised to y 16.
		Assert.Equal(16f, b.getUiActiveBattleIcon().transform.localPosition.y);
		window.turnEnd();
		Assert.Empty(window.iconList);
		// Ending the turn empties iconList. Starting the next one and setting the state brings all
		// three back, with c at full alpha again.
		window.turnStart();
		window.setIconState();
		Assert.Equal(3, window.iconList.Count);
		Assert.Equal(1f, c.getUiActiveBattleIcon().transform.Find("icon").GetComponent<UISprite>().alpha);
		// The deleted icon leaves the list at once and disappears from icon_list once 0.3 s have
		// passed, leaving two children.
		window.deleteIcon(c.getUiActiveBattleIcon());
		FrameLoop.Run(0.3f);
		Assert.Equal(2, window.iconList.Count);
		Assert.Contains("label_turn  label=\"TURN 3\"", FrameLoop.ScreenText());
		Assert.Equal(2, window.transform.Find("icon_list").childCount);
	}

	[Fact]
	public void HandOverSwapsATouchedItemForTheNewOneAndSendsTheRestToStorage()
	{
		List<List<MapChipObject>> map = MapTests.BuildMap(new StageData());
		UnitObject unit = MapTests.CreateUnit(map, 1, UnitObject.ATTRIBUTE_ALLY, 1, 1);
		UnitObject other = MapTests.CreateUnit(map, 2, UnitObject.ATTRIBUTE_ALLY, 2, 1);
		List<ItemData> hand = unit.getUnitData().equipItem;
		hand.Clear();
		// Filling the hand to EQUIP_ITEM_MAX leaves no free slot, so taking the sent item requires
		// touching one to replace.
		for (int i = 0; i < UnitData.EQUIP_ITEM_MAX; i++) hand.Add(ItemData.CreateData(2, 1, 3, null));
		UiUnitHandItemWindow window = Scene("hand_item_window").GetComponent<UiUnitHandItemWindow>();
		window.close();
		window.sendItemWindow.initItemList();
		window.sendItemWindow.addItem(1, 2, 20, null);
		window.openHandOver(unit);
		FrameLoop.Run(0.3f);
		Assert.Equal("ファイアロッド ×20", Label("item_1_0/label"));
		// Touching slot 2 swaps it for the sent item. The item it held is not lost but goes to the
		// legion's temporary list, which then holds one item of type 2.
		FrameLoop.Click("item_0_2");
		FrameLoop.Step(0.1f);
		Assert.Equal("ファイアロッド ×20", Label("item_0_2/label"));
		FrameLoop.Click("button_use");
		Assert.True(window.checkFinish());
		Assert.Equal(2, hand[2].id);
		Assert.Equal(1, UserLegionData.Get().getTempItemList().Count);
		Assert.Equal(2, UserLegionData.Get().getTempItemList()[0].type);

		// A hand that is full takes nothing over; the other way round the item goes.
		other.getUnitData().equipItem.Add(ItemData.CreateData(2, 2, 1, null));
		// With other on the left, touching other's item does nothing because the target hand is
		// full. Touching the target's item_1_4 moves it across, leaving other with 2 items and the
		// hand one short of the maximum.
		window.open(other, unit);
		FrameLoop.Step(0.1f);
		FrameLoop.Click("item_0_0");
		Assert.False(window.getChangeFlag());
		FrameLoop.Step(0.1f);
		FrameLoop.Click("item_1_4");
		Assert.True(window.getChangeFlag());
		Assert.Equal(2, other.getUnitData().equipItem.Count);
		Assert.Equal(UnitData.EQUIP_ITEM_MAX - 1, hand.Count);
	}

	[Fact]
	public void WeaponChoiceEquipsTheTouchedWeaponAndCaneChoiceListsOnlyCanes()
	{
		List<List<MapChipObject>> map = MapTests.BuildMap(new StageData());
		UnitObject unit = MapTests.CreateUnit(map, 1, UnitObject.ATTRIBUTE_ALLY, 1, 1);
		UnitObject enemy = MapTests.CreateUnit(map, 3, UnitObject.ATTRIBUTE_ENEMY, 2, 1);
		UnitData data = unit.getUnitData();
		data.equipItem.Clear();
		foreach (int id in new[] { 1, 5, 3 }) data.equipItem.Add(ItemData.CreateData(1, id, 10, null));
		data.equipItem.Add(ItemData.CreateData(2, 1, 3, null));
		UiWeaponChangeWindow window = Scene("weapon_change_window").GetComponent<UiWeaponChangeWindow>();
		// Against the enemy at range 1, only indexes 0 and 2 are listed. The item at index 1 and
		// the type-2 item at index 3 are left out.
		window.open(unit, enemy, 1, false);
		FrameLoop.Step(0.1f);
		Assert.NotNull(FrameLoop.Find("weapon_0"));
		Assert.Null(FrameLoop.Find("weapon_1"));
		Assert.Null(FrameLoop.Find("weapon_3"));
		FrameLoop.Click("weapon_2");
		FrameLoop.Click("button_ok");
		FrameLoop.Run(0.3f);
		Assert.True(window.checkClose());
		Assert.Equal(0, window.getSelectButton());
		// The OK button equips the touched entry, so the equip index becomes the clicked list
		// index, 2.
		Assert.Equal(2, data.equipItemIndex);

		UiCaneChangeWindow cane = Scene("cane_change_window").GetComponent<UiCaneChangeWindow>();
		cane.open(unit, unit, 1, 1);
		FrameLoop.Step(0.1f);
		Assert.Equal("アレンの毒を治療( 距離1 )", Label("cane_change_window(Clone)/label_title"));
		Assert.NotNull(FrameLoop.Find("cane_change_window(Clone)/list/weapon_1"));
		// The cane list has a single entry, weapon_1, which is the item at index 1 that the weapon
		// list left out.
		Assert.Equal(1, cane.transform.Find("list").childCount);
	}
}
