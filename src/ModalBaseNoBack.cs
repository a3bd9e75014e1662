/*
 * Drives the life of a modal dialog. On Awake it registers in a static list that every instance
 * shares, and on Start it slides and fades in. It then waits in Idle until OnClose, slides and
 * fades out, reports its Result to the registered callbacks and destroys itself. FadeIn and
 * FadeOut from ObjectBase set the timing and pass each frame's value to _OnFadeUpdate, where
 * ModalState picks the start point of the slide. IsOnModal reads the shared list, so it reports
 * open modals only while instances are registered. Helpers wire NGUI buttons to methods by name,
 * play sound effects and attach unit thumbnails.
 */
using UnityEngine;
using System.Collections.Generic;

/**
*  Modal管理クラス
*/
public class ModalBaseNoBack : ObjectBase
{
    //======================================
    // デリゲート/enum/構造体
    //======================================
    public delegate void OnClosedCallback(ModalBaseNoBack i_base, int i_resultNo);

    //一括管理用
    private static List<ModalBaseNoBack> m_instanceList;

    /// <summary>
    /// None is set in Awake and again after closing. Open covers the fade-in, Idle is the only
    /// state in which OnClose acts, and Close covers the fade-out.
    /// </summary>
    public enum State
    {
        None,
        Open,
        Idle,
        Close
    }



    public State ModalState { get; protected set; }

    //======================================
    // メンバ変数
    //======================================
    private OnClosedCallback onClosedCallback;  //自身のモーダル(Base)が破棄された時に、結果を返す通知用コールバック

    /// <summary>
    /// Captured in Awake from the placed local position. It is restored when the fade-in ends,
    /// because _OnFadeUpdate only moves the modal toward or away from the origin.
    /// </summary>
    protected Vector3 m_basePosition;  //本来の位置中身の位置

    //オブジェクト取得＆キャッシュ
    private GameObject m_goBase;

    //フェード位置
    [SerializeField]
    protected Vector2 m_fadeInPosition = Vector2.zero;
    /// <summary>
    /// Start point used while closing: as the fade value falls from 1 to 0, the modal moves from
    /// the origin toward this position. m_fadeInPosition above works the other way, from itself to
    /// the origin.
    /// </summary>
    [SerializeField]
    protected Vector2 m_fadeOutPosition = Vector2.zero;


    //======================================
    // システム関数
    //======================================

    // Use this for initialization
    #region LIFE_CYCLE
    protected override void _OnAwake()
    {
        // Registering in Awake makes IsOnModal count the modal before its Start and fade-in run.
        _AddModal();

        ModalState = State.None;

        m_basePosition = transform.localPosition;
    }

    /// <summary>
    /// 破棄時動作
    /// </summary>
    protected override void _OnDestroy()
    {
        // Removes the modal even when it is destroyed without passing through _OnCloseFinished, so
        // IsOnModal stops counting it.
        _RemoveModal();
    }

    protected override void _OnStart()
    {
        ModalState = State.Open;

        this.transform.localPosition = m_fadeInPosition;

        // The alpha is forced to 0 because _FadeStart takes its start value from this UIRect's
        // alpha. If the alpha were left at 1 it would already equal the target, and the fade-in
        // would finish at once.
        UIRect _ui = this.gameObject.GetComponentInChildren<UIRect>();
        if (_ui != null)
        {
            _ui.alpha = 0f;
        }


        // Reaching Idle here is what lets OnClose work. The position snaps to m_basePosition
        // because the slide ends at the origin, not at the placed position.
        FadeIn(() =>
        {
            this.ModalState = State.Idle;
            this.transform.localPosition = m_basePosition;
        }
        );
    }

    protected override void _OnUpdate()
    {
        base._OnUpdate();
    }

    /// <summary>
    /// _to stays at the origin in every state, and None or Idle also start from the origin.
    /// Example: with m_fadeInPosition (0,-100), a fade-in value of 0.5 gives y -50. During Close
    /// the value falls to 0, so the modal moves from the origin toward m_fadeOutPosition. Z is kept
    /// from the current local position.
    /// </summary>
    protected override void _OnFadeUpdate(float i_value)
    {
        Vector2 _from = Vector2.zero;
        Vector2 _to = Vector2.zero;
        switch (this.ModalState)
        {
            case State.Open:
                _from = m_fadeInPosition;
                break;
            case State.Close:
                _from = m_fadeOutPosition;
                break;
        }

        Vector3 _pos = this.transform.localPosition;
        _pos.x = Mathf.Lerp(_from.x, _to.x, i_value);
        _pos.y = Mathf.Lerp(_from.y, _to.y, i_value);

        this.transform.localPosition = _pos;
    }
    #endregion

    //======================================
    // メソッド
    //======================================

    //モーダル一括管理用追加
    private void _AddModal()
    {
        if (m_instanceList == null)
        {
            m_instanceList = new List<ModalBaseNoBack>();
        }
        // The Contains check keeps one entry per instance even if _AddModal runs twice.
        if (m_instanceList.Contains(this) == false)
        {
            m_instanceList.Add(this);
        }
    }

    //モーダル一括管理用削除
    private void _RemoveModal()
    {
        //基本呼ばれない
        if (m_instanceList == null)
            return;
        m_instanceList.Remove(this);
    }


    /// <summary>
    /// モーダルインスタンスリストをクリアする
    /// 注意：クリア後にモーダルを一括チェックしているものが動かないので、ModalBaseNoBack.IsOnModal()は使用できない
    /// </summary>
    public static void ClearModalInstance()
    {
        if (m_instanceList != null)
        {
            m_instanceList.Clear();
        }
    }


