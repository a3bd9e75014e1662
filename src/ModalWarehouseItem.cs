/*
 * Renders one warehouse row for a unit: its name, a new or extra badge, the level label and
 * background, progress to the next level, stock text and a put button. Setup caches the save data,
 * master data and unit info, attaches the click delegate only for known units, then runs the
 * refresh methods, which the warehouse also calls on every row after a placement. Known means the
 * unit info exists and is marked as had, and unit_0018 takes its own path in every display method.
 */
using System;
using UnityEngine;
using Game;

public class ModalWarehouseItem : ModalScrollViewItem
{
	private SaveData.UserGame m_UserGame;
	private SaveData.UserUnitInfo m_UserUnitInfo;
	private AssetUnitMaster.Data m_AssetUnitMaster;

	#region Set Data
	public void Setup(SaveData.UserUnitInfo i_UserUnitInfo, EventDelegate i_eventDelegate ) {
		m_UserGame = GlobalObjects.Instance.UD.data.game;
		m_AssetUnitMaster = GlobalObjects.Instance.UM.GetData(i_UserUnitInfo.unitId);
		m_UserUnitInfo = i_UserUnitInfo;

		MessageData messageData = GlobalObjects.Instance.MsgMaster;
		string name = "";
		bool known = Check_Known();	// 名前チェック

		GameObject spr_new = GameExtention.FindChild(gameObject, "spr_New");
		GameObject spr_ex = GameExtention.FindChild(gameObject, "spr_Extra");
		if(m_UserUnitInfo.unitId == "unit_0018"){
			spr_new.SetActive(false);
			spr_ex.SetActive(true);
		}else{
			// The new badge shows only for a known unit whose allCounts is still zero.
			if(m_UserUnitInfo.lib.allCounts == 0){
				spr_new.SetActive(known);
			}else{
				spr_new.SetActive(false);
			}
			spr_ex.SetActive(false);
		}

		if(known){
			name = string.Format(messageData.GetText("KEY_inventory04"), m_AssetUnitMaster.name);
		}else{
			name = "???";
		}

		GameExtention.SetChildTagLabelText(gameObject, "Name", name );
		// Unknown units get no click handler.
		if(known){
			UIButton uibutton = PutButton.GetComponent<UIButton>();
			uibutton.onClick.Add(i_eventDelegate );
		}

		UpdatePutButton();
		// Lv
		UpdateLvCount();
		// あと何枚
		UpdateExCount();
		// 所持枚数
		UpdateHaveCount();
	}

	public GameObject PutButton {
		get { return GameExtention.FindChild(gameObject, "btn_00_BtnBase04(003)"); }
	}

	public GameObject AlreadyPutMark {
		get { return GameExtention.FindChild(gameObject, "spr_BtnOff"); }
	}

	public void UpdatePutButton() {
		bool known = Check_Known();
		bool canPut = false;
		// unit_0018 can be put when the controller finds a free stall slot for it and at least one
		// is held. Other units need fewer stalls in use than the maximum, such as 3 of 4, and at
		// least one held.
		if(m_UserUnitInfo.unitId == "unit_0018"){
			if(GlobalObjects.Instance.GC.yatai_GetEmptyIdx("unit_0018") != Config_Gnm.CONFIG_GNM_YATAI_IDX_ERR){
				if( m_UserUnitInfo.lib.haveCount > 0 ) {
					canPut = true;
				}
			}
		}else{
			if(m_UserGame.gnm_yatai_use < m_UserGame.gnm_yatai_max) {	// 空きあり
				if( m_UserUnitInfo.lib.haveCount > 0 ) {
					canPut = true;
				}
			}
		}

		// For unknown units, neither the button nor the already-placed mark shows.
		if(canPut == true){
			PutButton.SetActive(known);	// 知らないGNMの場合は置けない
			AlreadyPutMark.SetActive(false);	// 新規は置ける
		}else{
			PutButton.SetActive(false);	// 知らないGNMの場合は置けない
			AlreadyPutMark.SetActive(known);	// 新規は置ける
		}

		// 所持枚数
		UpdateHaveCount();
		// あと何枚
		UpdateExCount();
		// Lv
		UpdateLvCount();
	}

