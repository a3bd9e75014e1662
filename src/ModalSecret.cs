/*
 * Shows a paged list of secret entries and opens a detail modal for an unlocked one. Work is
 * queued as a step plus the SecretListUpdate flag and is done in the next update. The make step
 * rebuilds the page numbering, page label and buttons, and the next-page step opens
 * ModalSecretShow, whose Back, Next and Home results either queue another entry or end the chain.
 * Entries from 1 up to the user's level plus one are unlocked, and click delegates registered once
 * at start map a slot index plus the current page to an entry number.
 */
using UnityEngine;
using Game;

public class ModalSecret : ModalBase
{
	#region Field
	private bool m_isSecretListUpdate;
	private int m_secretListUpdateStep;

	private GameObject m_leftPageButton;
	private GameObject m_rightPageButton;
	private GameObject m_back;

	private int m_page;		// 現在のページ
	private int m_page_max;	// ページ数
	private int m_dspItem_last;	// 最終ページ表示アイテム数
	private int m_secretNo;	// 秘密秘伝語録番号
	private int m_lastNo;	// 最終秘密秘伝語録
	#endregion

	#region property
	/// <summary>
	/// Setting this to true resets the step to SECRET_FUNC_NON, so every caller assigns the wanted
	/// step after setting the flag; in the reverse order the update would find nothing to do.
	/// </summary>
	private bool SecretListUpdate {
		get { return m_isSecretListUpdate; }
		set {
			m_isSecretListUpdate = value;
			if( m_isSecretListUpdate == true ){ m_secretListUpdateStep = Config_Gnm.SECRET_FUNC_NON; }
		}
	}
	public GameObject LeftPageButton {
		get {	if(m_leftPageButton == null){ m_leftPageButton = GameExtention.FindChildTag(gameObject, "Left");}	return m_leftPageButton; }
	}
	public GameObject RightPageButton {
		get {	if(m_rightPageButton == null){ m_rightPageButton = GameExtention.FindChildTag(gameObject, "Right");}	return m_rightPageButton; }
	}
	#endregion

	#region base
	protected override void _OnStart()
	{
		base._OnStart();
		LeftPageButton.SetActive( true );
		RightPageButton.SetActive( true );
		m_page = 0;
		m_secretNo = 0;
		UserData userData = GlobalObjects.Instance.UD;
		// The highest unlocked entry is one above the stored level; for example, level 4 unlocks
		// entries 1 to 5.
		m_lastNo = userData.GetGnmLv() + 1;
		SetSecretBtnEvent();	// 秘密のページ用ボタンイベント登録
		SecretListUpdate = true;
		m_secretListUpdateStep = Config_Gnm.SECRET_FUNC_MAKE;
	}

	protected override void _OnUpdate()
	{
		base._OnUpdate();

		if(SecretListUpdate) {
			RenewalSecretList();
		}
	}
	#endregion

	#region Stage page
	/// <summary>ステージリスト更新</summary>
	public void RenewalSecretList()
	{
		// The make step clears the flag after rebuilding. The next-page step clears it before
		// opening the modal, so only the modal's result can queue another one.
		switch( m_secretListUpdateStep ){
			case Config_Gnm.SECRET_FUNC_MAKE:{	// 初期化
					SetPageIndex();	// ページのセットアップ
					setTitle();
					SetUpBtnAll();	// ボタン一括セットアップ
					SecretListUpdate = false;
				}break;
			case Config_Gnm.SECRET_FUNC_NEXTPAGE: {	// 秘密秘伝語録モーダル
					SecretListUpdate = false;
					m_secretListUpdateStep = Config_Gnm.SECRET_FUNC_NON;
					SetSecretModal();
				}break;
		}
	}

	public void OnPageLeft()
	{
		// Wraps from the first page to the last.
		if(m_page == 0){
			m_page = m_page_max - 1;
		}else{
			m_page--;
		}
		SecretListUpdate = true;
		m_secretListUpdateStep = Config_Gnm.SECRET_FUNC_MAKE;
		PlaySeChange();
	}

