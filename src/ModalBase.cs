/*
 * Base for modal dialogs that keeps every live modal in a static list, treating the last entry as
 * topmost, and shares one ModalBack backdrop among them. Awake registers the modal and, when it
 * wants a backdrop, creates or reuses it beneath it. Destroy unregisters it and moves the backdrop
 * under a remaining modal that wants one, or fades it out if none remain. Start slides and fades
 * the modal in and marks it Idle. OnClose, or Escape on the topmost modal, fades it out, reports
 * Result to the callbacks and destroys it.
 */
using UnityEngine;
using System.Collections.Generic;
using UniLinq;
using Game;

/// <summary>
/// モーダルベース
/// </summary>
public class ModalBase : ObjectBase
{
	#region デリゲート定義
	public enum State
	{
		None,
		Open,
		Idle,
		Close
	}

	public delegate void OnClosedCallback(ModalBase i_base, int i_resultNo);
	/// <summary>
	/// Multicast; fires once on close and is then cleared.
	/// </summary>
	private OnClosedCallback onClosedCallback;
	#endregion

	#region インスタンス参照用
	/// <summary>
	/// Static and shared by every modal; it lasts until ClearModalInstance empties it.
	/// </summary>
	private static List<ModalBase>	m_instanceList;
	private static GameObject		m_backArea;
	#endregion

	#region プロパティ
	/// <summary>
	/// Read in _AddModal during Awake; later changes only matter when a modal is removed and the
	/// backdrop is reassigned.
	/// </summary>
	[SerializeField] protected bool			m_isBackArea = true;
	[SerializeField] protected Vector2		m_fadeInPosition = Vector2.zero;
	[SerializeField] protected Vector2		m_fadeOutPosition = Vector2.zero;

	public bool IsBackkey { get; protected set; }
	public State ModalState { get; protected set; }
	public bool IsBackArea { get { return m_isBackArea; } set { m_isBackArea = value; } }

	/// <summary>
	/// Captured in Awake and restored once the fade-in finishes.
	/// </summary>
	protected Vector3 m_basePosition;
	#endregion

	protected override void _OnAwake()
	{
		_AddModal();
		IsBackkey = true;
		ModalState = State.None;
		m_basePosition = this.transform.localPosition;
	}

	protected override void _OnDestroy()
	{
		_RemoveModal();
	}

	protected override void _OnStart()
	{
		this.ModalState = State.Open;
		this.transform.localPosition = m_fadeInPosition;

		// モーダルが表示されません
		// GNM 、エディタ上でモーダルの　alpaha 値を0にしているので、フェード時に戻して上げます
		UIRect ui = this.gameObject.GetComponentInChildren<UIRect>();
		if (ui != null) {
			ui.alpha = 0.0f;
		}

		base.FadeIn( () => {
			this.ModalState = State.Idle;
			this.transform.localPosition = m_basePosition;
		});
	}

	protected override void _OnUpdate()
	{
		base._OnUpdate();
		// Only the most recently added modal reacts to Escape, and OnClose then ignores it unless
		// Idle.
		if (IsBackkey && m_instanceList.Last().Equals(this) && Input.GetKeyDown( KeyCode.Escape ))
		{
			this.OnClose();
		}
	}

	protected override void _OnFadeUpdate(float i_value)
	{
		Vector2 srcPos = Vector2.zero;
		// The target is always zero, so x and y run from the fade-in or fade-out position toward
		// the local origin. In Idle or None both ends are zero. Fade-in (0, -100) at 0.5 gives (0,
		// -50).
		Vector2 endPos = Vector2.zero;
		switch (ModalState) {
		case State.Open:	srcPos = m_fadeInPosition;	break;
		case State.Close:	srcPos = m_fadeOutPosition;	break;
		}

		Vector3 pos = this.transform.localPosition;
		pos.x = Mathf.Lerp( srcPos.x, endPos.x, i_value );
		pos.y = Mathf.Lerp( srcPos.y, endPos.y, i_value );
		this.transform.localPosition = pos;
	}

	private void _AddModal()
	{
		if( m_instanceList == null ) { m_instanceList = new List<ModalBase>(); }
		// Repeat registration is ignored; the backdrop is created once from the clone prefab and
		// kept in a static field.
		if( !m_instanceList.Contains(this) )
		{
			m_instanceList.Add(this);
			
			if( m_isBackArea )
			{
				if (m_backArea == null)
				{
					m_backArea = GameObject.Instantiate(SingletonMonoBehaviour<GlobalObjects>.Instance.GetClonePrefab( GlobalObjects.GamePrefab.pfModalBack));
				}
				m_backArea.GetComponent<ModalBack>().Begin(this);
			}
		}
	}

	private void _RemoveModal()
	{
		if( m_instanceList == null ) { return; }

		m_instanceList.Remove(this);
		if( m_instanceList.Count > 0 )
		{
			if( m_backArea != null )
			{
				// Returns false once it has placed the backdrop under a modal with IsBackArea set,
				// true otherwise.
				m_instanceList.ForeachRB(_t => {
					if( _t.IsBackArea )
					{
						m_backArea.GetComponent<ModalBack>().Begin(_t);
						return false;
					}
					return true;
				});
			}
		}
		else
		{
			if( m_backArea != null )
			{
				// The backdrop is only deactivated, so the next modal reuses it.
				m_backArea.GetComponent<ModalBack>().End();
			}
		}
	}

