/*
 * Shows a speech-bubble marker that loops through Open, Idle, Close and Wait, then opens again.
 * Each update runs UpdateFukidasi and then timeSft. UpdateFukidasi grows or shrinks the scale and
 * offset while the bubble is opening or closing. timeSft counts m_endtime down once per update
 * and, at zero, calls SetState to move to the next state and load that state's frame count.
 * SetOpenFukidasi resets the bubble to the base position that SetInitPosition computes.
 * TouchFukidasi lets a tap during Wait reopen the bubble before the wait runs out.
 */
using UnityEngine;

// 吹き出しマーク

public class FukidasiMark : ObjectBase
{
	/// <summary>
	/// In Idle and Wait, UpdateFukidasi leaves size and offset unchanged but still writes them to
	/// the transform every frame.
	/// </summary>
	public enum State
	{
		None,
		Open,
		Idle,
		Close,
		Wait,
	}
	public State ModalState { get; protected set; }

	/// <summary>
	/// Counted in updates, not seconds; a value of 0 means no countdown is running.
	/// </summary>
	float		m_endtime;
	/// <summary>
	/// Derived from the stall's grid coordinates in SetInitPosition; every reopen snaps the
	/// position back here.
	/// </summary>
	float		m_basex;	//基準座標
	float		m_basey;	
	float		m_posx;		//動作
	float		m_posy;		
	/// <summary>
	/// Offset that builds up each frame while opening and is taken away while closing; it is added
	/// to m_posx/m_posy when placing the bubble.
	/// </summary>
	float		m_sftx;		//偏差
	float		m_sfty;		
	float		m_size;
	GameObject	m_thumbObj;

	protected override void _OnAwake ()
	{
		this.ModalState = State.None;
	}
	
	protected override void _OnStart ()
	{
		base._OnStart ();
		this.SetOpenFukidasi ();
	}

	protected override void _OnUpdate ()
	{
		base._OnUpdate ();
		this.UpdateFukidasi ();
		this.timeSft ();
	}


	/// <summary>
	/// Worked example: an Open phase of 10 updates adds 10 × CONFIG_GNM_SIZE_SFT to the scale.
	/// Close subtracts the same step each frame, and the scale stops at 0. The offset has no such
	/// floor, so it returns to zero only if Close lasts as many frames as Open.
	/// </summary>
	void UpdateFukidasi ()
	{
		switch (this.ModalState) {
		case State.Open:
			this.m_size += Game.Config_Gnm.CONFIG_GNM_SIZE_SFT;
			this.m_sftx += Game.Config_Gnm.CONFIG_GNM_POS_SFT_X;
			this.m_sfty += Game.Config_Gnm.CONFIG_GNM_POS_SFT_Y;
			break;
		case State.Close:
			this.m_size -= Game.Config_Gnm.CONFIG_GNM_SIZE_SFT;
			if (m_size < 0) {
				m_size = 0;
			}
			this.m_sftx -= Game.Config_Gnm.CONFIG_GNM_POS_SFT_X;
			this.m_sfty -= Game.Config_Gnm.CONFIG_GNM_POS_SFT_Y;
			break;
		}
		this.transform.localScale = new Vector3 (this.m_size, this.m_size, 1);
		this.transform.localPosition = new Vector3 (this.m_posx + this.m_sftx, this.m_posy + this.m_sfty, 1);
	}

	// 吹き出しを削除
	public void DeleteFukidasi ()
	{
		this.ModalState = State.None;
		this.m_endtime = 0;
		if (this.m_thumbObj != null) {
			UnityEngine.Object.Destroy (this.m_thumbObj);
		}

		UnityEngine.Object.Destroy (this.gameObject);
	}

	//　サムネを作成する

	public void SetThumbnail (GameObject i_obj, string i_unitId)
	{
		// Clones the thumbnail prefab under i_obj's child tagged "Thumb", then sets the unit ID
		// and turns the shadow off.
		GameObject obj = GameExtention.FindChildTag (i_obj, "Thumb");
		GameObject thumb = NGUITools.AddChild (obj, GO.GetClonePrefab (Game.GlobalObjects.GamePrefab.pfThumbnail));
		if (thumb != null) {
			Thumbnail thumbnail = thumb.GetComponent<Thumbnail> ();
			thumbnail.SetUnitID (i_unitId);
			thumbnail.isShadow = false;

		}
	}

	//　初期位置を設定する
	public void SetInitPosition (int i_yataiNo)
	{
		// The stall number indexes the user's stall list. Example: grid x = 2 gives 2 ×
		// CONFIG_GNM_BASE_POS_X + CONFIG_GNM_BASE_SFT_X.
		var userYataiData = SingletonMonoBehaviour<Game.GlobalObjects>.Instance.UD.data.game.userYataiData [i_yataiNo];
		m_basex = userYataiData.yataiData.x * Game.Config_Gnm.CONFIG_GNM_BASE_POS_X + Game.Config_Gnm.CONFIG_GNM_BASE_SFT_X;
		m_basey = userYataiData.yataiData.y * Game.Config_Gnm.CONFIG_GNM_BASE_POS_Y + Game.Config_Gnm.CONFIG_GNM_BASE_SFT_Y;
		m_posx = m_basex;
		m_posy = m_basey;
		m_sftx = 0;
		m_sfty = 0;
		this.transform.localPosition = new Vector3 (this.m_posx, this.m_posy, 1);
		var sprite = this.gameObject.GetComponentInChildren<UISprite>();
		if (sprite != null) {
			sprite.alpha = 0.8f;
		}
	}
	//タイムシフト
	void timeSft ()
	{
		// SetState receives the state that just ended and chooses what follows, so the timer must
		// reach zero exactly once per phase.
		if (m_endtime > 0) {
			m_endtime--;
			if (m_endtime <= 0) {
				this.SetState (this.ModalState);
			}
		}
	}

	/// <summary>
	/// Each case sets the next state and its duration. Wait leads back to Open through
	/// SetOpenFukidasi, so the cycle repeats on its own.
	/// </summary>
	void SetState (State i_state)
	{
		switch (i_state) {
		case State.Open:
			this.ModalState = State.Idle;	
			m_endtime = Game.Config_Gnm.CONFIG_FUKIDASI_TIME_IDLE;
			break;
		case State.Idle:	
			this.ModalState = State.Close;	
			m_endtime = Game.Config_Gnm.CONFIG_FUKIDASI_TIME_CLOSE;
			break;
		case State.Close:	
			this.ModalState = State.Wait;	
			m_endtime = Game.Config_Gnm.CONFIG_FUKIDASI_TIME_WAIT;
			break;
		case State.Wait:	
			this.SetOpenFukidasi ();
			break;
		}
	}

	//　吹き出し開く初期化
	void SetOpenFukidasi ()
	{
		this.ModalState = State.Open;
		m_endtime = Game.Config_Gnm.CONFIG_FUKIDASI_TIME_OPEN;
		// Starting from scale 0 lets the Open phase grow the bubble from nothing.
		m_size = 0;
		m_posx = m_basex;
		m_posy = m_basey;
		m_sftx = 0;
		m_sfty = 0;
		this.transform.localScale = new Vector3 (this.m_size, this.m_size, 1);
		this.transform.localPosition = new Vector3 (this.m_posx, this.m_posy, 1);
	}

	//　吹き出しをタッチ
	public void TouchFukidasi ()
	{
		// Touches in any other state are ignored.
		if (this.ModalState == State.Wait) {
			SetOpenFukidasi ();
		}
	}
}
