using System;
using Game;
using UnityEngine;
using Xunit;

/// <summary>The start: SceneStart to SceneMain and the title, a new save, then a loaded one.</summary>
public class StartTests
{
	[Fact]
	public void FirstStartShowsTheTitleAndWritesANewSaveThatTheNextStartLoads()
	{
		string path = GameHost.NewDataPath();
		GameHost.Boot(path, 0f);
		// GameController's 1-s simulation ticks only in SceneMain: there it hands the ad item out again (CheckAddAdsItem).
		SaveData.UserUnitInfo adItem = GameHost.GO.UD.GetUnitInfo("unit_0018");
		adItem.lib.haveCount = 0;
		GameHost.Data.game.gnm_exItemAddtime = DateTime.Now.AddMinutes(-1);
		GameHost.Run(1.2f);
		Assert.Equal("SceneStart", Engine.CurrentScene);
		Assert.Equal(0, adItem.lib.haveCount);
		GameHost.Run(2.8f);
		GameHost.NoExceptions();
		Assert.Equal("SceneMain", Engine.CurrentScene);
		Assert.Equal(1, adItem.lib.haveCount);
		Assert.NotNull(GameHost.Find("Title(Clone)/btn_start"));
		Assert.Equal("lv1", Farm.Text("UI Root/MainHeader/Header/BaitGauge(003)/txg_CmnFontA00_ac(004)"));
		Assert.Single(Engine.Roots(), r => r.GetComponent<GlobalObjects>() != null);
		Assert.True(GameHost.GO.GC.IsCoroutine);

		SaveData first = GameHost.Saved();
		Assert.Equal(1, first.game.gnm_Lv);
		Assert.Equal(2, first.game.gnm_yatai_max);
		long firstTime = first.game.firstTime;
		Engine.Quit();

		GameHost.Boot(path);
		GameHost.NoExceptions();
		Assert.Equal(firstTime, GameHost.Data.game.firstTime);

		// The version kept but the save unreadable: the game starts anew instead of failing on no data.
		PlayerPrefs.SetString("LorlariaAdsData", "AAEAAAD");
		Engine.Quit();
		GameHost.Boot(path);
		GameHost.NoExceptions();
		Assert.NotNull(GameHost.Find("Title(Clone)/btn_start"));
		Assert.Equal(2, GameHost.Saved().game.gnm_yatai_max);
	}
}
