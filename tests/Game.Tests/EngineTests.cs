using System;
using Game;
using UnityEngine;
using Xunit;

/// <summary>Issue 3: the engine stand-in carries the start as Unity does: GlobalObjects made once and kept across
/// the change to SceneMain, SceneMain's _OnStart, and GameController's 1-second simulation running only there.</summary>
public class EngineTests
{
	[Fact]
	public void GlobalObjectsOutliveTheSceneChangeAndTheSimulationTicksOnlyInSceneMain()
	{
		GameHost.Boot(GameHost.NewDataPath(), 0f);
		Assert.Equal("SceneStart", Engine.CurrentScene);
		GlobalObjects global = GameHost.GO;
		// Each tick of the simulation hands the ad item out again once its time has passed (CheckAddAdsItem).
		SaveData.UserUnitInfo adItem = global.UD.GetUnitInfo("unit_0018");
		adItem.lib.haveCount = 0;
		GameHost.Data.game.gnm_exItemAddtime = DateTime.Now.AddMinutes(-1);

		GameHost.Run(1.2f);
		Assert.Equal("SceneStart", Engine.CurrentScene);
		Assert.Equal(0, adItem.lib.haveCount);

		GameHost.Run(1.5f);
		GameHost.NoExceptions();
		Assert.Equal("SceneMain", Engine.CurrentScene);
		Assert.True(global);
		Assert.Same(global, GameHost.GO);
		Assert.Single(Engine.Roots(), r => r.GetComponent<GlobalObjects>() != null);
		Assert.NotNull(GameHost.Find("Title(Clone)/btn_start"));
		Assert.Equal(1, adItem.lib.haveCount);
	}
}
