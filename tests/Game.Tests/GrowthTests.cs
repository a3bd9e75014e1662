using System;
using Game;
using UnityEngine;
using Xunit;

/// <summary>Growth: player level and stage, item level, karuta missions.</summary>
public class GrowthTests
{
	/// <summary>
	/// The header's player level label.
	/// </summary>
	const string Lv = "UI Root/MainHeader/Header/BaitGauge(003)/txg_CmnFontA00_ac(004)";
	/// <summary>
	/// Path prefix of the info modal's children.
	/// </summary>
	const string Info = "GnmInfoModal(Clone)/Base/";

	/// <summary>A save edited and written by one run, then loaded by the next, which taps the title.</summary>
	static void Prepared(Action<SaveData.UserGame> edit)
	{
		string path = GameHost.NewDataPath();
		GameHost.Boot(path);
		GameHost.Data.game.gnm_tutorial = false;
		edit(GameHost.Data.game);
		// The edit is marked modified and saved, and Engine.Quit ends the run before the second
		// boot reads the same folder.
		GameHost.GO.UD.Modify = true;
		GameHost.GO.UD.SaveData();
		Engine.Quit();
		GameHost.Boot(path);
		TitleSteps.TapTitle();
	}

	/// <summary>
	/// Matches the exact line Analytics.CustomEvent writes for one data entry, "Analytics
	/// mission_clear {id=n}".
	/// </summary>
	static bool Cleared(int n) { return GameHost.Data.game.gnm_karuta[n] && GameHost.Log.Contains("Analytics mission_clear {id=" + n + "}"); }
	static SaveData.UserUnitInfo Of(string id) { return GameHost.GO.UD.GetUnitInfo(id); }
	/// <summary>
	/// The type is a Condition value or, in some tests, a raw number such as 3, 21 or 22.
	/// </summary>
	static void Check(int type, string id, int cnt) { GameHost.GO.GC.SecretMisson_Check(type, id, cnt); }

	[Fact]
	public void CollectingPastTheThresholdLevelsUpAndLevelThreeReachesStageOne()
	{
		// Level 2 needs 25 ex (see RuleTests), so 24 ex is one short and the first collection
		// levels up to 3.
		Prepared(g => { g.gnm_Lv = 2; g.gnm_Ex = 24; g.lib.totalEx = 24; });
		Assert.Equal("lv2", Farm.Text(Lv));
		Farm.PutStall();
		Farm.Swipe(Farm.Call(1)[0]);	// the stall calls now
		GameHost.Run(3);

		Assert.Equal("lv3", Farm.Text(Lv));
		Assert.Equal("Lv2 → Lv3", Farm.Text(Info + "tx_info_sub_#442200"));
		// After OK the same label shows the second change, with no Lv prefix.
		Farm.Click(Info + "BtnLayout1L(013)/btn_ok", 2);
		Assert.Equal("2 → 3", Farm.Text(Info + "tx_info_sub_#442200"));
		// The farm background texture follows the new stage.
		Assert.Equal("BG_home_2", GameHost.Find("FarmBg/Quad").GetComponent<Renderer>().material.mainTexture.name);
		Assert.Contains(GameHost.Data.game.userUnitData, u => u.ofs >= 0 && u.yatai_no == 3);	// a waiting stall on the new place
		SaveData saved = GameHost.Saved();
		Assert.Equal(1, saved.game.gnm_stageNo);
		Assert.Equal(3, saved.game.gnm_yatai_max);
		GameHost.NoExceptions();
	}

	[Fact]
	public void APutReachingNextExLevelsTheItemAndLevelThreeClearsItsMission()
	{
		// At unitEx 2 with nextEx 3, one put adds the last point and levels the item to 3.
		Prepared(g => { var l = Array.Find(g.userUnitInfo, u => u.unitId == "unit_0001").lib; l.unitLv = 2; l.unitEx = 2; l.nextEx = 3; });
		Farm.PutStall();
		// The mission notice comes first; the item level-up message follows its OK.
		Assert.Equal("ミッション達成！", Farm.Text(Info + "tx_info_ttl_#442200"));
		Farm.Click(Info + "BtnLayout1L(013)/btn_ok", 2);
		Assert.Equal("Lv2 → Lv3", Farm.Text("GnmMsgModal(Clone)/Base/tx_info_sub_#442200"));
		Assert.True(Cleared(40));
		Assert.True(GameHost.Saved().game.gnm_karuta[40]);
		GameHost.NoExceptions();
	}

