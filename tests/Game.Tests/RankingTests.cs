using UnityEngine;
using Xunit;

// Stage 5 played as a ranking stage, as the quest select leaves it (ranking type 1: floors, turns and kills).
public class RankingTests : StageTestScene
{
	public RankingTests() : base(null)
	{
		GlobalData.Get().rankingStageType = 1;
		manager = StageScene.Build("5");
	}

	public override void Dispose()
	{
		GlobalData.Get().rankingStageType = 0;
		base.Dispose();
	}

	// The enemy falls in turn 1: that turn's end shows the ranking data window with the turns and
	// kills played; its button closes it and turn 2 begins.
	[Fact]
	public void TheTurnOfAKillEndsWithTheRankingDataWindow()
	{
		StartFirstTurn();
		UnitObject enemy = Unit(20);
		enemy.damage(enemy.getParamHpNow() - 1);
		// A seed on which the blow hits.
		Random.InitState(1);
		FrameLoop.Click("map_chip_2_2");
		Click("weapon_change_window/button_ok");
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.ScreenText().Contains("label_data  label=\"踏破ステージ数 0\\n総ターン数 1\\n撃破数 1\\nダメージスコア 0\""), 30f), "state " + Field<int>("state"));
		Assert.True(enemy.checkDead());
		Click("ranking_data_window(Clone)/button_ok");
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 13 && Field<int>("turn") == 2, 30f), "state " + Field<int>("state"));
		Assert.Null(FrameLoop.Find("ranking_data_window(Clone)"));
	}
}
