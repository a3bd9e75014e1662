/*
 * Displays one secret entry's title and text and reports which way the user leaves it. The owner
 * calls SetModalData with the modal object and entry number, the text is drawn on the first update
 * after that, and the buttons close with Back, Next or Home.
 */
using UnityEngine;
using Game;

public class ModalSecretShow : ModalBase
{
	public int MsgNo {private get; set;}

	private GameObject m_Modal;
	private bool m_complete;

	public enum ResultNo
	{
		Back,
		Next,
		Home,
	}

	protected override void _OnStart()
	{
		base._OnStart();
	}

	protected override void _OnUpdate()
	{
		base._OnUpdate();
		// Retries on each update until SetModalData has supplied the object.
		if(m_complete == false){
			DrawData();
		}
	}

	public override void OnClose()
	{
		// The generic close counts as Home and plays the close sound; Back and Next close without
		// it.
		Result = (int)ResultNo.Home;
		PlaySeClose();
		base.OnClose();
	}

	public void OnSecretBack()
	{
		Result = (int)ResultNo.Back;
		base.OnClose();
	}

	public void OnSecretNext()
	{
		Result = (int)ResultNo.Next;
		base.OnClose();
	}

	#region ModalData
	public void SetModalData( GameObject i_Modal, int i_msgNo )
	{
		m_Modal = i_Modal;
		MsgNo = i_msgNo;
	}

	private void DrawData()
	{
		if(m_Modal != null){
			MessageData messageData = GlobalObjects.Instance.MsgMaster;	// メッセージデータ取得
			string text_path = "KEY_secret_ttl_"+string.Format("{0:000}", MsgNo);
			GameExtention.SetChildLabelText(m_Modal, "tx_secret_title", messageData.GetText(text_path) );	// タイトル
			text_path = "KEY_secret_tx_"+string.Format("{0:000}", MsgNo);
			GameExtention.SetChildLabelText(m_Modal, "tx_secret_msg", messageData.GetText(text_path) );	// メッセージ文
			m_complete = true;
		}
	}
	#endregion
}
