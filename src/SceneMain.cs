/*
 * Runs the main scene. On start it loads saved play data, plays background music track 0, opens
 * the title screen unless it was already shown, and loads the ads shader. While active it
 * registers with the game controller. Each update, when no modal is open, the Escape key opens an
 * exit dialog whose result 2 saves and quits.
 */
using UnityEngine;
using Game;


/// <summary>
/// メイン表示シーン
/// </summary>
public class SceneMain : SceneBase
{
	//-------------------------------------------------------------------------
	#region protected :
	
	/// <summary>
	/// 開始した瞬間に呼ばれる
	/// </summary>
	protected override void _OnStart()
	{
        // ゲームデータのロードを行います。

        if( GO.GC.LoadGamePlayData() == false)
        {
            // A load failure only asserts; startup continues afterwards.
            DebugUtility.Assert( false, "プレイデータがロードできませんでした。");
        }

        // BGMを再生 ゲームメイン
        GO.BGM.Play( 0);

        // タイトル表示
        if( GO.IsTitleDisp == false)
        {
			// SceneStart clears IsTitleDisp and Title sets it when closing, so the title appears
			// once after each start.
			GameObject pfTitle = (GameObject)Resources.Load("Data/NGUI/Prefabs/00_common/Title");
			Instantiate(pfTitle);
        }

		GO.GC.LoadAdsShader();
	}

	/// <summary>
	/// オブジェクトがアクティブになったタイミング
	/// </summary>
	protected override void _OnEnable()
	{
		GO.ActiveGameController( true, this, true);
	}

	/// <summary>
	/// オブジェクトが非アクティブになったタイミング
	/// </summary>
	protected override void _OnDisable()
	{
		// Checked because GO can be null by the time this runs.
		if( GO != null)
		{
			GO.ActiveGameController( false, null, true);
		}
	}

	/// <summary>
	/// 毎フレームの更新処理
	/// </summary>
	protected override void _OnUpdate()
	{
		// Skipping while any modal is open keeps the exit dialog from opening over another modal,
		// including a previous exit dialog.
		if(false == ModalBase.IsOnModal())
		{
			if(Input.GetKeyDown(KeyCode.Escape))
			{	//終了の確認ダイアログを表示
				ShowExitModal();
			}
		}
	}

	///
	///	@brief	終了の確認ダイアログを表示
	///
	void	ShowExitModal()
	{
		GameObject prefab	=	GO.GetClonePrefab(GlobalObjects.GamePrefab.pfWarningModal);
		ModalWarning mw		=	prefab.GetComponent<ModalWarning>();
		// IsBackArea is set on the prefab before Instantiate, so the clone starts with it.
		mw.IsBackArea		=	true;
		GameObject go		=	Instantiate(prefab) as GameObject;
		ModalWarning modal	=	go.GetComponent<ModalWarning>();
		MessageData msgData	=	GO.MsgMaster;

		modal.Result		=	-1;
		modal.Caption		=	msgData.GetText("KEY_warning13");
		modal.Text			=	msgData.GetText("KEY_warning14");
		modal.Is2Button		=	false;
		modal.IsEnd			=	true;
		modal.IsUseCheckBox	=	false;

		modal.SetResultCallback(delegate(ModalBase closedModal, int result)
		{
			DebugUtility.Log("ExitModal result => " + result);
			// Result 2 saves user data before stopping the simulation and quitting, so progress is
			// written first.
			if(result == 2)
			{
				DebugUtility.Log("Exit Game");
				GO.UD.SaveData();
				GO.GC.StopSimulation();
				Application.Quit();
			}
		});
	}
	#endregion

}
