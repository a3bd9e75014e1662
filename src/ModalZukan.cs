/*
 * Drives the three-tab collection screen (characters, items and karuta), which shows entries as
 * pages of thumbnail buttons. Tab and page handlers only change m_selNo or m_page and raise the
 * update flag. The next _OnUpdate then runs RenewalZukanItemList, which recomputes the page count,
 * writes the page label, clears every button and refills the current page. Character and item
 * pages walk the unit master's shop order and filter by unit type, while karuta pages build unit
 * ids and message keys from a running index. Each filled button keeps its unit id in m_btn_unitId,
 * so a click can open the detail modal with the matching number.
 */
using UnityEngine;
using Game;

/// <summary>
/// ゲーム画面_図鑑モーダルビュー
/// </summary>
public class ModalZukan : ModalScrollView
{
	/// <summary>
	/// Dirty flag raised by start, paging and tab handlers and cleared after a redraw, so several
	/// changes before the next update cost one rebuild.
	/// </summary>
	bool	m_isZukanItemUpdate;		//< アイテム更新フラグ
	/// <summary>
	/// Indexes the three-entry arrays in SetPageIndex and m_unKnownId, so the tab constants must be
	/// 0, 1 and 2.
	/// </summary>
	int		m_selNo;					//< 選択内容(0:キャラ,1:アイテム,2:上毛かるた)
	int		m_page;						//< 表示ページ(ボタンは6つで1ページ)
	int		m_page_max;					//< ページ最大
	/// <summary>
	/// Number of buttons on the last page: the remainder of the total over the per-page size, or a
	/// full page when it divides evenly.
	/// </summary>
	int		m_dspItem_last;				//< 表示アイテム数(1ページ6アイテムで動作するための変数、最終ページのみ0〜6の範囲となる)
	/// <summary>
	/// Holds the thumbnail spawned into each slot so ClearZukanBtn can destroy it before the slot
	/// is refilled.
	/// </summary>
	GameObject[] m_btnThumbObj;			//< キャラ、アイテム、かるたサムネ用オブジェクト
	
	/// <summary>
	/// An empty string marks a slot that is hidden or not yet collected, and OnSelectMenu ignores
	/// clicks on such slots.
	/// </summary>
	string[] m_btn_unitId;				//< 選択ボタンと対応したユニットIdを格納
	string[] m_btnName;					//< ボタンオブジェクトの名前格納

	//	未取得時の表示サムネイルオブジェクト名配列
	string[] m_unKnownId;

#region プロパティ
	///
	///	@brief	アイテム更新フラグのプロパティ
	///
	private bool ZukanItemUpdate
	{
		get { return this.m_isZukanItemUpdate; }
		set { this.m_isZukanItemUpdate = value; }
	}
#endregion

	///
	///	@brief 開始
	///
	protected override void	_OnStart()
	{
		base._OnStart();

	    //メッセージマスタ
		MessageData mm	= GO.MsgMaster;

		//ボタン用オブジェクト
		m_btnThumbObj	= new GameObject[Config_Gnm.CONFIG_GNM_ZUKAN_DSP_MAX];

		//unitid取得用
		m_btn_unitId	= new string[Config_Gnm.CONFIG_GNM_ZUKAN_DSP_MAX];

		//ボタンオブジェクト名
		m_btnName		= new string[]
		{
			"PanelBtn01",
			"PanelBtn02",
			"PanelBtn03",
			"PanelBtn04",
			"PanelBtn05",
			"PanelBtn06",
		};

		//未取得時の表示サムネイルオブジェクト名
		m_unKnownId		= new string[]
		{
			"unit_0062",		//< キャラ取得用
			"unit_0061",		//< アイテム取得用
			"unit_0114",		//< かるた取得用
		};

		//ズレ戻し
		LeftPageButton.SetActive(true);
		RightPageButton.SetActive(true);

		//initialize
		m_selNo	= Config_Gnm.CONFIG_GNM_ZUKAN_PAGE_CHAR;
		m_page	= 0;

		//ボタンイベント設定
		SetZukanBtnEvent();

		//タブ選択
		SetTab(true, false, false);

		//ボタン更新
		ZukanItemUpdate = true;

	}

