// The stage (battle map) scene: GameManager with the objects its public fields name, as the scene
// file would hold them, and what the quest select leaves in GlobalData: the stage chosen and the
// user, a new one with three units.
using System;
using UnityEngine;

/// <summary>
/// The stage scene sets up the user first and then the objects. WeaponScene reuses AddUnit and
/// Place from here through `using static`.
/// </summary>
public static class StageScene
{
	// A new user: what the server gives one (1000 silver coins, 5 gold bars, AP) and three units
	// with a weapon each, the healer also her cane; the stage's script brings the first two itself.
	public static void SetUser()
	{
		// Every change below goes to the one shared user. Save is called last, after all the units
		// have been added.
		UserLegionData user = UserLegionData.Get();
		user.money = 1000;
		user.chargeMoney = 5;
		user.setActionPower(10, 10);
		user.oneActionAct.Value = 1;
		AddUnit(1, 1);
		// `params` collects 2 and 5, so the loop in AddUnit adds two items to this unit, and units
		// 1 and 3 get one item each.
		AddUnit(2, 2, 5);
		AddUnit(3, 1);
		user.Save(false);
	}

	internal static void AddUnit(int unitId, params int[] weaponIds)
	{
		UnitData unit = new UnitData();
		unit.createUnitData(unitId);
		// Each item starts at its master's maxUseCounter. An id that WeaponMasterData does not
		// know fails here.
		foreach (int weaponId in weaponIds) unit.equipItem.Add(ItemData.CreateData(1, weaponId, WeaponMasterData.Get(weaponId).maxUseCounter, null));
		UserLegionData.Get().addNewUnitData(unit, true);
	}