	public void OnPageRight()
	{
		m_page++;
		if(m_page >= m_page_max){
			m_page = 0;
		}
		SecretListUpdate = true;
		m_secretListUpdateStep = Config_Gnm.SECRET_FUNC_MAKE;
		PlaySeChange();
	}

	/// <summary>ページのセットアップ</summary>
	private void SetPageIndex()
	{
		// The page count is fixed here: 12 full pages plus one for the remainder of 4, giving 13
		// pages with 4 buttons on the last.
		m_page_max = 12;

		int lastItem = 4;
		if(lastItem > 0){	// あまり
			m_page_max+=1;
			m_dspItem_last = lastItem;
		}else{	// あまりなし
			m_dspItem_last = Config_Gnm.CONFIG_GNM_SECRET_LIST_MAX;
		}
	}

	/// <summary>ボタン番号から秘密秘伝語録番号取得</summary>
	private int GetSecretNo(int i_btnIdx)
	{
		// Entries are numbered from 1. With L buttons per page, page 1 button 2 gives L+3. Numbers
		// past the text maximum become 0, which CheckBtnActive treats as locked.
		int secretNo = ( m_page*Config_Gnm.CONFIG_GNM_SECRET_LIST_MAX + 1 ) + i_btnIdx;
		if(secretNo > Config_Gnm.CONFIG_GNM_SECRET_TEXT_MAX) {
			secretNo = 0;
		}
		return secretNo;
	}

	/// <summary>タイトル設定</summary>
	private void setTitle()
	{
		MessageData messageData = GlobalObjects.Instance.MsgMaster;	// メッセージデータ取得
		// Pages are shown one-based, so the first page reads 1/13.
		string page = string.Format("{0}", (m_page+1))+ "/" + m_page_max;
		GameExtention.SetChildLabelText(Base, "tx_page", page );	// カスタムカウント
	}

	/// <summary>ボタンアクティブ判定と付け替え</summary>
	public void SetUpBtnAll()
	{
		int dspItemMax = Config_Gnm.CONFIG_GNM_SECRET_LIST_MAX;
		if(m_page == m_page_max-1){	// 最終ページ処理
			dspItemMax = m_dspItem_last;
		}

		MessageData messageData = GlobalObjects.Instance.MsgMaster;	// メッセージデータ取得
		GameObject btnParent;
		string text_path;
		string countText;
		GameObject on;
		GameObject off;
		// Slots past the page's item count are hidden. Shown slots get the real title and the
		// on-background when unlocked, or a placeholder and the off-background when locked, and
		// always show the entry number.
		for(int i=0; i<Config_Gnm.CONFIG_GNM_SECRET_LIST_MAX; ++i){
			bool setup = false;
			btnParent = GameExtention.FindChild(gameObject, "PanelBtn"+string.Format("{0:00}",(i)));	// ボタン
			if(btnParent != null){
				if(i < dspItemMax){
					int secretNo = GetSecretNo(i);
					text_path = string.Empty;
					on = GameExtention.FindChild(btnParent,"btnback_on");
					off = GameExtention.FindChild(btnParent,"btnback_off");
					if( CheckBtnActive(secretNo) ){
						text_path = "KEY_secret_ttl_"+string.Format("{0:000}", secretNo);
						GameExtention.SetChildLabelText(btnParent, "tx_Secret_List", messageData.GetText(text_path) );	// 各項目名テキスト
						on.SetActive(true);
						off.SetActive(false);
					}else{
						GameExtention.SetChildLabelText(btnParent, "tx_Secret_List", "【？？】　？？？？？" );	// 各項目名テキスト
						on.SetActive(false);
						off.SetActive(true);
					}
					countText = string.Format("{0:0}", (secretNo) );	// カスタムカウント
					GameExtention.SetChildLabelText(btnParent, "tx_Secret_No", countText );
					setup = true;
				}
				btnParent.SetActive(setup);
			}
		}
	}