	///
	///	@brief 更新
	///
	protected override void	_OnUpdate()
	{
		base._OnUpdate();

		//update
		if( ZukanItemUpdate == true)
		{
			// The rebuild runs here at most once per update, after any handler has raised the
			// flag.
			RenewalZukanItemList();
		}
	}

	///
	///	@brief	モーダルビュー更新
	///
	public void	RenewalZukanItemList()
	{
		//1ページの最大アイテム数からページ数の取得
		SetPageIndex();

		//ページ数の表示
		setTitle();

		//表示内容の初期化
		ClearZukanBtnAll();

		//選択種別により描画を切り替える
		if( m_selNo == Config_Gnm.CONFIG_GNM_ZUKAN_PAGE_JK)
		{
			//上毛カルタ
			SetUpZukanBtnAll_Karuta();
		}
		else
		{
			//キャラクター、アイテム
			SetUpZukanBtnAll();
		}

		//アイテム更新フラグ
		ZukanItemUpdate = false;
	}

	///
	///	@brief	選択ボタン
	///	@param	i_idx	インデックス
	///
	void	OnSelectMenu( int i_idx)
	{
		// i_idx is the slot index bound in SetZukanBtnEvent, from 0 to one less than the per-page
		// count.
		string unitId	= m_btn_unitId[i_idx];

		// Only collected entries react; unknown or cleared slots hold string.Empty and do nothing.
		if( unitId != string.Empty)
		{
			// msgNo is the number shown in the detail modal. For karuta it is the same 1-based
			// index that SetUpZukanBtnAll_Karuta built for this slot (slot + skip + 1); for units
			// it is the master shopNumber.
			int msgNo;
			GameObject modalObj	= (GameObject)Instantiate(Resources.Load("Data/NGUI/Prefabs/00_common/ZukanShow"));
			AssetUnitMaster.Data unitData	= null;
			SaveData.UserUnitInfo unitInfo	= null;

			//選択されているアイテム名表示用番号
			if( m_selNo == Config_Gnm.CONFIG_GNM_ZUKAN_PAGE_JK)
			{
				//上毛かるた
				msgNo	= i_idx + GetKaruta_SkipCnt() + 1;

				//savedata New
				GO.UD.data.game.gnm_karuta_new[msgNo]	= DelNewMark_Savedata( GO.UD.data.game.gnm_karuta_new[msgNo]);
			}
			else
			{
				unitData	= GO.UM.GetData( unitId);
				// For characters the shop number is shifted down by CONFIG_GNM_DATACNT_CHAR_TOP,
				// so a shop number of CHAR_TOP + 3 shows as 3.
				msgNo	= unitData.shopNumber;

				if( m_selNo == Config_Gnm.CONFIG_GNM_ZUKAN_PAGE_CHAR)
				{
					//キャラクター（mst上位のshopnumberなので調整する）
					msgNo	-= Config_Gnm.CONFIG_GNM_DATACNT_CHAR_TOP;
				}

				// The NEW flag is cleared through DelNewMark_Savedata, which requests a save only
				// when the flag was set.
				unitInfo	= GO.UD.GetUnitInfo( unitId);

				//savedata New
				unitInfo.lib.newMark	= DelNewMark_Savedata( unitInfo.lib.newMark);
			}

			ModalZukanShow script	= modalObj.GetComponent<ModalZukanShow>();
			// The modal receives its own instance as root, and its label and thumbnail lookups
			// search that object.
			script.SetModalData( modalObj, unitId, m_selNo, msgNo);

			// Clears the on-screen NEW badge immediately; the saved flag was cleared above, so a
			// later redraw agrees.
			DelNewMark( i_idx);

			PlaySeButtonOn();
		}
	}

