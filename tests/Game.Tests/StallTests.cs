using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Game;
using UnityEngine;
using Xunit;

/// <summary>Plays the farm as the host does: to the main menu, a stall put from the warehouse, swipes, taps; reads the screen.</summary>
public static class Farm
{
	public static long Now { get { return GameUtility.getNowUT(); } }
	public static SaveData.UserYataiData Stall1 { get { return GameHost.Data.game.userYataiData[1]; } }

	/// <summary>A first start, the title tapped and the tutorial closed, nothing open.</summary>
	public static string Start()
	{
		string path = GameHost.NewDataPath();
		GameHost.Boot(path);
		TitleSteps.TapTitle();
		GameHost.Do("key Escape");
		GameHost.Run(1);
		Assert.False(ModalBase.IsOnModal());
		return path;
	}

	/// <summary>Puts the first item row (unit_0001) on stall 1 and closes the warehouse.</summary>
	public static void PutStall()
	{
		Click("MainMenu/btn_warehouse", 2);
		Warehouse.Put("unit_0001");
		Click("GnmInfoModal(Clone)/Base/BtnLayout1L(013)/btn_ok", 1);
		Click("WarehouseModal00(Clone)/Base/btn_close", 1);
	}

	/// <summary>Stall 1's next call is made due so many seconds ago, and a tick runs.</summary>
	public static List<Unit> Call(long secondsAgo)
	{
		Stall1.nextUpTime = Now - secondsAgo;
		GameHost.Run(1.1f);
		return Chars();
	}

	/// <summary>The characters (not stalls) on the farm.</summary>
	public static List<Unit> Chars()
	{
		return GameHost.Find("FarmBg").transform.Cast<Transform>().Select(t => t.GetComponent<Unit>())
			.Where(u => u != null && !u.CheckGnmUnit()).ToList();
	}

	/// <summary>Drags across the unit's screen point, left to right.</summary>
	public static void Swipe(Unit u)
	{
		Vector3 p = GameObject.Find("Main Camera").GetComponent<Camera>().WorldToScreenPoint(u.transform.position);
		GameHost.Do(string.Format(CultureInfo.InvariantCulture, "drag {0} {1} {2} {1}", p.x - 40, p.y, p.x + 40));
	}

	public static int Alive(SaveData data) { return data.game.userUnitInfo.Where(i => i.unit_type == 1).Sum(i => i.aliveCount); }

	public static void Click(string path, float seconds = 0.6f)
	{
		Assert.Equal("", GameHost.Do("click " + path));
		GameHost.Run(seconds);
	}

	public static string Text(string path) { return GameHost.Find(path).GetComponent<UILabel>().text; }
	public static bool Shown(string path) { return GameHost.Find(path) != null; }
	public static string Msg(string key) { return GameHost.GO.MsgMaster.GetText(key); }
}

/// <summary>Stalls at work: calling characters, their life on the farm, closing, the time-out of all.</summary>
public class StallTests
{
	[Fact]
	public void AStallPutFromTheWarehouseCallsCharactersThatMoveAndClosesAtItsEndTime()
	{
		Farm.Start();
		Farm.PutStall();
		Assert.Equal("unit_0001", Farm.Stall1.unitId);
		Assert.Empty(Farm.Call(-5));

		Unit c = Assert.Single(Farm.Call(1));
		Assert.InRange(Farm.Stall1.nextUpTime - Farm.Now, 6, 7);
		Assert.Equal(1, Farm.Alive(GameHost.Saved()));
		Vector3 born = c.transform.position;
		GameHost.Run(20);
		Assert.NotEqual(born, c.transform.position);
		Assert.NotEqual(born.x, c.SaveUnitData.x);

		Farm.Stall1.endTime = Farm.Now - 1;
		GameHost.Run(1.1f);
		Assert.Equal("unit_ID_empty", Farm.Stall1.unitId);
		Assert.Equal(0, GameHost.Data.game.gnm_yatai_use);
		Assert.Equal("1番の屋台が店じまいしました", Farm.Text("InfoMsg(Clone)/Base/tx_infomsg_#442200"));
		Assert.Null(GameHost.Find("Fukidasi(Clone)"));
		Unit waiting = GameHost.Find("FarmBg").transform.Cast<Transform>().Select(t => t.GetComponent<Unit>()).Single(u => u != null && u.GetYataiNo() == 1);
		Assert.Equal("L_005_0060(Clone)", waiting.name);
		Assert.Single(Farm.Chars());
		GameHost.NoExceptions();
	}

	[Fact]
	public void AStallPastItsEndCatchesUpOnlyTheCallsBeforeItsEndThenCloses()
	{
		Farm.Start();
		Farm.PutStall();
		Farm.Stall1.endTime = Farm.Now - 60;
		// calls due at -100, -92, -84, -76, -68; the next (-60) is the end
		Assert.Equal(5, Farm.Call(100).Count);
		Assert.Equal("unit_ID_empty", Farm.Stall1.unitId);
		Assert.Equal(5, Farm.Alive(GameHost.Data));
		GameHost.NoExceptions();
	}

	[Fact]
	public void AUniqueCharacterIsNotCalledWhileACopyIsAlive()
	{
		string[] unique = { "unit_0030", "unit_0031", "unit_0032", "unit_0033", "unit_0034", "unit_0035", "unit_0036", "unit_0053" };
		Farm.Start();
		Farm.PutStall();
		Farm.Stall1.unitLv = 3;   // the gacha column where unique characters weigh a fifth
		foreach (string id in unique) GameHost.GO.UD.GetUnitInfo(id).aliveCount = 1;
		List<Unit> called = Farm.Call(198);   // every 5 s: 40 calls
		Assert.Equal(40, called.Count);
		Assert.DoesNotContain(called, u => unique.Contains(u.GetUnitId()));
		GameHost.NoExceptions();
	}

	[Fact]
	public void AtTheTimeOutEveryCharacterLeavesWithoutExperienceAndADropStaysOnTheGround()
	{
		Farm.Start();
		Farm.PutStall();
		List<Unit> chars = Farm.Call(20);
		Assert.Equal(3, chars.Count);
		foreach (Unit u in chars) u.SaveUnitData.itemDrop = 0;
		chars[0].SaveUnitData.itemDrop = 1;
		chars[0].SaveUnitData.itemDropId = "unit_0005";
		long ex = GameHost.Data.game.gnm_Ex;

		GameHost.Data.game.delCharTime = Farm.Now - 1;
		GameHost.Run(1.5f);
		Assert.Equal(Unit.State.Meat, Assert.Single(Farm.Chars()).state);
		Assert.NotNull(chars[0].transform.Find("Meat"));
		Assert.Equal(0, Farm.Alive(GameHost.Data));
		Assert.Equal(0, GameHost.Data.game.delCharTime);
		Assert.Equal(ex, GameHost.Data.game.gnm_Ex);
		Assert.All(GameHost.Data.game.userUnitInfo.Where(i => i.unit_type == 1), i => Assert.Equal(0, i.lib.getCounts));
		Assert.Equal("unit_0001", Farm.Stall1.unitId);
		GameHost.NoExceptions();
	}
}
