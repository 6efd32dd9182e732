/*
 * Checks UserLegionData with no scene. It covers a save and load round trip, the AP recovery
 * clock, and moving items found in a stage into the storage. The constructor clears the singleton,
 * so each test gets a fresh user from Get().
 */
using System.Collections.Generic;
using System.Reflection;
using Xunit;

public class UserDataTests : TestScene
{
	public UserDataTests()
	{
		typeof(UserLegionData).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	[Fact]
	public void LoadTakesBackWhatWasNotSaved()
	{
		UserLegionData user = UserLegionData.Get();
		user.getMoneyHand(500);
		user.oneActionAct.Value = 3;
		ItemData weapon = ItemData.CreateData(1, 7, 20, "4:1:5:2");
		user.getStorageItemList().Add(weapon);
		// Save(true) marks what Load(false) restores, so the later spend and delete are undone.
		user.Save(true);
		// A failed add-skill request: the material and the silver spent are given back.
		user.payMoneyHand(200);
		user.deleteStorageItem(0);
		user.Load(false);

		// Get() is called again after Load, and the checks read from that instance.
		user = UserLegionData.Get();
		Assert.Equal(500, user.getMoneyHand());
		Assert.Equal(3, user.oneActionAct.Value);
		Assert.Equal("4:1:5:2", user.getStorageItem(0).getAddSkillString());
		Assert.Equal(new List<int> { 5, 2 }, user.getStorageItem(0).addSkillList[0].param);
	}

	[Fact]
	public void ApRecoversOnePointPerRecoveryTime()
	{
		UserLegionData user = UserLegionData.Get();
		user.oneActionRecoveryTime.Value = 60;
		user.setActionPower(2, 10);
		// Starting at 2 of 10 with 60 seconds a point, 150 seconds give 2 points, so 4, with 30
		// seconds carried over. Another 30 make 5, and 6000 more cap at 10.
		user.actionPowerTime -= 150;
		Assert.Equal(4, user.getActionPowerNow());
		// The 30 seconds left over count towards the next point.
		user.actionPowerTime -= 30;
		Assert.Equal(5, user.getActionPowerNow());
		user.actionPowerTime -= 6000;
		Assert.Equal(10, user.getActionPowerNow());
	}

	[Fact]
	public void ItemsFoundInAStageReachTheStorageWhenSaved()
	{
		UserLegionData user = UserLegionData.Get();
		user.addTempItemData(1, 2);
		user.addTempItemData(8, 4);
		Assert.Equal(1, user.getTempStrorageHasNum(1, 2));
		// A temp item counts in getTempStrorageHasNum but not in getBothAllItemCounter until
		// addTempItemSave runs.
		Assert.Equal(0, user.getBothAllItemCounter(1, 2));
		user.addTempItemSave();
		Assert.Empty(user.getTempItemList());
		Assert.Equal(1, user.getBothAllItemCounter(1, 2));
		// A weapon comes with its full durability, a material as one piece.
		Assert.Equal(20, user.getStorageItem(0).number);
		Assert.Equal(1, user.getStorageItem(1).number);
	}
}