	///
	///	@brief	まえへボタン
	///
	public void OnPageLeft()
	{
		// Wraps around: going left from the first page lands on the last one (m_page_max - 1).
		if( m_page == 0)
		{
			m_page	= m_page_max - 1;
		}
		else
		{
			m_page--;
		}

		//アイテム更新フラグ
		ZukanItemUpdate = true;

		// SePlay 
		PlaySeChange();
	}

	///
	///	@brief	つぎへボタン
	///
	public void OnPageRight()
	{

		// Wraps around: going right from the last page returns to 0. The redraw itself waits for
		// the next _OnUpdate.
		m_page++;

		if( m_page >= m_page_max)
		{
			m_page	= 0;
		}

		//アイテム更新フラグ
		ZukanItemUpdate = true;

		// SePlay 
		PlaySeChange();
	}

	///
	///	@brief	ページ管理設定
	///
	private void	SetPageIndex()
	{
		// Entry totals per tab, indexed by m_selNo; the karuta total is the literal 46.
		int[] totalItemCount	= 
		{ 
			Config_Gnm.CONFIG_GNM_DATACNT_CHAR_MAX	,		//キャラ図鑑の最大登録数
			Config_Gnm.CONFIG_GNM_DATACNT_ITEM_MAX	,		//アイテム図鑑の最大登録数
			46	,		//上毛かるた図鑑の最大登録数
		};

		int[]	maxInPages	=
		{
			Config_Gnm.CONFIG_GNM_ZUKAN_DSP_MAX,			//キャラ図鑑の最大表示数
			Config_Gnm.CONFIG_GNM_ZUKAN_DSP_MAX,			//アイテム図鑑の最大表示数
			Config_Gnm.CONFIG_GNM_ZUKAN_DSP_KAUTA_MAX,			//かるた図鑑の最大表示数
		};

		int rem	= 0;

		// maxInPage must be nonzero because the division below uses it.
		int maxInPage	= maxInPages[ m_selNo];

		//ページ数
		m_page_max	= totalItemCount[ m_selNo] / maxInPage;
		// Ceiling division: 14 entries at 6 per page give 14 / 6 = 2 with remainder 2, so the
		// branch below makes 3 pages with 2 buttons on the last. 12 entries give 2 pages with a
		// full last page.
		rem			= totalItemCount[ m_selNo] % maxInPage;

		// 端数を切り上げる
		if( rem > 0)
		{
			m_page_max++;
			m_dspItem_last	= rem;
		}
		else
		{
			//1ページの表示数
			m_dspItem_last	= maxInPage;
		}
	}

	///
	///	@brief ページ表示
	///
	private void	setTitle()
	{
		MessageData mm	= GO.MsgMaster;
		string sctn		= string.Empty;

		//ページ表示
		sctn	= string.Format( "{0}", m_page + 1) + "/" + m_page_max;
		// The page label is 1-based, so m_page 2 of 5 shows as 3/5.
		GameExtention.SetChildLabelText( Base, "tx_page", sctn);
	}

