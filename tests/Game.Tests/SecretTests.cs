using Xunit;

/// <summary>Help (issue 13): the secret texts unlocked by level, the reader with next/back wrapping, home, locked rows.</summary>
public class SecretTests
{
	const string L = "SecretModal_List(Clone)/Base/";
	const string R = "SecretModal(Clone)/Base/";

	static string Title(int no) { return Play.Msg(string.Format("KEY_secret_ttl_{0:000}", no)); }

	[Fact]
	public void ALevelOneSaveReadsItsUnlockedTextsWrappingAndHomeReturnsToTheList()
	{
		Play.ToMenu();
		Play.Click("MainMenu/btn_help", 1f);
		Assert.Equal("1/13", Play.Text(L + "tx_page"));
		Assert.Equal(Title(1), Play.Text(L + "PanelBtn00/tx_Secret_List"));
		Assert.Equal(Title(2), Play.Text(L + "PanelBtn01/tx_Secret_List"));
		Assert.Equal("【？？】　？？？？？", Play.Text(L + "PanelBtn02/tx_Secret_List"));
		Assert.True(Play.Shown(L + "PanelBtn02/btnback_off"));

		Play.Click(L + "PanelBtn01", 1f);
		Assert.True(Play.Shown("SecretBack(Clone)"));
		Assert.Equal(Title(2), Play.Text(R + "tx_secret_title"));
		Assert.Equal(Play.Msg("KEY_secret_tx_002"), Play.Text(R + "tx_secret_msg"));
		Play.Click(R + "btn_next", 1f);
		Assert.Equal(Title(1), Play.Text(R + "tx_secret_title"));
		Play.Click(R + "btn_back", 1f);
		Assert.Equal(Title(2), Play.Text(R + "tx_secret_title"));
		Play.Click(R + "btn_back", 1f);
		Assert.Equal(Title(1), Play.Text(R + "tx_secret_title"));
		Play.Click(R + "btn_back", 1f);
		Assert.Equal(Title(2), Play.Text(R + "tx_secret_title"));

		Play.Click(R + "btn_close", 1f);
		Assert.False(Play.Shown("SecretModal(Clone)"));
		Assert.False(Play.Shown("SecretBack(Clone)"));
		Assert.True(Play.Shown("SecretModal_List(Clone)"));
		GameHost.NoExceptions();
	}

	[Fact]
	public void LockedRowsOpenNothingAndTheLastPageHoldsTheLastFourTexts()
	{
		Play.ToMenu();
		Play.Click("MainMenu/btn_help", 1f);
		Play.Click(L + "PanelBtn02", 1f);
		Assert.False(Play.Shown("SecretModal(Clone)"));
		Assert.False(Play.Shown("SecretBack(Clone)"));
		Play.Click(L + "btn_left");
		Assert.Equal("13/13", Play.Text(L + "tx_page"));
		Assert.Equal("97", Play.Text(L + "PanelBtn00/tx_Secret_No"));
		Assert.Equal("100", Play.Text(L + "PanelBtn03/tx_Secret_No"));
		Assert.False(Play.Shown(L + "PanelBtn04"));
		Play.Click(L + "PanelBtn03", 1f);
		Assert.False(Play.Shown("SecretModal(Clone)"));
		Play.Click(L + "btn_right");
		Assert.Equal("1/13", Play.Text(L + "tx_page"));
		Play.Click(L + "btn_close", 1f);

		// at level 99 every text is open: the hundredth reads and its next is the first
		GameHost.Data.game.gnm_Lv = 99;
		Play.Click("MainMenu/btn_help", 1f);
		Play.Click(L + "btn_left");
		Assert.Equal(Title(100), Play.Text(L + "PanelBtn03/tx_Secret_List"));
		Play.Click(L + "PanelBtn03", 1f);
		Assert.Equal(Title(100), Play.Text(R + "tx_secret_title"));
		Play.Click(R + "btn_next", 1f);
		Assert.Equal(Title(1), Play.Text(R + "tx_secret_title"));
		GameHost.NoExceptions();
	}
}
