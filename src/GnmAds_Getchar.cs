/*
 * Runs a rewarded-video ad flow on the title screen with Unity Ads, limited by a daily play cap.
 * While the title is shown, each update advances a small state machine. None starts a polling
 * coroutine that switches to Open once ads are initialized and the cap allows. OnGetCoin or AdsDsp
 * then tries to show a video and moves to Video, which becomes Move on the next update, or to
 * Warning, which waits for the warning dialog to close before going back to None. The ad result
 * callback grants m_reward when the video finishes and raises a warning when it fails.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections;

using Game;

//-------------------------------------
/// <summary>
/// 広告対応
/// </summary>
//=====================================
public class GnmAds_Getchar : ObjectBase
{
	#region 定義部

	public enum State
	{
		None = 0,
		Check,
		Move,
		Open,
		Idle,
		Close,
		Video,
		Warning,
	};

	#endregion

	#region フィールド

	protected State m_state;
	private bool m_isInButton;
	/// <summary>
	/// Passed to SetRewardFlg when a video finishes. Only AdsDsp sets it, so OnGetCoin grants the
	/// last AdsDsp value, or 0 if AdsDsp has not been called.
	/// </summary>
	int m_reward;

	#endregion

	#region Public

	public GnmAds_Getchar()
	{
	}

	//-----------------------------------
	// 初期化
	//===================================
	public void InitData()
	{
		m_state = State.None;
	}

	//-----------------------------------
	// システムコールバック Start
	//===================================
	protected override void
	_OnStart()
	{
		base._OnStart ();
	}

	//-----------------------------------
	// システムコールバック Update
	//===================================
	protected override void
	_OnUpdate()
	{
		base._OnUpdate ();

		// This switch dispatches only None, Video and Warning. Every other state stays as it is
		// until a button or the ad callback changes it.
		if (GO.IsTitleDisp) {
			switch( m_state ) {
			case State.None:	_OnNone();			break;
			case State.Video:	_OnVideo();			break;
			case State.Warning:	_OnWarning();		break;
			}
		}
	}

	//-----------------------------------
	// コインゲットボタン
	//===================================
	public void OnGetCoin()
	{
		GO.SE.Play( (int)PlaySoundSe.No.OK );
		//ビデオ広告があるかどうか
		if (_showVideo ()) {
			m_state = State.Video;
		} else {
			GO.IsNoTitleBack = true;
			m_state = State.Warning;
		}
	}

	//-----------------------------------
	// 広告表示(共通)
	//===================================
	private bool _showVideo()
	{
		//Unity Ads
		string zoneId = "rewardedVideo";
		if (Advertisement.IsReady (zoneId)) {
			DebugUtility.Log ("ShowRewardedAd.");
			// The count is raised and marked for saving before Show is called, so a skipped or
			// failed video still uses up one of the day's plays.
			if (_IsCheckDailyShowCount ()) {
				GO.IsNoTitleBack = true;
				Game.UserData ud = GO.UD;
				ud.data.conf.adsTodayPlayCount++;
				ud.Modify = true;
				var options = new ShowOptions { resultCallback = HandleShowResult };
				Advertisement.Show (zoneId, options);
				return true;
			} else {
				DebugUtility.Log ("Ads CountFull.");
				GO.GC.ShowWarning (GameController.Warning.ErrorUnityAdsCount);
				return false;
			}
		} else {
			DebugUtility.Log ("NotIsReady.");
			GO.GC.ShowWarning (GameController.Warning.ErrorUnityAds);
			return false;
		}
	}

	#endregion

	#region Private

	//-----------------------------------
	// なし
	//===================================
	private void _OnNone()
	{
		DebugUtility.Log( "CoinGetButton::_OnNone()" );
		GO.IsNoTitleBack = false;
		m_state = State.Check;
		// The coroutine is started by its name as a string, so renaming _AdsReadyCheck breaks this
		// call without a compile error.
		StartCoroutine ("_AdsReadyCheck");
	}

	//-----------------------------------
	// 広告準備完了かチェック
	//===================================
	private IEnumerator _AdsReadyCheck()
	{
		// Checks every 1.5 s and stops once the state leaves Check, including when a button press
		// changes the state first.
		while (m_state == State.Check) {
			yield return new WaitForSeconds (1.5f);
			if( Advertisement.isInitialized && _IsCheckDailyShowCount()) {
				m_state = State.Open;
				break;
			}
		}
	}

	//-----------------------------------
	// ビデオ再生
	//===================================
	private void _OnVideo()
	{
		DebugUtility.Log( "CoinGetButton::_OnVideo()" );
		m_state = State.Move;
	}

	//-----------------------------------
	// ワーニング終了待ち
	//===================================
	private void _OnWarning()
	{
		if( GO.GC.IsWarning == false ) {
			m_state = State.None;
		}
	}

	private void HandleShowResult (ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			{
				DebugUtility.Log ("Ads Finished.");
				GetReward ();
				break;
			}
		case ShowResult.Skipped:
			{
				DebugUtility.Log ("Ads Skipped.");
				break;
			}
		case ShowResult.Failed:
			{
				DebugUtility.LogError ("Ads Failed.");

				GO.GC.ShowWarning( GameController.Warning.ErrorUnityAds );
				m_state = State.Warning;
				break;
			}
		default:
			{
				DebugUtility.LogError ("Ads Failed : " + result);

				GO.GC.ShowWarning( GameController.Warning.ErrorUnityAds );
				m_state = State.Warning;
				break;
			}
		}
	}

	private void GetReward() {
		SingletonMonoBehaviour<Game.GlobalObjects>.Instance.GC.SetRewardFlg( m_reward );
	}

	/// <summary>
	/// Returns true while today's count is at most 20, so a count of 20 passes and 21 fails. The
	/// day key is today's local midnight converted to UTC as Unix seconds. When it differs from the
	/// stored key, the count is reset to 0 and the data is marked modified.
	/// </summary>
	private bool _IsCheckDailyShowCount()
	{
		Game.UserData ud = GO.UD;
		long nowtime = GameUtility.dateTimeToUnixTime(System.DateTime.Today.ToUniversalTime());
		DebugUtility.Log (nowtime.ToString () + "秒");
		//日にち判定
		if (nowtime != ud.data.conf.adsLastCheckTime) {
			ud.data.conf.adsLastCheckTime = nowtime;
			ud.data.conf.adsTodayPlayCount = 0;
			ud.Modify = true;
		}
			
		//上限を超えているかどうか
		if (ud.data.conf.adsTodayPlayCount <= 20)
			return true;
		return false;
	}

	public void AdsDsp( int i_reward )
	{
		m_reward = i_reward;
		//ビデオ広告があるかどうか
		if (_showVideo ()) {
			m_state = State.Video;
		} else {
			GO.IsNoTitleBack = true;
			m_state = State.Warning;
		}
	}

	#endregion
}