	///
	///	@brief キャラクター,アイテム表示
	///
	public void		SetUpZukanBtnAll()
	{
		SaveData.UserGame userGame	= GO.UD.data.game;
		UnitMaster unitMaster	= GO.UM;
		int start_idx			=  0;
		// end is how many slots this page fills: a full page, or m_dspItem_last on the final page.
		int end					=  Config_Gnm.CONFIG_GNM_ZUKAN_DSP_MAX;
		int list_cnt			=  0;
		// Count of filtered entries to pass over before this page starts; with 6 per page, page 2
		// begins at the 13th matching unit.
		int uiSkipCount			=  m_page * Config_Gnm.CONFIG_GNM_ZUKAN_DSP_MAX;
		
		if( m_page == m_page_max - 1)
		{
			end	= m_dspItem_last;
		}

		// Walks units in shop order. Each maps to the save slot at order.ofs, and its master data
		// decides which tab it belongs to.
		foreach (Game.UnitMaster.UnitOrder order in unitMaster.GetOrderShopItems)
		{
			Game.SaveData.UserUnitInfo itemInfo	= userGame.userUnitInfo[order.ofs];
			Game.AssetUnitMaster.Data itemData	= unitMaster.GetData(itemInfo.unitId);

			// unit_type_base 2 splits the tabs: the character tab skips it and the item tab keeps
			// only it.
			if( m_selNo == Config_Gnm.CONFIG_GNM_ZUKAN_PAGE_CHAR)
			{
				//キャラクター(タイプが２以外)
				if( itemData.unit_type_base == 2)
				{
					continue;
				}
			}
			else if( m_selNo == Config_Gnm.CONFIG_GNM_ZUKAN_PAGE_ITEM)
			{
				//アイテム(タイプが2のみ)
				if( itemData.unit_type_base != 2)
				{
					continue;
				}
			}

			// list_cnt counts only entries that passed the tab filter, so skipping is by position
			// within the tab.
			if( list_cnt >= uiSkipCount)
			{
				SetZukanBtn( userGame, itemInfo, itemData, m_btnName[ start_idx], start_idx);

				start_idx++;
			}
			list_cnt++;

			//1ページの表示数制御
			if( start_idx >= end)
			{
				// Stops as soon as the page is full, so later units are not read.
				break;
			}
		}

		// Slots from start_idx up to end are hidden when the tab runs out of units early; slots
		// past end were already hidden by ClearZukanBtnAll.
		if( start_idx < Config_Gnm.CONFIG_GNM_ZUKAN_DSP_MAX)
		{
			for (int i = start_idx; i < end; ++i)
			{
				ClearZukanBtn(i);
			}
		}
	}

	///
	///	@brief かるた表示
	///
	public void		SetUpZukanBtnAll_Karuta()
	{
		SaveData.UserGame userGame	= GO.UD.data.game;
		UnitMaster unitMaster	= GO.UM;
		MessageData msg	= GO.MsgMaster;
		int start_idx	=  0;
		// Same slot limit as the unit tabs, but sized by the karuta per-page count.
		int end			=  Config_Gnm.CONFIG_GNM_ZUKAN_DSP_KAUTA_MAX;
		int list_cnt	=  0;

		//かるた画像用
		int skip_cnt	= GetKaruta_SkipCnt();

		// The final page shows m_dspItem_last entries, and the page three from the end is cut to 3
		// entries. Both sit alongside the start that GetKaruta_SkipCnt pulls back by 2 on the last
		// two pages.
		if( m_page == m_page_max - 1)
		{
			end	= m_dspItem_last;
		}
		else if(m_page == m_page_max - 3)
		{
			//最終ページの数に合わせてズレないように３に設定。
			end	= 3;
		}

		//精査
		for( int i = 0; i < Config_Gnm.CONFIG_GNM_ZUKAN_DSP_MAX; i++)
		{
			//< ボタン
			GameObject btn = GameExtention.FindChild( this.gameObject , m_btnName[ i]);

			//ヌルチェック
			if( btn != null)
			{
				//表示数
				if( start_idx < end)
				{
					// index is the 1-based karuta number for slot i. start_idx counts only slots
					// whose button exists, and it gates how many slots are filled.
					int index;
					//KeyString,
					string ks;
					string unitId;
					string unitName;

					//かるた識別子用インデックス
					index	= skip_cnt + i + 1;

					// The unit id is the karuta number plus 69 in four digits, so index 1 gives
					// unit_0070. It selects the thumbnail and is what a click passes on.
					unitId	= "unit_" + string.Format( "{0:0000}", index + 69);

					unitName	= string.Empty;

					//ヒットチェック
					if( CheckBtnActive( userGame.gnm_karuta[ index]) == true)
					{
						// The title key uses the number in three digits, so index 12 gives
						// KEY_karuta_ttl_012.
						ks	= "KEY_karuta_ttl_" + string.Format( "{0:000}", index);

						GameExtention.SetChildLabelText( btn , "tx_name", msg.GetText( ks) );
						m_btn_unitId[ i]	= unitId;

						SetThumbnailObj( SetZukanThumbnail( btn, unitId),  i); 

						//背景
						SetItemBack( btn, true);

						//NEWオブジェクト
						SetNewMark( btn, userGame.gnm_karuta_new[ index]);
					}
					else
					{
						//未取得
						GameExtention.SetChildLabelText( btn , "tx_name", "???");
						// For an uncollected entry, the empty id blocks clicks and this tab's
						// placeholder thumbnail is shown instead.
						m_btn_unitId[ i]	= string.Empty;

						SetThumbnailObj( SetZukanThumbnail( btn, m_unKnownId[ m_selNo]),  i); 

						//背景
						SetItemBack( btn, false);

						//NEWオブジェクト
						SetNewMark( btn, false);

					}

					btn.SetActive(true);
				}
				else
				{
					// Slots beyond the page's count are hidden and lose their thumbnail.
					ClearZukanBtn( i);
				}
				start_idx++;
			}
		}
	}

