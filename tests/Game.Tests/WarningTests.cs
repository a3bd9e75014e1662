using Game;
using UnityEngine;
using Xunit;

/// <summary>Warnings, alerts and the exit dialog (issue 15).</summary>
public class WarningTests
{
	const string W = "WarningModal01(Clone)/Base/";

	static int Warnings() { return Engine.Roots().FindAll(r => r.name == "WarningModal01(Clone)").Count; }

	[Fact]
	public void NoStallAlertWithItsBoxTickedGoesOffForGoodInTheSave()
	{
		Play.ToMenu();
		GameHost.Data.game.tcAnimalZero = GameUtility.getNowUT() - 91;
		GameHost.Run(1.5f);
		Assert.Equal("[442200]" + Play.Msg("KEY_warning03"), Play.Text(W + "tx_text"));
		Assert.Equal(Play.Msg("KEY_warning01"), Play.Text("WarningModal01(Clone)/Base/tx_baitValueZero_#442200(004)"));
		Assert.False(GameHost.Find(W + "btn_00_checkOff_checkOn(003)").GetComponent<UIToggle>().value);

		Play.Click(W + "btn_00_checkOff_checkOn(003)", 0.1f);
		Play.Click(W + "BtnLayout1L(013)/btn_ok", 1f);
		Assert.Equal(0, Warnings());
		SaveData saved = GameHost.Saved();
		Assert.False(saved.conf.isAlertAnimalZero);
		Assert.Equal(0, saved.game.tcAnimalZero);
		GameHost.NoExceptions();
	}

	[Fact]
	public void AlertsQueueOneAtATimeWithoutDuplicatesAndAnUntickedOneComesBack()
	{
		Play.ToMenu();
		SaveData.UserGame game = GameHost.Data.game;
		long now = GameUtility.getNowUT();
		game.tcAnimalZero = now - 91;
		game.tcAnimalMax = now - 31;
		GameHost.Run(1.5f);
		GameHost.GO.GC.ShowWarning(GameController.Warning.AlertAnimalZero);
		GameHost.Run(0.5f);
		Assert.Equal(1, Warnings());
		Assert.Equal("[442200]" + Play.Msg("KEY_warning03"), Play.Text(W + "tx_text"));

		Play.Click(W + "BtnLayout1L(013)/btn_ok", 1f);
		Assert.True(game.tcAnimalZero >= now && GameHost.Data.conf.isAlertAnimalZero);
		Assert.Equal(1, Warnings());
		Assert.Equal("[442200]" + Play.Msg("KEY_warning05"), Play.Text(W + "tx_text"));
		Play.Click(W + "BtnLayout1L(013)/btn_ok", 1f);
		Assert.Equal(0, Warnings());
		Assert.True(GameHost.Data.conf.isAlertAnimalMax);

		// the unticked alert comes back once its 90 s have passed again
		game.tcAnimalZero -= 91;
		GameHost.Run(1.5f);
		Assert.Equal("[442200]" + Play.Msg("KEY_warning03"), Play.Text(W + "tx_text"));
		GameHost.NoExceptions();
	}

	[Fact]
	public void EscapeClosesTheTopModalElseAsksToExitAndYesSavesAndQuits()
	{
		Play.ToMenu();
		Play.Click("MainMenu/btn_zukan", 1f);
		Play.Click("ZukanModal_Line(Clone)/Base/btn_item");
		Play.Click("ZukanModal_Line(Clone)/Base/PanelBtn01", 1f);
		GameHost.Do("key Escape");
		GameHost.Run(1f);
		Assert.False(Play.Shown("ZukanShow(Clone)"));
		Assert.True(Play.Shown("ZukanModal_Line(Clone)"));
		GameHost.Do("key Escape");
		GameHost.Run(1f);
		Assert.False(ModalBase.IsOnModal());

		GameHost.Do("key Escape");
		GameHost.Run(1f);
		Assert.Equal(Play.Msg("KEY_warning13"), Play.Text(W + "tx_congratulations"));
		Assert.True(Play.Shown(W + "BtnLayoutEnd"));
		Assert.False(Play.Shown(W + "BtnLayout1L(013)"));
		Assert.False(Play.Shown(W + "btn_00_checkOff_checkOn(003)"));
		GameHost.Do("key Escape");
		GameHost.Run(1f);
		Assert.False(ModalBase.IsOnModal());
		Assert.False(Engine.QuitRequested);

		GameHost.Do("key Escape");
		GameHost.Run(1f);
		GameHost.Data.accountID = "exit";
		GameHost.GO.UD.Modify = true;
		Play.Click(W + "BtnLayoutEnd/btn_yes", 1f);
		Assert.True(Engine.QuitRequested);
		Assert.Equal("exit", GameHost.Saved().accountID);
		GameHost.NoExceptions();
	}
}
