/*
 * TitleSteps holds the title tap and the tutorial walk-through shared with the settings tests and
 * Farm. TitleTests checks that a first title tap on a new save opens the menu with three waiting
 * stalls and a three-page tutorial. It also checks that a reboot from the same path skips the
 * tutorial.
 */
using System.Linq;
using Game;
using UnityEngine;
using Xunit;

/// <summary>Steps shared by the title and settings tests and Farm.</summary>
static class TitleSteps
{
	public static void TapTitle()
	{
		GameHost.Do("click Title(Clone)/btn_start");
		GameHost.Run(2);
	}

	/// <summary>
	/// Clicks the three page buttons back to back, since page changes take effect without a run,
	/// then runs one second for the modal to close.
	/// </summary>
	public static void FinishTutorial()
	{
		GameHost.Do("click TutorialModal(Clone)/Base/BtnLayout_St/btn_next");
		GameHost.Do("click TutorialModal(Clone)/Base/BtnLayout/btn_next");
		GameHost.Do("click TutorialModal(Clone)/Base/BtnLayout_Last/btn_start");
		GameHost.Run(1);
	}

	/// <summary>
	/// Counts three after a first tap, and still three after a reboot, so a second start must not
	/// add stalls.
	/// </summary>
	public static int Stalls()
	{
		int n = 0;
		foreach (Transform t in GameHost.Find("FarmBg").transform) if (t.name == "L_005_0060(Clone)") n++;
		return n;
	}
}

/// <summary>The title tap: the main menu, the waiting stalls and the tutorial.</summary>
public class TitleTests
{
	const string Page = "TutorialModal(Clone)/Base/";

	[Fact]
	public void TitleTapOpensTheMenuTheWaitingStallsAndATutorialThatTheNextStartSkips()
	{
		string path = GameHost.NewDataPath();
		GameHost.Boot(path);
		TitleSteps.TapTitle();
		Assert.Null(GameHost.Find("Title(Clone)"));
		Assert.NotNull(GameHost.Find("MainMenu/btn_config"));
		Assert.True(GameHost.GO.GC.IsSwipe);
		Assert.Equal(3, TitleSteps.Stalls());
		Assert.NotNull(GameHost.Find(Page + "page1"));
		Assert.NotNull(GameHost.Find(Page + "BtnLayout_St"));

		GameHost.Do("click " + Page + "BtnLayout_St/btn_next");
		Assert.NotNull(GameHost.Find(Page + "page2"));
		Assert.Null(GameHost.Find(Page + "page1"));
		GameHost.Do("click " + Page + "BtnLayout/btn_back");
		Assert.NotNull(GameHost.Find(Page + "page1"));
		GameHost.Do("click " + Page + "BtnLayout_St/btn_next");
		GameHost.Do("click " + Page + "BtnLayout/btn_next");
		Assert.NotNull(GameHost.Find(Page + "page3"));
		Assert.NotNull(GameHost.Find(Page + "BtnLayout_Last"));
		GameHost.Do("click " + Page + "BtnLayout_Last/btn_start");
		GameHost.Run(1);
		Assert.Null(GameHost.Find("TutorialModal(Clone)"));
		Assert.False(ModalBase.IsOnModal());
		GameHost.NoExceptions();

		SaveData saved = GameHost.Saved();
		Assert.False(saved.game.gnm_tutorial);
		// The save records the tutorial as done and the first-start setup as finished, with three
		// units holding an offset of zero or more.
		Assert.False(saved.game.gnm_initData);
		Assert.Equal(3, saved.game.userUnitData.Count(u => u.ofs >= 0));
		Engine.Quit();

		GameHost.Boot(path);
		TitleSteps.TapTitle();
		Assert.NotNull(GameHost.Find("MainMenu"));
		Assert.Null(GameHost.Find("TutorialModal(Clone)"));
		Assert.Equal(3, TitleSteps.Stalls());
		GameHost.NoExceptions();
	}
}
