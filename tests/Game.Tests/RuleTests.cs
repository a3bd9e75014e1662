/*
 * Calls UserData, the controller's mission check and GachaMaster directly after a fresh boot,
 * without taps, to pin the level, stage, item and draw rules.
 */
using System.Collections.Generic;
using System.Linq;
using Game;
using Xunit;

/// <summary>The rules the jobs rest on in Game/: player level and stage, item level, getting and
/// using items, the gacha and drop draws.</summary>
public class RuleTests
{
	static UserData UD { get { return GameHost.GO.UD; } }
	/// <summary>
	/// Reads only the flag, unlike GrowthTests, which also wants the Analytics line.
	/// </summary>
	static bool Cleared(int n) { return GameHost.Data.game.gnm_karuta[n]; }

	[Fact]
	public void PlayerLevelTableLevelsAndStagesAtExactLevels()
	{
		GameHost.Boot(GameHost.NewDataPath());
		var g = GameHost.Data.game;
		// The player table starts 0, 5, 25, 55, gives 48505 at 98 and tops out at 99999.
		Assert.Equal(new long[] { 0, 5, 25, 55 }, Enumerable.Range(0, 4).Select(i => UD.GetGnmNextEx(i)));
		Assert.Equal((48505, 99999), (UD.GetGnmNextEx(98), UD.GetGnmNextEx(100)));
		// 99990 plus 20 would be 100010; the total is capped at 99999.
		UD.AddEx(99990);
		UD.AddEx(20);
		Assert.Equal(99999, g.gnm_Ex);

		// One step brings level 2 with 25 next; stage 1 only opens at level 3 after the next step.
		UD.SetNextLevelState(0);
		Assert.Equal(2, g.gnm_Lv);
		Assert.Equal(25, g.gnm_NextEx);
		Assert.False(UD.SetNextStage());
		UD.SetNextLevelState(0);
		Assert.True(UD.SetNextStage());
		Assert.Equal((1, 3), (g.gnm_stageNo, g.gnm_yatai_max));
		Assert.False(UD.SetNextStage());                     // stage 1 waits for level 6

		UD.SetNextLevelState(0);
		Assert.False(Cleared(37));                          // the level mission: level 5
		UD.SetNextLevelState(0);
		Assert.True(Cleared(37));

		g.gnm_Lv = 7;                                       // a level passed by is not matched later
		Assert.False(UD.SetNextStage());
		g.gnm_Lv = 6;
		Assert.True(UD.SetNextStage());
		// Level 15 opens stage 3 with five stalls, the last stage.
		g.gnm_Lv = 15;
		Assert.True(UD.SetNextStage());
		Assert.Equal((3, 5), (g.gnm_stageNo, g.gnm_yatai_max));
		Assert.False(UD.SetNextStage());
		GameHost.NoExceptions();
	}

	[Fact]
	public void ItemsLevelAtNextExUpToLevelThree()
	{
		GameHost.Boot(GameHost.NewDataPath());
		UD.GetUnitInfo("unit_0018").lib.unitLv = 3;         // the special stall never counts for mission 40
		GameHost.GO.GC.SecretMisson_Check(4, "unit_0018", 3);
		Assert.False(Cleared(40));

		var info = UD.GetUnitInfo("unit_0001");
		Assert.Equal((1, 2), (info.lib.unitLv, info.lib.nextEx));
		// Two uses at nextEx 2 reach level 2, reset ex to 0 and set next to 3; three more reach
		// level 3 with next 0.
		UD.UseGnmItem("unit_0001");
		UD.UseGnmItem("unit_0001");
		Assert.Equal((2, 0, 3), (info.lib.unitLv, info.lib.unitEx, info.lib.nextEx));
		Assert.False(Cleared(40));
		for (int i = 0; i < 3; i++) UD.UseGnmItem("unit_0001");
		Assert.Equal((3, 0), (info.lib.unitLv, info.lib.nextEx));
		Assert.True(Cleared(40));

		info.lib.nextEx = 1;
		Assert.False(UD.CheckLevelUp(info));                // level 3 is the cap
		Assert.Equal((3, 1), (info.lib.unitLv, info.lib.unitEx));
	}

	[Fact]
	public void GettingAndUsingItemsCountsHeldItems()
	{
		GameHost.Boot(GameHost.NewDataPath());
		var info = UD.GetUnitInfo("unit_0004");
		Assert.True(UD.GetGnmItem("unit_0004"));
		Assert.Equal((true, 1, 1, 5), (info.have, info.lib.haveCount, info.lib.getCounts, info.order));	// sorts after the 4 owned
		Assert.True(UD.GetGnmItem("unit_0004"));
		Assert.Equal((2, 2), (info.lib.haveCount, info.lib.getCounts));
		// Held items stay capped at 999, and unknown ids return false.
		info.lib.haveCount = 999;
		UD.GetGnmItem("unit_0004");
		Assert.Equal(999, info.lib.haveCount);
		Assert.False(UD.GetGnmItem("unit_9999"));

		info.lib.haveCount = 1;
		// A use spends one held item and adds one ex; with none held it fails and ex is unchanged.
		Assert.True(UD.UseGnmItem("unit_0004"));
		Assert.Equal((0, 1), (info.lib.haveCount, info.lib.unitEx));
		Assert.False(UD.UseGnmItem("unit_0004"));
		Assert.Equal(1, info.lib.unitEx);
		Assert.False(UD.UseGnmItem("unit_9999"));
		GameHost.NoExceptions();
	}

	[Fact]
	public void DrawsGiveCharactersAndDropsAndRedrawAnAliveUnique()
	{
		GameHost.Boot(GameHost.NewDataPath());
		// A fixed seed keeps the 400-draw samples the same on each run.
		UnityEngine.Random.InitState(7);
		GachaMaster gacha = GameHost.GO.Gacha;
		UnitMaster um = GameHost.GO.UM;
		string[] uniques = { "unit_0030", "unit_0031", "unit_0032", "unit_0033", "unit_0034", "unit_0035", "unit_0036", "unit_0053" };
		var drawn = new HashSet<string>();
		for (int i = 0; i < 400; i++)
		{
			Assert.DoesNotContain(gacha.UnitLottery(0, 9).UnitId, uniques);  // past the tables: table 0, column 0
			drawn.Add(gacha.UnitLottery(2, 1).UnitId);
		}
		Assert.All(drawn, id => Assert.Equal(1, um.GetData(id).unit_type_base));
		// Table 1, column 2 yields all 24 characters over 400 draws.
		Assert.Equal(24, drawn.Count);

		UD.GetUnitInfo("unit_0053").aliveCount = 1;          // alive: drawn again, and it keeps unit_0032 out
		for (int i = 0; i < 400; i++) Assert.DoesNotContain(gacha.UnitLottery(2, 1).UnitId, new[] { "unit_0053", "unit_0032" });

		var drops = new HashSet<string>();
		// Drop table 9 yields both no drop and more than ten items, never the special stall item.
		for (int i = 0; i < 400; i++) drops.Add(gacha.ItemLottery(9).UnitId);
		Assert.Contains("unit_NON", drops);
		drops.Remove("unit_NON");
		Assert.All(drops, id => Assert.Equal(2, um.GetData(id).unit_type_base));
		Assert.DoesNotContain("unit_0018", drops);
		Assert.True(drops.Count > 10);
	}
}
