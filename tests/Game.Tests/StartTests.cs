using System.Linq;
using Game;
using UnityEngine;
using Xunit;

/// <summary>The start (issues 3 and 6): SceneStart to SceneMain and the title, a new save, then a loaded one.</summary>
public class StartTests
{
	[Fact]
	public void FirstStartShowsTheTitleAndWritesANewSaveThatTheNextStartLoads()
	{
		string path = GameHost.NewDataPath();
		GameHost.Boot(path);
		GameHost.NoExceptions();
		Assert.Equal("SceneMain", Engine.CurrentScene);
		Assert.NotNull(GameHost.Find("Title(Clone)/btn_start"));
		Assert.Equal("lv1", GameHost.Find("UI Root/MainHeader/Header/BaitGauge(003)/txg_CmnFontA00_ac(004)").GetComponent<UILabel>().text);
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
	}
}
