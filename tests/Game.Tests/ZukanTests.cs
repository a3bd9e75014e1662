using System.Collections.Generic;
using Game;
using UnityEngine;
using Xunit;

/// <summary>Reaching the main menu as a player does, and reading the screen (used by the tests of issues 12, 13, 15).</summary>
static class Play
{
	/// <summary>A fresh save: the title tapped and the tutorial closed, nothing open.</summary>
	public static void ToMenu()
	{
		Farm.Start();
		Assert.False(ModalBase.IsOnModal());
	}

	public static void Click(string path, float seconds = 0.6f)
	{
		Assert.Equal("", GameHost.Do("click " + path));
		GameHost.Run(seconds);
	}

	public static string Text(string path) { return GameHost.Find(path).GetComponent<UILabel>().text; }
	public static bool Shown(string path) { return GameHost.Find(path) != null; }
	public static string Msg(string key) { return GameHost.GO.MsgMaster.GetText(key); }
}

/// <summary>The zukan (issue 12): tabs, paging that wraps, found and not-found entries, the detail and the new mark.</summary>
public class ZukanTests
{
	const string Z = "ZukanModal_Line(Clone)/Base/";

	[Fact]
	public void FoundEntryOpensItsDetailAndClearsItsNewMarkWhileANotFoundOneOpensNothing()
	{
		Play.ToMenu();
		GameHost.GO.UD.GetUnitInfo("unit_0031").lib.getCounts = 2;
		Play.Click("MainMenu/btn_zukan", 1f);
		Assert.Equal("1/4", Play.Text(Z + "tx_page"));
		Assert.Equal("???", Play.Text(Z + "PanelBtn01/tx_name"));
		Assert.Equal(GameHost.GO.UM.GetData("unit_0031").name, Play.Text(Z + "PanelBtn02/tx_name"));
		Assert.True(Play.Shown(Z + "PanelBtn02/newmark"));

		Play.Click(Z + "PanelBtn01");
		Assert.False(Play.Shown("ZukanShow(Clone)"));

		Play.Click(Z + "PanelBtn02", 1.5f);
		const string S = "ZukanShow(Clone)/Base/";
		Assert.Equal(Play.Msg("KEY_zukan_com02") + " № 2", Play.Text(S + "tx_showName"));
		Assert.Equal("見つけた数 2", Play.Text(S + "tx_getCnt"));
		Assert.Equal(Play.Msg("KEY_zukan_tx_031"), Play.Text(S + "tx_itemProf"));
		Assert.False(Play.Shown(Z + "PanelBtn02/newmark"));
		Assert.False(GameHost.Saved().game.userUnitInfo[GameHost.GO.UD.GetUnitInfo("unit_0031").ofs].lib.newMark);

		Play.Click(S + "btn_home");
		Assert.False(Play.Shown("ZukanShow(Clone)"));
		Assert.True(Play.Shown("ZukanModal_Line(Clone)"));
		GameHost.NoExceptions();
	}

	[Fact]
	public void PagesWrapAndTheKarutaPagesShowEachCardOnceWithItsOwnDetail()
	{
		Play.ToMenu();
		SaveData.UserGame game = GameHost.Data.game;
		for (int i = 1; i <= 44; i++) game.gnm_karuta[i] = true;
		Play.Click("MainMenu/btn_zukan", 1f);

		Play.Click(Z + "btn_left");
		Assert.Equal("4/4", Play.Text(Z + "tx_page"));
		Play.Click(Z + "btn_right");
		Assert.Equal("1/4", Play.Text(Z + "tx_page"));

		// items: 20 over pages of 6, the last page holds two
		Play.Click(Z + "btn_item");
		Assert.Equal("たこ焼き", Play.Text(Z + "PanelBtn01/tx_name"));
		Play.Click(Z + "btn_left");
		Assert.Equal("4/4", Play.Text(Z + "tx_page"));
		Assert.True(Play.Shown(Z + "PanelBtn02"));
		Assert.False(Play.Shown(Z + "PanelBtn03"));

		// karuta: ten pages that show the cards 1..44 in order, each once, then back to the first
		Play.Click(Z + "btn_karta");
		var names = new List<string>();
		for (int page = 1; page <= 10; page++)
		{
			Assert.Equal(page + "/10", Play.Text(Z + "tx_page"));
			for (int b = 1; b <= 6; b++)
				if (Play.Shown(Z + "PanelBtn0" + b)) names.Add(Play.Text(Z + "PanelBtn0" + b + "/tx_name"));
			if (page == 9)
			{
				Play.Click(Z + "PanelBtn01", 1.5f);
				Assert.Equal(Play.Msg("KEY_karuta_ttl_039"), Play.Text("ZukanShow(Clone)/Base/tx_itemName"));
				Assert.False(game.gnm_karuta_new[39]);
				Assert.True(game.gnm_karuta_new[38]);
				Play.Click("ZukanShow(Clone)/Base/btn_close");
			}
			Play.Click(Z + "btn_right");
		}
		var expected = new List<string>();
		for (int i = 1; i <= 44; i++) expected.Add(Play.Msg(string.Format("KEY_karuta_ttl_{0:000}", i)));
		Assert.Equal(expected, names);
		Assert.Equal("1/10", Play.Text(Z + "tx_page"));
		GameHost.NoExceptions();
	}
}