	// The scene's objects; GameManager starts on the first frame and loads the stage.
	public static GameManager Build(string stageDataId)
	{
		// These selection values are set before the manager object is activated, so they are
		// already in place when GameManager starts.
		GlobalData.Get().selectStageDataId = stageDataId;
		GlobalData.Get().selectQuestTypeId = 0;
		GlobalData.Get().selectStageId = 1;
		GlobalData.Get().quest_select_section_clear_flag = 0;
		new GameObject("sound_manager").AddComponent<SoundManager>();
		GameObject root = new GameObject("ui_root");
		// The same panel is kept in GlobalData and handed to the manager at the `manager.uiPanel`
		// line.
		GlobalData.Get().uiPanel = root.AddComponent<UIPanel>();

		GameObject obj = new GameObject("game_manager");
		// The object stays inactive while its fields are filled. A component added to an inactive
		// object does not run Awake until the object is activated at the `obj.SetActive(true)`
		// line.
		obj.SetActive(false);
		GameManager manager = obj.AddComponent<GameManager>();
		manager.uiPanel = GlobalData.Get().uiPanel;
		manager.panelMap = new GameObject("panel_map");
		// Ten layers, map_layer_0 to map_layer_9, each one a child of panel_map.
		manager.mapLayerPanel = new GameObject[10];
		for (int i = 0; i < manager.mapLayerPanel.Length; i++)
		{
			manager.mapLayerPanel[i] = new GameObject("map_layer_" + i);
			manager.mapLayerPanel[i].transform.SetParent(manager.panelMap.transform, false);
		}
		manager.rootMapEffect3D = new GameObject("map_effect_3d");
		manager.mapFilterObject = Add<MapFilterObject>("map_filter", manager.panelMap);
		manager.mapCloudManager = Add<MapCloudManager>("map_cloud", manager.panelMap);
		manager.mapCloudManager.gameObject.SetActive(false);
		manager.dragArea = Add<DragArea>("drag_area", root);
		// A null parent leaves the cameras and the battle manager at the top of the scene.
		manager.cameraOther = Add<CameraMap>("camera_map", null);
		manager.cameraBattle = Add<CameraBattle>("camera_battle", null);
		manager.cameraBattleEffect3D = Add<CameraBattle>("camera_battle_effect_3d", null);
		manager.cameraMapEffect3D = new GameObject("camera_map_effect_3d");
		manager.battleManager = Add<BattleManager>("battle_manager", null);
		manager.advManager = Add<AdvManager>("adv_manager", root);
		manager.demoManager = Add<DemoManager>("demo_manager", root);
		manager.myAdMovieManager = Add<MyAdMovieManager>("ad_movie_manager", root);
		manager.battleAnimeSkipEffect = Add<BattleAnimeSkipEffect>("battle_anime_skip", root);

		manager.layerUi = new GameObject("layer_ui");
		manager.layerUi.transform.SetParent(root.transform, false);
		manager.battleWindow = Place<BattleWindow>("Battle/battle_window", root);
		manager.uiBattleResultWindow = Place<UiBattleResultWindow>("Battle/ui_battle_result_window", root);
		manager.uiBattleDeadWindow = Place<UiBattleDeadWindow>("Battle/ui_battle_dead_window", root);
		manager.titleWindow = Place<UiTitleWindow>("MapUI/title_window", root);
		manager.uiTerrainWindow = Place<UiTerrainWindow>("MapUI/terrain_window", root);
		manager.uiActWindow = Place<UiActWindow>("MapUI/act_window", root);
		manager.uiUnitCommandWindow = Place<UiUnitCommandWindow>("MapUI/unit_command_window", root);
		manager.uiSortiePrepareWindow = Place<UiSortiePrepareWindow>("MapUI/sortie_prepare_window", root);
		// The unit select is found inside the sortie prepare prefab rather than placed on its own,
		// and it is null if that prefab has none.
		manager.uiSortieUnitSelect = manager.uiSortiePrepareWindow.GetComponentInChildren<UiSortieUnitSelect>();
		manager.uiActiveBattleWindow = Place<UiActiveBattleWindow>("MapUI/active_battle_window", root);
		manager.stageClearWindow = Place<StageClearWindow>("MapUI/stage_clear_window", root);
		manager.uiUnitDetailInfoWindow = Place<UiUnitDetailInfoWindow>("MapUI/unit_detail_info_window", root);
		manager.uiUnitHandItemWindow = Place<UiUnitHandItemWindow>("MapUI/hand_item_window", root);
		manager.uiWeaponChangeWindow = Place<UiWeaponChangeWindow>("MapUI/weapon_change_window", root);
		manager.uiCaneChangeWindow = Place<UiCaneChangeWindow>("MapUI/cane_change_window", root);
		manager.uiPersuasionWindow = Place<UiPersuasionWindow>("MapUI/persuasion_window", root);
		manager.uiOptionWindow = Place<UiOptionWindow>("MapUI/option_window", root);
		// The scene holds the windows closed until the game opens them.
		foreach (Component window in new Component[] { manager.battleWindow, manager.uiBattleResultWindow, manager.uiBattleDeadWindow,
			manager.titleWindow, manager.uiTerrainWindow, manager.uiActWindow, manager.uiUnitCommandWindow, manager.uiSortiePrepareWindow,
			manager.uiActiveBattleWindow, manager.stageClearWindow, manager.uiUnitDetailInfoWindow, manager.uiUnitHandItemWindow,
			manager.uiWeaponChangeWindow, manager.uiCaneChangeWindow, manager.uiPersuasionWindow, manager.uiOptionWindow })
		{
			window.gameObject.SetActive(false);
		}
		// The fade is placed after the window loop and is not in it, so it stays active.
		manager.fade = Place<FadeObject>("UI/fade", root);
		// Activating the object now runs GameManager's Awake, with every field already set.
		obj.SetActive(true);
		return manager;
	}

	static T Add<T>(string name, GameObject parent) where T : Component
	{
		GameObject obj = new GameObject(name);
		// Passing false to SetParent keeps the new object's local position, rotation and scale.
		if (parent != null) obj.transform.SetParent(parent.transform, false);
		return obj.AddComponent<T>();
	}

	internal static T Place<T>(string prefab, GameObject parent) where T : Component
	{
		// A missing prefab makes Resources.Load return null, and then Instantiate fails.
		GameObject obj = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/" + prefab), parent.transform);
		// The name is the part after the last slash: "MapUI/act_window" becomes "act_window". With
		// no slash, LastIndexOf gives -1, so the whole path is kept.
		obj.name = prefab.Substring(prefab.LastIndexOf('/') + 1);
		// This returns null if the prefab holds no T.
		return obj.GetComponent<T>();
	}

	public static Func<bool> Start()
	{
		SetUser();
		// A ranking quest's type, as the quest select sets it (0: not a ranking stage).
		GlobalData.Get().rankingStageType = int.Parse(Environment.GetEnvironmentVariable("GAME_RANKING") ?? "0");
		// Without GAME_STAGE the stage data id is "1".
		Build(Environment.GetEnvironmentVariable("GAME_STAGE") ?? "1");
		// The check never reports finished, so Program's loop ends only on quit, on end of input,
		// or when the game asks for another scene.
		return () => false;
	}
}
