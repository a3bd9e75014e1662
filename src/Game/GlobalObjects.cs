/*
 * Holds game-wide services on a single object that survives scene loads: Awake keeps the first
 * instance and destroys any later one, and Start hands the fade mask to FadeCamera and then
 * reports Initialize as true. Data masters are created and Setup on first access, while UserData,
 * the game controller and the sound players are found by child name under this object and cached.
 * Prefabs are loaded from Resources on first request and cached by their enum index. ChangeScene
 * chains the fade out, a reset of shared state, the scene load and the fade in.
 */
#define DEBUG_LOG

using UnityEngine;
using System;
using Serialize;
using Game;

namespace Game
{
public class GameTypes
{
	public enum MenuLayoutType
	{
		Left,
		Right
	}
}

public class GlobalObjects : SingletonMonoBehaviour<GlobalObjects>
{
	public Texture fadeMaskTexture;
	private bool m_isInitialize = false;

	////////////////////////////////////////////////////////////
	// 各機能クラス

	public float fadeoutTime = 1.4f;			//フェード時間(sec)

	private UserData m_UserData;
	private MessageData m_MessageData;
	private UnitMaster m_UnitMaster;
	private GachaMaster m_GachaMaster;
	private TextureManager m_TextureManager;
	private GameController m_GameController;		//ゲームコントローラ
	private PlaySoundBgm m_playSoundBgm;
	private PlaySoundSe m_playSoundSe;
	private PlaySoundVoice m_playSoundVoice;

	/// <summary>
	/// Cache indexed by GamePrefab, allocated with pfMaxNum slots on the first GetClonePrefab call.
	/// </summary>
	private GameObject[] m_prefabs;
	public enum GamePrefab
	{
		pfImMeat,			//アイテム(肉)
		pfImCoin,			//アイテム(コイン)
		pfCoin,				//アイテムエフェクト(コイン)

		pfSmoke,			//エフェクト(煙)

		pfModalBack,		//モーダルの背景
		pfWarningModal,		//警告モーダル
		pfThumbnail,		//サムネイル

		pfGnmInfoModal,		//GNM専用情報モーダル
		pfGnmMsgModal,		//GNM専用システムメッセージモーダル
		pfFukidasi,			//吹き出し
		pfMiniMsg,			//メッセージ表示用
		pfSpriteBox,		//スプライトの箱

		pfTouchMark,		// タッチ可能アナウンスマーク
		pfBgBackChar,		// インベントリシーン　背景バックキャラ
		pfBgTopChar,			// インベントリシーン　背景手前キャラ

		/// <summary>
		/// Count of the entries above; it sizes the prefab cache, so new entries must go before it.
		/// </summary>
		pfMaxNum,
	}

	////////////////////////////////////////////////////////////
	// メンバー変数

	private LanguageType languageType = LanguageType.None;
    public enum LanguageType
    {
        None = -1,
        JaJP,                 // 日本語
        Eng,                  // 英語
    }

	/// <summary>
	/// Only the surviving instance sets the title flags; a duplicate is destroyed before reaching
	/// them.
	/// </summary>
	protected void Awake()
	{
		if (!CheckInstance()) {
			Destroy (gameObject);
			return;
		}
		// Kept across scene loads so the cached services and prefabs stay valid after ChangeScene.
		DontDestroyOnLoad (this.gameObject);

		IsTitleDisp = false;
		IsNoTitleBack = false;
	}

    public bool IsTitleDisp { get; set; }
    public bool IsNoTitleBack { get; set; }

	// 一度だけ実行される関数
	private void Start()
	{
		// Start runs after every Awake, so the FadeCamera singleton can be reached here.
		SingletonMonoBehaviour<FadeCamera>.Instance.UpdateMaskTexture(fadeMaskTexture);
		m_isInitialize = true;
	}

	/// <summary>
	/// Stays false until Start has passed the mask texture to FadeCamera.
	/// </summary>
	public bool Initialize
	{
		get { return m_isInitialize; }
	}

	////////////////////////////////////////////////////////////
	// プレファブ

