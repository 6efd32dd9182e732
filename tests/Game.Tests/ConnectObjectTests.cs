/*
 * Sends ConnectObject requests to a GameServer.Server that the constructor starts and Dispose
 * stops, stepping FrameLoop until each request finishes. The tests then check the result codes,
 * the local user data the answer updated and what the server kept for the user. Request inputs are
 * set beforehand, either in static ConnectObject fields or in the send dictionary. Body calls the
 * private getParamData by reflection and unpacks its MessagePack bytes, so payload shape is
 * checked without any network.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// Requests go through ConnectObject to the server stand-in, started here on a free loopback port.
public class ConnectObjectTests : TestScene
{
	readonly GameServer.Server server;

	public ConnectObjectTests()
	{
		server = StartServer();
	}

	/// <summary>
	/// This also runs after the test that has already stopped the server, so Stop is called twice
	/// there.
	/// </summary>
	public override void Dispose()
	{
		server.Stop();
		base.Dispose();
	}

	static ConnectObject Send(int connectId, Dictionary<string, object> sendParam = null)
	{
		// createObject starts a request for the given connect id under a new scene object.
		ConnectObject connect = ConnectObject.createObject(new GameObject("scene"), connectId, null, null, false);
		// dicSendParam is assigned before FrameLoop steps any frame.
		connect.dicSendParam = sendParam;
		// checkFinish becomes true for failed requests too, which the stopped-server test relies
		// on; 10 seconds is the limit.
		Assert.True(FrameLoop.RunUntil(connect.checkFinish, 10));
		return connect;
	}

	// The request body that getParamData builds, decoded.
	static Dictionary<object, object> Body(int connectId)
	{
		ConnectObject connect = new ConnectObject { connectId = connectId };
		// getParamData is private, so it is reached with NonPublic and Instance binding flags on a
		// bare ConnectObject that has only its connectId set.
		byte[] body = (byte[])typeof(ConnectObject).GetMethod("getParamData", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(connect, null);
		return (Dictionary<object, object>)new MyMsgPack.BoxingPacker().Unpack(body);
	}

	static UnitData Unit(int unitId, params int[] weaponIds)
	{
		UnitData unit = new UnitData();
		unit.createUnitData(unitId);
		// Each weapon id becomes an equipped item in the given order, and the item block's
		// position keys follow that order.
		foreach (int id in weaponIds) unit.equipItem.Add(ItemData.CreateData(1, id, 20, null));
		UserLegionData.Get().addNewUnitData(unit, true);
		return unit;
	}

	[Fact]
	public void StageClearReachesTheServerAndItsAnswerIsStored()
	{
		UserLegionData user = UserLegionData.Get();
		// The user holds unit 101 with weapon 7, 1234 gold and one logged acquired item, and has
		// cleared the stage with flag 1 using items on 0 turns.
		Unit(101, 7);
		user.getMoneyHand(1234);
		user.logAddGetItem(1, 2, 5, null);
		GlobalData.Get().selectStageClearFlag = 1;
		ConnectObject.exec_item_use_turn_num = 0;

		ConnectObject connect = Send(ConnectObject.CONNECT_ID_EXEC_STAGE_CLEAR);

		// A connect result of 0 means no connect error, unlike the nonzero result of the
		// stopped-server test.
		Assert.Equal(0, connect.getConnectResult());
		Assert.Equal(1, connect.getResultState());
		// The server's record for this userId holds the gold that was sent.
		GameServer.User kept = server.users[user.userId];
		Assert.Equal(1234, kept.gold);
		// A clear in 0 turns gives 100 exp: rank 1 to 2, and the AP maximum grows.
		Assert.Equal(1, GlobalData.Get().levelUpFlag);
		Assert.Equal(2, GlobalData.Get().levelUpAfter);
		Assert.Equal(2, user.getUserLevel());
		Assert.Equal(11, user.actionPowerMax.Value);
		Assert.Equal(300, user.sectionRewardList[0].number);
		Assert.Equal(0, user.checkQuestStatus());
		// The log went with the request, so it is cleared and the next batch takes the next index.
		Assert.Empty(user.getItemList);
		Assert.Equal(1, user.getItemIndex);
	}

	[Fact]
	public void StoppedServerEndsWithAConnectError()
	{
		// With the server stopped before sending, the request still finishes but reports a nonzero
		// connect result.
		server.Stop();
		ConnectObject connect = Send(ConnectObject.CONNECT_ID_EXEC_SAVE);
		Assert.NotEqual(0, connect.getConnectResult());
	}

	[Fact]
	public void StaminaUseAnswersTwelveWhenApIsShort()
	{
		ConnectObject.exec_stamina_action = 11;
		ConnectObject.exec_stamina_value = 99;
		// Asking to spend 99 AP answers 12, while spending 3 answers 1 and leaves 7 AP.
		Assert.Equal(12, Send(ConnectObject.CONNECT_ID_EXEC_STAMINA_USE_SETTING).getResultState());
		ConnectObject.exec_stamina_value = 3;
		Assert.Equal(1, Send(ConnectObject.CONNECT_ID_EXEC_STAMINA_USE_SETTING).getResultState());
		Assert.Equal(7, UserLegionData.Get().getActionPowerNow());
	}

	[Fact]
	public void UserBlockCarriesTheUserIdExceptBeforeOneExists()
	{
		UserLegionData.Get().userId = "u9";
		// The master-data and user-check requests leave user_id out even though a userId is set.
		Assert.False(((Dictionary<object, object>)Body(ConnectObject.CONNECT_ID_GET_MASTER)["user"]).ContainsKey("user_id"));
		Assert.False(((Dictionary<object, object>)Body(ConnectObject.CONNECT_ID_GET_USER_CHECK)["user"]).ContainsKey("user_id"));
		Dictionary<object, object> user = (Dictionary<object, object>)Body(ConnectObject.CONNECT_ID_EXEC_SAVE)["user"];
		Assert.Equal("u9", user["user_id"]);
		// Other requests send the user id and ver_app taken from GlobalData.app_version. The
		// inherit-next request sends the fixed "9.9.9" instead.
		Assert.Equal(GlobalData.Get().app_version, user["ver_app"]);
		Assert.Equal("9.9.9", ((Dictionary<object, object>)Body(ConnectObject.CONNECT_ID_EXEC_INHERIT_NEXT)["user"])["ver_app"]);
	}

	[Theory]
	[InlineData(1, "1", true)]
	[InlineData(2, "2", false)]
	[InlineData(3, "3", false)]
	[InlineData(4, "3", true)]
	public void StageClearResultFollowsTheClearFlag(int clearFlag, string result, bool sendsUnits)
	{
		GlobalData.Get().selectStageClearFlag = clearFlag;
		Dictionary<object, object> body = Body(ConnectObject.CONNECT_ID_EXEC_STAGE_CLEAR);
		// Flags 1 to 3 send their own number as quest_result, and flag 4 sends "3". Units go with
		// flags 1 and 4, and clear_turn only with flag 1.
		Assert.Equal(result, body["quest_result"]);
		Assert.Equal(sendsUnits, body.ContainsKey("unit"));
		Assert.Equal(clearFlag == 1, body.ContainsKey("clear_turn"));
	}

	[Fact]
	public void UnitItemAndGiftBlocksAreKeyedByPosition()
	{
		// Three units are set up: 101 with weapons 7 and 8, 102 with none, and 103 with weapon 9,
		// which carries an added skill. The user also gets one storage item and one gift.
		UserLegionData user = UserLegionData.Get();
		Unit(101, 7, 8);
		Unit(102);
		Unit(103, 9).equipItem[0].addSkillData(new ItemData.AddSkillData { id = 1, materialId = 4, param = new List<int> { 5 } });
		user.getStorageItemList().Add(ItemData.CreateData(8, 4, 1, null));
		user.boxGiftDataList.Add(new UserLegionData.BoxGiftData { index = 3, type = 2, id = 6, count = 1 });

		Dictionary<object, object> body = Body(ConnectObject.CONNECT_ID_EXEC_SAVE);
		Dictionary<object, object> units = (Dictionary<object, object>)body["unit"];
		Dictionary<object, object> items = (Dictionary<object, object>)body["unit_item"];
		// Units are keyed by position as the strings "0" to "2", in the order they were added, so
		// "1" is unit 102.
		Assert.Equal(new object[] { "0", "1", "2" }, new List<object>(units.Keys).ToArray());
		Assert.Equal(102, System.Convert.ToInt32(((Dictionary<object, object>)units["1"])["_unitId"]));
		// The third unit's weapon follows the first unit's two, and points back to its unit.
		Dictionary<object, object> third = (Dictionary<object, object>)items["2"];
		// Equipped items are numbered across all units. Weapons 7 and 8 of the first unit take "0"
		// and "1", and the third unit's weapon 9 takes "2".
		Assert.Equal(3, items.Count);
		Assert.Equal(3, System.Convert.ToInt32(third["_dataId"]));
		// _addSkill joins materialId, id and the param values with colons: 4, 1 and 5 give
		// "4:1:5". An item with no added skill has no _addSkill key.
		Assert.Equal("4:1:5", third["_addSkill"]);
		Assert.False(((Dictionary<object, object>)items["0"]).ContainsKey("_addSkill"));
		// The storage item made with CreateData(8, 4, 1, null) shows _id 4, the gift keeps its
		// index 3, and box_unit equals the three units added here.
		Assert.Equal(4, System.Convert.ToInt32(((Dictionary<object, object>)((Dictionary<object, object>)body["box_item"])["0"])["_id"]));
		Assert.Equal(3, System.Convert.ToInt32(((Dictionary<object, object>)((Dictionary<object, object>)body["box_gift"])["0"])["index"]));
		Assert.Equal(3, System.Convert.ToInt32(((Dictionary<object, object>)body["game"])["box_unit"]));
	}

	[Fact]
	public void GeneralParamsComeBackWhenAskedFor()
	{
		GeneralParamData.Get.SetParam(GeneralParamData.ParamKey.FIRST_STAGE_STATE, 1);
		Send(ConnectObject.CONNECT_ID_EXEC_SAVE);
		// Another device: nothing kept locally.
		typeof(GeneralParamData).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		// With the static instance cleared by reflection and the loop reset, nothing of the
		// earlier save is kept locally, so GetParam answers -1.
		FrameLoop.Reset();
		Assert.Equal(-1, GeneralParamData.Get.GetParam(GeneralParamData.ParamKey.FIRST_STAGE_STATE));
		ConnectObject.getGeneralParamFlg = true;
		Send(ConnectObject.CONNECT_ID_GET_MASTER_DATE);
		Assert.Equal(1, GeneralParamData.Get.GetParam(GeneralParamData.ParamKey.FIRST_STAGE_STATE));
		Assert.False(ConnectObject.getGeneralParamFlg);
	}

	// The advert's reward and the acquired-item log still pending go in one get_item list.
	[Fact]
	public void AdMovieEndCarriesTheRewardWithThePendingLog()
	{
		// Spending 6 AP, starting the advert and logging one item happen before the end request,
		// which carries the token that the start request stored in exec_admovie_token_id.
		ConnectObject.exec_stamina_action = 11;
		ConnectObject.exec_stamina_value = 6;
		Send(ConnectObject.CONNECT_ID_EXEC_STAMINA_USE_SETTING);
		Send(ConnectObject.CONNECT_ID_EXEC_AD_MOVIE_START, new Dictionary<string, object> { { "target_id", 1 } });
		UserLegionData.Get().logAddGetItem(1, 2, 5, null);
		Dictionary<string, object> reward = new Dictionary<string, object> { { "get_type", 3 }, { "item_type", 7 }, { "item_id", 6 } };
		ConnectObject connect = Send(ConnectObject.CONNECT_ID_EXEC_AD_MOVIE_END, new Dictionary<string, object> { { "token_id", ConnectObject.exec_admovie_token_id },
			{ "result_status", 1 }, { "get_item", new Dictionary<string, object> { { "list", new Dictionary<string, object> { { "0", reward } } } } } });
		// The end request succeeds with state 1 and leaves AP at 10. The pending log is emptied
		// because it went in the same get_item list as the reward.
		Assert.Equal(1, connect.getResultState());
		Assert.Equal(10, UserLegionData.Get().getActionPowerNow());
		Assert.Empty(UserLegionData.Get().getItemList);
	}
}
