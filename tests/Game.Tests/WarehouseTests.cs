/*
 * Warehouse starts a new game at the warehouse modal, optionally editing the save first, and
 * builds each row's path from the item's index in the inventory order. The tests read the rows'
 * counts and thumbnails. They put an owned item on a stall and check the stall's times in the
 * save. They fill both stalls so every put button hides, and use up an item so it shows as sold
 * out.
 */
using System;
using System.Linq;
using Game;
using UnityEngine;
using Xunit;

/// <summary>The warehouse: the list of items and a put on a stall, with its stall-full and none-left branches.</summary>
public class WarehouseTests
{
	[Fact]
	public void APutOfAnOwnedItemOpensAStallThatTheSaveHolds()
	{
		Warehouse.Open();
		Assert.Equal(GameHost.GO.UM.GetOrderInventoryItems.Length, GameHost.Find(Warehouse.Grid).transform.childCount);
		// Owned items start at ten. An unowned item shows a text label and a mask thumbnail
		// instead of its own.
		Assert.Equal("×10", Warehouse.Label("unit_0001", "tx_gnm_item_have"));
		Assert.Equal("未入荷", Warehouse.Label("unit_0012", "tx_gnm_item_have"));
		Assert.Equal("ITEM_M_000", Warehouse.Thumb("unit_0001"));
		Assert.Equal("MASK_M_000", Warehouse.Thumb("unit_0012"));

		Warehouse.Put("unit_0001");
		Assert.Contains("たこ焼き", Farm.Text("GnmInfoModal(Clone)/Base/tx_info_top_#442200"));
		// Shows one of two stalls in use in the header.
		Assert.Equal("1/2", Farm.Text("UI Root/MainHeader/Header/MaxAnimal(014)/txg_CmnFontA00_ar(015)"));
		Assert.NotNull(GameHost.Find("FarmBg/L_005_0065(Clone)"));
		Assert.Equal("×9", Warehouse.Label("unit_0001", "tx_gnm_item_have"));

		SaveData saved = GameHost.Saved();
		var stall = saved.game.userYataiData[1];
		var level = GameHost.GO.UM.GetData("unit_0001").levelTbl[0];
		Assert.Equal("unit_0001", stall.unitId);
		Assert.NotNull(stall.yataiData);
		Assert.Equal(1, stall.yataiData.yatai_no);
		// Both times are the put time plus the matching field of the item's first level-table
		// entry.
		Assert.Equal(stall.putStartTime + level.nextTime, stall.nextUpTime);
		Assert.Equal(stall.putStartTime + level.endTime, stall.endTime);
		Assert.Equal(1, saved.game.gnm_yatai_use);
		Assert.Equal(9, saved.game.userUnitInfo.First(u => u.unitId == "unit_0001").lib.haveCount);
		GameHost.NoExceptions();
	}

	[Fact]
	public void WithEveryStallInUseThePutButtonsHideAndAPutChangesNothing()
	{
		Warehouse.Open();
		// Two puts fill the two stalls, with the second going to stall 2.
		Warehouse.Put("unit_0001");
		Farm.Click("GnmInfoModal(Clone)/Base/BtnLayout1L(013)/btn_ok", 1);
		Warehouse.Put("unit_0002");
		Assert.Equal("unit_0002", GameHost.Data.game.userYataiData[2].unitId);
		foreach (string id in new[] { "unit_0001", "unit_0002", "unit_0003" })
		{
			Assert.Null(Warehouse.Button(id));
			Assert.NotNull(GameHost.Find(Warehouse.Row(id) + "/spr_BtnOff"));
		}

		Farm.Click("GnmInfoModal(Clone)/Base/BtnLayout1L(013)/btn_ok", 1);
		// Calls the modal's handler directly because the button is gone. Nothing opens, stall 3
		// stays empty and the count stays at ten.
		GameHost.Find("WarehouseModal00(Clone)").GetComponent<ModalWarehouse>().OnSelectMenu("unit_0003", null);
		GameHost.Run(1);
		Assert.Null(GameHost.Find("GnmInfoModal(Clone)"));
		Assert.Equal("unit_ID_empty", GameHost.Data.game.userYataiData[3].unitId);
		Assert.Equal(10, GameHost.GO.UD.GetUnitInfo("unit_0003").lib.haveCount);
		GameHost.NoExceptions();
	}

	[Fact]
	public void TheLastOfAnItemShowsSoldOutAndCannotBePutAgain()
	{
		// The edit runs after Start and before the warehouse opens, so the list is built with one
		// left.
		Warehouse.Open(() => GameHost.GO.UD.GetUnitInfo("unit_0002").lib.haveCount = 1);
		Warehouse.Put("unit_0002");
		Assert.Equal("品切れ中", Warehouse.Label("unit_0002", "tx_gnm_item_have"));
		Assert.Null(Warehouse.Button("unit_0002"));
		Assert.NotNull(Warehouse.Button("unit_0001"));
		Assert.Equal(0, GameHost.Saved().game.userUnitInfo.First(u => u.unitId == "unit_0002").lib.haveCount);
		GameHost.NoExceptions();
	}
}

/// <summary>Drives the warehouse as a player does: title, tutorial, main menu button, a row's put button.</summary>
public static class Warehouse
{
	public const string Grid = "WarehouseModal00(Clone)/Base/ScrollView/Grid";

	/// <summary>A new game up to the open warehouse; <paramref name="before"/> edits the save before it opens.</summary>
	public static void Open(Action before = null)
	{
		Farm.Start();
		if (before != null) before();
		Farm.Click("MainMenu/btn_warehouse", 2);
	}

	public static string Row(string unitId)
	{
		// Index 0 gives .../ItemIndex000. An item absent from the order gives index -1, which is
		// formatted as -001.
		int i = Array.FindIndex(GameHost.GO.UM.GetOrderInventoryItems, o => o.unitId == unitId);
		return string.Format("{0}/ItemIndex{1:D3}", Grid, i);
	}

	public static GameObject Button(string unitId) { return GameHost.Find(Row(unitId) + "/btn_00_BtnBase04(003)"); }

	/// <summary>The texture the row's thumbnail shows.</summary>
	public static string Thumb(string unitId) { return GameHost.Find(Row(unitId) + "/Thumb/Thumbnail(Clone)").GetComponent<UITexture>().mainTexture.name; }

	public static string Label(string unitId, string name) { return Farm.Text(Row(unitId) + "/" + name); }

	/// <summary>Taps the row's put button and runs two seconds.</summary>
	public static void Put(string unitId) { Farm.Click(Row(unitId) + "/btn_00_BtnBase04(003)", 2); }
}
