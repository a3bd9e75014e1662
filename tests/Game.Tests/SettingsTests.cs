/*
 * Checks the settings modal against a save whose config OpenSettings writes before the title tap.
 * The saved volumes and the push toggle are shown, and the plus and minus buttons move the sliders
 * and the live AudioSource volumes in 0.1 steps, held within 0..1. The tutorial can be replayed
 * from the modal, and closing it writes the config. The last test covers save deletion: cancel
 * keeps the same data object, while confirm restarts at the title with a fresh level-one save that
 * a later boot loads.
 */
using System.Linq;
using Game;
using UnityEngine;
using Xunit;

/// <summary>The settings: volumes, notifications, tutorial replay, save delete.</summary>
public class SettingsTests
{
	const string Cfg = "ConfigModal00(Clone)/Base/";
	/// <summary>
	/// These paths use the generated object names with their numeric suffixes, so they must match
	/// the built hierarchy exactly.
	/// </summary>
	const string BgmSlider = Cfg + "sli_lr_00_b=sliderB_g=sliderG_t=sliderT(007)";
	const string SeSlider = Cfg + "sli_lr_00_b=sliderB_g=sliderG_t=sliderT(011)";
	const string Toggle = Cfg + "btn_00_checkOff_checkOn(016)";

	static float Slider(string path) { return GameHost.Find(path).GetComponent<UISlider>().value; }
	static float Volume(string name) { return GameHost.Find("GlobalObjects(Clone)/" + name).GetComponent<AudioSource>().volume; }

	/// <summary>A started game past the tutorial with the settings screen open.</summary>
	static string OpenSettings(float bgm, float se, bool push)
	{
		// The config is edited after Boot has loaded the save and before the title tap. The
		// tutorial flag is cleared so that the tap reaches the main menu without the tutorial
		// modal.
		string path = GameHost.NewDataPath();
		GameHost.Boot(path);
		SaveData.UserConfig conf = GameHost.Data.conf;
		conf.volumeBgm = bgm;
		conf.volumeSe = se;
		conf.isPushNotification = push;
		GameHost.Data.game.gnm_tutorial = false;
		TitleSteps.TapTitle();
		GameHost.Do("click MainMenu/btn_config");
		GameHost.Run(1);
		return path;
	}

	[Fact]
	public void SettingsShowTheSavedValuesFollowPlusAndMinusReplayTheTutorialAndAreSavedOnClose()
	{
		OpenSettings(0.5f, 0.3f, false);
		Assert.Equal(Farm.Msg("KEY_settings02"), Farm.Text(Cfg + "tx_bgm_#442200(004)"));
		Assert.Equal(0.5f, Slider(BgmSlider), 3);
		Assert.Equal(0.3f, Slider(SeSlider), 3);
		Assert.False(GameHost.Find(Toggle).GetComponent<UIToggle>().value);

		// Plus raises BGM from 0.5 to 0.6 and minus lowers SE from 0.3 to 0.2; the VOICE source
		// follows the SE value.
		GameHost.Do("click " + Cfg + "btn_00_btnPlus(005)");
		GameHost.Do("click " + Cfg + "btn_00_btnMinus(010)");
		// The toggle flips push notifications from false, and the save written at close shows
		// true.
		GameHost.Do("click " + Toggle);
		Assert.Equal(0.6f, Slider(BgmSlider), 3);
		Assert.Equal(0.6f, Volume("BGM"), 3);
		Assert.Equal(0.2f, Slider(SeSlider), 3);
		Assert.Equal(0.2f, Volume("SE"), 3);
		Assert.Equal(0.2f, Volume("VOICE"), 3);

		GameHost.Do("click " + Cfg + "btn_00_BtnBase_Tutorial");
		GameHost.Run(1);
		Assert.NotNull(GameHost.Find("TutorialModal(Clone)/Base/page1"));
		TitleSteps.FinishTutorial();
		Assert.Null(GameHost.Find("TutorialModal(Clone)"));

		GameHost.Do("click " + Cfg + "btn_close");
		GameHost.Run(1);
		Assert.Null(GameHost.Find("ConfigModal00(Clone)"));
		SaveData.UserConfig saved = GameHost.Saved().conf;
		Assert.Equal(0.6f, saved.volumeBgm, 3);
		Assert.Equal(0.2f, saved.volumeSe, 3);
		Assert.True(saved.isPushNotification);
		GameHost.NoExceptions();
	}

