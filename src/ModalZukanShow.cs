/*
 * Fills and shows the detail panel for one collection entry. The opener calls SetModalData with
 * the panel root, unit id, tab number and display number. _OnUpdate then calls DrawData each
 * update until it completes once, which happens only after the root is set. Karuta entries take
 * their heading, title and text from message keys built from the number, while characters and
 * items read counts and names from save and master data. OnHome closes the panel and destroys the
 * thumbnail DrawData created.
 */
using UnityEngine;
using Game;

/// <summary>
/// 図鑑詳細モーダル
/// </summary>
public class ModalZukanShow : ModalBase
{
	public enum ResultNo	{ Back, Home };			//<返り値

	GameObject	m_Modal		= null;						//< 本体
	GameObject	m_Thumb		= null;						//< サムネ
	/// <summary>
	/// Set once DrawData has run, so the labels and thumbnail are built a single time.
	/// </summary>
	bool		m_complete;
	string[]	m_ttlText;

#region プロパティ
	public string UnitId { private get; set; }
	public int MsgType { private get; set; }				//< 種別:0(キャラ),1(アイテム),2(上毛かるた)
	public int ItemNo { private get; set; }					//< 表示用番号
#endregion

	///
	///	@brief 開始
	///
	protected override void	_OnStart()
	{
		base._OnStart();
	}

	///
	///	@brief 更新
	///
	protected override void	_OnUpdate()
	{
		base._OnUpdate();

		//表示情報更新
		if( !m_complete)
		{
			DrawData();
		}
	}

	///
	///	@brief	トップに戻るボタン
	///
	public void	OnHome()
	{
		// The Result value tells the opener that the panel closed through the home button.
		Result	= (int)ResultNo.Home;

		PlaySeButtonOn();

		DelThumbnail();

		_Close();
	}

	///
	///	@brief	モーダルデータ設定
	///	@param	i_Modal			モーダルオブジェクト
	///	@param	i_unitId		ユニットId
	///	@param	i_msgType		メッセージタイプ
	///	@param	i_no			表示用数値
	///
	public void	SetModalData( GameObject i_Modal, string i_unitId, int i_msgType, int i_no)
	{
		m_Modal		= i_Modal;

		UnitId		= i_unitId;
		MsgType		= i_msgType;
		ItemNo		= i_no;

	}

	///
	///	@brief	描画データ
	///
	private void	DrawData()
	{

		// Nothing is drawn until SetModalData has supplied the root.
		if( m_Modal != null)
		{
			//メッセージマスタ
			MessageData mm	= GO.MsgMaster;
			string sctn		= string.Empty;
			string key		= string.Empty;


			//MsgTypeはキャラクター、アイテム、上毛かるたを判別するのに使用
			if( MsgType == Config_Gnm.CONFIG_GNM_ZUKAN_PAGE_JK)
			{
				//上毛かるた用の設定
				sctn	= "上毛かるた";
				GameExtention.SetChildLabelText( m_Modal, "tx_showName", sctn);

				key	= "KEY_karuta_ttl_" + string.Format( "{0:000}", ItemNo);
				GameExtention.SetChildLabelText( m_Modal, "tx_itemName", mm.GetText( key));


				//所持数は表示しない
				GameExtention.SetChildLabelText( m_Modal, "tx_getCnt", string.Empty);

				key		= "KEY_misson_" + string.Format( "{0:000}", ItemNo);
				sctn	= mm.GetText( key);

				key	= "KEY_karuta_tx_" + string.Format( "{0:000}", ItemNo);
				// The karuta text is a format string whose {0} receives the mission text fetched
				// under the same number; ItemNo 7 uses KEY_misson_007 and KEY_karuta_tx_007.
				GameExtention.SetChildLabelText( m_Modal, "tx_itemProf", string.Format( mm.GetText( key), sctn));
			}
			else	//キャラ、アイテム図鑑
			{
				//ユニット情報取得
				Game.SaveData.UserUnitInfo unitInfo = GO.UD.GetUnitInfo( UnitId);
				//ユニットマスタ情報取得
				Game.AssetUnitMaster.Data unitMaster = GO.UM.GetData(UnitId);

				//取得数表示
				m_ttlText = new string[]{"KEY_zukan_com02", "KEY_zukan_com03", "KEY_zukan_com04"};
				//MsgTypeはキャラクター、アイテム、上毛かるたを判別するのに使用
				//キャラクター
				if(MsgType == Config_Gnm.CONFIG_GNM_ZUKAN_PAGE_CHAR)
				{
					sctn = "見つけた数 " + unitInfo.lib.getCounts.ToString("D");
					GameExtention.SetChildLabelText(m_Modal, "tx_getCnt", sctn);
				}
				//アイテム
				else
				{
					sctn = "手に入れた数 " +  unitInfo.lib.getCounts.ToString("D");
					GameExtention.SetChildLabelText(m_Modal, "tx_getCnt", sctn);
				}

				// m_ttlText is indexed by MsgType, which is 0 or 1 on this branch. The number uses
				// plain digits, so 7 shows as № 7.
				sctn = mm.GetText(m_ttlText[ MsgType]) + " № " + ItemNo.ToString("D");
				GameExtention.SetChildLabelText(m_Modal, "tx_showName", sctn);

				GameExtention.SetChildLabelText(m_Modal, "tx_itemName", unitMaster.name);

				// The profile text is keyed by the master shop number, not by ItemNo, which the
				// opener offsets for characters.
				sctn = "KEY_zukan_tx_" + string.Format("{0:000}", unitMaster.shopNumber);
				GameExtention.SetChildLabelText(m_Modal, "tx_itemProf", mm.GetText(sctn));
			}

			SetThumbnail();

			m_complete	= true;
		}
	}

	/// <summary>
	/// サムネイルセット
	/// </summary>
	public void SetThumbnail()
	{
		//座標指定
		GameObject thumbPositioner = GameExtention.FindChildTag( m_Modal, "Thumb");
		m_Thumb = NGUITools.AddChild(thumbPositioner, GO.GetClonePrefab( GlobalObjects.GamePrefab.pfThumbnail));
		if(m_Thumb != null)
		{
			Thumbnail thumbnail = m_Thumb.GetComponent<Thumbnail>();
			thumbnail.SetUnitID(UnitId);
			thumbnail.isShadow = false;
		}
	}

	public void DelThumbnail()
	{
		if(m_Thumb != null)
		{
			Destroy(m_Thumb);
			m_Thumb = null;
		}
	}
}
