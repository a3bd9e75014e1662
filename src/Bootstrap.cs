/*
 * Sets up the app from a scene object. Only the first Awake in the process loads the global
 * objects prefab if it is absent, sets up notifications and ads, disables the gyro and starts
 * clearing pending notifications. Every Awake creates the AllocMem and DispLog debug objects.
 * Update toggles both of them, and resuming the app clears notifications again.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// ゲームの起動と共に配布して、すべてのシーンに存在するゲームオブジェクト
/// 初期化処理などを受け持つ。
/// </summary>
public class Bootstrap : MonoBehaviour
{
	/// <summary>
	/// These are static, so the one-time setup and the debug visibility carry over across scenes
	/// and Bootstrap instances.
	/// </summary>
	static bool					m_isInitialize    = false;
	static bool					m_isDispDebug	  = false;
	private	bool				m_isTrigger   = false;		// 振ったイベント
	// デバッグダイアログ
	private GameObject	m_AllocMem;
	// デバッグログ
	private GameObject	m_DispLog;

	private void Awake()
	{
		// スタートスプラッシュシーンで読み込まれた時だけ、初期化が行われる
		if (m_isInitialize == false) {
			// GlobalObjectsを追加する
			_AddGlobalObject();
			
			// Processロードした時に1回だけする処理を書く
			// フルスクリーンを off to sizeOnScreen
			Screen.fullScreen = false;

			LocalNotificationManager.Init();
			// Started by name, so renaming RemoveAllLocalNotification would break this call and
			// the one in OnApplicationPause.
			StartCoroutine ("RemoveAllLocalNotification");

			// Unityの広告の初期化　ここで呼び出さないと、相互プロモーションもならない
			UnityEngine.Advertisements.Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
			Input.gyro.enabled = false;
			m_isDispDebug = false;
		}
		m_isInitialize = true;
		
		// デバッグエリア電源ダイアログ
		m_AllocMem  = new UnityEngine.GameObject("AllocMem");
		AllocMem   dbAlloc = m_AllocMem.AddComponent <AllocMem>();
		dbAlloc.showFPS = true;
		m_AllocMem.SetActive(m_isDispDebug);

		// デバッグエリア現在ログダイアログ
		m_DispLog = new UnityEngine.GameObject("DispLog");
		m_DispLog.AddComponent <DispLog>();
		m_DispLog.SetActive(m_isDispDebug);
	}

	/// <summary>
	/// 保留通知全消し
	/// </summary>
	/// <returns>The all notification.</returns>
	private IEnumerator RemoveAllLocalNotification()
	{
		DebugUtility.Log ("IEnumerator RemoveAllLocalNotification");
		LocalNotificationManager.RemoveBadge ();
		// Waits ten frames before each clear and repeats for as long as the manager still reports
		// notifications.
		do{
			for (int i = 0; i < 10; i++) {
				yield return null;
			}
			LocalNotificationManager.RemoveAllNotification ();
		}while(LocalNotificationManager.isNotification);
	}
	
	/// <summary>
	/// GlobalObject を追加する
	/// </summary>
	private void _AddGlobalObject()
	{
		// Global()のインスタンスを追加する
		GameObject global = GameObject.Find("GlobalObjects");
		
		// ない場合
		if (global == null) {
			GameObject obj = UnityEngine.Resources.Load("Prefabs/GlobalObjects") as GameObject;
			GameObject.Instantiate(obj);
		}
	}
	/// <summary>
	/// アプリ一時停止情報の可否の通知
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus) {
			if (!SingletonMonoBehaviour<Game.GlobalObjects>.Instance.UD.data.conf.isPushNotification) {
				return;
			}
		} else {
	        StartCoroutine ("RemoveAllLocalNotification");
		}
	}
	
	private void Update()
	{
		bool is_editor_check = Input.GetKeyDown(KeyCode.End);

		Vector3 acceleration = Input.gyro.gravity;
		// Gravity z above 0.8 or the End key toggles both debug objects, but only while the latch
		// is open.
		if (acceleration.z > 0.8f || is_editor_check) {
			if (m_isTrigger == false) {
				m_isDispDebug = !m_isDispDebug;
				
				// 表示状態に合わせる
				m_AllocMem.SetActive(m_isDispDebug);
				m_DispLog.SetActive(m_isDispDebug);
				
				m_isTrigger = true;
			}
		}
		// The latch reopens only once gravity z drops below -0.8, so one tilt toggles once. The
		// End key closes and reopens the latch in the same frame, so each press toggles.
		if (Input.gyro.gravity.z < -0.8f || is_editor_check) {
			m_isTrigger = false;
		}
	}
	
}
