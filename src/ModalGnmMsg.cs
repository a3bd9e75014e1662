/*
 * Shows a unit notice modal. The start hook sets the unit thumbnail and pops it in with an elastic
 * scale. drawText fills the title, unit name, sub line and closing line from the message master
 * once the target object, UnitId and data name are set, then shows the background for the player's
 * level of that unit. Drawing is retried every update until it succeeds once, and close finishing
 * reports MsgType to the game controller.
 */
using System;
using UnityEngine;
using Game;

public class ModalGnmMsg : ModalBase
{
	private bool m_complete;

	private int m_sub;
	private GameObject m_Modal;
	private string m_dataName = string.Empty;

	public enum ResultNo
	{
		OneMore,
		Back,
		Cancel,
	}

	public string UnitId {private get; set;}
	public bool IsNew {private get; set;}
	public int MsgType {private get; set;}

	protected override void _OnStart()
	{
		base._OnStart();
        GameObject thumbnailRoot = GameExtention.FindChildTag(gameObject, "Base");
		// 共通処理:サムネイル設定
		SetThumbnail(thumbnailRoot, UnitId);
		// The thumb scales from 30 percent up to its set size over half a second with an elastic
		// ease.
		iTween.ScaleFrom( GameExtention.FindChildTag(thumbnailRoot, "Thumb"),
			iTween.Hash("x", 0.3f, "y", 0.3f, "time", 0.5f, "delay", 0f, "easetype", iTween.EaseType.easeOutElastic ) );
	}

	protected override void _OnUpdate()
	{
		base._OnUpdate();
		drawText();
	}

	public override void OnClose()
	{
		Result = (int)ResultNo.Back;
		PlaySeClose();
		base.OnClose();
	}

	public override void _OnCloseFinished(){
		GameController gc = GlobalObjects.Instance.GC;
		gc.CheckGnmMessageClose( MsgType );
		base._OnCloseFinished();
	}

	#region GnmMessageInfo
	public void SetModalText(GameObject i_Modal, GnmMsg _data)
	{
		m_Modal = i_Modal;
		m_dataName = _data.dataName;
		m_sub = _data.sub;

		drawText();
	}
	private void drawText()
	{
		// UnitId must also be non-empty here, because both the unit master name and the user level
		// are looked up by it.
		if(m_complete == false && m_Modal != null && UnitId != string.Empty && m_dataName != string.Empty ){
			MessageData messageData = GlobalObjects.Instance.MsgMaster;	// メッセージデータ取得
			AssetUnitMaster.Data assetData = GlobalObjects.Instance.UM.GetData( UnitId );	// unit bg 情報
			GameExtention.SetChildLabelText( m_Modal, "tx_info_ttl_#442200", messageData.GetText(m_dataName+"_000") );
			GameExtention.SetChildLabelText( m_Modal, "tx_info_top_#442200", string.Format("{0}",assetData.name) );
			// Same sub rule as the info modal: sub 4 fills the _001 format with 3 and 4, and zero
			// or below leaves the line empty.
			if(m_sub > 0){
				GameExtention.SetChildLabelText( m_Modal, "tx_info_sub_#442200", string.Format(messageData.GetText(m_dataName+"_001"), m_sub-1, m_sub) );
			}else{
				GameExtention.SetChildLabelText( m_Modal, "tx_info_sub_#442200", string.Empty );
			}
			GameExtention.SetChildLabelText( m_Modal, "tx_info_end_#442200", messageData.GetText(m_dataName+"_002") );
			SaveData.UserUnitInfo userUnitInfo = GlobalObjects.Instance.UD.GetUnitInfo( UnitId );	// ユーザーデータ
			UpdateLvBg( userUnitInfo.lib.unitLv );
			m_complete = true;
		}
	}

	/// <summary>
	/// Activates only the background whose index equals i_lv among the five names under ItemBack;
	/// for example, level 2 shows ItemBack_Bg_Lv2. A level outside 0 to 4 hides all of them, and
	/// missing children are skipped.
	/// </summary>
	public void UpdateLvBg(int i_lv) {
		string[] objName = { "ItemBack_Bg_NON", "ItemBack_Bg_Lv1", "ItemBack_Bg_Lv2", "ItemBack_Bg_Lv3", "ItemBack_Bg_EX" };
		int idx = i_lv;
		GameObject itemBack = GameExtention.FindChild(gameObject, "ItemBack");
		for (int i = 0; i <= 4; i++) {
			GameObject obj = GameExtention.FindChild(itemBack, objName[i] );
			bool act = false;
			if (i == idx) { act = true;	}
			if(obj != null){ obj.SetActive(act); }
		}
	}
	#endregion
}
