/*
 * Base for the game's behaviours. Each Unity message is forwarded to an empty protected hook that
 * subclasses override, and a shared alpha fade runs on iTween. FadeIn and FadeOut go through
 * _FadeStart, which stops any running fade and starts from the current alpha of the first UIRect
 * in the children. Each frame's value goes through _FadeUpdated to _OnFadeUpdate, and the end goes
 * through _FadeFinished to one stored callback. It also caches the global object as GO and keeps a
 * plain lock flag.
 */
using UnityEngine;

/// <summary>
///  基本オブジェクトのベース
///  メンバー
///  ・フェード管理
///  の基本機能
///  ゲーム用に変更しやすいように基本の部分だけを載せている
/// </summary>
public class ObjectBase : MonoBehaviour
{
    //======================================
    // デリゲート/enum/構造体
    //======================================
    public delegate void OnFadeFinishCallback();

    //======================================
    // メンバ変数
    //======================================
    #region MEMBER_VARIABLES
    protected Game.GlobalObjects m_globalObject;
    protected UIRect m_cacheUIRect;

    /// フェード開始遅延時間
    public float fadeDelay;
    /// フェード終了後に呼び出すコールバック関数
    public OnFadeFinishCallback onFadeFinished;

    /// 内部動的ロック
    private bool m_isLock;
    #endregion

    public float fadeDuration = 0.4f;

    //======================================
    // システム関数
    //======================================
    #region LIFE_CYCLE
    // Use this for initialization
    protected virtual void Awake()
    {
        _OnAwake();
        IsFade = false;
    }

    // Use this for initialization
    protected virtual void Start()
    {
        _OnStart();
    }

    // Update is called once per frame
    protected virtual void Update()
    {
        _OnUpdate();
    }


    protected virtual void OnEnable()
    {
        _OnEnable();
    }

    //モーダルが消える直前に実行
    protected virtual void OnDisable()
    {
        _OnDisable();
    }

    //モーダルが消えた最後に実行
    /// <summary>
    /// 破棄時動作
    /// </summary>
    protected virtual void OnDestroy()
    {
        _OnDestroy();
    }
    #endregion

    #region PROPERTY
    //	オブジェクト取得＆キャッシュ
    public Game.GlobalObjects GO
    {
        get
        {
            // Cached on first access. A null Instance is not cached, so it is requested again next
            // time.
            if (m_globalObject == null)
            {
                m_globalObject = Game.GlobalObjects.Instance;
            }
            return m_globalObject;
        }
    }
    #endregion

    #region LIFE_CYCLE
    protected virtual void _OnAwake()
    {
    }
    protected virtual void _OnStart()
    {
    }
    protected virtual void _OnUpdate()
    {
    }
    protected virtual void _OnDestroy()
    {
    }
    protected virtual void _OnEnable()
    {
    }
    protected virtual void _OnDisable()
    {
    }
    #endregion


    //======================================
    // メソッド
    //======================================
    //	ロック設定
    protected bool isLocked
    {
        get { return m_isLock; }
    }
    protected void beginLock()
    {
        m_isLock = true;
    }
    protected void endLock()
    {
        m_isLock = false;
    }


    /// <summary>
    /// フェード動作中
    /// </summary>
    public bool IsFade
    {
        get;
        protected set;
    }



    public virtual void FadeIn(OnFadeFinishCallback fadeCallback = null)
    {
        _FadeStart(0f, 1f, fadeCallback);
    }

    public virtual void FadeOut(OnFadeFinishCallback fadeCallback = null)
    {
        _FadeStart(1f, 0f, fadeCallback);
    }


    protected virtual void _FadeStart(float i_from, float i_to, OnFadeFinishCallback fadeCallback = null)
    {
        // Only the tween named OBFade is stopped, so other iTween animations on the object keep
        // running. The stopped fade's callback never runs, because onFadeFinished is replaced
        // below.
        if (iTween.Count(this.gameObject) > 0)
        {
            iTween.StopByName(this.gameObject, "OBFade");
        }

        //参照のみでよう
        m_cacheUIRect = this.gameObject.GetComponentInChildren<UIRect>();

        if (m_cacheUIRect != null)
        {
            // Starting from the current alpha lets an interrupted fade continue; for example,
            // FadeOut at alpha 0.6 tweens from 0.6 to 0 over the full fadeDuration.
            i_from = m_cacheUIRect.alpha;
        }

        // When nothing needs to change, the callback runs inside this call, before FadeIn or
        // FadeOut returns.
        if (i_from == i_to)
        {
            onFadeFinished = fadeCallback;
            _FadeFinished();
            return;
        }

        IsFade = true;
        onFadeFinished = fadeCallback;

        // iTween reaches _FadeUpdated and _FadeFinished by method name on this object, so renaming
        // them stops both the updates and the callback.
        iTween.ValueTo(this.gameObject, iTween.Hash(
            "name", "OBFade",
            "from", i_from,
            "to", i_to,
            "time", fadeDuration,
            "delay", fadeDelay,
            "onupdate", "_FadeUpdated",
            "oncomplete", "_FadeFinished"));
    }

    protected virtual void _OnFadeUpdate(float i_value)
    {
    }

    private void _FadeUpdated(float i_value)
    {
        if (m_cacheUIRect != null)
        {
            m_cacheUIRect.alpha = i_value;
        }

        // The hook is called even when there is no UIRect, so subclasses still receive the tween
        // value.
        _OnFadeUpdate(i_value);
    }

    private void _FadeFinished()
    {
        if (onFadeFinished != null)
        {
            onFadeFinished();
        }
        onFadeFinished = null;
        IsFade = false;
    }
}