	public void SetSecretBtnEvent(){	// ページ毎のイベント更新
		for(int i=0; i<Config_Gnm.CONFIG_GNM_SECRET_LIST_MAX; ++i){
			string pathName = "PanelBtn"+string.Format("{0:00}",(i));	// ボタン
			GameObject btn = GameExtention.FindChild(gameObject, pathName);
			if (btn != null) {
				// OnSelectMenu receives the slot index through the first parameter, so one
				// delegate per slot serves every page.
				EventDelegate eventDelegate = new EventDelegate(this, "OnSelectMenu");
				eventDelegate.parameters[0].value = i;
				eventDelegate.parameters[0].obj = btn;
				UIButton uibutton = btn.GetComponent<UIButton>();
				uibutton.onClick.Add(eventDelegate);
			}
		}
	}

	private void OnSelectMenu(int i_idx)
	{	// 秘密タップ
		// Taps on locked or out-of-range entries are ignored. The background prefab is created
		// here and destroyed only by the Home result.
		int secretNo = GetSecretNo(i_idx);
		if( CheckBtnActive(secretNo) ) {
			m_secretNo = secretNo;
			SecretListUpdate = true;
			m_secretListUpdateStep = Config_Gnm.SECRET_FUNC_NEXTPAGE;
			// 背景
			m_back = Instantiate(Resources.Load("Data/NGUI/Prefabs/00_common/SecretBack")) as GameObject;
		}
	}

	public void SetSecretText(GameObject _showObj)
	{
		MessageData messageData = GlobalObjects.Instance.MsgMaster;	// メッセージデータ取得
		// Keys use the entry number padded to three digits; for example, entry 7 reads
		// KEY_secret_ttl_007 and KEY_secret_tx_007.
		string text_path = "KEY_secret_ttl_"+string.Format("{0:000}", m_secretNo);
		GameExtention.SetChildLabelText(_showObj, "tx_secret_title", messageData.GetText(text_path) );	// タイトル
		text_path = "KEY_secret_tx_"+string.Format("{0:000}", m_secretNo);
		GameExtention.SetChildLabelText(_showObj, "tx_secret_msg", messageData.GetText(text_path) );	// メッセージ文
	}

	private void SetSecretModal()
	{
		// Back and Next wrap within 1 to m_lastNo: Back from 1 goes to the last unlocked entry,
		// and Next from the last one goes to 1. Each then queues another modal for the following
		// update.
		if( m_secretNo > 0 ){
			var childObj = Instantiate(Resources.Load("Data/NGUI/Prefabs/00_common/SecretModal")) as GameObject;
			ModalSecretShow modalSecretShow = childObj.GetComponent<ModalSecretShow>();
			modalSecretShow.SetModalData( childObj, m_secretNo );
			PlaySeButtonOn();
			modalSecretShow.SetResultCallback((ModalBase modal, int result) => {
				switch( (ModalSecretShow.ResultNo)result ){
					case ModalSecretShow.ResultNo.Home:{
							// モーダル消す
							m_secretNo = 0;
							SecretListUpdate = false;
							m_secretListUpdateStep = Config_Gnm.SECRET_FUNC_NON;
							Destroy( m_back );
						}break;
					case ModalSecretShow.ResultNo.Back:{
							// 前ページNoに飛ばす
							m_secretNo--;
							if(m_secretNo <= 0){
								m_secretNo = m_lastNo;
							}
							SecretListUpdate = true;
							m_secretListUpdateStep = Config_Gnm.SECRET_FUNC_NEXTPAGE;
						}break;
					case ModalSecretShow.ResultNo.Next:{
							// 次ページNoに飛ばす
							m_secretNo++;
							if(m_secretNo > m_lastNo){
								m_secretNo = 1;
							}
							SecretListUpdate = true;
							m_secretListUpdateStep = Config_Gnm.SECRET_FUNC_NEXTPAGE;
						}break;
				}
			});
		}
	}

	private bool CheckBtnActive(int i_no) {
		// Unlocked means 1 to m_lastNo inclusive; 0 and negative numbers are locked.
		if( i_no > 0 && i_no <= m_lastNo ) {
			return true;
		}
		return false;
	}
	#endregion
}