	public GameObject GetClonePrefab( GamePrefab i_prefabNo )
	{
		if( m_prefabs == null ) { m_prefabs = new GameObject[(int)GamePrefab.pfMaxNum]; }
		DebugUtility.Assert( ((int)i_prefabNo >= 0) && ((int)i_prefabNo < (int)GamePrefab.pfMaxNum),
			"指定プレファブ番号が間違ってます" );

		int i = (int)i_prefabNo;

		// A slot is loaded only while it is null; Resources.Load returns null for a missing path,
		// so a failed load is tried again on the next call.
		if (m_prefabs [i] == null) {
			switch (i_prefabNo) {
			case GamePrefab.pfImMeat:	m_prefabs [i] = Resources.Load<GameObject> ("Prefabs/ItemDrop"); break;
			case GamePrefab.pfImCoin:	m_prefabs [i] = Resources.Load<GameObject> ("Prefabs/Meat01"); break;
			case GamePrefab.pfCoin:		m_prefabs [i] = Resources.Load<GameObject> ("Prefabs/CoinEffect"); break;
			case GamePrefab.pfSmoke:	m_prefabs [i] = Resources.Load<GameObject> ("Prefabs/Effect/FX_smoke"); break;
			case GamePrefab.pfModalBack:m_prefabs [i] = Resources.Load<GameObject> ("Prefabs/Back"); break;
			case GamePrefab.pfWarningModal: m_prefabs [i] = Resources.Load<GameObject> ("Data/NGUI/Prefabs/00_common/WarningModal01");break;
			case GamePrefab.pfThumbnail: m_prefabs [i] = Resources.Load<GameObject> ("Prefabs/Thumbnail"); break;
			case GamePrefab.pfGnmInfoModal:	m_prefabs [i] = Resources.Load<GameObject> ("Data/NGUI/Prefabs/00_common/GnmInfoModal"); break;
			case GamePrefab.pfGnmMsgModal:	m_prefabs [i] = Resources.Load<GameObject> ("Data/NGUI/Prefabs/00_common/GnmMsgModal"); break;
			case GamePrefab.pfMiniMsg:		m_prefabs [i] = Resources.Load<GameObject> ("Data/NGUI/Prefabs/00_common/InfoMsg"); break;
			case GamePrefab.pfFukidasi:		m_prefabs [i] = Resources.Load<GameObject> ("Data/NGUI/Prefabs/00_common/Fukidasi"); break;
			case GamePrefab.pfSpriteBox: m_prefabs [i] = Resources.Load<GameObject> ("Prefabs/SpriteBox"); break;
			case GamePrefab.pfTouchMark: m_prefabs [i] = Resources.Load<GameObject> ("Prefabs/TouchMark"); break;
			case GamePrefab.pfBgBackChar: m_prefabs [i] = Resources.Load<GameObject>("Prefabs/BG_BackChar01"); break;
			case GamePrefab.pfBgTopChar: m_prefabs [i] = Resources.Load<GameObject>("Prefabs/BG_TopChar01"); break;
			}
		}
		// Returns the loaded prefab asset itself, shared by every caller.
		return m_prefabs[i];
	}

	//シーン変更
	public void ChangeScene(string i_nextSceneName, Action i_action = null)
	{
		DebugUtility.Log ("ChangeScene(\"" + i_nextSceneName + "\")");

		// フェードアウト終了後に処理
		SingletonMonoBehaviour<FadeCamera>.Instance.FadeOut(fadeoutTime, () => {
			DebugUtility.Log ("ChangeScene() Fade Finish");

			// Shared state is reset before LoadScene, while the old scene is still shown behind
			// the mask.
			BGM.EnvHalfVlume = false;	// BGMボリューム情報をリセット
			ModalBase.ClearModalInstance();	//　モーダルインスタンスをクリア

			UnityEngine.SceneManagement.SceneManager.LoadScene (i_nextSceneName);
			// Starting the fade in takes a new fade number, which ends the finished fade out;
			// i_action runs only once the fade in completes.
			SingletonMonoBehaviour<FadeCamera>.Instance.FadeIn(fadeoutTime, i_action);
		});
	}

