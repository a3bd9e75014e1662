/*
 * Draws the DebugUtility buffer in a scrollable box covering the screen below y=600, with a clear
 * button and a button that changes scene. It auto-scrolls to the bottom only when the buffer text
 * changes.
 */
using UnityEngine;

using Game;

/// <summary>
/// ゲーム画面上表示するデバッグログ
/// </summary>
public class DispLog : MonoBehaviour
{
	public bool show = true;
	public bool showInEditor = false;
	bool m_bDone;
	GUISkin m_skin;
	Vector2 m_vpos;

	string m_oldLog;

	public void OnGUI()
	{
		// ログ画面OFF
		if( !show ){ return; }
		if ( !Application.isPlaying && !showInEditor ) { return; }

		// ラベルスキンを作成する
		if ( !m_bDone )
		{
			// 1回OnGUI()が呼び出されてる時だけ実行されるらしい
			// OnGUIの中でしか呼び出しを行いません
			m_bDone = true;
			// GUI.skin is only readable inside OnGUI, so the copy with 50-pixel scrollbars is made
			// here, once.
			m_skin = GameObject.Instantiate( GUI.skin ) as GUISkin;

			m_skin.verticalScrollbar = new GUIStyle( GUI.skin.verticalScrollbar );
			m_skin.verticalScrollbar.fixedWidth = 50;
			m_skin.verticalScrollbarThumb = new GUIStyle( GUI.skin.verticalScrollbarThumb );
			m_skin.verticalScrollbarThumb.fixedWidth = 50;
		}

		// 戻るボタン
		if ( GUI.Button (new Rect (8, 0+8, 48, 64), "▼") ) {
			GlobalObjects.Instance.ChangeScene ("SceneTest132ItemList", null);
			// Returns before the skin swap, so GUI.skin is left as it was.
			return;
		}

		GUISkin oldSkin = GUI.skin;
		GUI.skin = m_skin;

		Rect tmp = new Rect( 0, 600, Screen.width, Screen.height - 600 );
		GUI.Box( tmp, string.Empty );

		GUILayout.BeginArea( tmp );
		{
			m_vpos = GUILayout.BeginScrollView( m_vpos );
			{
				// ラベル表示
				GUILayout.Label( DebugUtility.GetLog() );
			}
			GUILayout.EndScrollView();

			// クリアボタン
			if ( GUILayout.Button( "クリア", GUILayout.Height( 50 ) ) )
			{
				DebugUtility.ClearLog();
				m_oldLog = string.Empty;
			}
		}
		GUILayout.EndArea();

		// ログが変わった時だけ一番したに移動する
		if ( m_oldLog != DebugUtility.GetLog() )
		{
			m_oldLog = DebugUtility.GetLog();

			// The scroll view clamps Infinity to its end.
			m_vpos.y = Mathf.Infinity;
		}

		GUI.skin = oldSkin;
	}
}
