using System.Linq;
using Game;
using UnityEngine;
using Xunit;

/// <summary>Issue 4: a modal fades in through ObjectBase's iTween fade to Idle, closes from its close button with
/// its callback called and is destroyed; NGUI's EventDelegate hands each bound parameter to the game's handler.</summary>
public class ModalTests
{
	/// <summary>A first start to the main menu: the title tapped, the tutorial closed.</summary>
	static void ToMainMenu()
	{
		GameHost.Boot(GameHost.NewDataPath());
		GameHost.Do("click Title(Clone)/btn_start");
		GameHost.Run(2f);
		GameHost.Do("key Escape");
		GameHost.Run(1f);
		Assert.False(ModalBase.IsOnModal());
	}

	[Fact]
	public void TheChosenSecretFadesInAndClosesFromItsCloseButtonThroughItsCallback()
	{
		ToMainMenu();
		GameHost.Do("click MainMenu/btn_help");
		GameHost.Run(1f);
		// ModalSecret binds OnSelectMenu(int) with parameters[0].value = button index: the second is secret 2.
		GameHost.Do("click SecretModal_List(Clone)/Base/PanelBtn01");
		GameHost.Run(0.2f);
		GameObject shown = GameHost.Find("SecretModal(Clone)");
		ModalSecretShow modal = shown.GetComponent<ModalSecretShow>();
		UIPanel panel = shown.GetComponent<UIPanel>();
		Assert.Equal(ModalBase.State.Open, modal.ModalState);
		Assert.InRange(panel.alpha, 0.05f, 0.95f);
		GameHost.Do("click SecretModal(Clone)/Base/btn_close");	// not yet Idle: ignored

		GameHost.Run(0.5f);
		Assert.Equal(ModalBase.State.Idle, modal.ModalState);
		Assert.Equal(1f, panel.alpha);
		Assert.Equal(GameHost.GO.MsgMaster.GetText("KEY_secret_ttl_002"),
			GameHost.Find("SecretModal(Clone)/Base/tx_secret_title").GetComponent<UILabel>().text);
		Assert.NotNull(GameHost.Find("SecretBack(Clone)"));

		GameHost.Do("click SecretModal(Clone)/Base/btn_close");
		Assert.Equal(ModalBase.State.Close, modal.ModalState);
		GameHost.Run(0.6f);
		GameHost.NoExceptions();
		Assert.True(shown == null);
		Assert.Null(GameHost.Find("SecretBack(Clone)"));	// destroyed by ModalSecret's result callback
		Assert.NotNull(GameHost.Find("SecretModal_List(Clone)"));
	}

	[Fact]
	public void TheWarehousePutsTheChosenItemOnAStall()
	{
		ToMainMenu();
		GameHost.Do("click MainMenu/btn_warehouse");
		GameHost.Run(1f);
		// ModalWarehouse binds OnSelectMenu(string, Object): parameters[0].value = unit id, parameters[1].obj = row.
		string row = "WarehouseModal00(Clone)/Base/ScrollView/Grid/ItemIndex002";
		string name = GameHost.Find(row + "/tx_name").GetComponent<UILabel>().text;
		GameHost.Do("click " + row + "/btn_00_BtnBase04(003)");
		GameHost.Run(1f);
		GameHost.NoExceptions();
		var placed = GameHost.Data.game.userYataiData.Select(y => y.unitId)
			.Where(id => id != "unit_ID_empty" && id != "unit_0060").ToArray();
		Assert.Single(placed);
		Assert.Equal(name, string.Format(GameHost.GO.MsgMaster.GetText("KEY_inventory04"), GameHost.GO.UM.GetData(placed[0]).name));
	}
}