	///
	///	@brief	ゾーカンボタン設定
	///	@param	i_UserGame		UserGame
	///	@param	i_UserUnitInfo;	ユーザーユニット情報
	///	@param	i_UnitMasterData;	ユニットデータ
	///	@param	i_btnName		ボタンオブジェクト名
	///	@param	i_idx			ボタンインデックス
	///
	public void		SetZukanBtn( Game.SaveData.UserGame i_UserGame, Game.SaveData.UserUnitInfo i_UserUnitInfo,  Game.AssetUnitMaster.Data i_UnitMasterData, string i_btnName, int i_idx)
	{
		//< ボタン
		GameObject btn = GameExtention.FindChild( this.gameObject , i_btnName);

		//ヌルチェック
		if( btn != null)
		{
			//表示回数チェック
			if( CheckBtnActive( i_UserUnitInfo.lib.getCounts) == true)
			{
				// Collected means getCounts above 0. The name, id, thumbnail, lit background and
				// saved NEW flag are then applied.
				GameExtention.SetChildLabelText( btn, "tx_name", i_UnitMasterData.name);

				m_btn_unitId[ i_idx]	= i_UnitMasterData.unitId;

				SetThumbnailObj( SetZukanThumbnail( btn, i_UnitMasterData.unitId),  i_idx); 

				//背景
				SetItemBack( btn, true);

				//NEWオブジェクト
				SetNewMark( btn, i_UserUnitInfo.lib.newMark);
			}
			else
			{
				// Uncollected units show ??? and the tab's placeholder thumbnail, with an empty id
				// so clicks are ignored.
				GameExtention.SetChildLabelText( btn, "tx_name", "???");

				m_btn_unitId[ i_idx]	= string.Empty;

				SetThumbnailObj( SetZukanThumbnail( btn, m_unKnownId[ m_selNo]),  i_idx); 

				//背景
				SetItemBack( btn, false);

				//NEWオブジェクト
				SetNewMark( btn, false);

			}

			btn.SetActive(true);
		}
	}

	///
	///	@brief	ゾーカンボタンクラス内イベント設定
	///
	private void	SetZukanBtnEvent()
	{

		for (int i = 0; i < Config_Gnm.CONFIG_GNM_ZUKAN_DSP_MAX; ++i)
		{
			// ボタンオブジェクト
			GameObject btn	= GameExtention.FindChild( this.gameObject, m_btnName[ i]);

			// ヒットチェック
			if( btn != null)
			{
				// The NGUI EventDelegate binds OnSelectMenu by name, and parameter 0 carries slot
				// index i, so a click calls OnSelectMenu(i).
				EventDelegate obj_EventDelegate = new EventDelegate( this, "OnSelectMenu");
				obj_EventDelegate.parameters[0].value	= i;
				obj_EventDelegate.parameters[0].obj		= btn;
				UIButton button	= btn.GetComponent<UIButton>();
				// Handlers are appended, so this must run once per instance, as _OnStart does.
				// Each found button needs a UIButton component.
				button.onClick.Add( obj_EventDelegate);
			}
		}
	}

