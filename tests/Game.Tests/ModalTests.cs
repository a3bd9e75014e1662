using UnityEngine;
using Xunit;

/// <summary>A modal fades in through ObjectBase's iTween fade to Idle, closes from its close button with
/// its callback called and is destroyed; NGUI's EventDelegate hands the bound parameter to the game's handler (two of them: WarehouseTests' put).</summary>
public class ModalTests
{
	[Fact]
	public void TheChosenSecretFadesInAndClosesFromItsCloseButtonThroughItsCallback()
	{
		Farm.Start();
		Farm.Click("MainMenu/btn_help", 1f);
		// ModalSecret binds OnSelectMenu(int) with parameters[0].value = button index: the second is secret 2.
		Farm.Click("SecretModal_List(Clone)/Base/PanelBtn01", 0.2f);
		GameObject shown = GameHost.Find("SecretModal(Clone)");
		ModalSecretShow modal = shown.GetComponent<ModalSecretShow>();
		UIPanel panel = shown.GetComponent<UIPanel>();
		Assert.Equal(ModalBase.State.Open, modal.ModalState);
		Assert.InRange(panel.alpha, 0.05f, 0.95f);
		GameHost.Do("click SecretModal(Clone)/Base/btn_close");	// not yet Idle: ignored

		GameHost.Run(0.5f);
		Assert.Equal(ModalBase.State.Idle, modal.ModalState);
		Assert.Equal(1f, panel.alpha);
		Assert.Equal(Farm.Msg("KEY_secret_ttl_002"), Farm.Text("SecretModal(Clone)/Base/tx_secret_title"));
		Assert.NotNull(GameHost.Find("SecretBack(Clone)"));

		GameHost.Do("click SecretModal(Clone)/Base/btn_close");
		Assert.Equal(ModalBase.State.Close, modal.ModalState);
		GameHost.Run(0.6f);
		GameHost.NoExceptions();
		Assert.True(shown == null);
		Assert.Null(GameHost.Find("SecretBack(Clone)"));	// destroyed by ModalSecret's result callback
		Assert.NotNull(GameHost.Find("SecretModal_List(Clone)"));
	}
}
