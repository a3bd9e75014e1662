/*
 * Covers swipe input on the farm. A touch leaves a mark that is gone within a second, and a drag
 * away from any character does nothing. A swipe over a character collects its experience. A
 * character carrying a drop turns to meat on the first swipe and gives the item on the second.
 * Swipes made under a modal or under the title change nothing.
 */
using Game;
using UnityEngine;
using Xunit;

/// <summary>Swiping the farm: characters, their drops, the touch mark, swipes that are ignored.</summary>
public class SwipeTests
{
	/// <summary>
	/// Shows experience as current/next: 0/5 at the start and 2/5 after one character.
	/// </summary>
	const string ExLabel = "UI Root/MainHeader/Header/BaitGauge(003)/txg_CmnFontA00_ac(005)";

	[Fact]
	public void ASwipeOverACharacterCollectsItsExperienceAndOverEmptyGroundNothing()
	{
		Farm.Start();
		GameHost.Do("touch 100 600");
		Assert.NotNull(GameHost.Find("TouchMark(Clone)"));
		GameHost.Run(1);
		Assert.Null(GameHost.Find("TouchMark(Clone)"));

		Farm.PutStall();
		Unit c = Assert.Single(Farm.Call(1));
		c.SaveUnitData.itemDrop = 0;
		SaveData.UserUnitInfo info = GameHost.GO.UD.GetUnitInfo(c.SaveUnitData);
		Assert.Equal("0/5", Farm.Text(ExLabel));
		// Crosses empty ground. The bool check is Unity's object test, which stays true while c
		// has not been destroyed.
		GameHost.Do("drag 60 600 160 600");
		Assert.True(c);
		Assert.Equal(0, GameHost.Data.game.gnm_Ex);

		Farm.Swipe(c);
		Assert.Equal("CoinEffect(Clone)", GameHost.Find("GlobalObjects(Clone)/Coin Camera").transform.GetChild(0).name);
		GameHost.Run(2);
		Assert.False(c);
		Assert.Equal(2, GameHost.Data.game.gnm_Ex);
		Assert.Equal("2/5", Farm.Text(ExLabel));
		Assert.Equal(0, GameHost.Find("GlobalObjects(Clone)/Coin Camera").transform.childCount);
		Assert.Equal(GameHost.GO.UM.GetData(info.unitId).name + "がやってきました", Farm.Text("InfoMsg(Clone)/Base/tx_infomsg_#442200"));
		SaveData saved = GameHost.Saved();
		Assert.Equal(1, saved.game.userUnitInfo[info.ofs].lib.getCounts);
		Assert.Equal(0, Farm.Alive(saved));
		GameHost.NoExceptions();
	}

	[Fact]
	public void ASwipedCharacterLeavesItsDropWhoseSwipeGivesTheItemAndANewItemOpensTheItemGotModal()
	{
		Farm.Start();
		Farm.PutStall();
		// Calls come due every 8 s, here at 12 and 4 s ago, so two characters arrive.
		var chars = Farm.Call(12);
		Assert.Equal(2, chars.Count);
		string[] drops = { "unit_0001", "unit_0005" };   // one in the warehouse (9 left after the put), one new
		for (int i = 0; i < 2; i++)
		{
			chars[i].SaveUnitData.itemDrop = 1;
			chars[i].SaveUnitData.itemDropId = drops[i];
			// Moves the two apart so that each swipe touches only its own character.
			chars[i].transform.position = new Vector3(i == 0 ? -1.2f : 1.2f, 0.3f, 0f);
		}

		foreach (Unit c in chars)
		{
			Farm.Swipe(c);
			GameHost.Run(0.5f);
			Assert.Equal(Unit.State.Meat, c.state);
			Assert.NotNull(c.transform.Find("Meat"));
			Farm.Swipe(c);
			GameHost.Run(1);
			Assert.False(c);
		}
		// Nine left after the put plus the one dropped makes ten.
		Assert.Equal(10, GameHost.GO.UD.GetUnitInfo("unit_0001").lib.haveCount);
		SaveData.UserUnitInfo got = GameHost.GO.UD.GetUnitInfo("unit_0005");
		Assert.True(got.have);
		Assert.Equal(1, got.lib.haveCount);
		Assert.Equal("焼きとうもろこし", Farm.Text("GnmMsgModal(Clone)/Base/tx_info_top_#442200"));
		Assert.Equal(4, GameHost.Data.game.gnm_Ex);
		GameHost.NoExceptions();
	}

	[Fact]
	public void SwipesAreIgnoredUnderAModalAndUnderTheTitle()
	{
		string path = Farm.Start();
		Farm.PutStall();
		Unit c = Assert.Single(Farm.Call(1));
		GameHost.Do("click MainMenu/btn_warehouse");
		GameHost.Run(2);
		Farm.Swipe(c);
		GameHost.Run(1);
		// With the warehouse open, the character keeps standing or walking and gives no
		// experience.
		Assert.InRange(c.state, Unit.State.Stay, Unit.State.Move);
		Assert.Equal(0, GameHost.Data.game.gnm_Ex);

		GameHost.Saved();
		GameHost.Boot(path);
		Assert.NotNull(GameHost.Find("Title(Clone)/btn_start"));
		c = Assert.Single(Farm.Chars());
		Farm.Swipe(c);
		GameHost.Run(1);
		Assert.True(c);
		Assert.Equal(0, GameHost.Data.game.gnm_Ex);
		GameHost.NoExceptions();
	}
}
