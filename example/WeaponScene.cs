// The weapon add-skill scene: the objects that WeaponAddSkillManager's public fields name, and the
// user as the scene before (the town) leaves it: units with weapons, materials in the storage, money.
using System;
using UnityEngine;
using static StageScene;

public static class WeaponScene
{
	// A new user: what the server gives one (1000 silver coins, 5 gold bars), two units and some materials.
	public static void SetUser()
	{
		UserLegionData user = UserLegionData.Get();
		user.money = 1000;
		user.chargeMoney = 5;
		AddUnit(1, 1, 2);
		AddUnit(2, 3);
		user.getUnitList()[0].equipItem.Add(ItemData.CreateData(2, 1, 3, null));
		for (int id = 1; id <= 5; id++) user.getStorageItemList().Add(ItemData.CreateData(8, id, 1, null));
		user.getStorageItemList().Add(ItemData.CreateData(1, 1, WeaponMasterData.Get(1).maxUseCounter, null));
		user.Save(false);
	}

	// The scene's objects, then open(): returns the manager.
	public static WeaponAddSkillManager Build()
	{
		GameObject root = new GameObject("ui_root");
		GlobalData.Get().uiPanel = root.AddComponent<UIPanel>();
		new GameObject("sound_manager").AddComponent<SoundManager>();
		GameObject obj = new GameObject("weapon_add_skill");
		obj.transform.SetParent(root.transform, false);
		WeaponAddSkillManager manager = obj.AddComponent<WeaponAddSkillManager>();
		manager.userStatusWindow2 = Place<UserStatusWindow2>("Common/user_status_window2", root);
		manager.weaponAddSkillConfirmWindow = Place<WeaponAddSkillConfirmWindow>("WeaponAddSkill/weapon_add_skill_confirm_window", root);
		manager.weaponAddSkillAnimeWindow = Place<WeaponAddSkillAnimeWindow>("WeaponAddSkill/weapon_add_skill_anime_window", root);
		manager.open();
		return manager;
	}

	public static Func<bool> Start()
	{
		SetUser();
		return Build().isFinish;
	}
}
