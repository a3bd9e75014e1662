/*
 * Tests the zukan modal on a new save. Entries with a count show their name, a new mark and a
 * detail view whose opening clears the mark on screen and in the save. Entries not yet found show
 * ??? and open nothing. Paging wraps both ways on each tab, and the karuta tab lists every
 * unlocked card once, in order.
 */
using System.Collections.Generic;
using Game;
using Xunit;

/// <summary>The zukan: tabs, paging that wraps, found and not-found entries, the detail and the new mark.</summary>
public class ZukanTests
{
	const string Z = "ZukanModal_Line(Clone)/Base/";

	[Fact]
	public void FoundEntryOpensItsDetailAndClearsItsNewMarkWhileANotFoundOneOpensNothing()
	{
		Farm.Start();
		// A count of two marks this entry as found, and the detail view then shows that count.
		GameHost.GO.UD.GetUnitInfo("unit_0031").lib.getCounts = 2;
		Farm.Click("MainMenu/btn_zukan", 1f);
		Assert.Equal("1/4", Farm.Text(Z + "tx_page"));
		Assert.Equal("???", Farm.Text(Z + "PanelBtn01/tx_name"));
		Assert.Equal(GameHost.GO.UM.GetData("unit_0031").name, Farm.Text(Z + "PanelBtn02/tx_name"));
		Assert.True(Farm.Shown(Z + "PanelBtn02/newmark"));

		Farm.Click(Z + "PanelBtn01");
		Assert.False(Farm.Shown("ZukanShow(Clone)"));

		Farm.Click(Z + "PanelBtn02", 1.5f);
		const string S = "ZukanShow(Clone)/Base/";
		Assert.Equal(Farm.Msg("KEY_zukan_com02") + " № 2", Farm.Text(S + "tx_showName"));
		Assert.Equal("見つけた数 2", Farm.Text(S + "tx_getCnt"));
		Assert.Equal(Farm.Msg("KEY_zukan_tx_031"), Farm.Text(S + "tx_itemProf"));
		Assert.False(Farm.Shown(Z + "PanelBtn02/newmark"));
		Assert.False(GameHost.Saved().game.userUnitInfo[GameHost.GO.UD.GetUnitInfo("unit_0031").ofs].lib.newMark);

		Farm.Click(S + "btn_home");
		Assert.False(Farm.Shown("ZukanShow(Clone)"));
		Assert.True(Farm.Shown("ZukanModal_Line(Clone)"));

		// もどる tapped as the detail opens, before it has faded in at all: it still closes.
		GameHost.Do("click " + Z + "PanelBtn02");
		Farm.Click(S + "btn_home", 1f);
		Assert.False(Farm.Shown("ZukanShow(Clone)"));
		GameHost.NoExceptions();
	}

	[Fact]
	public void PagesWrapAndTheKarutaPagesShowEachCardOnceWithItsOwnDetail()
	{
		Farm.Start();
		SaveData.UserGame game = GameHost.Data.game;
		// Unlocks karuta 1 to 44 before the modal is built.
		for (int i = 1; i <= 44; i++) game.gnm_karuta[i] = true;
		Farm.Click("MainMenu/btn_zukan", 1f);

		// Left from the first page wraps to the last, and right from the last wraps back to the
		// first.
		Farm.Click(Z + "btn_left");
		Assert.Equal("4/4", Farm.Text(Z + "tx_page"));
		Farm.Click(Z + "btn_right");
		Assert.Equal("1/4", Farm.Text(Z + "tx_page"));

		// items: 20 over pages of 6, the last page holds two
		Farm.Click(Z + "btn_item");
		Assert.Equal("たこ焼き", Farm.Text(Z + "PanelBtn01/tx_name"));
		Farm.Click(Z + "btn_left");
		Assert.Equal("4/4", Farm.Text(Z + "tx_page"));
		Assert.True(Farm.Shown(Z + "PanelBtn02"));
		Assert.False(Farm.Shown(Z + "PanelBtn03"));

		// karuta: ten pages that show the cards 1..44 in order, each once, then back to the first
		Farm.Click(Z + "btn_karta");
		var names = new List<string>();
		for (int page = 1; page <= 10; page++)
		{
			Assert.Equal(page + "/10", Farm.Text(Z + "tx_page"));
			// Buttons run from PanelBtn01 to PanelBtn06; hidden ones on short pages are skipped.
			for (int b = 1; b <= 6; b++)
				if (Farm.Shown(Z + "PanelBtn0" + b)) names.Add(Farm.Text(Z + "PanelBtn0" + b + "/tx_name"));
			if (page == 9)
			{
				// Opening card 39 clears only its own new flag; card 38 was never opened and keeps
				// its flag.
				Farm.Click(Z + "PanelBtn01", 1.5f);
				Assert.Equal(Farm.Msg("KEY_karuta_ttl_039"), Farm.Text("ZukanShow(Clone)/Base/tx_itemName"));
				Assert.False(game.gnm_karuta_new[39]);
				Assert.True(game.gnm_karuta_new[38]);
				Farm.Click("ZukanShow(Clone)/Base/btn_close");
			}
			// After page 10, this wraps back to 1/10, which is checked after the loop.
			Farm.Click(Z + "btn_right");
		}
		var expected = new List<string>();
		for (int i = 1; i <= 44; i++) expected.Add(Farm.Msg(string.Format("KEY_karuta_ttl_{0:000}", i)));
		Assert.Equal(expected, names);
		Assert.Equal("1/10", Farm.Text(Z + "tx_page"));
		GameHost.NoExceptions();
	}
}
