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
		user.Save(true);
		// A failed add-skill request: the material and the silver spent are given back.
		user.payMoneyHand(200);
		user.deleteStorageItem(0);
		user.Load(false);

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
		user.actionPowerTime -= 150;
		Assert.Equal(4, user.getActionPowerNow());
		// The 30 seconds left over count towards the next point.
		user.actionPowerTime -= 30;
		Assert.Equal(5, user.getActionPowerNow());
		user.actionPowerTime -= 6000;
		Assert.Equal(10, user.getActionPowerNow());
	}
}