	///
	///	@brief ゾーカンボタン初期化
	///	@param	i_idx	ボタンインデックス
	///
	public void ClearZukanBtn( int i_idx)
	{
		// ボタンオブジェクト
		GameObject btn	= GameExtention.FindChild( this.gameObject, m_btnName[ i_idx]);

		// ヒットチェック
		if( btn != null)
		{
			btn.SetActive( false);
		}

		// Destroying the tracked thumbnail here keeps a refill from stacking a new thumbnail on
		// top of an old one.
		DelZukanThumbnail(i_idx); 

		m_btn_unitId[ i_idx]	= string.Empty;
	}

	///
	///	@brief	ゾーカンサムネイルセット
	///	@param	i_btn		ボタンオブジェクト
	///	@param	i_unitId	ユニットID
	///
	public GameObject	SetZukanThumbnail( GameObject i_btn, string i_unitId)
	{
		//座標指定
		GameObject thumbPositioner = GameExtention.FindChildTag( i_btn, "Thumb");
		// Each call adds a fresh thumbnail clone under the child tagged Thumb. The caller records
		// it with SetThumbnailObj so it can be destroyed later.
		GameObject thum = NGUITools.AddChild( thumbPositioner, GO.GetClonePrefab( GlobalObjects.GamePrefab.pfThumbnail));
		Thumbnail thumbnail = thum.GetComponent<Thumbnail>();
		thumbnail.SetUnitID( i_unitId);
		thumbnail.isShadow = false;

		return thum;
	}

	///
	///	@brief	ゾーカンサムネイルセット
	///	@param	obj		格納サムネイルオブジェクト
	///	@param	i_idx	ボタンインデックス
	///
	public void		SetThumbnailObj( GameObject obj,  int i_idx)
	{ 
		// Overwrites without destroying, so the slot must be cleared first, as
		// RenewalZukanItemList does before filling.
		m_btnThumbObj[ i_idx]	= obj;
	}

	///
	///	@brief	ゾーカンサムネイル初期化
	///	@param	i_idx	ボタンインデックス
	///
	public void DelZukanThumbnail(int i_idx)
	{
		// An empty slot is skipped.
		if(m_btnThumbObj[ i_idx] != null)
		{
			Destroy( m_btnThumbObj[ i_idx]);
			m_btnThumbObj[ i_idx]	= null;
		}
	}
	
	///
	///	@brief	ゾーカンボタンクラス内ボタン初期化
	///
	private void	ClearZukanBtnAll()
	{
		for (int i = 0; i < Config_Gnm.CONFIG_GNM_ZUKAN_DSP_MAX; ++i)
		{
			ClearZukanBtn( i);
		}
	}

	///
	///	@brief	キャラクター選択
	///
	public void OnZukanChange_Char()
	{
		//プレイヤー
		m_selNo	= Config_Gnm.CONFIG_GNM_ZUKAN_PAGE_CHAR;
		// Switching tabs returns to the first page because each tab has its own page count.
		m_page	= 0;

		//アイテム更新フラグ
		ZukanItemUpdate	= true;

		//タブ選択
		SetTab(true, false, false);

		// SePlay 
		PlaySeChange();
	}

	///
	///	@brief	アイテム選択
	///
	public void OnZukanChange_Item()
	{
		//アイテム
		m_selNo	= Config_Gnm.CONFIG_GNM_ZUKAN_PAGE_ITEM;
		m_page	= 0;

		//アイテム更新フラグ
		ZukanItemUpdate	= true;

		//タブ選択
		SetTab(false, true, false);

		// SePlay 
		PlaySeChange();
	}

