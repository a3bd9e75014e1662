using System;
using System.Linq;
using System.Reflection;
using Game;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>The ad offers and their rewards: the special stall, the troupe's extra characters, the daily cap.</summary>
public class AdsTests
{
	/// <summary>
	/// Click commands for the two buttons of the warning modal's two-button layout; Offer takes one
	/// of them.
	/// </summary>
	const string Yes = "click WarningModal01(Clone)/Base/BtnLayout2L(014)/btn_yes";
	const string No = "click WarningModal01(Clone)/Base/BtnLayout2L(014)/btn_no";

	/// <summary>
	/// Read with Contains against texts looked up by message key.
	/// </summary>
	static string WarningText { get { return Farm.Text("WarningModal01(Clone)/Base/tx_text"); } }

	/// <summary>Taps the special stall's put button, then answers the offer.</summary>
	static void Offer(string answer)
	{
		// Putting the special stall's item raises the ad offer instead of placing it, as the next
		// assertion checks.
		Warehouse.Put("unit_0018");
		Assert.Contains(Farm.Msg("KEY_Gnm_AdsItem"), WarningText);
		Assert.Equal("", GameHost.Do(answer));
		GameHost.Run(2);
	}

	[Fact]
	public void WatchingTheSpecialStallOfferPutsItOnStallSixAndCountsTheView()
	{
		Warehouse.Open();
		Offer(Yes);
		Assert.Contains("ごちそう", Farm.Text("GnmInfoModal(Clone)/Base/tx_info_top_#442200"));
		Assert.NotNull(GameHost.Find("FarmBg/L_005_0067(Clone)"));
		Assert.Equal("[FF2600]時間経過で再入荷　", Warehouse.Label("unit_0018", "tx_gnm_item_have"));
		// Saved reloads PlayerPrefs, so these checks read what was written, not the live data.
		SaveData saved = GameHost.Saved();
		// The reward lands on stall index 6, leaves gnm_yatai_use at 0, spends the one held item
		// and counts one view for today.
		Assert.Equal("unit_0018", saved.game.userYataiData[6].unitId);
		Assert.Equal(0, saved.game.gnm_yatai_use);
		Assert.Equal(0, saved.game.userUnitInfo.First(u => u.unitId == "unit_0018").lib.haveCount);
		Assert.Equal(1, saved.conf.adsTodayPlayCount);
		GameHost.NoExceptions();
	}

	[Fact]
	public void TheWarehouseClosedRightAfterTheAdStaysUntilTheStallIsPut()
	{
		Warehouse.Open();
		Warehouse.Put("unit_0018");
		GameHost.Do(Yes);
		// Polls at most 60 times with 0.03 s waits, about 1.8 s, until the controller reports the
		// reward stall as put, then taps close at once.
		for (int i = 0; i < 60 && !GameHost.GO.GC.CheckRewardYataiPut(); i++) GameHost.Do("wait 0.03");
		Farm.Click("WarehouseModal00(Clone)/Base/btn_close", 2);
		Assert.NotNull(GameHost.Find("WarehouseModal00(Clone)"));
		Assert.NotNull(GameHost.Find("FarmBg/L_005_0067(Clone)"));
		// A nextUpTime one second in the past makes stall 6 due, so the next run must call a
		// character.
		GameHost.Data.game.userYataiData[6].nextUpTime = GameUtility.getNowUT() - 1;
		GameHost.Run(2);
		Assert.NotEmpty(Farm.Chars());
		GameHost.NoExceptions();
	}

	[Fact]
	public void CatchingTheTroupeAndWatchingAddsCharactersAtEveryStall()
	{
		Warehouse.Open();
		Warehouse.Put("unit_0001");
		Farm.Click("GnmInfoModal(Clone)/Base/BtnLayout1L(013)/btn_ok", 1);
		Offer(Yes);
		Farm.Click("GnmInfoModal(Clone)/Base/BtnLayout1L(013)/btn_ok", 1);
		Farm.Click("WarehouseModal00(Clone)/Base/btn_close", 2);
		// Stall 1 stays open but calls no one meanwhile, so the farm stays under the placement cap whatever the clock.
		GameHost.Data.game.userYataiData[1].nextUpTime = GameUtility.getNowUT() + 3600;
		GameHost.Data.game.userYataiData[1].endTime = GameUtility.getNowUT() + 7200;
		// A fixed seed makes the draws in the loop repeat the same way on each run.
		UnityEngine.Random.InitState(5);
		// Stall 6 calls a character each tick; the troupe is held back while unit_0032 is out, so that one is collected.
		for (int i = 0; i < 200 && GameHost.Find("WarningModal01(Clone)") == null; i++)
		{
			GameHost.Data.game.userYataiData[6].nextUpTime = GameUtility.getNowUT() - 1;
			GameHost.Run(1);
			// Dismisses whichever info or message modal the tick raised; answers for absent
			// buttons are ignored.
			GameHost.Do("click GnmInfoModal(Clone)/Base/BtnLayout1L(013)/btn_ok");
			GameHost.Do("click GnmMsgModal(Clone)/Base/btn_ok");
			GameHost.Run(1);
			// Swiping collects both as soon as they show, so drawing continues until the troupe is
			// caught.
			foreach (Unit u in Farm.Chars().Where(u => u.name == "unit_0053(Clone)" || u.name == "unit_0032(Clone)")) Farm.Swipe(u);
		}
		Assert.Contains(Farm.Msg("KEY_Gnm_AdsCheck"), WarningText);
		GameHost.Run(1);

		// Pushing the next calls of stalls 1 and 6 a minute ahead means the count changes only
		// through the reward.
		foreach (int s in new[] { 1, 6 }) GameHost.Data.game.userYataiData[s].nextUpTime = GameUtility.getNowUT() + 60;
		int before = Characters();
		GameHost.Do(Yes);
		GameHost.Run(2);
		// 4 or 5 each for "stall 0", stall 1 and stall 6
		Assert.InRange(Characters() - before, 12, 15);
		// The first view came from the special stall offer earlier in this test.
		Assert.Equal(2, GameHost.Data.conf.adsTodayPlayCount);
		GameHost.NoExceptions();
	}

