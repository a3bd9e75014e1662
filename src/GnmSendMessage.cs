/*
 * Queues in-game messages and releases them one at a time. The SetGnmMessage overloads enqueue a
 * GnmMsg, with text defaulting to empty, sub to 0 and time to 60. CheckQueue_GnmMessage returns
 * true only when no message is showing and the queue has items, and it then sets the showing flag.
 * The caller then calls DeQueue_GnmMessage, and must call CloseGnmMessage before another message
 * is released.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;		//List

using Game;

//-------------------------------------
/// <summary>
/// ゲームメッセージ
/// </summary>
//=====================================
public class GnmSendMessage
{
	#region フィールド

	private Queue<GnmMsg>		m_data;
	private bool				m_msgOn;

	#endregion

	#region Public

	//-----------------------------------
	// コンストラクタ・デストラクタ
	//===================================
	public GnmSendMessage()
	{
		m_data = new Queue<GnmMsg> ();
		m_msgOn = false;
	}

	//-----------------------------------
	// 初期化
	//===================================
	public void InitGnmMessage()
	{
		while( m_data.Count > 0 ) {
			m_data.Dequeue();
		}
		m_msgOn = false;
	}

	public void SetGnmMessage( string i_dataName, int i_sub )
	{
		GnmMsg dat = new GnmMsg ();
		dat.dataName = i_dataName;
		dat.text = string.Empty;
		dat.sub = i_sub;
		dat.time = 60f;
		m_data.Enqueue (dat);
	}

	public void SetGnmMessage( string i_dataName, string i_text, float i_time )
	{
		GnmMsg dat = new GnmMsg ();
		dat.dataName = i_dataName;
		dat.text = i_text;
		dat.sub = 0;
		dat.time = i_time;
		m_data.Enqueue (dat);
	}

	public void SetGnmMessage( string i_dataName, string i_text, int i_sub )
	{
		GnmMsg dat = new GnmMsg ();
		dat.dataName = i_dataName;
		dat.text = i_text;
		dat.sub = i_sub;
		dat.time = 60f;
		m_data.Enqueue (dat);
	}

	public void SetGnmMessage( string i_dataName, string i_text, int i_sub, float i_time )
	{
		GnmMsg dat = new GnmMsg ();
		dat.dataName = i_dataName;
		dat.text = i_text;
		dat.sub = i_sub;
		dat.time = i_time;
		m_data.Enqueue (dat);
	}

	public void CloseGnmMessage()
	{
		m_msgOn = false;
	}

	public bool CheckQueue_GnmMessage()
	{
		if( m_msgOn == false && m_data.Count > 0 ) {
			m_msgOn = true;
			return true;
		}
		return false;
	}

	public GnmMsg DeQueue_GnmMessage()
	{
		// Queue.Dequeue throws on an empty queue, so call this only after CheckQueue_GnmMessage
		// has returned true.
		return m_data.Dequeue ();
	}

	#endregion
}
