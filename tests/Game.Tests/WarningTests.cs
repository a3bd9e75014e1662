/*
 * Exercises the shared warning modal. The no-stall alert appears once its timer is over 90 s old,
 * and its check box turns the alert off in the saved config. Several alerts queue and show one
 * after another without duplicates. Escape closes the top modal or otherwise opens and closes the
 * exit dialog, whose yes button saves and quits.
 */
using Game;
using UnityEngine;
using Xunit;

/// <summary>Warnings, alerts and the exit dialog.</summary>
public class WarningTests
{
	const string W = "WarningModal01(Clone)/Base/";

	/// <summary>
	/// Counts root objects by name, so a queued or duplicate modal would show up as more than one.
	/// </summary>
	static int Warnings() { return Engine.Roots().FindAll(r => r.name == "WarningModal01(Clone)").Count; }

	[Fact]
	public void NoStallAlertWithItsBoxTickedGoesOffForGoodInTheSave()
	{
		Farm.Start();
		// Setting the timer 91 s back passes the 90-s limit, and a 1.5-s run lets the per-second
		// tick raise the alert.
		GameHost.Data.game.tcAnimalZero = GameUtility.getNowUT() - 91;
		GameHost.Run(1.5f);
		Assert.Equal("[442200]" + Farm.Msg("KEY_warning03"), Farm.Text(W + "tx_text"));
		Assert.Equal(Farm.Msg("KEY_warning01"), Farm.Text("WarningModal01(Clone)/Base/tx_baitValueZero_#442200(004)"));
		Assert.False(GameHost.Find(W + "btn_00_checkOff_checkOn(003)").GetComponent<UIToggle>().value);

		Farm.Click(W + "btn_00_checkOff_checkOn(003)", 0.1f);
		Farm.Click(W + "BtnLayout1L(013)/btn_ok", 1f);
		Assert.Equal(0, Warnings());
		SaveData saved = GameHost.Saved();
		Assert.False(saved.conf.isAlertAnimalZero);
		Assert.Equal(0, saved.game.tcAnimalZero);
		GameHost.NoExceptions();
	}

	[Fact]
	public void AlertsQueueOneAtATimeWithoutDuplicatesAndAnUntickedOneComesBack()
	{
		Farm.Start();
		SaveData.UserGame game = GameHost.Data.game;
		long now = GameUtility.getNowUT();
		game.tcAnimalZero = now - 91;
		game.tcAnimalMax = now - 31;
		GameHost.Run(1.5f);
		// Asking again for the alert already shown must not add a second modal.
		GameHost.GO.GC.ShowWarning(GameController.Warning.AlertAnimalZero);
		GameHost.Run(0.5f);
		Assert.Equal(1, Warnings());
		Assert.Equal("[442200]" + Farm.Msg("KEY_warning03"), Farm.Text(W + "tx_text"));

		Farm.Click(W + "BtnLayout1L(013)/btn_ok", 1f);
		// OK without the tick keeps the alert on and restarts its timer at the current time.
		Assert.True(game.tcAnimalZero >= now && GameHost.Data.conf.isAlertAnimalZero);
		Assert.Equal(1, Warnings());
		Assert.Equal("[442200]" + Farm.Msg("KEY_warning05"), Farm.Text(W + "tx_text"));
		Farm.Click(W + "BtnLayout1L(013)/btn_ok", 1f);
		Assert.Equal(0, Warnings());
		Assert.True(GameHost.Data.conf.isAlertAnimalMax);

		// the unticked alert comes back once its 90 s have passed again
		game.tcAnimalZero -= 91;
		GameHost.Run(1.5f);
		Assert.Equal("[442200]" + Farm.Msg("KEY_warning03"), Farm.Text(W + "tx_text"));
		GameHost.NoExceptions();
	}

	[Fact]
	public void EscapeClosesTheTopModalElseAsksToExitAndYesSavesAndQuits()
	{
		Farm.Start();
		Farm.Click("MainMenu/btn_zukan", 1f);
		Farm.Click("ZukanModal_Line(Clone)/Base/btn_item");
		Farm.Click("ZukanModal_Line(Clone)/Base/PanelBtn01", 1f);
		GameHost.Do("key Escape");
		GameHost.Run(1f);
		Assert.False(Farm.Shown("ZukanShow(Clone)"));
		Assert.True(Farm.Shown("ZukanModal_Line(Clone)"));
		GameHost.Do("key Escape");
		GameHost.Run(1f);
		Assert.False(ModalBase.IsOnModal());

		GameHost.Do("key Escape");
		GameHost.Run(1f);
		Assert.Equal(Farm.Msg("KEY_warning13"), Farm.Text(W + "tx_congratulations"));
		Assert.True(Farm.Shown(W + "BtnLayoutEnd"));
		Assert.False(Farm.Shown(W + "BtnLayout1L(013)"));
		Assert.False(Farm.Shown(W + "btn_00_checkOff_checkOn(003)"));
		// A second Escape closes the exit dialog without quitting.
		GameHost.Do("key Escape");
		GameHost.Run(1f);
		Assert.False(ModalBase.IsOnModal());
		Assert.False(Engine.QuitRequested);

		GameHost.Do("key Escape");
		GameHost.Run(1f);
		// The marker account ID, with the modified flag set, shows that the yes path writes the
		// save before quitting.
		GameHost.Data.accountID = "exit";
		GameHost.GO.UD.Modify = true;
		Farm.Click(W + "BtnLayoutEnd/btn_yes", 1f);
		Assert.True(Engine.QuitRequested);
		Assert.Equal("exit", GameHost.Saved().accountID);
		GameHost.NoExceptions();
	}
}