	/// <summary>
	/// ゲームコントロール用GameObjectをアクティブにする
	/// </summary>
	/// <param name="i_sceneBase">シーンに渡す</param>
	public void ActiveGameController(bool i_isActive, SceneBase i_sceneBase, bool i_isCoroutine = true)
	{
		if (i_sceneBase != null) {
			DebugUtility.Log ("アクティブシーン(" + i_isActive.ToString() + "):" + i_sceneBase.ToString ());
		} else {
			DebugUtility.Log ("アクティブシーン(" + i_isActive.ToString() + ")");
		}
		// Inside this class GC is the GameController property, not System.GC.
		GC.IsCoroutine = i_isCoroutine;

		GC.gameObject.SetActive(i_isActive);
		// Deactivating always clears the active scene, whatever i_sceneBase is passed.
		GC.ActiveScene = ( (i_isActive == false) ? null : i_sceneBase );
	}

	////////////////////////////////////////////////////////////
	// プロパティ

	public LanguageType LangType
	{
		get {
			// An unset value (None) resolves to JaJP on first read and is kept.
			if (languageType == LanguageType.None) {
				languageType = LanguageType.JaJP;
			}
			return languageType;
		}
	}

	public string LangDir
	{
		get {
			// Any language other than JaJP maps to the "en" folder.
			return ((LangType == LanguageType.JaJP) ? "jp" : "en");
		}
	}

	public MessageData MsgMaster	{
		get{
			// The message, texture, unit and gacha masters follow one pattern: created and Setup
			// on first access, then reused.
			if (m_MessageData == null) {
				m_MessageData = new MessageData ();
				m_MessageData.Setup ();
			}
			return m_MessageData;
		}
	}

	public TextureManager TexMan{
		get{
			if (m_TextureManager == null) {
				m_TextureManager = new TextureManager ();
				m_TextureManager.Setup ();
			}
			return m_TextureManager;
		}
	}

	public UnitMaster UM	{
		get{
			if (m_UnitMaster == null) {
				m_UnitMaster = new UnitMaster ();
				m_UnitMaster.Setup ();
			}
			return m_UnitMaster;
		}
	}

	public GachaMaster Gacha{
		get{ 
			if (m_GachaMaster == null) {
				m_GachaMaster = new GachaMaster ();
				m_GachaMaster.Setup ();
			}
			return m_GachaMaster;
		}
	}

	public UserData UD{
		get{
			if (m_UserData == null) {
				// A missing "UserData" child leaves the field null, so the breadth-first search
				// runs again on each access until it is found.
				m_UserData = GameExtention.GetFindChildAndComponent<UserData> (this.gameObject, "UserData");
			}
			return m_UserData;
		}
	}

	public GameController GC{				//ゲームコントローラ Get
		get{ 
			if (m_GameController == null) {
				// Searched among this object's descendants, inactive ones included, the shallowest
				// match first.
				m_GameController = GameExtention.GetFindChildAndComponent<GameController> (this.gameObject, "GameController");
			}
			return m_GameController;
		}
	}

	public enum ImType		//アイテムタイプ
	{
		None,
		Meat,		// 肉
		Coin,		// コイン
	};

	public PlaySoundBgm BGM	{
		get{
			// BGM, SE and VOICE each resolve their component from the child with that exact name,
			// on first access.
			if (m_playSoundBgm == null) {
				m_playSoundBgm = GameExtention.GetFindChildAndComponent<PlaySoundBgm> (this.gameObject, "BGM");
			}
			return m_playSoundBgm;
		}
	}

	public PlaySoundSe SE	{
		get{
			if (m_playSoundSe == null) {
				m_playSoundSe = GameExtention.GetFindChildAndComponent<PlaySoundSe> (this.gameObject, "SE");
			}
			return m_playSoundSe;
		}
	}

	public PlaySoundVoice VOICE	{
		get{
			if (m_playSoundVoice == null) {
				m_playSoundVoice = GameExtention.GetFindChildAndComponent<PlaySoundVoice> (this.gameObject, "VOICE");
			}
			return m_playSoundVoice;
		}
	}
}
}
