/*
 * Boots with zero run seconds, so only start-up loading has run, then reads the masters through
 * GlobalObjects' UM, Gacha and MsgMaster. The first test gathers every message key with sample
 * format arguments and collects all missing or misformatted ones before one assertion, so a
 * failure lists them all. The second checks unit rows, the item and character sets and the gacha
 * draw tables against the ranges and groupings the game code reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Game;
using UnityEngine;
using Xunit;

/// <summary>The seven master assets, loaded through UnitMaster, GachaMaster and MessageData as the game
/// does, answer every key the code asks for and keep the rules the code puts on the units and tables.</summary>
public class MasterDataTests
{
	/// <summary>
	/// Copies the rows in the order UnitMaster.Foreach visits them.
	/// </summary>
	static List<AssetUnitMaster.Data> Rows()
	{
		var rows = new List<AssetUnitMaster.Data>();
		GameHost.GO.UM.Foreach((i, row) => rows.Add(row));
		return rows;
	}

	[Fact]
	public void EveryKeyTheCodeAsksForAnswersAText()
	{
		GameHost.Boot(GameHost.NewDataPath(), 0f);
		// Each key with the format arguments the code passes (JOBS.md C.5).
		var keys = new Dictionary<string, object[]>();
		// Adding a key again replaces its arguments.
		void Add(string key, params object[] args) { keys[key] = args; }
		foreach (string k in new[] { "inventory01", "inventory02", "warning01", "warning02", "warning03", "warning05",
			"warning10", "warning12", "warning13", "warning14", "warning17", "warning18", "Gnm_AdsItem", "Gnm_AdsItemTitle",
			"Gnm_AdsCheck", "Gnm_AdsTitle", "Gnm_CloseMini_000", "Gnm_PushText_YataiEnd", "Gnm_PushText_ExItemAdd",
			"zukan_com02", "zukan_com03", "Gnm_LevelUp_000", "Gnm_LevelUp_001", "Gnm_LevelUp_003", "Gnm_YataiAdd_000",
			"Gnm_YataiAdd_001", "Gnm_YataiAdd_003", "Gnm_Misson_000", "Gnm_Misson_001", "Gnm_YataiOpen_000",
			"Gnm_YataiOpen_003", "Gnm_YataiOpen_004", "Gnm_YataiOpen_005", "Gnm_ItemGet_000", "Gnm_ItemGet_002",
			"Gnm_ItemLvUp_000", "Gnm_ItemLvUp_002" })
			Add("KEY_" + k);
		// Keys KEY_settings02 through KEY_settings06.
		for (int i = 2; i <= 6; i++) Add("KEY_settings0" + i);
		Add("KEY_inventory03", 4, 20);
		Add("KEY_inventory04", "名");
		Add("KEY_Gnm_CloseMini_001", 3);
		Add("KEY_Gnm_ItemGetMini", "名");
		Add("KEY_Gnm_CharGetMini", "名");
		Add("KEY_Gnm_LevelUp_002", 1, 2);
		Add("KEY_Gnm_YataiAdd_002", 2, 3);
		Add("KEY_Gnm_Misson_002", "札");
		Add("KEY_Gnm_Misson_003", "条件");
		Add("KEY_Gnm_YataiOpen_001", "名");
		Add("KEY_Gnm_YataiOpen_002", 1, 2);
		Add("KEY_Gnm_ItemLvUp_001", 1, 2);
		// Forty-four cards and missions, the same bound the unlock missions are checked against
		// below.
		for (int n = 1; n <= 44; n++)
		{
			Add($"KEY_karuta_ttl_{n:000}");
			Add($"KEY_misson_{n:000}");
			Add($"KEY_karuta_tx_{n:000}", "条件");
		}
		for (int n = 1; n <= 100; n++)
		{
			Add($"KEY_secret_ttl_{n:000}");
			Add($"KEY_secret_tx_{n:000}");
		}
		// One entry text per shop row, numbered with three digits, e.g. KEY_zukan_tx_007.
		foreach (var row in Rows().Where(r => r.shopNumber > 0)) Add($"KEY_zukan_tx_{row.shopNumber:000}");

		MessageData msg = GameHost.GO.MsgMaster;
		var faults = new List<string>();
		foreach (var k in keys)
		{
			string text = msg.GetText(k.Key);
			// Null or empty counts as missing, and the format check is skipped for it.
			if (string.IsNullOrEmpty(text)) { faults.Add(k.Key + " missing"); continue; }
			try
			{
				// FormatException comes from a placeholder past the arguments, such as {2} with
				// the two arguments of KEY_Gnm_LevelUp_002, or from an unbalanced brace.
				string shown = string.Format(text, k.Value);
				// The second call takes no arguments, so text that still holds braces throws: an
				// escaped {{0}} becomes {0} on the first pass and fails here.
				if (k.Key.StartsWith("KEY_Gnm_CloseMini")) string.Format(shown);	// formatted twice (GameController)
			}
			catch (FormatException) { faults.Add(k.Key + " does not take its arguments: " + text); }
		}
		GameHost.NoExceptions();
		// Asserted after the loop so that the message lists every fault.
		Assert.Empty(faults);
	}

	[Fact]
	public void UnitsAndTablesKeepTheRulesTheCodeRestsOn()
	{
		GameHost.Boot(GameHost.NewDataPath(), 0f);
		UnitMaster um = GameHost.GO.UM;
		GachaMaster gacha = GameHost.GO.Gacha;
		List<AssetUnitMaster.Data> rows = Rows();

		var named = new List<string> { "unit_0018", "unit_0060", "unit_0012", "unit_0061", "unit_0062", "unit_0114", "unit_0053" };
		for (int n = 30; n <= 38; n++) named.Add($"unit_{n:0000}");
		for (int n = 70; n <= 113; n++) named.Add($"unit_{n:0000}");
		// Ids named directly must exist and carry a texture name.
		Assert.All(named, id => Assert.False(string.IsNullOrEmpty(um.GetData(id)?.texName), id));
		Assert.All(rows, r =>
		{
			// Every row has a non-null first level and exactly three unlock slots, each naming
			// mission 0 to 44.
			Assert.True(r.levelTbl.Length > 0 && r.levelTbl[0] != null, r.unitId);
			Assert.Equal(3, r.unlocks.Length);
			Assert.All(r.unlocks, u => Assert.InRange(u.misson, 0, 44));
		});

		var chars = rows.Where(r => r.shopNumber > 0 && r.unit_type_base == 1).ToList();
		var items = rows.Where(r => r.shopNumber > 0 && r.unit_type_base == 2).ToList();
		// Characters hold shop numbers 30 to 53 and items 1 to 20, and no shop row is of another
		// type.
		Assert.Equal(Enumerable.Range(30, 24), chars.Select(r => r.shopNumber).OrderBy(n => n));
		Assert.Equal(Enumerable.Range(1, 20), items.Select(r => r.shopNumber).OrderBy(n => n));
		Assert.Equal(rows.Count(r => r.shopNumber > 0), chars.Count + items.Count);
		// Each character's resId loads as a GameObject prefab.
		Assert.All(chars, c => Assert.True(Resources.Load("Prefabs/Items/" + c.resId) is GameObject, c.resId));
		Assert.All(items, r =>
		{
			// Item levels 0 to 2 wait 1 to 60 per step, and every item but the special stall needs
			// positive ex at levels 0 and 1.
			for (int lv = 0; lv < 3; lv++) Assert.InRange(r.levelTbl[lv].nextTime, 1, 60);
			if (r.unitId != "unit_0018") Assert.True(r.levelTbl[0].nextEx > 0 && r.levelTbl[1].nextEx > 0, r.unitId);
		});

		// The sets the mission checks look for, by the unlocks slot they read.
		var sets = new (int slot, int mission, int type, string[] ids)[] {
			(2, 32, 2, new[] { "unit_0005", "unit_0006", "unit_0010" }),
			(2, 33, 2, new[] { "unit_0001", "unit_0007", "unit_0019", "unit_0020", "unit_0008" }),
			(2, 34, 2, new[] { "unit_0017", "unit_0012", "unit_0002", "unit_0014" }),
			(1, 35, 1, new[] { "unit_0030", "unit_0031", "unit_0032", "unit_0033", "unit_0034" }),
			(2, 36, 1, new[] { "unit_0031", "unit_0032", "unit_0037", "unit_0038" }) };
		// Each set member has the set's type, and its unlocks entry at the slot names the set's
		// mission.
		foreach (var set in sets)
			Assert.All(set.ids, id =>
			{
				Assert.Equal(set.type, um.GetData(id).unit_type_base);
				Assert.Equal(set.mission, um.GetData(id).unlocks[set.slot].misson);
			});

		// Stalls draw characters from their item's table in columns 0..2; table 0 column 0 is the fallback.
		foreach (int table in items.Select(r => r.tblNo).Append(0).Distinct())
			for (int column = 0; column < 3; column++)
				for (int draw = 0; draw < 20; draw++)
				{
					// Twenty random draws sample each table and column; every draw must be a
					// character with shop number 30 or more.
					AssetUnitMaster.Data got = um.GetData(gacha.UnitLottery(column, table).UnitId);
					Assert.True(got != null && got.unit_type_base == 1 && got.shopNumber >= 30, "table " + table + " column " + column);
				}
		// Characters drop items from their table: an item or nothing.
		foreach (int table in chars.Select(r => r.tblNo).Distinct())
			for (int draw = 0; draw < 20; draw++)
			{
				// unit_NON is the no-drop answer.
				string id = gacha.ItemLottery(table).UnitId;
				Assert.True(id == "unit_NON" || um.GetData(id)?.unit_type_base == 2, "drop table " + table + ": " + id);
			}
		GameHost.NoExceptions();
	}
}