	/// <summary>
	/// Forgets all registrations and destroys the backdrop, but leaves the modal objects themselves
	/// alive.
	/// </summary>
	public static void ClearModalInstance()
	{
		if (m_instanceList != null) {
			m_instanceList.Clear();
		}
		//残っていれば
		if (m_backArea != null) {
			GameObject.DestroyObject (m_backArea);
			m_backArea = null;
		}
	}

	private GameObject m_goBase;
	public GameObject Base
	{
		get {
			// Found by the Base tag on first use and cached; the setter retags the new object.
			if( m_goBase == null ) { m_goBase = gameObject.FindChildTag("Base"); }
			return m_goBase;
		}

		protected set {
			m_goBase = value;
			if( m_goBase != null ) { m_goBase.tag = "Base"; }
		}
	}
    
    public static bool IsOnModal()
	{
        return m_instanceList != null && m_instanceList.Count > 0;
	}
    
	/// <summary>
	/// モーダル終了時の選択肢
	/// 0 : 無指定
	/// 1 : 第一選択肢(左のボタンなど)
	/// :
	/// : 
	/// </summary>
	public int Result { get; set; }

	public void SetResultCallback(OnClosedCallback i_callback)
	{
		// Uses +=, so several callbacks can be chained and each one receives Result.
		onClosedCallback += i_callback;
	}
	public void RemoveResultCallback(OnClosedCallback i_callback)
	{
		onClosedCallback -= i_callback;
	}

	public virtual void OnClose()
	{
		// Ignores calls during the opening or closing fade, so a modal closes only once.
		if( ModalState != State.Idle ) { return; }
		PlaySeClose();
		_Close();
	}
	
	/// <summary>
	/// モーダルを閉じる時の処理
	/// </summary>
	protected virtual void _Close()
	{
		this.ModalState = State.Close;
		base.FadeOut(_OnCloseFinished);
	}
	public virtual void _OnCloseFinished()
	{
		this.ModalState = State.None;
		if( onClosedCallback != null )
		{
			// Callbacks run before the object is destroyed. _OnDestroy then removes it from the
			// list again, a no-op, and reassigns the backdrop.
			onClosedCallback( this, Result );
			onClosedCallback = null;
		}
		m_instanceList.Remove(this);
		Destroy( this.gameObject );
	}

	/// <summary>
	/// ボタンイベントを登録する
	/// </summary>
	/// <returns>登録されたボタンを返す</returns>
	/// <param name="i_buttonName">ボタン名</param>
	/// <param name="i_target">メッセージを受け取るクラスのポインタ参照(大抵thisで問題ない)</param>
	/// <param name="i_methodName">メッセージを受け取る関数名</param>
	/// <param name="i_args">引数(一つまで)</param>
	public UIButton SetButtonClickEvent(string i_buttonName, MonoBehaviour i_target, string i_methodName, params UnityEngine.Object[] i_args)
	{
		return SetButtonClickEvent( gameObject.FindChild(i_buttonName), i_target, i_methodName, i_args );
	}

	public UIButton SetButtonClickEvent(GameObject i_button, MonoBehaviour i_target, string i_methodName, params UnityEngine.Object[] i_args)
	{
		var button = i_button.GetComponent<UIButton>();
		DebugUtility.Assert( button != null, "指定オブジェクトに UIButton の コンポーネントが見つかりません" );
		var func = new EventDelegate( i_target, i_methodName );
		// Each argument fills the matching EventDelegate parameter, so the target method needs at
		// least as many parameters as arguments given.
		for( var i=0; i<i_args.Length; i++)
		{
			func.parameters[i].obj = i_args[i];
		}
		button.onClick.Add (func);

		return button;
	}


	/// <summary>
	/// 決定ボタンを押した時のSE
	/// </summary>
	public void PlaySeButtonOn()
	{
		SingletonMonoBehaviour<GlobalObjects>.Instance.SE.Play((int)PlaySoundSe.SeType.Touch);
	}

	/// <summary>
	/// 変更時のSE
	/// </summary>
	public void PlaySeChange()
	{
		SingletonMonoBehaviour<GlobalObjects>.Instance.SE.Play((int)PlaySoundSe.SeType.Touch);
	}

	/// <summary>
	/// 閉じる時のSE
	/// </summary>
	public void PlaySeClose()
	{
		SingletonMonoBehaviour<GlobalObjects>.Instance.SE.Play((int)PlaySoundSe.SeType.TouchCancel);
	}

	/// <summary>
	/// サムネイルを指定したオブジェクトに生成する
	/// </summary>
	/// <param name="i_parentObject">親になるオブジェクト</param>
	/// <param name="i_unitId">ユニットのID</param>
	public GameObject SetThumbnail(GameObject i_parentObject, string i_unitId)
	{
		var unitThumb = i_parentObject.FindChildTag("Thumb");
		// Returns null when the parent has no child tagged Thumb.
		if( unitThumb == null )
		{
			DebugUtility.Log("ModalScrollView : サムネイル貼りつけ場所が見つかりませんでした" );
			return null;
		}

		// The thumbnail prefab is instantiated as a child of the Thumb object, with its shadow
		// turned off.
		var unitMark = NGUITools.AddChild( unitThumb, SingletonMonoBehaviour<GlobalObjects>.Instance.GetClonePrefab(GlobalObjects.GamePrefab.pfThumbnail) );
		var thumb = unitMark.GetComponent<Thumbnail>();
		thumb.SetUnitID( i_unitId );
		thumb.isShadow = false;

		return unitMark;
	}
}