	///
	///	@brief	上毛かるた選択
	///
	public void OnZukanChange_Jk()
	{
		//上毛かるた選択
		m_selNo	= Config_Gnm.CONFIG_GNM_ZUKAN_PAGE_JK;
		m_page	= 0;

		//アイテム更新フラグ
		ZukanItemUpdate	= true;

		//タブ選択
		SetTab(false, false, true);

		// SePlay 
		PlaySeChange();
	}

	///
	///	@brief	上毛かるた回数計算取得
	///
	private int	GetKaruta_SkipCnt()
	{
		int	skip_cnt;

		// Karuta entries before this page are page × per-page count, minus 2 on the last two
		// pages, so those pages start 2 entries earlier.
		skip_cnt	= m_page * Config_Gnm.CONFIG_GNM_ZUKAN_DSP_KAUTA_MAX;
		//最終ページ付近は調整
		if( m_page >= m_page_max - 2)
		{
			skip_cnt	-= 2;
		}

		return skip_cnt;
	}

	///
	///	@brief	表示回数チェック
	///	@param	i_haveCnt	回収回数
	///
	private bool CheckBtnActive( int i_haveCnt)
	{

		//< ヒットチェック
		if( i_haveCnt > 0)
		{
			//表示
			return true;
		}

		//非表示
		return false;
	}

	///
	///	@brief	表示回数チェック
	///	@param	i_haveflg	フラグ
	///
	private bool CheckBtnActive( bool i_haveflg)
	{
		// Karuta ownership is already a flag, so it is returned unchanged.
		return i_haveflg;
	}


	///
	///	@brief	show/hide用タブ
	///
	private void	SetTab( bool i_btn1, bool i_btn2, bool i_btn3)
	{
		GameObject btn;
		btn	= GameExtention.FindChild( this.gameObject, "tab_char");
		// Each tab object follows its own argument; every caller passes exactly one true.
		btn.SetActive( i_btn1);

		btn	= GameExtention.FindChild( this.gameObject, "tab_item");
		btn.SetActive( i_btn2);

		btn	= GameExtention.FindChild( this.gameObject, "tab_karta");
		btn.SetActive( i_btn3);
	}

	///
	///	@brief	背景
	///	@param	i_obj	パネルオブジェクト
	///	@param	i_dsp	表示判別
	///
	private void SetItemBack( GameObject i_obj, bool i_dsp)
	{
		GameObject bg;
		GameObject on;
		GameObject off;

		//共通部分
		bg	= GameExtention.FindChild( i_obj, "btnback");

		on	= GameExtention.FindChild( bg, "backON");
		off	= GameExtention.FindChild( bg, "backOFF");

		// backON and backOFF are set to opposite states, so one background shows at a time.
		on.SetActive( i_dsp);
		off.SetActive( ! i_dsp);
	}

	///
	///	@brief	マーク
	///	@param	i_obj	パネルオブジェクト
	///	@param	i_dsp	表示判別
	///
	private void	SetNewMark( GameObject i_obj, bool i_dsp)
	{
		GameObject newMark;

		//共通部分
		newMark	= GameExtention.FindChild( i_obj, "newmark");

		newMark.SetActive( i_dsp);
	}

	///
	///	@brief	マーク
	///	@param	i_idx	新種マーク表示消去パネルインデックス
	///
	private void	DelNewMark( int i_idx)
	{
		GameObject btn	= GameExtention.FindChild( this.gameObject, m_btnName[ i_idx]);

		if( btn != null)
		{
			SetNewMark( btn, false);
		}
	}

	///
	///	@brief	NewMarkをセーブデータに反映
	///	@param	Savedata更新フラグ
	///
	private bool	DelNewMark_Savedata( bool i_flg)
	{
		// Returns false either way. A save is requested only when the flag was true, so reopening
		// a seen entry does not save again.
		bool flg	= i_flg;

		if( flg == true)
		{
			GO.GC.GnmDataSave();
			flg	= false;
		}

		return flg;
	}

}