	/// <summary>
	/// Placed characters are the unit data entries whose ofs is zero or more.
	/// </summary>
	static int Characters() { return GameHost.Data.game.userUnitData.Count(d => d.ofs >= 0); }

	[Fact]
	public void DecliningChangesNothingAndTheWarehouseTakesTheNextPut()
	{
		Warehouse.Open();
		Offer(No);
		// Declining leaves stall 6 empty, keeps the held item and counts no view.
		Assert.Null(GameHost.Find("GnmAds_Getchar"));
		Assert.Equal("unit_ID_empty", GameHost.Data.game.userYataiData[6].unitId);
		Assert.Equal(1, GameHost.GO.UD.GetUnitInfo("unit_0018").lib.haveCount);
		Assert.Equal(0, GameHost.Data.conf.adsTodayPlayCount);
		Warehouse.Put("unit_0001");
		Assert.Equal("unit_0001", GameHost.Data.game.userYataiData[1].unitId);
		GameHost.NoExceptions();
	}

	[Fact]
	public void TheDailyCapRefusesTheAdUntilANewDay()
	{
		// Today's local midnight as Unix time, the form in which adsLastCheckTime is stored.
		long today = GameUtility.dateTimeToUnixTime(DateTime.Today.ToUniversalTime());
		// The edit runs before the warehouse opens: 21 views already today makes the cap refuse.
		Warehouse.Open(() => { GameHost.Data.conf.adsLastCheckTime = today; GameHost.Data.conf.adsTodayPlayCount = 21; });
		Offer(Yes);
		Assert.Contains(Farm.Msg("KEY_warning18"), WarningText);
		Assert.Equal("unit_ID_empty", GameHost.Data.game.userYataiData[6].unitId);
		Assert.Equal(21, GameHost.Data.conf.adsTodayPlayCount);
		Farm.Click("WarningModal01(Clone)/Base/BtnLayout1L(013)/btn_ok", 1);

		// A last check one day back is a new day: the count restarts, so this view counts as 1 and
		// the check time moves to today.
		GameHost.Data.conf.adsLastCheckTime = today - 86400;
		Offer(Yes);
		Assert.Equal("unit_0018", GameHost.Data.game.userYataiData[6].unitId);
		Assert.Equal(1, GameHost.Data.conf.adsTodayPlayCount);
		Assert.Equal(today, GameHost.Data.conf.adsLastCheckTime);
		GameHost.NoExceptions();
	}

	[Fact]
	public void AnAdThatIsNotReadyShowsTheErrorAndLeavesTheWarehouseUsable()
	{
		Warehouse.Open();
		// The setter is private, so reflection sets it.
		PropertyInfo ready = typeof(Advertisement).GetProperty("isInitialized");
		ready.SetValue(null, false);
		// Restored even when an assertion inside Offer fails.
		try { Offer(Yes); }
		finally { ready.SetValue(null, true); }
		Assert.Contains(Farm.Msg("KEY_warning12"), WarningText);
		Assert.Equal(0, GameHost.Data.conf.adsTodayPlayCount);
		Farm.Click("WarningModal01(Clone)/Base/BtnLayout1L(013)/btn_ok", 1);
		// The warehouse still places an ordinary item on stall 1 after the error.
		Warehouse.Put("unit_0001");
		Assert.Equal("unit_0001", GameHost.Data.game.userYataiData[1].unitId);
		GameHost.NoExceptions();
	}

	[Fact]
	public void TheSpecialStallComesBackAtNoonOnlyWhenNoneIsLeft()
	{
		Warehouse.Open(() => {
			// None held and the grant time a minute past, set before the warehouse opens.
			GameHost.GO.UD.GetUnitInfo("unit_0018").lib.haveCount = 0;
			GameHost.Data.game.gnm_exItemAddtime = DateTime.Now.AddMinutes(-1);
		});
		// The due grant adds one item and sets the next grant to 12:00 within the coming day.
		GameHost.Run(1);
		Assert.Equal(1, GameHost.GO.UD.GetUnitInfo("unit_0018").lib.haveCount);
		DateTime next = GameHost.Data.game.gnm_exItemAddtime;
		Assert.True(next > DateTime.Now && next <= DateTime.Now.AddDays(1) && next.Hour == 12 && next.Minute == 0);

		// With three held, the due grant adds nothing.
		GameHost.GO.UD.GetUnitInfo("unit_0018").lib.haveCount = 3;
		GameHost.Data.game.gnm_exItemAddtime = DateTime.Now.AddMinutes(-1);
		GameHost.Run(1);
		Assert.Equal(3, GameHost.GO.UD.GetUnitInfo("unit_0018").lib.haveCount);
		GameHost.NoExceptions();
	}
}
