/*
 * Fills and runs a notice modal whose text depends on a message data name. SetModalText stores the
 * target object, name and sub number, and drawText writes the labels once both the object and the
 * name are present, retrying from every update until then. The start hook picks a one- or
 * two-button layout. The buttons and the close path set Result from ResultNo, and when closing
 * finishes the game controller is told which MsgType closed.
 */
using System;
using UnityEngine;
using Game;

public class ModalGnmInfo : ModalBase
{
	/// <summary>
	/// Read at start: true shows the two-button layout BtnLayout2L(014) and hides the one-button
	/// layout, false does the reverse.
	/// </summary>
	private bool m_is2Button;
	/// <summary>
	/// Set once drawText has written the labels, so the per-frame call does nothing after that.
	/// </summary>
	private bool m_complete;

	private int m_sub;
	private GameObject m_Modal;
	private string m_dataName = string.Empty;

	public string UnitId {private get; set;}
	public bool IsNew {private get; set;}
	public int MsgType {private get; set;}

	public bool Is2Button {
		get { return m_is2Button; }
		set { m_is2Button = value; }
	}

	public enum ResultNo
	{
		OneMore,
		Back,
		Cancel,
	}

	protected override void _OnStart()
	{
		base._OnStart();

		// Either layout may be absent from the prefab, and an absent one is skipped without error.
		GameObject button1L = GameExtention.FindChild(Base, "BtnLayout1L(013)");
		GameObject button2L = GameExtention.FindChild(Base, "BtnLayout2L(014)");
		if(button1L != null){
			button1L.SetActive(!Is2Button);
		}
		if(button2L != null){
			button2L.SetActive(Is2Button);
		}
	}

	protected override void _OnUpdate()
	{
		base._OnUpdate();
		drawText();
	}

	/// <summary>
	/// The modal's own close path counts as Back and plays the close sound; OnButton1 gives the
	/// same result without the sound.
	/// </summary>
	public override void OnClose()
	{
		Result = (int)ResultNo.Back;
		PlaySeClose();
		base.OnClose();
	}

	/// <summary>
	/// MsgType is reported to the game controller before the base close-finished handling runs.
	/// </summary>
	public override void _OnCloseFinished(){
		GameController gc = GlobalObjects.Instance.GC;
		gc.CheckGnmMessageClose( MsgType );
		base._OnCloseFinished();
	}

	public void OnButton1()
	{
		Result = (int)ResultNo.Back;
		base.OnClose();
	}

	public void OnButton2()
	{
		Result = (int)ResultNo.Cancel;
		base.OnClose();
	}

	#region GnmMessageInfo
	/// <summary>
	/// This can be called before or after the modal starts. Because drawText also runs from each
	/// update, the labels appear on whichever call first finds both the object and the name set.
	/// </summary>
	public void SetModalText(GameObject i_Modal, GnmMsg _data)
	{
		m_Modal = i_Modal;
		m_dataName = _data.dataName;
		m_sub = _data.sub;

		drawText();
	}

	private void drawText()
	{
		// Text keys are built by adding _000 to _005 to m_dataName. The mission and stall-opening
		// names get custom fills, and every other name uses the generic layout in the last branch.
		if(m_complete == false && m_Modal != null && m_dataName != string.Empty){
		MessageData messageData = GlobalObjects.Instance.MsgMaster;	// メッセージデータ取得
			if(m_dataName == "KEY_Gnm_Misson"){
				// ミッション達成の場合
				GameExtention.SetChildLabelText( m_Modal, "tx_info_ttl_#442200", messageData.GetText(m_dataName+"_000") );
				GameExtention.SetChildLabelText( m_Modal, "tx_info_top_#442200", messageData.GetText(m_dataName+"_001") );
				// m_sub is zero-padded to three digits, so sub 7 looks up KEY_karuta_ttl_007 and
				// inserts that text into the _002 format.
				GameExtention.SetChildLabelText( m_Modal, "tx_info_sub_#442200", string.Format(messageData.GetText(m_dataName+"_002"),messageData.GetText("KEY_karuta_ttl_"+string.Format("{0:000}",m_sub))) );
				GameExtention.SetChildLabelText( m_Modal, "tx_info_text_#442200", string.Format(messageData.GetText(m_dataName+"_003"),messageData.GetText("KEY_misson_"+string.Format("{0:000}",m_sub))) );
			}else if(m_dataName == "KEY_Gnm_YataiOpen"){
				// 屋台解放の場合
				AssetUnitMaster.Data assetData = GlobalObjects.Instance.UM.GetData( UnitId );
				GameExtention.SetChildLabelText( m_Modal, "tx_info_ttl_#442200", messageData.GetText(m_dataName+"_000") );
				GameExtention.SetChildLabelText( m_Modal, "tx_info_top_#442200", string.Format(messageData.GetText(m_dataName+"_001"),assetData.name) );
				int yatai_use_count = GlobalObjects.Instance.UD.GetYataiCount();
				int yatai_max = GlobalObjects.Instance.UD.GetYataiMax();
				GameExtention.SetChildLabelText( m_Modal, "tx_info_sub_#442200", string.Format(messageData.GetText(m_dataName+"_002"), yatai_use_count, yatai_max) );
				// The body line is chosen in this order: unit_0018 always gets _005, a full count
				// such as 5 of 5 gets _004, and anything else gets _003.
				if(UnitId == "unit_0018"){
					GameExtention.SetChildLabelText( m_Modal, "tx_info_text_#442200", messageData.GetText(m_dataName+"_005") );
				}else if(yatai_use_count >= yatai_max){
					GameExtention.SetChildLabelText( m_Modal, "tx_info_text_#442200", messageData.GetText(m_dataName+"_004") );
				}else{
					GameExtention.SetChildLabelText( m_Modal, "tx_info_text_#442200", messageData.GetText(m_dataName+"_003") );
				}
			}else{
				GameExtention.SetChildLabelText( m_Modal, "tx_info_ttl_#442200", messageData.GetText(m_dataName+"_000") );
				GameExtention.SetChildLabelText( m_Modal, "tx_info_top_#442200", messageData.GetText(m_dataName+"_001") );

				// A positive sub fills the _002 format with the previous and current value, so sub
				// 3 gives 2 and 3; zero or below clears the line.
				if(m_sub > 0){
					GameExtention.SetChildLabelText( m_Modal, "tx_info_sub_#442200", string.Format(messageData.GetText(m_dataName+"_002"), m_sub-1, m_sub) );
				}else{
					GameExtention.SetChildLabelText( m_Modal, "tx_info_sub_#442200", string.Empty );
				}
				GameExtention.SetChildLabelText( m_Modal, "tx_info_text_#442200", messageData.GetText(m_dataName+"_003") );
			}
			m_complete = true;
		}
	}
	#endregion
}