	[Fact]
	public void CountMissionsClearAtTheirCollectNumber()
	{
		GameHost.Boot(GameHost.NewDataPath());
		Check((int)SpecialMissionTable.Condition.GetChar, "unit_0037", 4);   // character, mission 8 at 5
		Assert.False(Cleared(8));
		Check((int)SpecialMissionTable.Condition.GetChar, "unit_0037", 5);
		Assert.True(Cleared(8));

		Of("unit_0012").lib.getCounts = 998;               // item, its own mission 11 at 1000
		// From 998, the first get reaches 999 and the second reaches 1000, clearing mission 11.
		GameHost.GO.UD.GetGnmItem("unit_0012");
		Assert.False(Cleared(11));
		GameHost.GO.UD.GetGnmItem("unit_0012");
		Assert.True(Cleared(11));
	}

	[Fact]
	public void CompleteMissionsNeedAllTwentyItemsAndAllTwentyFourCharacters()
	{
		GameHost.Boot(GameHost.NewDataPath());
		// Items 1 to 18 and characters 30 to 52 count as collected; getting item 19 leaves items
		// 20 and 53 missing.
		for (int n = 1; n <= 53; n++)
			if (n <= 18 || n >= 30 && n <= 52) Of("unit_" + n.ToString("0000")).lib.getCounts = 1;
		GameHost.GO.UD.GetGnmItem("unit_0019");
		Check((int)SpecialMissionTable.Condition.GetNewChar, "unit_0052", 0);
		Assert.False(Cleared(43));
		Assert.False(Cleared(44));

		// Item 20 and character 53 complete both sets.
		GameHost.GO.UD.GetGnmItem("unit_0020");
		Of("unit_0053").lib.getCounts = 1;
		Check((int)SpecialMissionTable.Condition.GetNewChar, "unit_0053", 0);
		Assert.True(Cleared(43));
		Assert.True(Cleared(44));
	}

	[Fact]
	public void PutCountMissions()
	{
		GameHost.Boot(GameHost.NewDataPath());
		Check(3, "unit_0018", 2);                             // the special stall: mission 42 at 3 puts
		Assert.False(Cleared(42));
		Check(3, "unit_0018", 3);
		Assert.True(Cleared(42));

		Of("unit_0003").lib.unitLv = 3;                    // other items: puts over the level 3 items
		// The count is passed as it stands: 9 does not clear, 10 does.
		Check(3, "unit_0001", 9);
		Assert.False(Cleared(41));
		Check(3, "unit_0001", 10);
		Assert.True(Cleared(41));
	}

	[Fact]
	public void StallSetMissionsNeedEveryItemOfTheSetOnAStall()
	{
		GameHost.Boot(GameHost.NewDataPath());
		var y = GameHost.Data.game.userYataiData;
		// Mission 32's set is unit_0005, unit_0006 and unit_0010 (see MasterDataTests); two on
		// stalls are not enough.
		y[1].unitId = "unit_0005";
		y[2].unitId = "unit_0006";
		Check(21, "unit_0006", 0);
		Assert.False(Cleared(32));
		y[3].unitId = "unit_0010";
		Check(21, "unit_0010", 0);
		Assert.True(Cleared(32));
	}

	[Fact]
	public void AliveSetMissionsNeedEveryCharacterOfTheSetAlive()
	{
		GameHost.Boot(GameHost.NewDataPath());
		// Mission 35 also needs unit_0034 and mission 36 also needs unit_0038, so neither clears
		// yet.
		foreach (string id in new[] { "unit_0030", "unit_0031", "unit_0032", "unit_0033", "unit_0037" }) Of(id).aliveCount = 1;
		Check(22, "unit_0033", 0);
		Check(22, "unit_0037", 0);
		Assert.False(Cleared(35));
		Assert.False(Cleared(36));

		Of("unit_0034").aliveCount = 1;
		Of("unit_0038").aliveCount = 1;
		Check(22, "unit_0034", 0);
		Check(22, "unit_0038", 0);
		Assert.True(Cleared(35));
		Assert.True(Cleared(36));
	}
}