	[Fact]
	public void VolumesStayBetweenZeroAndOne()
	{
		// Starts at the bounds: BGM at 1 stays 1 after plus, and SE at 0.1 stops at 0 after two
		// minuses rather than going below; these are checked with exact equality.
		OpenSettings(1f, 0.1f, true);
		GameHost.Do("click " + Cfg + "btn_00_btnPlus(005)");
		GameHost.Do("click " + Cfg + "btn_00_btnMinus(010)");
		GameHost.Do("click " + Cfg + "btn_00_btnMinus(010)");
		Assert.Equal(1f, Slider(BgmSlider));
		Assert.Equal(0f, Slider(SeSlider));
		Assert.Equal(0f, Volume("SE"));
		GameHost.Do("click " + Cfg + "btn_close");
		GameHost.Run(1);
		SaveData.UserConfig saved = GameHost.Saved().conf;
		Assert.Equal(1f, saved.volumeBgm);
		Assert.Equal(0f, saved.volumeSe);
	}

	[Fact]
	public void SaveDeleteCancelKeepsTheSaveAndDeleteGoesToTheTitleWithALevelOneSaveThatTheNextStartKeeps()
	{
		string path = OpenSettings(1f, 1f, true);
		GameHost.Data.game.gnm_Lv = 3;
		// Keeps the data object so that the cancel can be checked by reference rather than by
		// values.
		SaveData before = GameHost.Data;
		GameHost.Do("click " + Cfg + "btn_00_BtnBase00(021)");
		GameHost.Run(1);
		GameHost.Do("click WarningSaveDel(Clone)/Base/btn_cancel");
		GameHost.Run(1);
		Assert.Null(GameHost.Find("WarningSaveDel(Clone)"));
		Assert.NotNull(GameHost.Find("ConfigModal00(Clone)"));
		Assert.Same(before, GameHost.Data);

		GameHost.Do("click " + Cfg + "btn_00_BtnBase00(021)");
		GameHost.Run(1);
		GameHost.Do("click WarningSaveDel(Clone)/Base/btn_delete");
		// Six seconds lets the delete reload SceneMain and return to the title.
		GameHost.Run(6);
		Assert.Equal("SceneMain", Engine.CurrentScene);
		Assert.NotNull(GameHost.Find("Title(Clone)/btn_start"));
		Assert.Null(GameHost.Find("ConfigModal00(Clone)"));
		Assert.Equal(1, GameHost.Data.game.gnm_Lv);
		Assert.Equal("lv1", Farm.Text("UI Root/MainHeader/Header/BaitGauge(003)/txg_CmnFontA00_ac(004)"));

		// 削除後のセーブで進めた分(チュートリアル済み)が次の起動に残る
		TitleSteps.TapTitle();
		// 前の農場の影は残らず、農場のユニットひとつに影ひとつ
		Assert.Equal(3, GameHost.Find("FarmBg").transform.Cast<Transform>().Count(t => t.GetComponent<Unit>() != null));
		Assert.Equal(3, GameHost.Find("GlobalObjects(Clone)/ShadowManager").transform.childCount);
		// Finishing the tutorial on the new save must reach the stored data, since the reboot from
		// the same path reads tutorial false and level 1.
		TitleSteps.FinishTutorial();
		Assert.False(GameHost.Saved().game.gnm_tutorial);
		Engine.Quit();
		GameHost.Boot(path);
		Assert.False(GameHost.Data.game.gnm_tutorial);
		Assert.Equal(1, GameHost.Data.game.gnm_Lv);
		GameHost.NoExceptions();
	}
}
