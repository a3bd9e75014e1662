/*
 * Runs a small self-closing message popup with its own state machine. It starts at its fade-in
 * offset, fades in to the position captured on awake and goes Idle, then counts m_endtime down
 * once per update. When the count runs out it tells the controller's mini message to close and
 * fades out before destroying itself. The label text is written on the first start or update that
 * finds the child tagged Base.
 */
using System;
using UnityEngine;
using Game;

public class ModalMiniMsg : ObjectBase {
	#region Public Types
	public enum State
	{
		None,
		Open,
		Idle,
		Close,
	}
	#endregion

	private bool m_SetComplete=false;

	#region Serialized Field
	[SerializeField]
	protected Vector2 m_fadeInPosition = Vector2.zero;
	[SerializeField]
	protected Vector2 m_fadeOutPosition = Vector2.zero;
	#endregion

	#region Field
	protected Vector3 m_basePosition;
	/// <summary>
	/// Must be set by the caller before start or an update; only SetMainText reads it.
	/// </summary>
	public string m_text{private get; set;}
	/// <summary>
	/// Counted in update calls, not seconds: a value of 60 closes after 60 updates, and zero or
	/// less means no automatic close.
	/// </summary>
	public float m_endtime{private get; set;}
	#endregion

	public State ModalState {
		get;
		protected set;
	}

	#region MonoBehaviour Method
	protected override void _OnAwake() {
		ModalState = State.None;
		m_basePosition = transform.localPosition;
	}
	private void SetMainText()
	{
		if(m_SetComplete == false){
			GameObject mainObj = GameExtention.FindChildTag(gameObject, "Base" );	// ベースを覚えておく
			if( mainObj != null ){
				GameExtention.SetChildLabelText(mainObj, "tx_infomsg_#442200", m_text );	// コメント
				m_SetComplete = true;
			}
		}
	}

	protected override void _OnStart() {
		base._OnStart();
		SetMainText();
		ModalState = State.Open;
		transform.localPosition = m_fadeInPosition;
		// クローズ用UI調整
		UIRect urect = gameObject.GetComponentInChildren<UIRect>();
		if (urect != null)
			urect.alpha = 0f;

		FadeIn( () => {
			ModalState = State.Idle;
			transform.localPosition = m_basePosition;
		});
	}

	protected override void _OnUpdate() {
		base._OnUpdate();
		SetMainText();
		if(m_endtime > 0){
			m_endtime--;
			if(m_endtime <= 0){
				GameController gc = GlobalObjects.Instance.GC;
				gc.m_GsmMini.CloseGnmMessage();
				OnClose();
			}
		}
	}

	/// <summary>
	/// Moves from the state's start offset toward zero by i_value; for example, a fade-in offset of
	/// (0,-100) at 0.5 gives (0,-50). States other than Open and Close keep both ends at zero.
	/// </summary>
	protected override void _OnFadeUpdate(float i_value) {
		Vector2 startPos = Vector2.zero;
		Vector2 endPos = Vector2.zero;
		switch(ModalState){
			case State.Open:
				startPos = m_fadeInPosition;
				break;

			case State.Close:
				startPos = m_fadeOutPosition;
				break;
		}

		Vector3 pos = transform.localPosition;
		pos.x = Mathf.Lerp( startPos.x, endPos.x, i_value );
		pos.y = Mathf.Lerp( startPos.y, endPos.y, i_value );
		transform.localPosition = pos;
	}

	/// <summary>
	/// Ignored unless the state is Idle, so a close during the opening fade, or a second close, has
	/// no effect.
	/// </summary>
	public virtual void OnClose() {
		if (ModalState == State.Idle) {
			_Close();
		}
	}

	protected virtual void _Close() {
		ModalState = State.Close;
		FadeOut( _OnCloseFinished );
	}
	public virtual void _OnCloseFinished() {
		ModalState = State.None;
		Destroy(gameObject);
	}
	#endregion
}
