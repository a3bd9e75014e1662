/*
 * Start scene that restarts play on start and, on its first update, marks the title as not yet
 * shown and switches to SceneMain.
 */
using UnityEngine;
using Game;


/// <summary>
/// スタート表示シーン
/// </summary>
public class SceneStart : SceneBase
{
	//-------------------------------------------------------------------------
	#region private : 
	//	移動判定
	bool m_isMoveScene	=	false;
	#endregion

	//-------------------------------------------------------------------------
	#region protected :
	
	/// <summary>
	/// 開始した瞬間に呼ばれる
	/// </summary>
	protected override void _OnStart()
	{
		GO.GC.RestartPlay();
	}

	//毎フレームの更新処理
	protected override void _OnUpdate()
	{
		//	準備が終わったらシーン移動
		if(!m_isMoveScene)
		{
			// Set first so the scene change is requested only once, even if more updates run
			// before it completes.
			m_isMoveScene = true;
			GO.IsTitleDisp = false;
			GO.ChangeScene("SceneMain", null);
		}
	}


	/// <summary>
	/// オブジェクトがアクティブになったタイミング
	/// </summary>
	protected override void _OnEnable()
	{
		GO.ActiveGameController( true, this, false);
	}

	/// <summary>
	/// オブジェクトが非アクティブになったタイミング
	/// </summary>
	protected override void _OnDisable()
	{
		if( GO != null)
		{
			GO.ActiveGameController( false, null, false);
		}
	}
	#endregion

}