	/// <summary>　Lv表示 </summary>
	public void UpdateLvCount() {
		string lvText = string.Empty;
		if(m_UserUnitInfo.unitId == "unit_0018"){	// ? のとき
			lvText = "LV ??";
		}else if(Check_Known()){	// unknownはクリア
			lvText = "LV " + m_UserUnitInfo.lib.unitLv;
		}
		GameExtention.SetChildLabelText( gameObject, "tx_gnm_item_lv", lvText );

		UpdateLvBg(m_UserUnitInfo.lib.unitLv);
	}

	public void UpdateLvBg(int i_lv) {
		string[] objName = { "ItemBack_Bg_NON", "ItemBack_Bg_Lv1", "ItemBack_Bg_Lv2", "ItemBack_Bg_Lv3", "ItemBack_Bg_EX" };
		// The index follows the level, unknown forces 0 and unit_0018 forces 4, with the last
		// check winning. A level outside 0 to 4 hides every background.
		int idx = i_lv;
		if(Check_Known() == false){	// unknown の時
			idx = 0;
		}
		if(m_UserUnitInfo.unitId == "unit_0018"){	// ? のとき
			idx = 4;
		}
		GameObject itemBack = GameExtention.FindChild(gameObject, "ItemBack");
		for (int i = 0; i <= 4; i++) {
			GameObject obj = GameExtention.FindChild(itemBack, objName[i] );
			bool act = false;
			if (i == idx) {
				act = true;
			}
			if(obj != null){ obj.SetActive(act); }
		}
	}


	/// <summary>　次のレベルまで </summary>
	public void UpdateExCount() {
		string exCount = string.Empty;
		if(m_UserUnitInfo.unitId == "unit_0018"){	// ? は空にする
			exCount = string.Empty;
		}else if(Check_Known()){	// unknownはクリア
			// At or above the level cap the label reads level max; otherwise it shows current over
			// needed experience, such as next 3/10.
			if( m_UserUnitInfo.lib.unitLv >= Config_Gnm.CONFIG_GNM_ITEM_LV_MAX ){
				exCount = "level max";
			}else{
				exCount = "next "+m_UserUnitInfo.lib.unitEx + "/" + m_UserUnitInfo.lib.nextEx;
			}
		}
		GameExtention.SetChildLabelText( gameObject, "tx_gnm_item_ex", exCount );
	}

	/// <summary>　所持枚数表示 </summary>
	public void UpdateHaveCount() {
		string haveCount = string.Empty;
		if(m_UserUnitInfo.unitId == "unit_0018"){	// ? は置いてあるかおかれていないかのみ
			// For unit_0018 with stock, finding no free slot for it selects the in-place text and
			// a free slot selects the ad text; without stock, a restock text is shown.
			if(m_UserUnitInfo.lib.haveCount > 0 ) {	// 在庫あり
				if(GlobalObjects.Instance.GC.yatai_GetEmptyIdx("unit_0018") == Config_Gnm.CONFIG_GNM_YATAI_IDX_ERR){
					haveCount = "[FF2600]設置中　";
				}else{
					haveCount = "[FF2600]広告視聴で設置可能　";
				}
			}else{	// 在庫なし
				haveCount = "[FF2600]時間経過で再入荷　";
			}
		}else if(Check_Known()){	// 在庫のチェック
			// Known units show the held count, such as ×2, or an out-of-stock text; unknown units
			// show a not-yet-stocked text.
			if( m_UserUnitInfo.lib.haveCount > 0 ) {	// 在庫あり
				haveCount = "×"+m_UserUnitInfo.lib.haveCount;
			}else{	// 在庫なし
				haveCount = "品切れ中";
			}
		}else{	// 知らない場合
			haveCount = "未入荷";
		}
		GameExtention.SetChildLabelText( gameObject, "tx_gnm_item_have", haveCount );
	}
	#endregion

	#region GnmCheck
	/// <summary>　既知のGNMかチェック </summary>
	private bool Check_Known() {
		bool result = false;
		// A null unit info reports unknown.
		if( m_UserUnitInfo != null && m_UserUnitInfo.have ){
			result = true;
		}
		return result;
	}
	#endregion
}