    //子オブジェクト
    public GameObject Base
    {
        // Looks up the child tagged Base on first use and caches it. A failed lookup is not
        // cached, so it is retried on the next access.
        get
        {
            if (m_goBase == null)
            {
                m_goBase = GameExtention.FindChildTag(gameObject, "Base");
            }
            return m_goBase;
        }
        protected set
        {
            m_goBase = value;
            if (m_goBase != null)
            {
                m_goBase.tag = "Base";
            }
        }
    }





    /// <summary>
    /// 何かのモーダルが開いているか？
    /// </summary>
    /// <returns></returns>
    public static bool IsOnModal()
    {
        // True while at least one instance is registered. A modal counts from Awake until its
        // close finishes or it is destroyed, including while it is fading in or out.
        return m_instanceList != null && (0 < m_instanceList.Count);
    }




    /// <summary>
    /// モーダルの結果番号
    /// </summary>
    public int Result { get; set; }



    /// <summary>
    /// 結果通知用コールバックを登録する
    /// </summary>
    /// <param name="i_callback">受け取るResult</param>
    public void SetResultCallback(OnClosedCallback i_callback)
    {
        // Callbacks are combined, so several listeners each receive the result. Adding the same
        // callback twice makes it run twice.
        onClosedCallback += i_callback;
    }

    /// <summary>
    /// モーダルを閉じたときのコールバックを削除
    /// 別画面の表示などは、閉じた後に行う事
    /// </summary>
    /// <param name="i_callback"></param>
    public void RemoveResultCallback(OnClosedCallback i_callback)
    {
        onClosedCallback -= i_callback;
    }




    //======================================
    // イベントハンドラ
    //======================================
    /// <summary>
    /// モーダルを閉じるときに呼ばれる
    /// アニメーション込みで閉じる
    /// </summary>
    public virtual void OnClose()
    {
        // Only an Idle modal closes, so presses during fade-in, and a second press during
        // fade-out, are ignored and the close sound plays once.
        if (ModalState != State.Idle)
            return;

        PlaySeClose();

        _Close();
    }


    protected virtual void _Close()
    {
        ModalState = State.Close;

        // _OnCloseFinished runs when the fade-out tween ends. It runs immediately instead if the
        // UIRect alpha is already 0.
        FadeOut(_OnCloseFinished);
    }


    /// <summary>
    /// アニメーションが終わった後に呼ばれる
    /// （willDestroyより後で呼ばれる）
    /// </summary>
    public virtual void _OnCloseFinished()
    {
        ModalState = State.None;

        // 結果を発行する
        if (onClosedCallback != null)
        {
            // Listeners run before the modal is removed and destroyed, so they can still read its
            // members. Clearing the delegate afterwards gives each listener the result only once.
            onClosedCallback.Invoke(this, Result);
            onClosedCallback = null;
        }

        // Removed here as well as in _OnDestroy because Destroy takes effect later, and IsOnModal
        // should turn false as soon as the close completes.
        m_instanceList.Remove(this);
        Destroy(gameObject);
    }
    //======================================
    // ユーティリティ関数
    //======================================


    /// <summary>
    /// ボタンにコールバックを設定する
    /// </summary>
    /// <param name="i_buttonName"></param>
    /// <param name="i_target"></param>
    /// <param name="i_methodName"></param>
    /// <param name="i_args"></param>
    /// <returns></returns>
    public UIButton SetButtonClickEvent(string i_buttonName, MonoBehaviour i_target, string i_methodName, params UnityEngine.Object[] i_args)
    {
        // Finds the button among this modal's children by name, then passes it to the GameObject
        // overload.
        return SetButtonClickEvent(GameExtention.FindChild(gameObject, i_buttonName), i_target, i_methodName, i_args);
    }

    /// <summary>
    /// ボタンにコールバックを設定する
    /// </summary>
    /// <param name="i_button"></param>
    /// <param name="i_target"></param>
    /// <param name="i_methodName"></param>
    /// <param name="i_args"></param>
    /// <returns></returns>
    public UIButton SetButtonClickEvent(GameObject i_button, MonoBehaviour i_target, string i_methodName, params UnityEngine.Object[] i_args)
    {
        UIButton _btn = i_button.GetComponent<UIButton>();
        DebugUtility.Assert(_btn != null, "指定オブジェクトに UIButton の コンポーネントが見つかりません");

        // Each entry of i_args is assigned by position to the delegate's parameters. They must
        // follow the target method's parameter order and must not outnumber its parameters.
        EventDelegate _del = new EventDelegate(i_target, i_methodName);
        for (int i = 0; i < i_args.Length; i++)
        {
            _del.parameters[i].obj = i_args[i];
        }
        _btn.onClick.Add(_del);

        return _btn;
    }

    public void PlaySeButtonOn()
    {
        GO.SE.Play((int)PlaySoundSe.No.OK);
    }

    public void PlaySeChange()
    {
        GO.SE.Play((int)PlaySoundSe.No.Close);
    }

    public void PlaySeClose()
    {
        GO.SE.Play((int)PlaySoundSe.No.Close);
    }


    public GameObject SetThumbnail(GameObject i_parentObject, string i_unitId)
    {
        // The thumbnail goes under the child of i_parentObject tagged Thumb. Without such a child
        // nothing is created and null is returned.
        GameObject _thumbParent = GameExtention.FindChildTag(i_parentObject, "Thumb");
        if (_thumbParent == null)
        {
            DebugUtility.Log("ModalScrollView : サムネイル貼りつけ場所が見つかりませんでした");
            return null;
        }
        GameObject _thumb = NGUITools.AddChild(_thumbParent, GO.GetClonePrefab(Game.GlobalObjects.GamePrefab.pfThumbnail));
        Thumbnail _c = _thumb.GetComponent<Thumbnail>();
        _c.SetUnitID(i_unitId);
        _c.isShadow = false;
        return _thumb;
    }

}
