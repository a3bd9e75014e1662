/*
 * Drives the help screen's secret list and reader through the Farm helpers on a fresh level-one
 * save. Unlocked rows show their titles. Locked rows show a placeholder and open nothing. The
 * reader pages only among the unlocked texts and wraps at both ends. The second test also wraps
 * the list from its first page to its last, then raises the saved level to 99 and reopens the list
 * so every text can be read.
 */
using Xunit;

/// <summary>Help: the secret texts unlocked by level, the reader with next/back wrapping, home, locked rows.</summary>
public class SecretTests
{
	const string L = "SecretModal_List(Clone)/Base/";
	const string R = "SecretModal(Clone)/Base/";

	/// <summary>
	/// Pads the number to three digits, so 2 looks up KEY_secret_ttl_002; the asserts then compare
	/// against whatever the message master holds for that key.
	/// </summary>
	static string Title(int no) { return Farm.Msg(string.Format("KEY_secret_ttl_{0:000}", no)); }

	[Fact]
	public void ALevelOneSaveReadsItsUnlockedTextsWrappingAndHomeReturnsToTheList()
	{
		Farm.Start();
		Farm.Click("MainMenu/btn_help", 1f);
		// The list has thirteen pages with rows from PanelBtn00 onward; the last page starts at
		// 97, which fits eight rows a page, (13 − 1) × 8 + 1 = 97, leaving four rows there.
		Assert.Equal("1/13", Farm.Text(L + "tx_page"));
		Assert.Equal(Title(1), Farm.Text(L + "PanelBtn00/tx_Secret_List"));
		Assert.Equal(Title(2), Farm.Text(L + "PanelBtn01/tx_Secret_List"));
		Assert.Equal("【？？】　？？？？？", Farm.Text(L + "PanelBtn02/tx_Secret_List"));
		Assert.True(Farm.Shown(L + "PanelBtn02/btnback_off"));

		Farm.Click(L + "PanelBtn01", 1f);
		Assert.True(Farm.Shown("SecretBack(Clone)"));
		Assert.Equal(Title(2), Farm.Text(R + "tx_secret_title"));
		Assert.Equal(Farm.Msg("KEY_secret_tx_002"), Farm.Text(R + "tx_secret_msg"));
		// Only texts 1 and 2 are open at level one, so next from 2 wraps to 1, and each back
		// switches between the two.
		Farm.Click(R + "btn_next", 1f);
		Assert.Equal(Title(1), Farm.Text(R + "tx_secret_title"));
		Farm.Click(R + "btn_back", 1f);
		Assert.Equal(Title(2), Farm.Text(R + "tx_secret_title"));
		Farm.Click(R + "btn_back", 1f);
		Assert.Equal(Title(1), Farm.Text(R + "tx_secret_title"));
		Farm.Click(R + "btn_back", 1f);
		Assert.Equal(Title(2), Farm.Text(R + "tx_secret_title"));

		Farm.Click(R + "btn_close", 1f);
		Assert.False(Farm.Shown("SecretModal(Clone)"));
		Assert.False(Farm.Shown("SecretBack(Clone)"));
		Assert.True(Farm.Shown("SecretModal_List(Clone)"));
		GameHost.NoExceptions();
	}

	[Fact]
	public void LockedRowsOpenNothingAndTheLastPageHoldsTheLastFourTexts()
	{
		Farm.Start();
		Farm.Click("MainMenu/btn_help", 1f);
		Farm.Click(L + "PanelBtn02", 1f);
		Assert.False(Farm.Shown("SecretModal(Clone)"));
		Assert.False(Farm.Shown("SecretBack(Clone)"));
		Farm.Click(L + "btn_left");
		Assert.Equal("13/13", Farm.Text(L + "tx_page"));
		Assert.Equal("97", Farm.Text(L + "PanelBtn00/tx_Secret_No"));
		Assert.Equal("100", Farm.Text(L + "PanelBtn03/tx_Secret_No"));
		Assert.False(Farm.Shown(L + "PanelBtn04"));
		Farm.Click(L + "PanelBtn03", 1f);
		Assert.False(Farm.Shown("SecretModal(Clone)"));
		Farm.Click(L + "btn_right");
		Assert.Equal("1/13", Farm.Text(L + "tx_page"));
		// The list is closed first so that reopening it rebuilds the rows with the new level.
		Farm.Click(L + "btn_close", 1f);

		// at level 99 every text is open: the hundredth reads and its next is the first
		GameHost.Data.game.gnm_Lv = 99;
		Farm.Click("MainMenu/btn_help", 1f);
		Farm.Click(L + "btn_left");
		Assert.Equal(Title(100), Farm.Text(L + "PanelBtn03/tx_Secret_List"));
		Farm.Click(L + "PanelBtn03", 1f);
		Assert.Equal(Title(100), Farm.Text(R + "tx_secret_title"));
		Farm.Click(R + "btn_next", 1f);
		Assert.Equal(Title(1), Farm.Text(R + "tx_secret_title"));
		GameHost.NoExceptions();
	}
}
