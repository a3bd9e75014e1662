/*
 * Runs the game loop on a Unity GameObject: a once-a-second coroutine moves the timed yatai slots
 * along, spawns units from the save data, shows a queue of warning and message modals, and checks
 * mission goals. All lasting state is the save data reached through GlobalObjects.Instance.UD;
 * this component keeps only the queues, flags and cached scene objects. Units travel one path:
 * SelectBornUnit draws an id, AddUnit has _AddUnit write the record, then the prefab is
 * instantiated under BGObj. Warnings wait in m_warningQueue, Update shows the head through
 * ShowWarningEx, and the head is removed only once it has been handled. Pausing stops the
 * coroutine and saves; resuming runs _Calc_Yatai before the coroutine starts again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using static Game.SaveData;
using Game;

public class GameController : MonoBehaviour {

	//------------------------------------------------------
	public enum AddUnitReturn {
		/// <summary>
		/// _AddUnit returns only Success, PutOverUnits, NotFoundUnitData or NotFoundEmpty, and both
		/// AddUnit overloads that use it treat any value other than Success as plain failure, so
		/// the sign and size of the other values are never checked.
		/// </summary>
		Success					= 0,
		PutOverUnits			= 1_000,
		LockedUnit				= 1_001,
		BaitLess				= 1_002,
		Syntax					= -1_000,
		NotFoundUnitData		= -999,
		NotFoundEmpty			= -998,
	}

	//------------------------------------------------------
	public enum Warning {
		/// <summary>
		/// ShowWarningEx stores the value cast to int in ModalWarning.Result. ShowWarning rejects a
		/// value already waiting in the queue, so each kind can be pending at most once.
		/// </summary>
		AlertAnimalZero			= 0,
		AlertAnimalMax			= 1,
		GnmMsgLevelUp			= 2,
		GnmMsgStageChange		= 3,
		GnmMsgItemGet			= 4,
		GnmMsgAdsSelect			= 5,
		GnmMsgItemLvup			= 6,
		GnmMsgMini				= 7,
		GnmMsgAdsItem			= 8,
		GnmMsgYataiOpen			= 9,
		ErrorFunctionLimit		= 10,
		ErrorUnityAds			= 11,
		ErrorUnknown			= 12,
		ErrorNetwarkInit		= 13,
		ErrorUnityAdsCount		= 14,
		UnlockAnimal			= 15,
	}

	//------------------------------------------------------
	private Camera				m_mainCamera;
	private SceneBase			m_mainScene;
	private GameObject			m_bgObject;
	/// <summary>
	/// Warnings waiting to be shown. The head stays in the queue while its modal is open and is
	/// removed only when it is handled, so ShowWarning cannot queue a second copy of the one on
	/// screen.
	/// </summary>
	private Queue<Warning> m_warningQueue = new Queue<Warning>();
	/// <summary>
	/// True while a modal taken from the queue is open; _executeWarning shows the next entry only
	/// while this is false.
	/// </summary>
	private bool				m_isWarning;
	/// <summary>
	/// Starts true. It decides whether OnEnable starts the coroutine and whether OnApplicationPause
	/// does any suspend or resume work.
	/// </summary>
	private bool				m_isCoroutine = true;
	/// <summary>
	/// Guards StartSimulation so the coroutine cannot be started twice while it is already running.
	/// </summary>
	private bool				m_isStartCoroutine;
	/// <summary>
	/// One message queue per modal kind; _executeGnmFunce polls them every frame and turns a
	/// waiting message into a Warning entry.
	/// </summary>
	public GnmSendMessage m_GnmInfo = new GnmSendMessage();
	public GnmSendMessage m_DropId = new GnmSendMessage();
	public GnmSendMessage m_LvupId = new GnmSendMessage();
	public GnmSendMessage m_GsmMini = new GnmSendMessage();
	public GnmSendMessage m_GnmYataiOpen = new GnmSendMessage();
	/// <summary>
	/// One cached bubble object per yatai slot number, filled lazily by GetYataiFukidasi and set
	/// back to null by ClearYataiFukidasi; index 0 is never filled.
	/// </summary>
	public GameObject[] m_fukidasi = new GameObject[Config_Gnm.CONFIG_GNM_YATAI_BUF];
	/// <summary>
	/// Pending reward kind set by SetRewardFlg; _Execute_Reward acts on it at the next coroutine
	/// tick and then sets it back to 0.
	/// </summary>
	private int m_Reward = 0;
	/// <summary>
	/// Host object for the GnmAds_Getchar component, created on first use by GnmAdsDsp and reused
	/// after that.
	/// </summary>
	private GameObject m_gmnAdsDsp;
	/// <summary>
	/// Set to 1 by _Calc_Yatai on resume. While it is above zero, _OnSwipe ignores input, and
	/// Check_CharTimeOutAll counts it down by one tick instead of running.
	/// </summary>
	private int m_waitTimeOut = 0;
	/// <summary>
	/// Filled once by LoadAdsShader; while it is null, ChangeShader_AdsChar makes no change.
	/// </summary>
	private Shader m_adsCharShader;
	public GameObject m_Warehouse;
	/// <summary>
	/// Warehouse button state. Several warning paths and modal results set it back to true.
	/// </summary>
	private bool m_WarehouseBtn = true;


	/// <summary>
	/// ゲーム内部で利用するウェアハウスモーダルプロパティ
	/// </summary>
	/// <value>The warehouse modal.</value>
	public GameObject WarehouseModal{
		get{ return m_Warehouse; }
		set{ this.m_Warehouse = value; }
	}

	/// <summary>
	/// 倉庫開封ボタンアクセスプロパティ 
	/// </summary>
	/// <value><c>true</c> if warehouse button lock; otherwise, <c>false</c>.</value>
	public bool WarehouseBtn{ 
		get { return m_WarehouseBtn; }
		set { m_WarehouseBtn = value; }
	}

	// ミニ情報Queue初期化
	public void GnmDataInit()
	{
		// Empties every message queue and drops the cached bubble references, the pending reward
		// and the ads host reference, so the game starts with nothing pending.
		m_GnmInfo.InitGnmMessage();
		m_DropId.InitGnmMessage();
		m_LvupId.InitGnmMessage();
		m_GsmMini.InitGnmMessage();
		m_GnmYataiOpen.InitGnmMessage();
		
		for (int i = 0; i < Config_Gnm.CONFIG_GNM_YATAI_BUF; i++)
		{
			// Only the reference is cleared; any bubble object already in the scene is left there.
			m_fukidasi[i] = null;
		}

		m_Reward = 0;
		m_gmnAdsDsp = null;
	}

	// ミニヒント情報保存
	public void GnmDataSave()
	{
		GlobalObjects _Global = GlobalObjects.Instance;
		// Writes nothing. It only sets the Modify flag; the file is written by a later SaveData
		// call, such as the one at the end of each coroutine tick.
		_Global.UD.Modify = true;
	}

	//------------------------------------------------------
	public void StartSimulation() {
		// The coroutine is started by its name so that StopSimulation can stop it with
		// StopCoroutine on the same string; Unity stops by name only coroutines that were started
		// by name.
		if( m_isStartCoroutine == false ) {
			m_isStartCoroutine = true;
			// ゲーム処理コルーチン実行
	    	StartCoroutine( "_CoroutineExecute" );
			DebugUtility.Log( "ゲームコントローラ カウントコルーチン開始" );
		}
	}
	//------------------------------------------------------
	public void StopSimulation() {
		// Clears the guard before stopping, so the next StartSimulation can start the coroutine
		// again.
		m_isStartCoroutine = false;
		// ゲーム処理コルーチン終了
	    StopCoroutine( "_CoroutineExecute" );
		DebugUtility.Log( "ゲームコントローラ カウントコルーチン停止" );
	}
	//------------------------------------------------------
	void OnEnable() {
		// Sets only m_isWarning back to false; queued warnings stay in the queue and are shown
		// again by Update.
		if( true == IsCoroutine ) {
			StartSimulation();
		}
		IsWarning = false;
	}

	//------------------------------------------------------
	void OnDisable() {
		// Touch handlers are removed before the coroutine stops, so no swipe reaches a controller
		// that is being disabled.
		IsSwipe = false;
		StopSimulation();
	}
	//------------------------------------------------------
	void Update(){
		// Warnings are shown before the message queues are polled, so a warning queued by
		// _executeGnmFunce in this frame is shown in the next frame at the earliest.
		_executeWarning();
		_executeGnmFunce();
	}
	
	//------------------------------------------------------
	void OnApplicationPause( bool pauseStatus )
	{
		// Suspend and resume work only happens when the IsCoroutine flag is set; otherwise the
		// pause is only logged.
		if( true == IsCoroutine ) {
			if( pauseStatus ) {
				// サスペンド
				StopSimulation();
				IsSwipe = false;
				// Notifications are scheduled from the slot end times as they stand at the moment
				// of suspending, and the save follows.
				SetlocalPush();						// ローカルPush設定
				GlobalObjects.Instance.UD.SaveData();
			} else {
				// リザルト
				_Calc_Yatai();							// 復帰屋台計算処理
				GlobalObjects.Instance.UD.SaveData();
				StartSimulation();
				IsSwipe = true;
			}
		}
		DebugUtility.Log( "OnApplicationPause("+pauseStatus+")" );
	}
	//------------------------------------------------------
	public bool IsCoroutine {
		set {
			m_isCoroutine	= value;
		}
		get {
			return m_isCoroutine;
		}
	}
	//------------------------------------------------------
	private bool	m_isSwipe;
	/// <summary>
	/// Acts only when the value changes and TouchManager.Instance exists. If the manager is
	/// missing, m_isSwipe keeps its old value, so a later assignment tries again. Removing a newly
	/// built EventHandler works because delegates with the same target and method compare equal.
	/// </summary>
	public bool IsSwipe {
		set {
			if( m_isSwipe != value ) {
				if( TouchManager.Instance ) {
					m_isSwipe = value;
					if( m_isSwipe ) {
						TouchManager.Instance.Drag += new EventHandler<CustomInputEventArgs>( _OnSwipe );
						TouchManager.Instance.TouchStart += new EventHandler<CustomInputEventArgs>( _OnTouchStartGnm );	// Gnm ﾀｯﾁｴﾌｪｸﾄ
					} else {
						TouchManager.Instance.Drag -= new EventHandler<CustomInputEventArgs>( _OnSwipe );
						TouchManager.Instance.TouchStart -= new EventHandler<CustomInputEventArgs>( _OnTouchStartGnm );	// Gnm ﾀｯﾁｴﾌｪｸﾄ
					}
				}
			}
		}
		get {
			return m_isSwipe;
		}
	}
	//------------------------------------------------------
	public bool IsWarning {
		// The setter is private: only this class opens or closes the showing state.
		private set {
			m_isWarning = value;
		}
		get {
			// Counts waiting entries as well, so this reads true even when no modal is open but
			// something is still queued.
			return ( m_isWarning || (m_warningQueue.Count > 0) );
		}
	}
	//------------------------------------------------------
	// warning実行確認
	private void _executeWarning(){
		// Uses Peek rather than Dequeue and runs every frame until a modal sets m_isWarning. Each
		// branch of ShowWarningEx either sets the flag or dequeues, so the same head is never
		// opened twice.
		if( !m_isWarning && (m_warningQueue.Count > 0) )
		{
			ShowWarningEx( m_warningQueue.Peek() );
		}
		
	}
	//------------------------------------------------------
	public void ShowWarning( Warning i_type ){
		// A kind already waiting is ignored, so polling that fires every frame or every second
		// adds it only once.
		if( !m_warningQueue.Contains(i_type) )
		{
			m_warningQueue.Enqueue( i_type );
		}
	}

	//------------------------------------------------------
	public void ShowWarningEx( Warning i_type, ModalBase.OnClosedCallback i_callback = null ){
		// グローバルオブジェクトのインスタンスを取得
		GlobalObjects g_instance = GlobalObjects.Instance;
		// The switch below looks up caption and body text by key from the message master.
		MessageData msg = g_instance.MsgMaster;

		// Stays true on every path here and is copied to the modal template's IsBackArea before
		// the modal is instantiated.
		bool		_checkEnabled = true;
		bool		_useCheckBox = false;
		bool		_isDsAdsItem = false;
		string		_caption = string.Empty;
		string		_msgtext = string.Empty;
		int			_reward = 0;

		// Chooses the caption, body, checkbox use and ad button for each kind. Kinds with no case
		// reach default; the message kinds among them return in the branches further down before
		// that default text is used.
		switch( i_type ) {
		case Warning.GnmMsgAdsItem:	// 新規ｷｬﾗ獲得のお知らせ
			_msgtext = msg.GetText("KEY_Gnm_AdsItem");
			_caption = msg.GetText("KEY_Gnm_AdsItemTitle");
			_isDsAdsItem = true;
			_reward = Config_Gnm.CONFIG_GNM_ADS_REWARD_YATAI;
			break;

		case Warning.ErrorFunctionLimit:	// 機能制限
			{
				_caption = msg.GetText("KEY_warning02");
				_msgtext = msg.GetText("KEY_warning10");
				// Every error kind sets the warehouse button back to true, so it can be pressed
				// again after a failed action.
				GlobalObjects.Instance.GC.WarehouseBtn = true;	// 倉庫アクセスロック解除
			}
			break;
		case Warning.ErrorUnityAds:		// UnityAds取得失敗
			{
				_caption = msg.GetText("KEY_warning02");
				_msgtext = msg.GetText("KEY_warning12");
				GlobalObjects.Instance.GC.WarehouseBtn = true;	// 倉庫アクセスロック解除
			}
			break;
		case Warning.ErrorUnityAdsCount:		// UnityAds取得失敗
			{
				_caption = msg.GetText("KEY_warning02");
				_msgtext = msg.GetText("KEY_warning18");
				GlobalObjects.Instance.GC.WarehouseBtn = true;	// 倉庫アクセスロック解除
			}
			break;
		case Warning.ErrorNetwarkInit:	// 緊急事態
			{
				_caption = msg.GetText("KEY_warning02");
				_msgtext = msg.GetText("KEY_warning17");
				GlobalObjects.Instance.GC.WarehouseBtn = true;	// 倉庫アクセスロック解除
			}
			break;
		case Warning.AlertAnimalZero:	// アイテム総入り替え催促
			{
				_useCheckBox = true;
				// A timer of 0 means the reminder was cleared while it waited in the queue, so it
				// is removed from the queue with no modal shown.
				if( GlobalObjects.Instance.UD.data.game.tcAnimalZero == 0 ) {
					m_warningQueue.Dequeue();
					IsWarning = false;
					return;
				}
				IsWarning = false;
				_caption = msg.GetText("KEY_warning02");
				_msgtext = msg.GetText("KEY_warning03");
			}
			break;
		case Warning.AlertAnimalMax:	// ｱｲﾃﾑ最大催促
			{
				_useCheckBox = true;
				if( GlobalObjects.Instance.UD.data.game.tcAnimalMax == 0 ) {
					m_warningQueue.Dequeue();
					IsWarning = false;
					return;
				}
				_caption = msg.GetText("KEY_warning02");
				_msgtext = msg.GetText("KEY_warning05");
			}
			break;
		// ﾐﾆ情報
		case Warning.GnmMsgAdsSelect:			// 追加注文誘導
			_msgtext = msg.GetText("KEY_Gnm_AdsCheck");
			_caption = msg.GetText("KEY_Gnm_AdsTitle");
			_isDsAdsItem = true;
			_reward = Config_Gnm.CONFIG_GNM_ADS_REWARD_UNIT;
			break;
		// StageChange, ErrorUnknown and UnlockAnimal reach here and appear as a plain warning with
		// this placeholder body and an empty caption.
		default:
			{
				_msgtext = "unknown error!";
			}
			break;
		}
		// Set before the branches so _executeWarning does not open the head again; the message
		// branches set it back to false right away.
		IsWarning = true;			// 警告表示中フラグON

		// Gnmﾐﾆメッセージ特殊処理
		if( Warning.GnmMsgMini == i_type ) {
			// Mini messages are shown at once and removed from the queue in the same call with no
			// close callback, so they never hold up the warnings behind them.
			GameObject _Template  = g_instance.GetClonePrefab( GlobalObjects.GamePrefab.pfMiniMsg );
			GameObject _GnmMessage = GameObject.Instantiate( _Template );
			GnmMsg _msg = m_GsmMini.DeQueue_GnmMessage();
			ModalMiniMsg _miniMessage = _GnmMessage.GetComponent<ModalMiniMsg>();
			_miniMessage.m_text = _msg.text;
			_miniMessage.m_endtime = _msg.time;
			SetModalSE(_msg.dataName);
			// Dequeued here rather than on close, so the next queued kind can open in the very
			// next frame.
			m_warningQueue.Dequeue();
			IsWarning = false;
			return;
		} else if( i_type == Warning.GnmMsgItemGet ) {
			// Item get and item level up use the message modal, while yatai open and level up use
			// the info modal; each one takes the next message from its own queue.
			GameObject _newModal  = CleateGnmMsgModal();
			GnmMsg _msg = SetGnmMsgData( _newModal, m_DropId, Config_Gnm.CONFIG_GNM_MSG_TYPE_GETITEM);
			SetModalSE(_msg.dataName);
			m_warningQueue.Dequeue();
			IsWarning = false;
			return;
		} else if( i_type == Warning.GnmMsgItemLvup ) {
			GameObject _newModal  = CleateGnmMsgModal();
			GnmMsg _msg = SetGnmMsgData( _newModal, m_LvupId, Config_Gnm.CONFIG_GNM_MSG_TYPE_LVUPITEM);
			SetModalSE(_msg.dataName);
			m_warningQueue.Dequeue();
			IsWarning = false;
			return;
		} else if( i_type == Warning.GnmMsgYataiOpen ) {
			// Yatai-open notices also set the warehouse button back to true, like the error cases
			// above.
			GameObject _newModal  = CleateGnmInfoModal();
			GnmMsg _msg = SetGnmInfoData( _newModal, m_GnmYataiOpen, Config_Gnm.CONFIG_GNM_MSG_TYPE_YATAI_OPEN);
			SetModalSE(_msg.dataName);
			GlobalObjects.Instance.GC.WarehouseBtn= true;	// 倉庫アクセスロック解除
			m_warningQueue.Dequeue();
			IsWarning = false;
			return;
		} else if( i_type == Warning.GnmMsgLevelUp ) {
			GameObject _newModal  = CleateGnmInfoModal();
			GnmMsg _msg = SetGnmInfoData( _newModal, m_GnmInfo, Config_Gnm.CONFIG_GNM_MSG_TYPE_INFO);
			SetModalSE(_msg.dataName);
			m_warningQueue.Dequeue();
			IsWarning = false;
			return;
		// 通常メッセージ群
		} else {
			// IsBackArea is set on the template before it is copied, so the new instance carries
			// the value from the start.
			GameObject _Template  = g_instance.GetClonePrefab( GlobalObjects.GamePrefab.pfWarningModal );
			_Template.GetComponent<ModalWarning>().IsBackArea = _checkEnabled;
			GameObject _dispModal = GameObject.Instantiate( _Template );
			ModalWarning warning = _dispModal.GetComponent<ModalWarning>();
			// The kind's number is stored as the modal's result value.
			warning.Result = (int)i_type;
			warning.Text = _msgtext;
			warning.IsUseCheckBox = _useCheckBox;
			warning.Caption = _caption;
			// Every plain warning plays sound index 4, whatever its kind.
			SetPlayingSE(4);		// サイレンらしいので効果音固定
			// Only GnmMsgAdsItem and GnmMsgAdsSelect set this flag, so only they get an ad button.
			if( _isDsAdsItem == true ) {
				warning.SetAdsButton();
			}
			// When a caller passes its own callback, the default handler below is not installed,
			// so nothing in this method dequeues that warning or clears m_isWarning for it.
			if( i_callback != null ) {
				warning.SetResultCallback( i_callback );
			} else {
				// 警告閉じた際のイベント処理
				warning.SetResultCallback(
					(ModalBase modal, int result ) => {
						// The lambda captures i_type and _reward from this call, so each modal
						// acts on its own kind and reward when it closes.
						bool		_isUseCheckBox = modal.GetComponent<ModalWarning>().IsUseCheckBox;		// チェックボックス利用設定
						bool		_checkValue = modal.GetComponent<ModalWarning>().CheckBoxValue;			// チェックボックス状態

						UserData	_UserData = GlobalObjects.Instance.UD;
						long _utime = GameUtility.getNowUT();

						switch( i_type ) {
						case Warning.AlertAnimalZero:	// アイテム総入り替え催促
							{
								// With the box ticked, the timer is set to 0 and the config option
								// is turned off, which stops this reminder for good. Otherwise the
								// timer restarts at now: with now at 5000 and interval C, the
								// coroutine asks again only once now is greater than 5000 + C.
								if( _isUseCheckBox && _checkValue ) {
										_UserData.data.game.tcAnimalZero = 0;			// 処理終了
										_UserData.data.conf.isAlertAnimalZero = false;	// 設定0
								} else {
									_UserData.data.game.tcAnimalZero = _utime;			// 永遠に実行されないように
								}
								// The reminder state is saved at once rather than waiting for the
								// next tick.
								_UserData.Modify	= true;
								_UserData.SaveData();
							}
							break;
						case Warning.AlertAnimalMax:	// ｱｲﾃﾑ最大催促
							{
								if( _isUseCheckBox && _checkValue ) {
										_UserData.data.game.tcAnimalMax = 0;			// 処理終了
										_UserData.data.conf.isAlertAnimalMax = false;	// 設定0
								} else {
									_UserData.data.game.tcAnimalMax = _utime;			// 永遠に実行されないように
								}
								_UserData.Modify	= true;
								_UserData.SaveData();
							}
							break;
						}

						// ﾐﾆ情報:追加枠誘導
						if( i_type == Warning.GnmMsgAdsSelect || i_type == Warning.GnmMsgAdsItem ) {
							// A result of 2 starts the ad flow with the reward chosen in the
							// switch above; any other result only sets the warehouse button back
							// to true.
							if( modal.Result == 2 ) {
								// Clearing the camera makes MainCamera look up "Main Camera" again
								// on its next use.
								MainCamera = null;
								GnmAdsDsp( _reward );
							} else {
								GlobalObjects.Instance.GC.WarehouseBtn = true;	// 倉庫アクセスロック解除
							}
						}
						// Removing the head here and clearing the flag lets _executeWarning open
						// the next entry on the following frame.
						m_warningQueue.Dequeue();
						IsWarning = false;		// 警告表示中フラグOFF
					}
				); // End Of Message Modal Callback
			}
		}
	}
	//-------------------------------------------------------
	// Gnm追加枠誘導
	private void GnmAdsDsp( int i_reward){
		// The host object is created and given its component only once; InitData then runs before
		// each AdsDsp call, so every showing starts from a fresh state.
		if( null == m_gmnAdsDsp ) {
			m_gmnAdsDsp = new GameObject( "GnmAds_Getchar" );
			if( null == m_gmnAdsDsp ) {
				return;
			}
			m_gmnAdsDsp.AddComponent<GnmAds_Getchar>();
		}
		GnmAds_Getchar _gmnAdsDsp = m_gmnAdsDsp.GetComponent<GnmAds_Getchar>();
		_gmnAdsDsp.InitData();
		_gmnAdsDsp.AdsDsp( i_reward );
	}
	//-------------------------------------------------------
	// モーダルに連動してSE再生
	private void SetModalSE( string i_text) {
		// Plays nothing unless IsTitleDisp is true. Each message key maps to a sound index: for
		// example "KEY_Gnm_LevelUp" gives 0 and "KEY_Gnm_ItemGet" gives 6. "KEY_Gnm_ItemGetMini"
		// returns with no sound, and an unknown key leaves -1, which also plays nothing.
		if( true == GlobalObjects.Instance.IsTitleDisp ) {
			int _se_type = -1;
			if( "KEY_Gnm_ItemGetMini" == i_text) {
				return;
			} else if( "KEY_Gnm_CharGetMini" == i_text) {
				_se_type = 4;
			} else if( "KEY_Gnm_CloseMini" == i_text) {
				_se_type = 2;
			} else if( "KEY_Gnm_Misson" == i_text) {
				_se_type = 1;
			} else if( "KEY_Gnm_YataiOpen" == i_text) {
				_se_type = 2;
			} else if( "KEY_Gnm_LevelUp" == i_text) {
				_se_type = 0;
			} else if( "KEY_Gnm_YataiAdd" == i_text) {
				_se_type = 0;
			} else if( "KEY_Gnm_ItemGet" == i_text) {
				_se_type = 6;
			} else if( "KEY_Gnm_ItemLvUp" == i_text) {
				_se_type = 0;
			}
			if( 0 <= _se_type ){
				GlobalObjects.Instance.SE.Play( _se_type );
			}
		}
	}
	//-------------------------------------------------------
	// UIに連動して指定のﾎﾞｲｽｴの再生
	public void SetPlayingSE( int i_se ) {
		// Plays the given sound index only while IsTitleDisp is true.
		if( true == GlobalObjects.Instance.IsTitleDisp ) {
			GlobalObjects.Instance.SE.Play( i_se );
		}
	}
    //------------------------------------------------------
	private AddUnitReturn _AddUnit( string i_unitId, Camera i_Camera, long i_nowUT, bool i_isUseAds, int i_yatai_no, out UserUnitInfo o_UserUnitInfo, out UserUnitData o_UserUnitData,  out Game.AssetUnitMaster.Data o_UnitMasterData ) {
		// UserDataのインスタンスを取得
		UserData g_UserData = GlobalObjects.Instance.UD;
		// Writes a new unit into the save data only and never instantiates anything. The outputs
		// are set to null first, so every failure return leaves them null. The checks run in this
		// order: the unit cap, the unit info lookup, then a free record.
		o_UserUnitData = null;
		o_UserUnitInfo = null;
		o_UnitMasterData = null;

		//----------------------------------------------------------------
		// 播磨屋残り稼働時間/周回数に空きがあるか調べる
		//----------------------------------------------------------------
		int	currentPutCount = g_UserData.GetPutCount();				// 最大出現数チェック
		// The cap depends on the unit kind. With 100 units already placed, adding a type 1 unit
		// returns PutOverUnits, while a type 2 unit is still accepted until the count reaches 112.
		int	unitMax					= 100;							// 100体まで
		UserUnitInfo _UserUnitInfo = g_UserData.GetUnitInfo( i_unitId);

		Game.AssetUnitMaster.Data _UnitMasterData = GlobalObjects.Instance.UM.GetData( i_unitId );
		// キャラ種別制御
		if( _UnitMasterData.unit_type_base == 2 ){
				unitMax = 112;			// 屋台ならプラス12体まで
		}
		
		if( currentPutCount	>=	unitMax	) {
			DebugUtility.Log( "出現人数が上限に達しました:" + currentPutCount );
			return AddUnitReturn.PutOverUnits;
		}
		
		// unitIDから _ユニットの固定ﾃﾞｰﾀ取得 UserUnitInfo
		if( _UserUnitInfo == null ) {
			DebugUtility.Assert( false , "指定ユニットは存在しません" );
			return AddUnitReturn.NotFoundUnitData;
		}
		// ガチャ対象のユニットID
		if( _UserUnitInfo.have == false ) {
			// The first add of a unit marks it as owned.
			_UserUnitInfo.have = true;
		}

		//----------------------------------------------------------------
		// どこにユニットをおくべきか決める
		// まずは、空いている配列の検索
		//----------------------------------------------------------------
		// unitIDから _ユニットの配置ﾃﾞｰﾀ 取得 UserUnitData
		UserUnitData _UserUnitData = g_UserData.GetUnitDataEmpty();			// 作成したｸﾞﾙｰﾊﾞﾙの配列から空きを探して取得する
		if( _UserUnitData == null ) {
			DebugUtility.Assert( false , "ユニット配置の空きがない" );
			return AddUnitReturn.NotFoundEmpty;										// 配置出来ませんでしたら戻す
		}
		// ユニット出現場所を決定
		o_UserUnitData = _UserUnitData;
		o_UserUnitInfo = _UserUnitInfo;
		o_UnitMasterData = _UnitMasterData;
		// Type 2 units get the fixed point of their slot; any other unit gets that point plus a
		// random offset (see Gnm_GetNewItemPosition).
		Vector3 vDrop = Gnm_GetNewItemPosition( i_yatai_no, o_UnitMasterData.unit_type_base );

		// 取得したﾕｰｻﾞｰﾃﾞｰﾀの値を設定
		_UserUnitData.ofs = _UserUnitInfo.ofs;										// 参照オフセット
		// Starts in state None; AddUnit and AddUnit_waitYatai later switch type 2 units to Stay.
		_UserUnitData.state = (int)Unit.State.None;													// 生存状態
		_UserUnitData.x = vDrop.x;													// 配置Ｘ
		_UserUnitData.y = vDrop.y;													// 配置Ｙ

		_UserUnitInfo.unit_type = o_UnitMasterData.unit_type_base;

		// Only type 2 units keep the slot number; every other unit is recorded under
		// CONFIG_GNM_YATAI_NO_NORA, even when a slot spawned it.
		if( _UserUnitInfo.unit_type == 2 ) {
			_UserUnitData.yatai_no = i_yatai_no;								// 設置した屋台番号
		} else {
			_UserUnitData.yatai_no = Config_Gnm.CONFIG_GNM_YATAI_NO_NORA;											// 設置した屋台番号
		}

		// 現存数を増やす
		_UserUnitInfo.nowCount++;
		// nowCount and aliveCount grow with no upper limit, while the library total is capped by
		// CheckCnt at CONFIG_GNM_GET_CNT_MAX.
		_UserUnitInfo.aliveCount++;
		_UserUnitInfo.lib.allCounts = CheckCnt( _UserUnitInfo.lib.allCounts, Config_Gnm.CONFIG_GNM_GET_CNT_MAX);

		// 定時メッセージを実行する
		if( GlobalObjects.Instance.UD.data.conf.isAlertAnimalMax && (currentPutCount + 1 >= unitMax) ) {
			// currentPutCount was read before this add, so +1 is the count after it. With a cap of
			// 100 and 99 units placed, the sum reaches 100 and the timer starts, and the coroutine
			// later raises AlertAnimalMax once the interval has passed.
			g_UserData.data.game.tcAnimalMax = GameUtility.getNowUT( );
		}
		// Only marks the save data as changed; the write happens at a later SaveData call.
		g_UserData.Modify	= true;
		return AddUnitReturn.Success;
	}
	
	//
	//------------------------------------------------------
	public bool AddUnit( string i_unitId, long i_nowUT, bool i_isUseAds, bool i_isInstantiate, int i_yatai_no ) {

		// Records a unit through _AddUnit. When i_isInstantiate is true it also rolls the drop
		// item, sets the ad flag and spawns the prefab; when it is false, only the save record is
		// made.
		UserUnitInfo _UserUnitInfo;
		UserUnitData _UserUnitData;
		Game.AssetUnitMaster.Data _UnitMasterData;
		GameController.AddUnitReturn _result;

		_result = _AddUnit( i_unitId, MainCamera, i_nowUT, i_isUseAds, i_yatai_no, out _UserUnitInfo, out _UserUnitData, out _UnitMasterData );
		// Every failure result from _AddUnit gives false here.
		if( _result != AddUnitReturn.Success ) {
			return false;
		}
		
		// ユニット作成
		if( i_isInstantiate ) {
			// The drop item and ad flag are set before the prefab exists, so the Unit component
			// sees final data as soon as SaveUnitData is assigned.
			GameObject _GameObject = null;
			SetDropItem( _UserUnitInfo, _UserUnitData );
			SetUnitAds( _UserUnitInfo, _UserUnitData, i_isUseAds );
			// For a type 2 unit, yatai_Open claims the slot first, and the item is used up only if
			// that succeeds.
			if( 2 == _UserUnitInfo.unit_type ) {
				// This runs before the yatai prefab is instantiated, so del_waitYatai inside
				// yatai_Open cannot find the new object and time it out.
				if( GlobalObjects.Instance.GC.yatai_Open( _UserUnitData, i_unitId, GameUtility.getNowUT(), i_yatai_no ) ){
					GlobalObjects.Instance.UD.UseGnmItem( i_unitId );
				}
			}
			if( 2 == _UserUnitInfo.unit_type ) {
				// Type 2 units are stored in state Stay before their prefab is created.
				_UserUnitData.state = (int)Unit.State.Stay;
				_GameObject = _InstantiateYatai( _UnitMasterData, _UserUnitData, true, i_yatai_no);
				if( _GameObject == null ) {
					return false;
				}
			} else {
				_GameObject = _InstantiateUnit( _UnitMasterData, _UserUnitData, true);
				if( _GameObject == null ) {
					return false;
				}
			}
			// Only this path sets IsBorn to true; AddUnit_waitYatai sets it to false, and the
			// reload overload leaves it untouched.
			_GameObject.GetComponent<Unit>().IsBorn	 = true;
			UserData g_UserData = GlobalObjects.Instance.UD;
			// The header counts are refreshed after every successful spawn.
			UIHeader.UnitNum = g_UserData.GetYataiCount();
			UIHeader.UnitMax = g_UserData.GetYataiMax();
		}
		return true;
	}
	
    //------------------------------------------------------
	// 設定データに従ってユニット追加
	public bool AddUnit( Game.SaveData.UserUnitData i_UnitData, int i_yatai_no ) {
		// Respawns a unit that is already in the save data, as LoadGamePlayData does. It changes
		// no counts and rolls no drop item; ofs must index into userUnitInfo, because the lookups
		// below read that array directly.
		UserData g_UserData	= GlobalObjects.Instance.UD;
		UserUnitInfo[] _UserUnitInfos = g_UserData.data.game.userUnitInfo;

		// Checks that ofs lies inside userUnitInfo, which the array reads that follow depend on.
		DebugUtility.Assert( i_UnitData.ofs >= 0 && i_UnitData.ofs < _UserUnitInfos.Length, "不正なデータです");

		Game.AssetUnitMaster.Data _UnitMasterData = GlobalObjects.Instance.UM.GetData( _UserUnitInfos[i_UnitData.ofs].unitId );
		GameObject _GameObject;

		// The unit kind is read from the save data's info entry, not from the master data.
		if( _UserUnitInfos[i_UnitData.ofs].unit_type == 2 ) {
			_GameObject = _InstantiateYatai( _UnitMasterData, i_UnitData, false, i_yatai_no );
		} else {
			_GameObject = _InstantiateUnit( _UnitMasterData, i_UnitData, false);
		}
		UIHeader.UnitNum = g_UserData.GetYataiCount();
		UIHeader.UnitMax = g_UserData.GetYataiMax();

		// Success means only that a prefab instance was made.
		return ( _GameObject != null );
	}
	//------------------------------------------------------
	public void RestartPlay() {
		// Does the same recalculation and save as a resume from pause, but does not restart the
		// coroutine.
		_Calc_Yatai();					// 復帰屋台計算処理
		GlobalObjects.Instance.UD.SaveData();
	}
    //------------------------------------------------------
	// ゲーム用のデータ取得
	public bool LoadGamePlayData() {
		// Applies the saved volumes, then respawns every saved unit. It always returns true, and
		// the result of each AddUnit is ignored.
		GlobalObjects	_Global = GlobalObjects.Instance;
		UserData		_UserData = _Global.UD;

		UserGame		_UserGame = _UserData.data.game;
		UserConfig		_UserConfig = _UserData.data.conf;

		_Global.BGM.Volume = _UserConfig.volumeBgm;
		_Global.SE.Volume = _UserConfig.volumeSe;
		// Voice volume is taken from the sound-effect setting, volumeSe.
		_Global.VOICE.Volume = _UserConfig.volumeSe;

		// セーブデータからゲーム部分に情報をコピー
		foreach( UserUnitData _UserUnitData in _UserGame.userUnitData ) {
			// 存在していないユニットは出さなくていい
			if( _UserUnitData.ofs < 0 ) {	continue; }

			// Records with a negative ofs are empty and were skipped just above; every other
			// record is instantiated under its stored slot number.
			AddUnit( _UserUnitData, _UserUnitData.yatai_no );
		}
		// Spawn failures are not reported back to the caller.
		return true;
	}

	//------------------------------------------------------
	// ユニットをインスタンス化
	private GameObject _InstantiateUnit( Game.AssetUnitMaster.Data i_mstData, Game.SaveData.UserUnitData i_UnitData, bool i_isBorn ) {
		// The y value is copied into z as well, so depth follows vertical position.
		Vector3	_UnitPos = new Vector3(i_UnitData.x, i_UnitData.y, i_UnitData.y);
		// The prefab is loaded by the master data's resId from the Prefabs/Items resource folder.
		GameObject	_Unit = Instantiate( Resources.Load("Prefabs/Items/"+i_mstData.resId), _UnitPos, Quaternion.identity ) as GameObject;
		if( _Unit != null ) {
			// Parenting under BGObj and binding SaveUnitData lets the tag scans in this class find
			// the object again by its save record.
			_Unit.transform.parent = BGObj.transform;
			_Unit.GetComponent<Unit>().SaveUnitData = i_UnitData;
		} else {
			DebugUtility.Log( "_InstantiateUnit 実体化に失敗");
		}
		return _Unit;
	}
	//------------------------------------------------------
	// 屋台をインスタンス化
	private GameObject _InstantiateYatai( Game.AssetUnitMaster.Data i_mstData, Game.SaveData.UserUnitData i_UnitData, bool i_isBorn, int i_yatai_no ) {
		// Picks the prefab by the slot's stored unitLv used as an index: unitLv 2 loads
		// "L_005_0066". An occupied extra slot always uses index 4, so unitLv must stay within 0
		// to 4.
		Vector3	_UnitPos = new Vector3(i_UnitData.x, i_UnitData.y, i_UnitData.y);
		// The last two entries are the same, so indices 3 and 4 load the same prefab.
		string[] _resId = {"L_005_0060","L_005_0065","L_005_0066","L_005_0067","L_005_0067",};
		int _level = GlobalObjects.Instance.UD.data.game.userYataiData[i_yatai_no].unitLv;
		// Only the extra slot has the level replaced, and only while it holds a unit.
		if( i_yatai_no == Config_Gnm.CONFIG_GNM_YATAI_EXTRA ) {
			if( GlobalObjects.Instance.UD.data.game.userYataiData[i_yatai_no].unitId != "unit_ID_empty" ) {
			 _level = 4;
			}
		}
		GameObject	_Unit = Instantiate( Resources.Load("Prefabs/Items/"+ _resId[_level] ), _UnitPos, Quaternion.identity ) as GameObject;
		_Unit.transform.parent = BGObj.transform;
		_Unit.GetComponent<Unit>().SaveUnitData = i_UnitData;
		return _Unit;
	}

	//------------------------------------------------------
	// 現存数を減らす
	private int CheckSubCnt(int i_cnt){
		// Decrements but never goes below zero: 3 becomes 2, and 0 stays 0.
		int _cnt = i_cnt;
		if( _cnt > 0 ) {
		 	_cnt --;
		}
		return _cnt;
	}	

	//------------------------------------------------------
	public void UpdateUnitPos( Game.SaveData.UserUnitData i_UnitData, Vector3 i_pos ){
		// A zero vector means the position is left as it is, so a unit can never be moved to the
		// exact origin through this call.
		if( Vector3.zero != i_pos ) {
			i_UnitData.x = i_pos.x;
			i_UnitData.y = i_pos.y;
		}
	}

	//------------------------------------------------------
	public void UpdateUnitData( Game.SaveData.UserUnitData i_UnitData, Vector3 i_pos, Unit.State i_state ){
		// Moves a unit's save record to a new state. States numbered below Meat count as alive, so
		// aliveCount is lowered only when an alive unit leaves that range; this keeps it matching
		// the records.
		UserData g_UserData = GlobalObjects.Instance.UD;
		UserUnitInfo _userUnitInfo = g_UserData.GetUnitInfo( i_UnitData );
			
		if( Vector3.zero != i_pos ) {
			i_UnitData.x = i_pos.x;
			i_UnitData.y = i_pos.y;
		}
		// Meat and GetEX follow the same rule: aliveCount is lowered only if the old state was
		// below Meat, and then the new state is stored.
		switch( i_state ){
			case Unit.State.Meat:
				{
					DebugUtility.Assert( i_UnitData.state < (int)Unit.State.Meat ,"既に生きてない奴に対しての肉認定+("+i_UnitData.ofs+":"+i_UnitData.state+")" );
					DebugUtility.Assert( _userUnitInfo.aliveCount > 0 ,"数の不一致(aliveCount) : "+ _userUnitInfo.aliveCount );
					// An earlier Meat or GetEX has already lowered the count, so checking the old
					// state stops a second decrement.
					if( i_UnitData.state < (int)Unit.State.Meat ) {
						_userUnitInfo.aliveCount = CheckSubCnt( _userUnitInfo.aliveCount );
					}

					i_UnitData.state = (int) i_state;
					g_UserData.Modify = true;
				}
				break;
			case Unit.State.GetEX:
				{
					DebugUtility.Assert( i_UnitData.state < (int)Unit.State.Meat ,"既に生きてない奴に対しての経験値認定+("+i_UnitData.ofs+":"+i_UnitData.state+")" );
					DebugUtility.Assert( _userUnitInfo.aliveCount > 0 ,"数の不一致(aliveCount) : "+ _userUnitInfo.aliveCount );
					if( i_UnitData.state < (int)Unit.State.Meat ) {
						_userUnitInfo.aliveCount = CheckSubCnt( _userUnitInfo.aliveCount );
					}

					i_UnitData.state = (int) i_state;
					g_UserData.Modify = true;
				}
				break;
			case Unit.State.TimeOut:
				{
					// A unit that is already Meat keeps its count and is simply moved to TimeOut;
					// any other state goes through the alive check.
					if( i_UnitData.state != (int)Unit.State.Meat ) {
						DebugUtility.Assert( i_UnitData.state < (int)Unit.State.Meat ,"既に生きてない奴に対してのタイムアウト認定+("+i_UnitData.ofs+":"+i_UnitData.state+")" );
						DebugUtility.Assert( _userUnitInfo.aliveCount > 0 ,"数の不一致(aliveCount) : "+ _userUnitInfo.aliveCount );
						if( i_UnitData.state < (int)Unit.State.Meat ) {
							_userUnitInfo.aliveCount = CheckSubCnt( _userUnitInfo.aliveCount );
						}
					}
					i_UnitData.state = (int) i_state;
					g_UserData.Modify = true;
				}
				break;
			// GetFunc and Kill leave both the state and the counts unchanged.
			case Unit.State.GetFunc:
			case Unit.State.Kill:
				{
				}
				break;
		}
	}
	
	//------------------------------------------------------
	public SceneBase ActiveScene {
		set { m_mainScene = value; }
		get { return m_mainScene;  }
	}
	//------------------------------------------------------
	public Camera MainCamera {
		set {
			m_mainCamera = value;
		}
		get {
			// Looks up the object named "Main Camera" once and caches it; setting null forces a
			// new lookup.
			if( null == m_mainCamera ) {
				GameObject _Object = GameObject.Find("Main Camera");
				m_mainCamera = _Object.GetComponent<Camera>();
			}
			return m_mainCamera;
		}
	}
	//------------------------------------------------------
	public Vector3 GetNewItemPosition() {
		// Gnm_GetNewItemPosition keeps only the z of this point, because it overwrites x and y.
		return FarmBG.PutRandomPos;
	}
	//------------------------------------------------------
	public MainHeader UIHeader {
		get {
			// Looked up by name on every access, and null when no child named MainHeader exists;
			// ActiveScene must be set first.
			GameObject _Object = ActiveScene.UI.FindChild( "MainHeader" );
			return ( _Object != null ) ?_Object.GetComponent<MainHeader>(): null;
		}
	}

	//------------------------------------------------------
	public MainMenu UIMainMenu {
		get {
			GameObject _Object = ActiveScene.UI.FindChild( "MainMenu" );
			return ( _Object != null ) ?_Object.GetComponent<MainMenu>() : null;
		}
	}
	//------------------------------------------------------
	public void CreateMainMenu() {
		// GameObjectがnullなら取得しに行く
		GameObject _Object = ActiveScene.UI.FindChild( "MainMenu" );
		// Creates the menu only when none is found, so calling this again adds no second copy.
		if( null == _Object )
		{
			// MainMenuのプレハブを読み込み
			GameObject objMenu = null;
			// コピーの際にnull参照にならないように読み込む
			objMenu = Instantiate( Resources.Load("Data/NGUI/Prefabs/00_common/MainMenu")) as GameObject;
			if( null != objMenu ) {
				// The clone is renamed to exactly "MainMenu", the name that UIMainMenu,
				// CreateMainMenu and DeleteMainMenu search for, in place of the default name Unity
				// gives clones.
				objMenu.name = "MainMenu";
			}
		}
	}
	//------------------------------------------------------
	public void DeleteMainMenu() {
		// Removes the menu with the NGUI helper; when no menu exists, nothing happens.
		GameObject _Object = ActiveScene.UI.FindChild( "MainMenu" );

		// Destroyで破棄に切り替えて見えなくなるように
		if( _Object != null ) {
			NGUITools.Destroy( _Object );
		}
	}
	//------------------------------------------------------
	public GameObject BGObj {
		get {
			// テクスチャ切り替え
			if( null == m_bgObject ) {
				// Finds "FarmBg" by name once and caches it for every later use.
				m_bgObject = GameObject.Find( "FarmBg" );
			}
			return m_bgObject;
		}
	}
	//------------------------------------------------------
	public FarmBg FarmBG {
		get {
			// Fetches the component on every access, with no caching.
			return BGObj.GetComponent<FarmBg>();
		}
	}

    // ゲーム処理コールチン
	private IEnumerator _CoroutineExecute() {
		// Each tick, in this order: the pending reward, the yatai slots, the end-time check for
		// all characters, the ad item check, the reminders, then a save. Doing the reward first
		// means reward spawns are already in the save data before the slots are processed.
		GlobalObjects	_Global = GlobalObjects.Instance;
		UserData		_UserData = _Global.UD;
		UnitMaster		_UnitMaster = _Global.UM;

		while( true ) {
			// Waits in game time, so a tick can run late under a low frame rate; every time check
			// uses getNowUT rather than counting ticks.
			yield return new WaitForSeconds( 1.0f );
			long _nowUT = GameUtility.getNowUT();
			// The reward set by SetRewardFlg is acted on here, at most once per tick.
			_Execute_Reward();						// 追加誘導報酬管理
			_Execute_Yatai( _UserData, _nowUT, true );	// 屋台経営は毎パスからチェック
			Check_CharTimeOutAll(_nowUT);			// 全ｸﾘｱﾀｲﾑのチェック
			CheckAddAdsItem();						// UnityAdsにアイテム増殖確認
			// Reminders are queued only while the title is shown and no modal is open. A timer of
			// 0 means off: with tcAnimalZero at 5000 and interval C, AlertAnimalZero is queued
			// once now exceeds 5000 + C.
			if( _Global.IsTitleDisp ) {
				if( !ModalBase.IsOnModal() ) {
					// アイテム新規追加放置催促
					if( _UserData.data.game.tcAnimalZero > 0 && ( _UserData.data.game.tcAnimalZero + Config.CONFIG_CT_ANIMAL_ZERO ) < _nowUT ) {
						ShowWarning( Warning.AlertAnimalZero );
					}
					// アイテム最大数放置催促
					if( _UserData.data.game.tcAnimalMax > 0 && ( _UserData.data.game.tcAnimalMax + Config.CONFIG_CT_ANIMAL_MAX ) < _nowUT ) {
						ShowWarning( Warning.AlertAnimalMax );
					}
				}
			}
			// Saves every tick, which also writes whatever GnmDataSave and the Modify flags marked
			// since the last tick.
			_UserData.SaveData();
		}
	}

	//------------------------------------------------------
	// ゲーム本編が終了するまで待つ処理
	private IEnumerator _CheckTitleBack() {
		// Checks once per frame and switches to "SceneStart" as soon as IsNoTitleBack turns false,
		// then ends.
		while( true ) {
			yield return null;
			// The empty branch just keeps waiting while title-back is blocked.
			if( GlobalObjects.Instance.IsNoTitleBack ) {
			} else {
				GlobalObjects.Instance.ChangeScene( "SceneStart" );
				yield break;
			}
		}
	}

	//------------------------------------------------------
	// ユニットを実体化しているオブジェクトに対して、ユーザーデータから肉へ変化するように通知
	private void _ActionUnitToMeat( UserUnitData i_UserUnitData ) {
		// Searches every object tagged "Item" and matches by save record reference; only the first
		// match is killed, and the false argument goes to SetState.
		GameObject[] _items = GameObject.FindGameObjectsWithTag("Item");
		foreach( GameObject _item in _items ) {
			Unit _unit = _item.GetComponent<Unit>();
			if( _unit != null && _unit.SaveUnitData == i_UserUnitData) {
				_unit.SetState( Unit.State.Kill, false);
				break;
			}
		}
	}

	//------------------------------------------------------
	// ユニットをスワイプした際のイベント
	private void _OnSwipe( object sender, CustomInputEventArgs e ) {
		// Swipes are ignored while a modal is open, while the title is hidden, and while
		// m_waitTimeOut is waiting out the resume delay.
		if(	ModalBase.IsOnModal()
		||	!GlobalObjects.Instance.IsTitleDisp
		||	( 0 < m_waitTimeOut ) ) {		// 復帰待ち中
			return;
		}
		// Only colliders on the ITEM layer count for both of the hit tests below.
		int _layer = LayerMask.GetMask( "ITEM" );
		//マウス座標をワールド座標に変換する
		Vector3 cursorPos = MainCamera.ScreenToWorldPoint( e.Input.ScreenPosition);

		// Two steps: a circle of radius 0.2 checks that some item lies under the pointer, then a
		// short downward ray of length 0.25 gathers every item it touches, so one swipe can affect
		// several units.
		Collider2D col = Physics2D.OverlapCircle(cursorPos, 0.2f, _layer );
		if(col)	{
			float _radius = 0.25f;
			Vector2 _direction = new Vector2(0,-0.05f);

			// Each unit hit is handled on its own, so a swipe can kill some units and touch the
			// bubbles of others in one pass.
			RaycastHit2D[] _hits = Physics2D.RaycastAll( cursorPos, _direction, _radius, _layer );
			if( _hits.Length > 0 ) {
				foreach( var _target in _hits ) {
					Unit _taget_unit = _target.collider.gameObject.GetComponent<Unit>();
					// Units for which CheckGnmUnit is false are killed with true passed to
					// SetState; the rest have their slot bubble touched.
					if( _taget_unit.CheckGnmUnit() == false ) {
						_taget_unit.SetState( Unit.State.Kill, true);
					} else {
						yatai_SetFukidasi(_taget_unit);
					}
				}
			}
		}
	}
	//------------------------------------------------------
	// 屋台登場
	public void init_GnmData(){
		// Runs once: the save flag is cleared after every slot has been given a waiting
		// placeholder.
		UserGame _UserGame = GlobalObjects.Instance.UD.data.game;
		if( _UserGame.gnm_initData == true ) {
			init_waitYatai();
			_UserGame.gnm_initData = false;
		}
	}

	//------------------------------------------------------
	// 追加誘導ユニット確認
	private bool CheckUnitType_GnmUnit( string i_unitId ) {
		// True only when master data exists for the id and its unit_type_base is 2; an unknown id
		// gives false.
		bool _res = false;
		Game.AssetUnitMaster.Data	_UnitData = GlobalObjects.Instance.UM.GetData( i_unitId );	
		if( _UnitData != null ) {
			if( _UnitData.unit_type_base == 2 ) {
				_res = true;
			}
		}
		return _res;
	}

	//------------------------------------------------------
	// 水平展開再選択
	private string SelectBornUnit( string i_unitId, int i_yatai_no ) {
		// Draws the spawned unit from the lottery using the slot's level from GetGachaLevel and
		// the source unit's tblNo.
		GlobalObjects _Global = GlobalObjects.Instance;
		Game.AssetUnitMaster.Data	_mstData = _Global.UM.GetData( i_unitId );
	
		int		_levl = GetGachaLevel( i_yatai_no );
		GachaMaster.Result _res = _Global.Gacha.UnitLottery( _levl, _mstData.tblNo );
		return _res.UnitId;
	}

	// （ユニット抽選）----------------------------------------------------------------
	// ユニットの抽選確認２（屋台用）
	private string ReSelectUnit() {
        // Draws again with no level or table input.
        GlobalObjects _Global = GlobalObjects.Instance;
        GachaMaster.Result _res = _Global.Gacha.ReUnitLottery();
        return _res.UnitId;
	}
	
	
	//------------------------------------------------------
	// ユニットの特殊処理の実行
	private void ActionUnitTimeOut( Game.SaveData.UserUnitData i_UserUnitData, int i_type ) {
		// Scans the "Item" objects for the unit holding this save record; type 2 calls
		// CheckTimeOut, and any other type calls CheckTimeOut_Char. Only the first match is acted
		// on.
		GameObject[] _items = GameObject.FindGameObjectsWithTag("Item");
		foreach( GameObject _item in _items ) {
			Unit _unit = _item.GetComponent<Unit>();
			if( _unit != null && _unit.SaveUnitData == i_UserUnitData) {
				if( i_type == 2 ) {
					_unit.CheckTimeOut();
				} else {
					_unit.CheckTimeOut_Char();
				}
				break;
			}
		}
	}
	//------------------------------------------------------
	// ユニットの出る位置を返す
	private Vector3 Gnm_GetNewItemPosition( int i_yatai_no, int i_unit_type) {
		// Gives a spawn point from tables of hundredths of a unit indexed by stage then slot
		// number; i_yatai_no must lie within 0 to 7 and gnm_stageNo within 0 to 4. All five stage
		// rows are the same.
		UserGame _UserGame = GlobalObjects.Instance.UD.data.game;
		int _stageType = _UserGame.gnm_stageNo;
		// Column index is the slot number. Slot 2 type 2, for example, is placed at (-0.15,
		// -0.55).
		int[][] ini_x =	new int[][]{
				new int[]{0, -30, -15,  25,  -15,  25,   8, 0}, 	// stage0
				new int[]{0, -30, -15,  25,  -15,  25,   8, 0}, 	// stage1
				new int[]{0, -30, -15,  25,  -15,  25,   8, 0}, 	// stage2
				new int[]{0, -30, -15,  25,  -15,  25,   8, 0}, 	// stage3
				new int[]{0, -30, -15,  25,  -15,  25,   8, 0}, 	// stage4
		};
		int[][] ini_y =	new int[][]{
				new int[]{0, -10, -55, -55,  40,  40,  -10, 0}, 	// stage0
				new int[]{0, -10, -55, -55,  40,  40,  -10, 0}, 	// stage1
				new int[]{0, -10, -55, -55,  40,  40,  -10, 0}, 	// stage2
				new int[]{0, -10, -55, -55,  40,  40,  -10, 0}, 	// stage3
				new int[]{0, -10, -55, -55,  40,  40,  -10, 0} 		// stage4
		};

		int x,y; 
		Vector3 Out_vec;
		
		// A type 2 unit sits exactly on its slot point; the z still comes from
		// FarmBG.PutRandomPos.
		if( i_unit_type == 2) {
			DebugUtility.Log( "屋台位置設定 №" + i_yatai_no );
			Out_vec = GetNewItemPosition();
			Out_vec.x = (ini_x[_stageType][i_yatai_no]) * 0.01f;
			Out_vec.y = (ini_y[_stageType][i_yatai_no]) * 0.01f;
		} else {
			Out_vec = GetNewItemPosition();
			Out_vec.x = (ini_x[_stageType][i_yatai_no]) * 0.01f;
			Out_vec.y = (ini_y[_stageType][i_yatai_no]) * 0.01f;
			// The x offset runs from -CONFIG_GNM_POS_MIN up to RANGE-1-MIN, since Unity's int
			// Random.Range leaves out its maximum; y runs from 6 to 35 before its sign is chosen.
			x = UnityEngine.Random.Range( 0, Config_Gnm.CONFIG_GNM_POS_RANGE) - Config_Gnm.CONFIG_GNM_POS_MIN;
			y = UnityEngine.Random.Range( 6, 36);
			// Slots 4 and 5 always place below their point; any other slot places below with 70%
			// chance. For slot 1 with y drawn as 20 and flipped: -0.10 - 0.20 = -0.30.
			if( i_yatai_no == 4 || i_yatai_no == 5 ) {
				y = y*-1;
			} else {
				if( UnityEngine.Random.value < 0.7f ) {
					y = y*-1;
				}
			}
			Out_vec.x += x * 0.01f;
			Out_vec.y += y * 0.01f;
		}
		return Out_vec;
	}


	//------------------------------------------------------
	// 情報取得
	private void SetDropItem( UserUnitInfo i_UserUnitInfo, UserUnitData i_UserUnitData ) {
		// Clears any earlier drop first, then only non-type-2 units roll ItemLottery on their
		// tblNo; a result other than "unit_NON" is stored as a pending drop.
		GlobalObjects _Global = GlobalObjects.Instance;
		Game.AssetUnitMaster.Data	_mstData = _Global.UM.GetData( i_UserUnitInfo.unitId );
	
		// 初期化
		i_UserUnitData.itemDrop = Config_Gnm.CONFIG_GNM_DROP_NON;
		// "unit_NON" is the id that means no drop, both here and in GetDropItem.
		i_UserUnitData.itemDropId = "unit_NON";
		
		// Type 2 units never carry a drop.
		if( i_UserUnitInfo.unit_type != 2 ) {
			// ドロップチェック(dropTblNo)　レシピバッジ
			GachaMaster.Result _res = _Global.Gacha.ItemLottery( _mstData.tblNo );
			if( _res.UnitId != "unit_NON" ) {
				// 一応データにも覚えさせる
				i_UserUnitData.itemDrop = Config_Gnm.CONFIG_GNM_DROP_GNM_UNIT;
				i_UserUnitData.itemDropId = _res.UnitId;
			}
		}
	}
	/// <summary>
	/// Grants the stored item only when the drop kind and the id were both set by SetDropItem.
	/// </summary>
	private void GetDropItem( UserUnitInfo i_UserUnitInfo, UserUnitData i_UserUnitData ) {
		// The item goes to the save data through GetGnmItem.
		UserData g_UserData = GlobalObjects.Instance.UD;
		// 取れてたらもらう
		if( i_UserUnitData.itemDrop == Config_Gnm.CONFIG_GNM_DROP_GNM_UNIT && i_UserUnitData.itemDropId != "unit_NON"){
			g_UserData.GetGnmItem( i_UserUnitData.itemDropId );
		}
	}
	/// <summary>
	/// Resets the ad flag to NON, then sets DEF only for the unit with id "unit_0053".
	/// </summary>
	private void SetUnitAds( UserUnitInfo i_UserUnitInfo, UserUnitData i_UserUnitData, bool i_isUseAds) {
		// ChangeShader_AdsChar reads this flag later and changes the shader only when it is not
		// NON.
		UserData g_UserData = GlobalObjects.Instance.UD;

		i_UserUnitData.unitAds = Config_Gnm.CONFIG_GNM_ADS_NON;
		if( i_UserUnitInfo.unitId == "unit_0053" ) {
			i_UserUnitData.unitAds = Config_Gnm.CONFIG_GNM_ADS_DEF;
		}
	}

	//------------------------------------------------------
	// 屋台空き調査
	public int yatai_GetEmptyIdx( string i_unitId ) {
		// Finds a free slot for a unit. "unit_0018" can only go into the extra slot; any other
		// unit searches the normal slots from CONFIG_GNM_YATAI_NML_FIRST up to gnm_yatai_max,
		// inclusive. CONFIG_GNM_YATAI_IDX_ERR means there is no place.
		GlobalObjects	_Global = GlobalObjects.Instance;
		UserGame		_UserGame = _Global.UD.data.game;
		// When the extra slot is taken, "unit_0018" gets the error index without checking the
		// normal slots.
		if( "unit_0018" == i_unitId ) {
			if( _UserGame.userYataiData[Config_Gnm.CONFIG_GNM_YATAI_EXTRA].unitId == "unit_ID_empty" ) {
				return Config_Gnm.CONFIG_GNM_YATAI_EXTRA;
			}
		} else {
			// When the slot use count has reached the max, the search is skipped even if a slot is
			// empty.
			if( _UserGame.gnm_yatai_use < _UserGame.gnm_yatai_max ) {
				// The bound 1+max makes the loop include index gnm_yatai_max: with a max of 3 it
				// checks up to slot 3.
				for( int i = Config_Gnm.CONFIG_GNM_YATAI_NML_FIRST; i < (1+_UserGame.gnm_yatai_max); i++ ) {
					if( _UserGame.userYataiData[i].unitId == "unit_ID_empty" ) {
						return i;
					}
				}
			}
		}
		return Config_Gnm.CONFIG_GNM_YATAI_IDX_ERR;
	}
	//------------------------------------------------------
	// 屋台開放
	public bool yatai_Open( Game.SaveData.UserUnitData i_data, string i_unitId, long i_nowUT, int i_idx ) {
		// Claims an empty slot for a unit and starts its timers. A slot that is out of range or
		// already taken returns false with nothing changed.
		GlobalObjects	_Global = GlobalObjects.Instance;
		UserGame		_UserGame = _Global.UD.data.game;
		Game.AssetUnitMaster.Data	_UnitData = _Global.UM.GetData( i_unitId );
		Game.SaveData.UserUnitInfo _userUnitInfo = GlobalObjects.Instance.UD.GetUnitInfo( i_unitId );
		bool ret = false;

		// The index must lie between NML_FIRST and CNT_MAX, which takes in the extra slot as well.
		if( Config_Gnm.CONFIG_GNM_YATAI_NML_FIRST	<= i_idx && i_idx <= Config_Gnm.CONFIG_GNM_YATAI_CNT_MAX ) {
			if( _UserGame.userYataiData[i_idx].unitId == "unit_ID_empty" ) {
				// The extra-slot unit does not count toward gnm_yatai_use, so the header count
				// shows only the normal slots.
				if( i_unitId != "unit_0018" ) {
					_UserGame.gnm_yatai_use ++;
					_Global.GC.UIHeader.UnitNum = _Global.UD.GetYataiCount();
					_Global.GC.UIHeader.UnitMax = _Global.UD.GetYataiMax();
				}
				_UserGame.userYataiData[i_idx].yataiData = i_data;
				_UserGame.userYataiData[i_idx].unitId = i_unitId;
				_UserGame.userYataiData[i_idx].unitLv = _userUnitInfo.lib.unitLv;
				// Read after unitLv has been written, so the new level picks the timer row: a
				// unitLv of 3 uses levelTbl[2].
				int _level = GetGachaLevel(i_idx);
				_UserGame.userYataiData[i_idx].putStartTime = i_nowUT;
				// Both times are measured from i_nowUT. With now at 1000, nextTime 60 and endTime
				// 600, the first spawn is due after 1060 and the slot closes after 1600.
				_UserGame.userYataiData[i_idx].nextUpTime = i_nowUT + timeSft( _UnitData.levelTbl[_level].nextTime );
				_UserGame.userYataiData[i_idx].endTime = i_nowUT + timeSft( _UnitData.levelTbl[_level].endTime );
				// Creates the slot's bubble now that the slot has an id.
				GetYataiFukidasi(i_idx);
				GnmDataSave();
				ret = true;
				DebugUtility.Log("屋台設置: " + i_idx + "  " + _UserGame.userYataiData[i_idx].nextUpTime + " → " + _UserGame.userYataiData[i_idx].endTime);
				// Must run after endTime is written, because it takes the latest end time across
				// all slots.
				SetYataiEndTime();
				// Takes away the waiting placeholder for this slot, then clears the all-empty
				// reminder because a slot is now in use.
				del_waitYatai(i_idx);
				_UserGame.tcAnimalZero = 0;			// 総入替時間を消す
			}
		}
		return ret;
	}
	//------------------------------------------------------
	private void yatai_SetFukidasi( Unit i_unit ) {
		// Touches the bubble only for a positive slot number that holds a unit; anything else is
		// ignored.
		int _yatai_no = i_unit.GetYataiNo();
		if( _yatai_no > 0 ) {
			if( GlobalObjects.Instance.UD.data.game.userYataiData[_yatai_no].unitId != "unit_ID_empty" ){
				GameObject _GameObject = GetYataiFukidasi(_yatai_no);
				if( _GameObject != null ) {
					FukidasiMark _FukidasiMark = _GameObject.GetComponent<FukidasiMark>();
					_FukidasiMark.TouchFukidasi();
				}
			}
		}
	}
	public GameObject GetYataiFukidasi( int i_idx ) {
		// Creates the bubble only for a positive, occupied slot that has none cached. Either way
		// it returns the cached entry, which can be null.
		if( i_idx > 0 ) {
			if(GlobalObjects.Instance.UD.data.game.userYataiData[i_idx].unitId != "unit_ID_empty" && m_fukidasi[i_idx] == null ) {
				GameObject _Template  = GlobalObjects.Instance.GetClonePrefab( GlobalObjects.GamePrefab.pfFukidasi );
				m_fukidasi[i_idx] = GameObject.Instantiate( _Template );
				FukidasiMark _FukidasiMark = m_fukidasi[i_idx].GetComponent<FukidasiMark>();
				_FukidasiMark.SetThumbnail( m_fukidasi[i_idx], GlobalObjects.Instance.UD.data.game.userYataiData[i_idx].unitId );
				_FukidasiMark.SetInitPosition( i_idx );
			}
		}
		// i_idx must be a valid index into m_fukidasi even when it is 0 or below, because this
		// read has no guard.
		return m_fukidasi[i_idx];
	}
	/// <summary>
	/// Drops only the reference; whoever calls this destroys the bubble first, as yatai_Close does.
	/// </summary>
	public void ClearYataiFukidasi( int i_idx ) {
		m_fukidasi[i_idx] = null;
	}

	//------------------------------------------------------
	// 屋台終了
	public void yatai_Close( int i_idx, long i_nowUT ) {
		// Closes an occupied slot. It queues a mini message, removes the bubble, resets the slot,
		// lowers the use count, times out the slot's object, puts back the waiting placeholder and
		// may restart the all-empty reminder.
		GlobalObjects	_Global = GlobalObjects.Instance;
		UserGame		_UserGame = _Global.UD.data.game;
		MessageData		msg = GlobalObjects.Instance.MsgMaster;

		if( Config_Gnm.CONFIG_GNM_YATAI_NML_FIRST	<= i_idx && i_idx <= Config_Gnm.CONFIG_GNM_YATAI_CNT_MAX ) {
			if( _UserGame.userYataiData[i_idx].unitId != "unit_ID_empty" ) {
				string	_text = string.Empty;

				if( _UserGame.userYataiData[i_idx].unitId == "unit_0018" ) {
					// 酒場だった
					_text = msg.GetText("KEY_Gnm_CloseMini_000");
				} else {
					// 酒場じゃない
					_text = string.Format( msg.GetText("KEY_Gnm_CloseMini_001"), i_idx);
				}
				// The mini message is shown for CONFIG_GNM_MINI_MSG_TIME_YATAI.
				m_GsmMini.SetGnmMessage( "KEY_Gnm_CloseMini", string.Format(_text ), Config_Gnm.CONFIG_GNM_MINI_MSG_TIME_YATAI );
				GameObject _GameObject = GetYataiFukidasi( i_idx );
				if( null != _GameObject ) {
					FukidasiMark _FukidasiMark = _GameObject.GetComponent<FukidasiMark>();
					_FukidasiMark.DeleteFukidasi();
					ClearYataiFukidasi( i_idx );
				}

				// The slot is reset before Set_waitYatai runs further down, because that method
				// only fills empty slots.
				_UserGame.userYataiData[i_idx].unitId = "unit_ID_empty";
				_UserGame.userYataiData[i_idx].unitLv = 0;
				_UserGame.userYataiData[i_idx].putStartTime = 0;
				_UserGame.userYataiData[i_idx].nextUpTime = 0;
				_UserGame.userYataiData[i_idx].endTime = 0;
				// Only normal slots lower the use count, and it stops at 0; the extra slot never
				// counted.
				if( Config_Gnm.CONFIG_GNM_YATAI_NML_FIRST	<= i_idx && i_idx <= Config_Gnm.CONFIG_GNM_YATAI_NML_LAST ) {
					if( _UserGame.gnm_yatai_use > 0 ) {
						_UserGame.gnm_yatai_use --;
						_Global.GC.UIHeader.UnitNum = _Global.UD.GetYataiCount();
						_Global.GC.UIHeader.UnitMax = _Global.UD.GetYataiMax();
					}
				}
				// The slot's object is timed out through its save record and the link is dropped,
				// so it cannot be timed out twice.
				if( _UserGame.userYataiData[i_idx].yataiData != null ) {
					ActionUnitTimeOut( _UserGame.userYataiData[i_idx].yataiData, 2 );
					_UserGame.userYataiData[i_idx].yataiData = null;
				}
				// Places a placeholder in the now-empty slot, if the slot is within gnm_yatai_max
				// or is the extra slot.
				Set_waitYatai(i_idx);
				// When the last normal slot closes, the all-empty reminder timer starts at now,
				// provided the option is on.
				if( _Global.UD.data.conf.isAlertAnimalZero ) {
					if( 0 == _UserGame.gnm_yatai_use ) {
						_UserGame.tcAnimalZero = GameUtility.getNowUT();		// 総入替時間を再設定
					}
				}
				GnmDataSave();
				DebugUtility.Log( "屋台:" + i_idx + " 終了");
			}
		}
	}
	//------------------------------------------------------
	// 時間計算
	private long timeSft( long i_time ) {
		// Returns its argument unchanged; every interval and end time in this class passes through
		// here.
		return i_time;

	}
	//------------------------------------------------------
	// 屋台経営処理
	private void _Execute_Yatai( UserData i_UserData, long i_nowUT, bool i_isInstantiate ) {
		// For each occupied slot it catches up on spawns it missed, then closes the slot once its
		// end time has passed. With nextUpTime 100, interval 30, endTime 200 and now 165, it
		// spawns at 100, 130 and 160, leaving nextUpTime at 190.
		GlobalObjects	_Global = GlobalObjects.Instance;
		UserGame		_UserGame = _Global.UD.data.game;

		// Includes the extra slot, since CNT_MAX covers it.
		for( int i = Config_Gnm.CONFIG_GNM_YATAI_NML_FIRST; i <= Config_Gnm.CONFIG_GNM_YATAI_CNT_MAX; i++ ) {
			if( _UserGame.userYataiData[i].unitId != "unit_ID_empty" ) {
				GetYataiFukidasi(i);					// 見えてない人のふきだしチェック
				// ゲーム情報は経営者指定なしで処理
				Game.AssetUnitMaster.Data	_mstData = _Global.UM.GetData( _UserGame.userYataiData[i].unitId );

				long _nextUpTime = _UserGame.userYataiData[i].nextUpTime;
				long _endTime = _UserGame.userYataiData[i].endTime;
				// The interval comes from the slot's current level row, which stays fixed for this
				// pass.
				long _interval = timeSft( _mstData.levelTbl[GetGachaLevel(i)].nextTime );
				// The loop stops once the next time reaches the end time. With now 300 in the
				// example above, it spawns four times (100, 130, 160, 190), stops at 220, and the
				// slot is then closed below.
				while( i_nowUT > _nextUpTime ) {
					// 増殖させる
					CallUnit_fromYatai( i, i_nowUT, i_isInstantiate );
					_nextUpTime += _interval;
					i_UserData.Modify = true;
					// 終了時間以内なら更新の意味がある
					if( _nextUpTime >= _endTime ) {
						// Leaving here keeps a long time away from spawning units past the slot's
						// end.
						break;
					}
				}
				// The advanced time is written back even if the slot is closed just after.
				_UserGame.userYataiData[i].nextUpTime = _nextUpTime;
				// 時間になっていれば終了させる
				if( ( i_nowUT > _UserGame.userYataiData[i].endTime) && (_UserGame.userYataiData[i].endTime > 0) ) {
					// An endTime of 0 never closes a slot; any other value closes it once now is
					// past it.
					DebugUtility.Log( "屋台:" + i + " 終了時間になった" );
					yatai_Close( i, i_nowUT );
					i_UserData.Modify = true;
				}
			}
		}
	}
	//------------------------------------------------------
	// 屋台増殖処理
	private void CallUnit_fromYatai( int i_yatai_no, long i_nowUT, bool i_isInstantiate ) {
		// Draws a unit for the slot and spawns it; if the spawn fails, for example at the unit
		// cap, it is only logged.
		GlobalObjects	_Global = GlobalObjects.Instance;
		UserGame		_UserGame = _Global.UD.data.game;

		// The lottery uses the id stored in the slot and the slot's level.
		string				_BornUnitId = SelectBornUnit( _UserGame.userYataiData[i_yatai_no].unitId, i_yatai_no );
		//増殖
		if( !AddUnit( _BornUnitId, i_nowUT, true, i_isInstantiate, i_yatai_no ) ) {	
			DebugUtility.Log( "増殖失敗" );
		} else {
			// The alive-character missions are checked only after a successful spawn, with 0
			// passed as the count.
			SecretMisson_Check( Config_Gnm.CONFIG_GNM_MISSON_TYPE_CHAR_ALIVE, _BornUnitId, 0 );
		}
	}
	//------------------------------------------------------
	// ガチャレベル
	private int GetGachaLevel(int i_idx)
	{
		// Turns a stored level into a table index.
		int _level = GlobalObjects.Instance.UD.data.game.userYataiData[i_idx].unitLv;

		// Levels 1 to CONFIG_GNM_ITEM_LV_MAX give level-1, so 1 gives 0 and 3 gives 2; 0, negative
		// or too-high levels all give 0.
		if(0 < _level && _level <= Config_Gnm.CONFIG_GNM_ITEM_LV_MAX){
			 _level-- ;
		} else {
			_level = 0;
		}
		return _level;
	}

	//------------------------------------------------------
	// 屋台オフライン時について
	private bool _Calc_Yatai( ){
		// Despite its log lines, this only sets the resume delay: when delCharTime is at or before
		// now, m_waitTimeOut becomes 1. A delCharTime of 0 also meets that condition.
		UnitMaster		_UnitMaster	= GlobalObjects.Instance.UM;
		UserData		_UserData	= GlobalObjects.Instance.UD;
		UserGame	_UserGame = _UserData.data.game;
		long		_now_utc = GameUtility.getNowUT();
		DebugUtility.Log( "復帰処理開始" );

		// The delay makes the first tick skip Check_CharTimeOutAll and blocks swipes until that
		// tick has counted it down.
		if( _UserGame.delCharTime <= _now_utc ) {
			m_waitTimeOut = 1;
		}
		DebugUtility.Log( "復帰処理終了" );
		return true;

	}
	//------------------------------------------------------
	public void SetYataiItem( string i_unitId )
	{
		// 処理
		int _yatai_no = GlobalObjects.Instance.GC.yatai_GetEmptyIdx( i_unitId );
		// Does anything only when a slot is free: it spawns the unit into that slot, queues the
		// yatai-open message and its warning, and marks the save as changed.
		if( _yatai_no != Config_Gnm.CONFIG_GNM_YATAI_IDX_ERR ) {
			GlobalObjects.Instance.GC.AddUnit( i_unitId, GameUtility.getNowUT(), true, true, _yatai_no );
			m_GnmYataiOpen.SetGnmMessage( "KEY_Gnm_YataiOpen", i_unitId, 0 );
			ShowWarning( Warning.GnmMsgYataiOpen );
			GlobalObjects.Instance.UD.Modify	= true;
		}
	}

	//------------------------------------------------------
	// 屋台ダミー作成
	public bool AddUnit_waitYatai( string i_unitId, long i_nowUT, int i_yatai_no ) {

		// Puts a placeholder unit into a slot. It goes through _AddUnit, so it counts against the
		// unit cap and the per-unit counts, but yatai_Open is never called, so the slot stays
		// empty in the save data.
		UserUnitInfo _UserUnitInfo;
		UserUnitData _UserUnitData;
		Game.AssetUnitMaster.Data _UnitMasterData;

		// Unitのミニキャラ追加
		GameController.AddUnitReturn	_result;

		// Passed false for ads and no drop; with any failure result, nothing is instantiated.
		_result = _AddUnit( i_unitId, MainCamera, i_nowUT, false, i_yatai_no, out _UserUnitInfo, out _UserUnitData, out _UnitMasterData );
		if( _result != AddUnitReturn.Success ) {
			return false;
		}

		SetDropItem( _UserUnitInfo, _UserUnitData );
		SetUnitAds( _UserUnitInfo, _UserUnitData, false );
		// Stored as Stay before the yatai prefab is created, like a real type 2 spawn.
		_UserUnitData.state = (int)Unit.State.Stay;
		GameObject _GameObject = _InstantiateYatai( _UnitMasterData, _UserUnitData, true, i_yatai_no);
		if( _GameObject == null ) {
			return false;
		}
		// IsBorn false tells this placeholder apart from spawns made by AddUnit.
		_GameObject.GetComponent<Unit>().IsBorn	 = false;

		return true;
	}
	//------------------------------------------------------
	// 屋台ダミー終了
	public void del_waitYatai(int i_yatai_no){
		// Times out the first object whose slot number matches; when none is found, nothing
		// happens.
		GameObject _obj = GetYataiObj( i_yatai_no );
		if( null != _obj ) {
			Unit _unit = _obj.GetComponent<Unit>();
			_unit.SetState( global::Unit.State.TimeOut, true);
		}

	}
	//------------------------------------------------------
	// 屋台ダミー設置
	public void Set_waitYatai( int i_yatai_no ){
		// Places a placeholder "unit_0060" in an empty slot within gnm_yatai_max or in the extra
		// slot; an occupied slot is left alone.
		UserGame	_UserGame = GlobalObjects.Instance.UD.data.game;
		long		_nowUT = GameUtility.getNowUT();

		// Normal slots beyond the current max get no placeholder.
		if( ( i_yatai_no <= _UserGame.gnm_yatai_max ) || ( i_yatai_no == Config_Gnm.CONFIG_GNM_YATAI_EXTRA ) ) {
			if( _UserGame.userYataiData[i_yatai_no].unitId == "unit_ID_empty" ) {
				// The spawn result is not checked, so at the unit cap the slot simply gets no
				// placeholder.
				AddUnit_waitYatai( "unit_0060", _nowUT, i_yatai_no );
			}
		}
	}
	// ヒント起動時に全屋台ダミー登場
	public void init_waitYatai(){
		// Calls Set_waitYatai for every slot index, the extra slot included.
		for( int i = Config_Gnm.CONFIG_GNM_YATAI_NML_FIRST; i <= Config_Gnm.CONFIG_GNM_YATAI_CNT_MAX; i++) {
			Set_waitYatai( i );
		}
	}

	//------------------------------------------------------
	// 屋台上のオブジェクト
	private GameObject GetYataiObj( int i_yatai_no ) {
		// Linear scan of "Item" objects; returns the first one with this slot number, or null.
		GameObject[] _items = GameObject.FindGameObjectsWithTag("Item");
		foreach( GameObject _item in _items ) {
			Unit _unit = _item.GetComponent<Unit>();
			if( _unit != null && _unit.GetYataiNo() == i_yatai_no) {
				return _item;
			}
		}
		return null;
	}

	//------------------------------------------------------
	// 全キャラ消去時間の取得
	private long SetYataiEndTime(){
		// Sets the time at which all characters end: the latest endTime among occupied slots plus
		// CONFIG_GNM_DEL_CHAR_TIME_ADD. With end times 500 and 800, it becomes 800 + ADD.
		UserGame _UserGame = GlobalObjects.Instance.UD.data.game;
		long _tmp_endtime = 0;
		for( int i = Config_Gnm.CONFIG_GNM_YATAI_NML_FIRST; i <= Config_Gnm.CONFIG_GNM_YATAI_CNT_MAX; i++ ) {
			if( ( _UserGame.userYataiData[i].unitId != "unit_ID_empty" ) && ( _UserGame.userYataiData[i].endTime > _tmp_endtime ) ) {
			 	_tmp_endtime =  _UserGame.userYataiData[i].endTime;
			}
		}
		// When no slot is occupied, delCharTime is left as it was.
		if( _tmp_endtime > 0 ) {
			_UserGame.delCharTime =  _tmp_endtime + Config_Gnm.CONFIG_GNM_DEL_CHAR_TIME_ADD;
			GnmDataSave();
			DebugUtility.Log( "全キャラ消去時間：" + _UserGame.delCharTime);
		}
		return _tmp_endtime;
	}

	//------------------------------------------------------
	// 播磨屋画像更新
	public	void InitBgTexure(){
		// Applies the background for the stage stored in the save data.
		ChangeBgTexure( GlobalObjects.Instance.UD.GetStageNo() );
	}
	public	void ChangeBgTexure( int i_BgNo ){
		// A stage outside 0 to CONFIG_GNM_STAGE_MAX-1 falls back to index 0, so -1 loads "bg000";
		// the table has five entries, so STAGE_MAX must not be more than 5.
		int _BgNo = 0;
		string[] _BgFiles = new string[]{
			"bg000",
			"BG_home_2",
			"BG_home_3",
			"BG_home_4",
			"BG_home_4"
		};

		// This range check is the only guard on the array index below.
		if( 0 <= i_BgNo && i_BgNo < Config_Gnm.CONFIG_GNM_STAGE_MAX ) {
			_BgNo = i_BgNo;
		}
		// Loaded from Resources under Data/Sprites/BG.
		string _ResPath = "Data/Sprites/BG/" + _BgFiles[_BgNo];

		// テクスチャ切り替え
		GameObject child = BGObj.FindChild( "Quad");
		// A missing "Quad" child or a texture that fails to load leaves the current background as
		// it is.
		if( child != null ) {
			Texture2D _tex2d = Resources.Load( _ResPath ) as Texture2D;
			if( _tex2d != null )
				child.GetComponent<Renderer>().material.mainTexture = _tex2d;
		}
	}
	//------------------------------------------------------
	// 条件を満たしていれば次ステージへ
	public void CheckGoNextStage()
	{
		// The background and header max change only when SetNextStage reports that the stage moved
		// on.
		GlobalObjects _Global = GlobalObjects.Instance;
		UserData	  _UserData = GlobalObjects.Instance.UD;

		// The stage number is read again after the change, so the texture matches the new stage.
		if( _UserData.SetNextStage() ) {
			// テクスチャ書き換え
			ChangeBgTexure(_UserData.GetStageNo());
			_Global.GC.UIHeader.UnitMax = _UserData.GetYataiMax();
		}
	}

	////////////////////////////////// TimeOut  //////////////////////////////////
	//------------------------------------------------------
	// 報酬フラグを確認して実行
	private void _Execute_Reward() {
		// Runs on the coroutine tick, not when the reward is granted; an unknown reward value is
		// cleared with no action.
		if( m_Reward != 0 ) {		// 報酬を確認
			switch( m_Reward) { 	// 報酬
				case Config_Gnm.CONFIG_GNM_ADS_REWARD_UNIT: 	// キャラ追加
					Incentive_AddUnit();
					break;
				case Config_Gnm.CONFIG_GNM_ADS_REWARD_YATAI: 	// 屋台追加
					Incentive_AddYatai();
					break;
				default:	// 何もしない。
					break;
			}
			// Cleared after acting, so each reward is paid once.
			m_Reward = 0;				// 報酬計算終了
		}
	}
	//------------------------------------------------------
	// 屋台の設置モードかどうか確認
	public bool CheckRewardYataiPut() {
		// True only from SetRewardFlg with the yatai reward until the next tick acts on it.
		if( Config_Gnm.CONFIG_GNM_ADS_REWARD_YATAI == m_Reward ) {
			return true;
		}
		return false;
	}
	//------------------------------------------------------
	// 報酬:屋台追加
	public void Incentive_AddYatai() {
		// "unit_0018" can only go into the extra slot, so when that slot is taken, no yatai is
		// added.
		SetYataiItem("unit_0018");

		// WarehouseModal must be set and carry ModalWarehouse, because the menu is refreshed with
		// no null check.
		ModalWarehouse _WareHouse     = WarehouseModal.GetComponent<ModalWarehouse>();
		_WareHouse.UpdateMenu();
	}
	//------------------------------------------------------
	// 報酬
	public void SetRewardFlg(int i_reward) {
		// Stores the reward for the next coroutine tick to act on.
		m_Reward = i_reward;
	}
	//------------------------------------------------------
	private int Get_Incentive_AddUnitCnt() {
		// Unity's int Random.Range leaves out its maximum, so the result runs from ADDUNIT_MIN to
		// ADDUNIT_MAX-1.
		return UnityEngine.Random.Range( Config_Gnm.CONFIG_GNM_ADS_ADDUNIT_MIN, Config_Gnm.CONFIG_GNM_ADS_ADDUNIT_MAX );		// 4～5体追加
	}
	//------------------------------------------------------
	// 報酬:ｷｬﾗ追加
	public void Incentive_AddUnit() {
		// For the fixed slot index and every occupied slot, spawns a random number of drawn units
		// right away. Empty slots are skipped, and each failed spawn, for example at the unit cap,
		// is only logged.
		GlobalObjects	_Global = GlobalObjects.Instance;
		UserGame		_UserGame = _Global.UD.data.game;
		long		_nowUT = GameUtility.getNowUT();
		
		for( int i = 0; i<=Config_Gnm.CONFIG_GNM_YATAI_CNT_MAX; i++ ) {	// 0番さくらも入れてやってください。
			string _unit_id;
			// The CONFIG_GNM_YATAI_NO_NORA index always draws from "unit_0012", even though that
			// index has no yatai of its own.
			if( i == Config_Gnm.CONFIG_GNM_YATAI_NO_NORA) {
				_unit_id = "unit_0012";	// さくら
			} else {
				if( _UserGame.userYataiData[i].unitId != "unit_ID_empty" ) {
					_unit_id = _UserGame.userYataiData[i].unitId;
				} else {
					continue;
				}
			}
			// 最大4～5体追加
			int _bnd = Get_Incentive_AddUnitCnt();
			// Each pass draws using the slot index i for its level and passes i as the spawn's
			// slot number.
			for( int j = 0; j < _bnd; j++){
				string				_BornUnitId = SelectBornUnit( _unit_id, i );
				// A draw of "unit_0053" is replaced once by ReSelectUnit, and that second draw is
				// not checked again.
				if( _BornUnitId == "unit_0053" ) {
					// イースターエッグやめた
					_BornUnitId = ReSelectUnit();	// ｲｰｽﾀｰ再選択
				}
				//増殖
				if( !AddUnit( _BornUnitId, _nowUT, false, true, i ) ) {	
					DebugUtility.Log( "増殖失敗" );
				}
			}
		}
		// Marks the save data as changed once, after all spawns.
		GlobalObjects.Instance.UD.Modify = true;

	}

	// イースターエッグ用シェーダー
	//------------------------------------------------------
	// イースターエッグシェーダーの取得
	public void LoadAdsShader() {
		// Looks the shader up by name only while no shader is cached.
		if( null == m_adsCharShader ) {
			m_adsCharShader = Shader.Find( "Unlit/NijiCharShader" );
		}
	}
	//------------------------------------------------------
	// イースターエッグシェーダー切り替え
	private void ChangeShader_AdsChar( Game.SaveData.UserUnitData i_userUnitData, GameObject i_obj ) {
		// Changes nothing unless the unit's ad flag is set and the shader was loaded.
		if( i_userUnitData.unitAds != Config_Gnm.CONFIG_GNM_ADS_NON && (m_adsCharShader) ) {
			// Only a renderer on the child named "Item" is changed.
			Renderer _render = i_obj.GetFindChildAndComponent<Renderer>( "Item" );
			if( _render ) {
				_render.material.shader = m_adsCharShader;
				DebugUtility.Log( "キャラを虹シェーダーに変更" );
			}
		}
	}

	//------------------------------------------------------
	// 4時間毎にアイテム増殖確認
	private void CheckAddAdsItem() {
		// The timing check is done inside UserData.
		GlobalObjects.Instance.UD.CheckNextAddAdsItemTime();
	}

	//------------------------------------------------------
	// 新規誘導Gnmﾒｯｾｰｼﾞ
	private void _executeGnmFunce() {
		// Polls the message queues each frame while no modal is open and the title is shown.
		if( ModalBase.IsOnModal()
		||	!GlobalObjects.Instance.IsTitleDisp ) {
			return;
		}
		// At most one of level up, item level up and item get is queued per frame, in that order
		// of priority.
		if( m_GnmInfo.CheckQueue_GnmMessage() ) {
			ShowWarning( Warning.GnmMsgLevelUp );
		} else if( m_LvupId.CheckQueue_GnmMessage() ) {
			ShowWarning( Warning.GnmMsgItemLvup );
		} else if( m_DropId.CheckQueue_GnmMessage() ) {
			ShowWarning( Warning.GnmMsgItemGet );
		}
		// Mini messages are checked separately, so one can be queued in the same frame as another
		// kind.
		if( m_GsmMini.CheckQueue_GnmMessage() ) {
			ShowWarning( Warning.GnmMsgMini );
		}
	}
	//------------------------------------------------------
	// 指定のＧｎｍメッセージを閉じる
	public void CheckGnmMessageClose( int i_type ) {
		// Closes the message in the queue that matches the given type; mini messages and unknown
		// types do nothing.
		switch(i_type ) {
			case Config_Gnm.CONFIG_GNM_MSG_TYPE_INFO:
				m_GnmInfo.CloseGnmMessage();
				break;
			case Config_Gnm.CONFIG_GNM_MSG_TYPE_GETITEM:
				m_DropId.CloseGnmMessage();
				break;
			case Config_Gnm.CONFIG_GNM_MSG_TYPE_LVUPITEM:
				m_LvupId.CloseGnmMessage();
				break;
			case Config_Gnm.CONFIG_GNM_MSG_TYPE_YATAI_OPEN:
				m_GnmYataiOpen.CloseGnmMessage();
				break;
		}
	}

	//------------------------------------------------------
	// ゲーム内部で利用するd/attモーダル
	private GameObject CleateGnmMsgModal( ){
		// Copies the message-modal prefab; filling it in is left to SetGnmMsgData.
		GlobalObjects g_instance = GlobalObjects.Instance;

		GameObject _Template  = g_instance.GetClonePrefab( GlobalObjects.GamePrefab.pfGnmMsgModal );
		GameObject _Modal = GameObject.Instantiate( _Template );
		return _Modal;
	}
	
	// d/att情報をモーダルに反映
	private GnmMsg SetGnmMsgData( GameObject i_Modal, GnmSendMessage i_msg,  int i_type ) {
		// Takes the next message even when the modal is null, so the queue moves on either way;
		// the message is returned for the sound lookup.
		GnmMsg _msg = i_msg.DeQueue_GnmMessage();			// 情報取り出し
		if( i_Modal != null ) {
			ModalGnmMsg _GnmMessage = i_Modal.GetComponent<ModalGnmMsg>();
			if( _GnmMessage != null ) {
				_GnmMessage.MsgType = i_type;
				_GnmMessage.UnitId = _msg.text;
				// A newly shown modal is marked new and carries the message's text as its unit id.
				_GnmMessage.IsNew = true;
				_GnmMessage.SetModalText( i_Modal, _msg );				// 項目ごとに異なるので、数字で判断
			}
		}
		return _msg;
	}
	//------------------------------------------------------
	// ゲーム内部で利用する情報獲得モーダル
	private GameObject CleateGnmInfoModal( ){
		GlobalObjects g_instance = GlobalObjects.Instance;

		GameObject _Template  = g_instance.GetClonePrefab( GlobalObjects.GamePrefab.pfGnmInfoModal );
		GameObject _Modal = GameObject.Instantiate( _Template );
		return _Modal;
	}
	
	// d/att情報をモーダルに反映
	private GnmMsg SetGnmInfoData( GameObject i_Modal, GnmSendMessage i_msg,  int i_type ) {
		// Same as SetGnmMsgData, except the component is used with no null check.
		GnmMsg _msg = i_msg.DeQueue_GnmMessage();			// 情報取り出し
		if( i_Modal != null ) {
			ModalGnmInfo _GnmMessage = i_Modal.GetComponent<ModalGnmInfo>();
			_GnmMessage.MsgType = i_type;
			_GnmMessage.UnitId = _msg.text;
			_GnmMessage.IsNew = true;
			_GnmMessage.SetModalText( i_Modal, _msg );				// 項目ごとに異なるので、数字で判断
		}
		return _msg;
	}

	//------------------------------------------------------
	// シークレットミッション
	public void SecretMisson_Check( int i_checkType, string i_unitId, int i_cnt ) {
		// Sends a mission check to the handler for its type; unknown types are ignored.
		switch( i_checkType){
			// Item get and character get share the same count check.
			case Config_Gnm.CONFIG_GNM_MISSON_TYPE_ITEM_GET:
				SecretMisson_Check_GetCnt( i_unitId, i_cnt );
				break;
			case Config_Gnm.CONFIG_GNM_MISSON_TYPE_CHAR_GET:
				SecretMisson_Check_GetCnt( i_unitId, i_cnt );
				break;
			case Config_Gnm.CONFIG_GNM_MISSON_TYPE_ST_LV:
				SecretMisson_Check_GnmLevel( i_unitId, i_cnt );
				break;
			case Config_Gnm.CONFIG_GNM_MISSON_TYPE_ITEM_CMP:
				SecretMisson_Check_ItemComplete( i_unitId, i_cnt );
				break;
			case Config_Gnm.CONFIG_GNM_MISSON_TYPE_CHAR_CMP:
				SecretMisson_Check_CharComplete( i_unitId, i_cnt );
				break;
			case Config_Gnm.CONFIG_GNM_MISSON_TYPE_ITEM_PUT:
				SecretMisson_Check_PutCnt( i_unitId, i_cnt );
				break;
			case Config_Gnm.CONFIG_GNM_MISSON_TYPE_ITEM_LV:
				SecretMisson_Check_ItemLevel( i_unitId, i_cnt );
				break;
			case Config_Gnm.CONFIG_GNM_MISSON_TYPE_ST_YATAI:
				SecretMisson_Check_Yatai( i_unitId, i_cnt );
				break;
			case Config_Gnm.CONFIG_GNM_MISSON_TYPE_CHAR_ALIVE:
				SecretMisson_Check_aliveChar( i_unitId, i_cnt );
				break;
			default:
				break;
		}
	}

	//------------------------------------------------------
	// ミッション達成
	public void SecretMissonClear( int i_misNo ) {
		// Marks the mission as cleared, queues a level-up style message with its number, marks the
		// save as changed and reports "mission_clear" with the id.
		UserGame		_UserGame = GlobalObjects.Instance.UD.data.game;
		_UserGame.gnm_karuta[i_misNo] = true;
		m_GnmInfo.SetGnmMessage( "KEY_Gnm_Misson", i_misNo );
		GnmDataSave();
		UnityService.instance.Analytics.Report( "mission_clear", new Dictionary<string,object> {
			{"id", i_misNo},
		} );
	}
	//------------------------------------------------------
	// ミッション確認
	public void SecretMisson_ChkCom_Cnt( int i_misNo, int i_target, int i_now ){
		UserGame		_UserGame = GlobalObjects.Instance.UD.data.game;

		// Mission number 0 or below and missions already cleared are skipped. Clearing needs i_now
		// at or above i_target: target 5 with now 5 clears.
		if( i_misNo > 0 && _UserGame.gnm_karuta[i_misNo] == false) {
			if( i_now >= i_target ) {
				SecretMissonClear(i_misNo);
			}
		}

	}
	//------------------------------------------------------
	// ミッションカウント
	public void SecretMisson_Check_GetCnt( string i_unitId, int i_cnt ) {
		// Uses the first unlock entry of the unit's master data, compared against the count passed
		// in.
		Game.AssetUnitMaster.Data _data = GlobalObjects.Instance.UM.GetData(i_unitId);
		int _misNo = _data.unlocks[0].misson;
		SecretMisson_ChkCom_Cnt( _misNo, _data.unlocks[0].collectNum, i_cnt );

		//さくら専用ミッション
		if( i_unitId == "unit_0012" ) {
			// "unit_0012" also counts toward an extra mission with its own number and target.
			SecretMisson_ChkCom_Cnt( Config_Gnm.CONFIG_GNM_MISSON_NO_YAKIMANJU, Config_Gnm.CONFIG_GNM_MISSON_CNT_YAKIMANJU, i_cnt );
		}
	}
	//------------------------------------------------------
	// 設置数のミッション確認
	public void SecretMisson_Check_PutCnt( string i_unitId, int i_cnt ) {
		// Uses the second unlock entry. For "unit_0018" the count is compared directly; for other
		// units the count is summed over shop items.
		UserGame		_UserGame = GlobalObjects.Instance.UD.data.game;
		Game.AssetUnitMaster.Data _data = GlobalObjects.Instance.UM.GetData(i_unitId);
		int _misNo = _data.unlocks[1].misson;
		if( _UserGame.gnm_karuta[_misNo]==false ) {						// 未完了
			// An extra-slot placement compares i_cnt against collectNum.
			if( i_unitId == "unit_0018" ) {						// 新規屋台
				SecretMisson_ChkCom_Cnt( _misNo, _data.unlocks[1].collectNum, i_cnt );
			} else {
				// Sums, for each type 2 shop item at max level, i_cnt minus that item's
				// collectNum. With collectNums 3 and 5 and i_cnt 10, that is 7 + 5 = 12.
				int _chk_cnt = 0;
				foreach(UnitMaster.UnitOrder _order in GlobalObjects.Instance.UM.GetOrderShopItems)
				{
					Game.SaveData.UserUnitInfo _itemInfo = GlobalObjects.Instance.UD.data.game.userUnitInfo[ _order.ofs ];
					Game.AssetUnitMaster.Data _itemdata = GlobalObjects.Instance.UM.GetData(_itemInfo.unitId);
					if( _itemdata.unit_type_base == 2 && _itemInfo.lib.unitLv == Config_Gnm.CONFIG_GNM_ITEM_LV_MAX ) {		// 屋台でレベル３以上のが
						// A collectNum above i_cnt adds a negative amount, which lowers the total.
						_chk_cnt += i_cnt - _itemdata.unlocks[1].collectNum;	// 100体益増殖完了
					}
				}
				// Clears once the total reaches 10.
				if( _chk_cnt >= 10 ) {
					SecretMissonClear( _misNo );
				}
			}
		}
	}

	//------------------------------------------------------
	// アイテムレベルのミッション
	public void SecretMisson_Check_ItemLevel( string i_unitId, int i_cnt ) {
		// Clears the item-level mission once a non-"unit_0018" unit reaches
		// CONFIG_GNM_ITEM_LV_MAX; the analytics report is sent on every call.
		UserGame	_UserGame = GlobalObjects.Instance.UD.data.game;

		//ミニを10体カンストすればクリア
		if( _UserGame.gnm_karuta[Config_Gnm.CONFIG_GNM_MISSON_ITEM_LV]==false ) {
			// The extra-slot unit never counts toward this mission.
			if( i_unitId != "unit_0018" ) {									// 屋台以外に限定
				UserUnitInfo _UserUnitInfo = GlobalObjects.Instance.UD.GetUnitInfo( i_unitId);
				// Reads the unit's library level from the save data, not i_cnt.
				if( _UserUnitInfo.lib.unitLv >= Config_Gnm.CONFIG_GNM_ITEM_LV_MAX ) {	// レベル最大値まで増殖させえた
					SecretMissonClear(Config_Gnm.CONFIG_GNM_MISSON_ITEM_LV);
				}
			}
		}
		// Sends the item id and i_cnt as the level.
		UnityService.instance.Analytics.Report( "item_lv_up", new Dictionary<string,object> {
			{"item_id", i_unitId},
			{"lv", i_cnt},
		} );
	}
	//------------------------------------------------------
	// おめがレベルのミッション
	public void SecretMisson_Check_GnmLevel( string i_unitId, int i_cnt ) {

		// i_cnt is the current level and each threshold is checked on its own: level 50 clears
		// missions 37 and 38 if they are not yet cleared.
		MissonData[] _datas = new MissonData[] {
			new MissonData(37, 5),//力と夢
			new MissonData(38, 50),
			new MissonData(39, Config_Gnm.CONFIG_GNM_LV_LIMIT)//寿命
		};

		// Several missions can clear on a single call.
		foreach( MissonData _data in _datas ) {
			SecretMisson_ChkCom_Cnt( _data.no , _data.num, i_cnt );
		}

		UnityService.instance.Analytics.Report( "lv_up", new Dictionary<string,object> {
			{"lv", i_cnt},
		} );
	}

	//------------------------------------------------------
	// 指定IDが設置されているか確認(屋台)
	private bool CheckYataiItem( string i_unitId ){
		// True when any slot from NML_FIRST to CNT_MAX holds the id.
		UserGame	_UserGame = GlobalObjects.Instance.UD.data.game;
		for( int i = Config_Gnm.CONFIG_GNM_YATAI_NML_FIRST; i <= Config_Gnm.CONFIG_GNM_YATAI_CNT_MAX; i++) {
			if( _UserGame.userYataiData[i].unitId == i_unitId ) {
				return true;
			}
		}
		return false;
	}
	//------------------------------------------------------
	private bool CheckYataiItem_AllPut( string[] i_id_ptn ) {
		// True only when every id sits in some slot; an empty list gives true.
		bool _ret = true;
		foreach( string _id in i_id_ptn ) {
			_ret = CheckYataiItem( _id );
			if( _ret == false ) {
				break;			// １つでも欠けている
			}
		}
		return _ret;
	}
	//------------------------------------------------------
	private bool CheckChaar_AllALive( string[] i_id_ptn ) {
		// True only when every id has aliveCount above 0; an empty list gives true.
		bool _ret = true;
		foreach( string _id in i_id_ptn ) {
			Game.SaveData.UserUnitInfo _userUnitInfo = GlobalObjects.Instance.UD.GetUnitInfo( _id );
			if( _userUnitInfo.aliveCount<= 0 ) {
				_ret = false;
				break;			// １つでも生きていないものがいる
			}
		}
		return _ret;
	}
	//------------------------------------------------------
	// 屋台設置のミッション
	public void SecretMisson_Check_Yatai( string i_unitId, int i_cnt ) {
		// Uses the unit's third unlock entry to decide which of the three slot groups is checked,
		// and only that group.
		UserGame	_UserGame = GlobalObjects.Instance.UD.data.game;
		Game.AssetUnitMaster.Data	_UnitData = GlobalObjects.Instance.UM.GetData( i_unitId );
		// A mission number that matches none of the three groups changes nothing.
		int _misNo = _UnitData.unlocks[2].misson;
		if( _misNo == Config_Gnm.CONFIG_GNM_MISSON_PUT_01 &&  _UserGame.gnm_karuta[Config_Gnm.CONFIG_GNM_MISSON_PUT_01]==false ) {
			string[] _id_ptn = {
				"unit_0005",
				"unit_0006",
				"unit_0010",
			};
			if( CheckYataiItem_AllPut( _id_ptn ) ) {
					SecretMissonClear(Config_Gnm.CONFIG_GNM_MISSON_PUT_01);
			}
		}
		if( _misNo == Config_Gnm.CONFIG_GNM_MISSON_PUT_02 && _UserGame.gnm_karuta[Config_Gnm.CONFIG_GNM_MISSON_PUT_02]==false ) {
			string[] _id_ptn = {
				"unit_0001",
				"unit_0007",
				"unit_0019",
				"unit_0020",
				"unit_0008",
			};
			if( CheckYataiItem_AllPut( _id_ptn ) ) {
					SecretMissonClear(Config_Gnm.CONFIG_GNM_MISSON_PUT_02);
			}
		}
		if( _misNo == Config_Gnm.CONFIG_GNM_MISSON_PUT_03 && _UserGame.gnm_karuta[Config_Gnm.CONFIG_GNM_MISSON_PUT_03]==false ) {
			string[] _id_ptn = {
				"unit_0017",		// 冥土ガチャ
				"unit_0012",
				"unit_0002",
				"unit_0014",		// 月
			};
			if( CheckYataiItem_AllPut( _id_ptn ) ) {
					SecretMissonClear(Config_Gnm.CONFIG_GNM_MISSON_PUT_03);
			}
		}
	}
	//------------------------------------------------------
	// キャラ生存のミッション
	public void SecretMisson_Check_aliveChar( string i_unitId, int i_cnt ) {
		// Checks the second unlock entry against the first alive group, then the third against the
		// second group, so one spawn can clear both.
		UserGame	_UserGame = GlobalObjects.Instance.UD.data.game;
		Game.AssetUnitMaster.Data	_UnitData = GlobalObjects.Instance.UM.GetData( i_unitId );
		int _misNo = _UnitData.unlocks[1].misson;
		if( _misNo == Config_Gnm.CONFIG_GNM_MISSON_ALIVE_01 &&  _UserGame.gnm_karuta[Config_Gnm.CONFIG_GNM_MISSON_ALIVE_01]==false ) {
			string[] _id_ptn = {
				"unit_0033",//魔王
				"unit_0034",//聖女
				"unit_0031",//性魔ブチブチ
				"unit_0032",
				"unit_0030",
			};
			if( CheckChaar_AllALive( _id_ptn ) ) {
					SecretMissonClear(Config_Gnm.CONFIG_GNM_MISSON_ALIVE_01);
			}
		}
		// The unlock entry is read a second time for the second group.
		_misNo = _UnitData.unlocks[2].misson;
		if( _misNo == Config_Gnm.CONFIG_GNM_MISSON_ALIVE_02 &&  _UserGame.gnm_karuta[Config_Gnm.CONFIG_GNM_MISSON_ALIVE_02]==false ) {
			string[] _id_ptn = {
				"unit_0031",
				"unit_0032",
				"unit_0037",
				"unit_0038",
			};
			if( CheckChaar_AllALive( _id_ptn ) ) {
					SecretMissonClear(Config_Gnm.CONFIG_GNM_MISSON_ALIVE_02);
			}
		}
	}
	//------------------------------------------------------
	// キャラ図鑑の確認
	public void SecretMisson_Check_CharComplete( string i_unitId, int i_cnt ) {
		// Compares the number of collected character-type entries with CONFIG_GNM_DATACNT_CHAR_MAX
		// under mission 44, then reports the unit id.
		MissonData[] _datas = new MissonData[] {
			new MissonData(44, Config_Gnm.CONFIG_GNM_DATACNT_CHAR_MAX)
		};

		// The count comes from the save data, not from i_cnt.
		foreach( MissonData _data in _datas ) {
			SecretMisson_ChkCom_Cnt( _data.no , _data.num, Get_ZukanCharCnt( 1 ) );	// キャラ
		}

		UnityService.instance.Analytics.Report( "get_character", new Dictionary<string,object> {
			{"unit_id", i_unitId},
		} );
	}
	//------------------------------------------------------
	// 道具図鑑
	public void SecretMisson_Check_ItemComplete( string i_unitId, int i_cnt ) {
		// Same as the character check, but for type 2 entries under mission 43.
		MissonData[] _datas = new MissonData[] {
			new MissonData(43, Config_Gnm.CONFIG_GNM_DATACNT_ITEM_MAX)
		};

		foreach( MissonData _data in _datas ) {
			SecretMisson_ChkCom_Cnt( _data.no , _data.num, Get_ZukanCharCnt( 2 ) );	// 道具
		}

		UnityService.instance.Analytics.Report( "get_item", new Dictionary<string,object> {
			{"item_id", i_unitId},
		} );
	}

	//------------------------------------------------------
	public int Get_ZukanCharCnt( int i_type)
	{
		// Counts shop-order entries whose unit_type_base equals i_type and whose getCounts is
		// above 0.
		UnitMaster	_UnitMaster = GlobalObjects.Instance.UM;
		int _ret = 0;
		foreach(Game.UnitMaster.UnitOrder _order in _UnitMaster.GetOrderShopItems)
		{
			Game.SaveData.UserUnitInfo _itemInfo = GlobalObjects.Instance.UD.data.game.userUnitInfo[ _order.ofs ];
			Game.AssetUnitMaster.Data _itemdata = GlobalObjects.Instance.UM.GetData(_itemInfo.unitId);
			// The type is read from the master data of the id stored in the save data.
			if( _itemdata.unit_type_base == i_type && _itemInfo.lib.getCounts > 0 ) {
				_ret++;
			}
		}
		return _ret;
	}

	//------------------------------------------------------
	// 桂言葉チュートリアル
	public void StartTutorial() {
		// Instantiates the tutorial modal only when CheckTutorialOn allows it; its name is not
		// changed.
		UserData _UserData = GlobalObjects.Instance.UD;
		if( _UserData.CheckTutorialOn() ) {
			GameObject objMenu = null;
			// コピーの際にnull参照にならないように読み込む
			objMenu = Instantiate( Resources.Load("Data/NGUI/Prefabs/00_common/TutorialModal")) as GameObject;
		}
	}
	//------------------------------------------------------
	// タッチマークをだす
	private void _OnTouchStartGnm( object sender, CustomInputEventArgs e ) {
		// Spawns a touch mark at the pointer while the title is shown.
		if( GlobalObjects.Instance.IsTitleDisp ) {
			Vector3 pos = e.Input.ScreenPosition;
			// z sets the distance from the camera for ScreenToWorldPoint, so the mark lands 10
			// units in front of it.
			pos.z = 10;
			//マウス座標をワールド座標に変換する
			pos = MainCamera.ScreenToWorldPoint( pos );
			GameObject _Template  = GlobalObjects.Instance.GetClonePrefab( GlobalObjects.GamePrefab.pfTouchMark );
			if( _Template != null ) {
				GameObject _GameObject = GameObject.Instantiate( _Template );
				_GameObject.transform.localPosition = pos;
			}
		}
	}
	//------------------------------------------------------
	// ★消去時間前、復帰していない時に復帰時間をずらす
	private void Check_CharTimeOutAll( long i_nowUT ) {
		// While the resume delay is set, the tick only counts it down and does nothing else.
		if( 0 < m_waitTimeOut ) {
			m_waitTimeOut--;
			return;
		}

		UserGame		_UserGame = GlobalObjects.Instance.UD.data.game;
		// 0 or below means no end time is set.
		if( _UserGame.delCharTime <= 0 ) return;
		if( i_nowUT < _UserGame.delCharTime ) return;

		DebugUtility.Log( "全消去時間！！ " );
		// Times out every unit for which CheckGnmUnit is false; yatai objects are left alone.
		GameObject[] _items = GameObject.FindGameObjectsWithTag("Item");
		foreach( GameObject _item in _items ) {
			Unit _unit = _item.GetComponent<Unit>();
			if( _unit != null ) {
				if( _unit.CheckGnmUnit() == false ) {		// 屋台以外
					_unit.CheckTimeOut_Char();
				}
			}
		}
		// Set back to 0 so this runs once for each time SetYataiEndTime sets an end time.
		_UserGame.delCharTime = 0;
		GnmDataSave();
	}
	//------------------------------------------------------
	// 全消去時間が発生帰しているかチェック
	public bool CheckTimeOut(){
		// Read-only check: true when an end time is set and now has reached it.
		UserGame		_UserGame = GlobalObjects.Instance.UD.data.game;
		bool	_ret = false;
		if( _UserGame.delCharTime > 0) {
			long _nowUT = GameUtility.getNowUT( );
			if( _nowUT >= _UserGame.delCharTime ) {
				_ret = true;
			}
		}
		return _ret;
	}
	//------------------------------------------------------
	// リミットチェック
	int CheckCnt(int i_cnt, int i_max) {
		// Adds 1 up to the cap: 9 with max 10 becomes 10, and 10 stays 10.
		int _cnt = i_cnt;
		if( _cnt < i_max ) {
			_cnt ++;
		}
		return _cnt;
	}

	//------------------------------------------------------
	// 各イベントのローカルプッシュ予約
	private void SetlocalPush() {
		// Schedules notifications only when push is turned on in the config.
		if( GlobalObjects.Instance.UD.data.conf.isPushNotification == false ) {
			return;
		}
		long _nowUT = GameUtility.getNowUT();	//現在UTC

		// 1.屋台営業終了
		int _max = 0;
		// Finds the longest remaining time across slots still running, in the units getNowUT uses;
		// slots already past their end are skipped.
		UserGame	_UserGame = GlobalObjects.Instance.UD.data.game;
		// Includes the extra slot, since CNT_MAX covers it.
		for( int i = Config_Gnm.CONFIG_GNM_YATAI_NML_FIRST; i <= Config_Gnm.CONFIG_GNM_YATAI_CNT_MAX; i++) {
			// 屋台が動いていてまだ動作中の時間（この場合は1～3秒の取りこぼしも防げる）
			if( ( _UserGame.userYataiData[i].unitId != "unit_ID_empty" ) && ( _UserGame.userYataiData[i].endTime > _nowUT ) ) {
				// 残り時間の確認
				long _tmp_endtime = 0;
				// With end times at now+120 and now+600, _max becomes 600, and only that one
				// notification is set.
				_tmp_endtime =  _UserGame.userYataiData[i].endTime - _nowUT;
				if( _tmp_endtime > _max ) {
					_max = (int) _tmp_endtime;
				}
			}
		}
		// No slot still running means no notification for slot ends.
		if( _max > 0 ) {
			// ローカルpushを入れる
			LocalNotificationManager.SetNotificationRepeat( _max,
					0, 		// 周期は指定しない、1はform_now
					GlobalObjects.Instance.MsgMaster.GetText("KEY_Gnm_PushText_YataiEnd"),Config_Gnm.CONFIG_GNM_PUSH_YATAI_END);
		}


		// 2.追加枠解放
		TimeSpan _tmp_time = _UserGame.gnm_exItemAddtime - DateTime.Now;
		// Measured against local DateTime.Now, and cut to whole seconds.
		int _exItemAddSec = (int)_tmp_time.TotalSeconds;
		// Scheduled only while the add time is still in the future, repeating every
		// CONFIG_GNM_EXITEM_ADD_REPEAT.
		if( _tmp_time.TotalSeconds > 0 ) {
			int _tmp_span = Config_Gnm.CONFIG_GNM_EXITEM_ADD_REPEAT;		// 時間はor有効期限
			LocalNotificationManager.SetNotificationRepeat( _exItemAddSec,
					_tmp_span, 		// 周期は1日
					GlobalObjects.Instance.MsgMaster.GetText("KEY_Gnm_PushText_ExItemAdd"),Config_Gnm.CONFIG_GNM_PUSH_EXITEM_ADD);
		}
	}
}
