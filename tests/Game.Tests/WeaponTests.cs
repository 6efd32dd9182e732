using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The weapon add-skill scene as the start builds it, driven by clicks, with the server stand-in on loopback.
public class WeaponTests : TestScene
{
	readonly GameServer.Server server;
	WeaponAddSkillManager manager;

	public WeaponTests()
	{
		server = StartServer();
		WeaponScene.SetUser();
	}

	public override void Dispose()
	{
		server.Stop();
		base.Dispose();
	}

	static UserLegionData User { get { return UserLegionData.Get(); } }

	// Waits for the object to show (at least one frame, so a list that closes is gone), then touches it.
	static void Click(string name)
	{
		FrameLoop.Step(1f / 30f);
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.Find(name) != null, 10), name + " never showed:\n" + FrameLoop.ScreenText());
		FrameLoop.Click(name);
	}

	static void Shows(string text)
	{
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.ScreenText().Contains(text), 10), text + " never showed:\n" + FrameLoop.ScreenText());
	}

	void Finishes()
	{
		// The manager's isFinish method is passed as the condition itself, so it is polled every
		// frame.
		Assert.True(FrameLoop.RunUntil(manager.isFinish, 10));
	}

	[Fact]
	public void CoinsAddTheMaterialsSkillToTheWeapon()
	{
		manager = WeaponScene.Build();
		Click("unit_1");
		Click("item_1");
		Click("item_2");
		Click("button_coin");
		Shows("銀貨50枚を使用します");
		Click("select_yes");
		Shows("付与スキル： HPアップ");
		Click("anime_next");
		Shows("NEW HPアップ");
		Click("detail_close");
		Finishes();

		ItemData.AddSkillData added = User.getUnitList()[0].equipItem[0].addSkillList.Single();
		Assert.Equal(2, added.materialId);
		Assert.Equal(1, added.id);
		Assert.InRange(added.param[0], 3, 10);
		Assert.DoesNotContain(User.getStorageItemList(), i => i.type == 8 && i.id == 2);
		Assert.Equal(4, User.getStorageItemList().Count(i => i.type == 8));
		// Coins cost 50 silver: the 1000 the other tests keep becomes 950, both locally and for
		// the server's only user.
		Assert.Equal(950, User.getMoneyHand());
		Assert.Equal(950, server.users.Values.Single().gold);
	}

	[Theory]
	[InlineData("item_1", "item_1", "すでにその素材では強化されています")]
	[InlineData("item_1", "item_5", "すでにその効果では強化されています")]
	[InlineData("item_1", "item_3", "武器の属性が違います")]
	[InlineData("item_2", "item_4", "武器のタイプが違います")]
	public void AMaterialThatDoesNotFitIsRefusedAndTheChoiceComesBack(string weapon, string material, string message)
	{
		// The sword already holds the poison skill from material 1.
		User.getUnitList()[0].equipItem[0] = ItemData.CreateData(1, 1, 30, "1:3:30:3:5");
		User.Save(false);
		manager = WeaponScene.Build();
		Click("unit_1");
		Click(weapon);
		Click(material);
		Shows(message);
		Click("message_ok");
		Shows("強化に使用する素材を選択してください");
		// A refusal spends nothing: five materials and 1000 silver remain.
		Assert.Equal(5, User.getStorageItemList().Count(i => i.type == 8));
		Assert.Equal(1000, User.getMoneyHand());
	}

	[Fact]
	public void NoMaterialInStorageSaysSoAndCloses()
	{
		User.getStorageItemList().RemoveAll(i => i.type == 8);
		manager = WeaponScene.Build();
		Shows("倉庫に強化可能な素材がありません。");
		Click("message_ok");
		Finishes();
	}

	[Fact]
	public void BackStepsReturnToThePreviousChoice()
	{
		manager = WeaponScene.Build();
		Click("unit_1");
		Shows("強化する武器を選択してください");
		Click("button_back");
		Shows("武器を強化するユニットを選択してください");
		Click("button_storage");
		Shows("倉庫 1/1");
		Click("item_1");
		Click("item_1");
		Click("button_cancel");
		Shows("強化に使用する素材を選択してください");
		Click("button_back");
		Shows("ブロードソード 耐久30/30");
		Click("button_back");
		Shows("武器を強化するユニットを選択してください");
		Click("button_back");
		Finishes();
		Assert.Equal(5, User.getStorageItemList().Count(i => i.type == 8));
		Assert.Equal(1000, User.getMoneyHand());
	}

	[Fact]
	public void AGoldBarNeverFailsAndDrawsTheParamsFromTheUpperHalf()
	{
		// Three more of material 1 at the front of the storage make four, one for each weapon
		// below. The later check shows all four are used up.
		for (int i = 0; i < 3; i++) User.getStorageItemList().Insert(0, ItemData.CreateData(8, 1, 1, null));
		User.Save(false);
		manager = WeaponScene.Build();
		string[][] weapons = { new[] { "unit_1", "item_1" }, new[] { "unit_1", "item_2" }, new[] { "unit_2", "item_1" }, new[] { "button_storage", "item_1" } };
		foreach (string[] weapon in weapons)
		{
			// After each run the manager has finished, so open() restarts it for the next weapon.
			if (manager.isFinish()) manager.open();
			Click(weapon[0]);
			Click(weapon[1]);
			Click("item_1");
			Click("button_gold");
			Shows("金塊1個を使用します");
			Click("select_yes");
			// Skipped, the result comes as a message.
			Click("anime_skip");
			Shows("付与スキル： 毒の刃");
			Click("message_ok");
			Click("detail_close");
			Finishes();
		}

		List<ItemData> added = User.getUnitList().SelectMany(u => u.equipItem).Concat(User.getStorageItemList()).Where(i => i.type == 1).ToList();
		Assert.Equal(4, added.Count);
		foreach (ItemData item in added)
		{
			// 毒蛇の牙: chance 20..40 and damage 3..8, upper halves from 30 and 6.
			List<int> param = item.addSkillList.Single().param;
			Assert.InRange(param[0], 30, 40);
			Assert.InRange(param[2], 6, 8);
		}
		Assert.DoesNotContain(User.getStorageItemList(), i => i.type == 8 && i.id == 1);
		Assert.Equal(1000, User.getMoneyHand());
		// Gold bars come from the charge balance. The refusal test shows 5 at the start, so four
		// uses leave 1.
		Assert.Equal(1, User.getChargeMoneyHand());
	}

	[Fact]
	public void AServerRefusalPutsTheSavedUserBack()
	{
		// The server knows this user with no gold bar left.
		server.users["00000099"] = new GameServer.User { id = "00000099", termId = GlobalData.Get().uuid, charge = 0 };
		manager = WeaponScene.Build();
		Click("unit_1");
		Click("item_1");
		Click("item_1");
		Click("button_gold");
		Click("select_yes");
		Finishes();
		// After the refusal, the materials, the sword's empty skill list and the charge of 5 are
		// back as saved.
		Assert.Equal(5, User.getStorageItemList().Count(i => i.type == 8));
		Assert.Null(User.getUnitList()[0].equipItem[0].addSkillList);
		Assert.Equal(5, User.getChargeMoneyHand());
	}
}
