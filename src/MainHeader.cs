/*
 * Drives the header bar, which shows the unit count, EX progress with the level, and the coin
 * area. Start finds the child widgets and fills the labels from user data. It hides the farm-only
 * parts when m_isFarm is off, and shifts the layout on screens wider than the UI root's design
 * aspect. It then records the resulting x positions as home positions and slides the parts in.
 * Each update counts the displayed EX up toward the saved EX and triggers a level-up when a
 * threshold is crossed. SetState slides the parts in or out and fades the widget alpha, and the
 * tween callbacks then set St to Idle or None.
 */
using UnityEngine;

//-------------------------------------
/// <summary>
/// ハート、コイン、ＥＸバー
/// </summary>
//=====================================
public class MainHeader : ObjectBase
{
	#region 演出定義

	/// <summary>
	/// Timing shared by every slide and fade tween: each lasts 0.5 s after a 0.7 s delay, and
	/// slides start or end 256 units from the home x.
	/// </summary>
	private const float InMove_Time = 0.5f;
	private const float InMove_Delay = 0.7f;
	private const float InMove_FromPosition = 256f;

	#endregion

	#region 定義部

	public enum State
	{
		None = 0,
		Open,
		Idle,
		Close,
	}

	#endregion

	#region フィールド

	private UILabel	m_labelNumUnit;

	private UISlider m_sliderBait;
	private UISprite m_sliderBar;

	private UILabel m_labelNumEx;
	private UISlider m_sliderEx;

	[SerializeField]
	private int m_coin;

	[SerializeField]
	private float m_bait;
	private float m_dispBait;

	[SerializeField]
	private int m_unitMax;
	[SerializeField]
	private int m_unitNum;

	[SerializeField]
	private long m_ex;
	/// <summary>
	/// m_dispEx is the animated value on screen, which trails m_ex. m_nextEx is the EX total at
	/// which the next level is reached.
	/// </summary>
	private long m_dispEx;
	private long m_nextEx;

	private GameObject	m_goAnimalCount;
	private GameObject	m_goBaitGauge;
	private GameObject	m_goCoin;

	private float m_posAnimalCount;
	private float m_posBaitGauge;
	private float m_posCoin;
	/// <summary>
	/// Extra scale added to the coin sprites. AnimCoin raises it and _AnimCoinUpdated decays it.
	/// </summary>
	private float m_animCointScale;

	[SerializeField]
	private bool m_isFarm = true;

	/// <summary>
	/// Bar color used at the level cap; m_normalColor is used below the cap.
	/// </summary>
	[SerializeField]
	private Color	m_maxlColor = new Color(130f/255f, 235f/255f, 250f/255f, 255f/255f);
	[SerializeField]
	private Color	m_normalColor = new Color(255f/255f, 120f/255f, 75f/255f, 255f/255f);

	#endregion

	#region Public

	public State St { get; private set; }

	//-----------------------------------
	// プロパティ
	//===================================
	private GameObject CoinObject
	{
		get
		{
			// On first use, finds the child and records its x as the home position. _OnStart
			// overwrites these positions after the wide-screen shift.
			if( m_goCoin == null ) {
				m_goCoin = GameExtention.FindChild( gameObject, "BaitGauge(003)" );
				m_posCoin = m_goCoin.transform.localPosition.x;
			}
			return m_goCoin;
		}
	}

	private GameObject BaitGaugeObject
	{
		get
		{
			if( m_goBaitGauge == null ) {
				m_goBaitGauge = GameExtention.FindChild( gameObject, "BaitGauge(003)" );
				m_posBaitGauge = m_goBaitGauge.transform.localPosition.x;
			}
			return m_goBaitGauge;
		}
	}

	private GameObject AnimalCountObject
	{
		get
		{
			if( m_goAnimalCount == null ) {
				m_goAnimalCount = GameExtention.FindChild( gameObject, "MaxAnimal(014)" );
				m_posAnimalCount = m_goAnimalCount.transform.localPosition.x;
			}
			return m_goAnimalCount;
		}
	}

	private GameObject AdsCoinGetObject
	{
		get
		{
			return GameExtention.FindChild( gameObject, "CoinGet" );
		}
	}

	//-----------------------------------
	// システムコールバック Awake
	//===================================
	protected override void
	_OnAwake()
	{
		base._OnAwake();

		St = State.None;
	}

	//-----------------------------------
	// システムコールバック Start
	//===================================
	protected override void
	_OnStart()
	{
		base._OnStart();

		m_labelNumUnit = GameExtention.GetFindChildAndComponent<UILabel>(gameObject, "txg_CmnFontA00_ar(015)");

		Game.MessageData msg = GO.MsgMaster;
		Game.UserData ud = GO.UD;

		m_labelNumEx = GameExtention.GetFindChildAndComponent<UILabel>(gameObject, "txg_CmnFontA00_ac(005)");
		GameObject goSliderEx = GameExtention.FindChild( gameObject, "sli_lr_00_g=BaitGauge(007)" );
		m_sliderEx = goSliderEx.GetComponent<UISlider>();
		m_sliderBar = GameExtention.GetFindChildAndComponent<UISprite>( goSliderEx, "spr_gauge" );
		_DrawLv();

		// UnitMax is set before UnitNum because the UnitNum setter asserts that the number does
		// not exceed the max. That setter also redraws the label found above.
		UnitMax = ud.GetYataiMax();
		UnitNum = ud.GetYataiCount();
		m_ex = ud.GetGnmEx();
		m_dispEx = ud.GetGnmEx();
		m_nextEx = ud.GetGnmNextEx_Now();
		_DrawEx();

		if( m_isFarm == false ) {
			BaitGaugeObject.SetActive(false);
			AnimalCountObject.SetActive(false);
			AdsCoinGetObject.SetActive(false);
		}

		//ワイド対応 ============================================
		UIRoot uiRoot = GO.GC.ActiveScene.UI.GetComponent<UIRoot>();
		float aspect1 = (float)uiRoot.manualWidth/(float)uiRoot.manualHeight;
		float aspect2 = (float)Screen.width/Screen.height;
		float diff = aspect2 - aspect1;
		// Only screens wider than the design aspect are adjusted. Example: a 1136x640 design gives
		// 1.775 and a 2436x1125 screen gives about 2.165, so diff is about 0.39 and the shift is
		// 0.39 times the config factor. The coin and animal count move right and the bait gauge
		// moves left.
		if( diff > 0 ) {
			float adjust = diff*Game.Config.CONFIG_CATEGORY_SCREEN_VALUE;
			CoinObject.transform.localPosition += new Vector3(adjust,0,0);
			AnimalCountObject.transform.localPosition += new Vector3(adjust,0,0);
			BaitGaugeObject.transform.localPosition += new Vector3(-adjust,0,0);
		}
		// Positions are read after the shift so that the slide-in ends at the adjusted positions.
		m_posCoin = CoinObject.transform.localPosition.x;
		m_posAnimalCount = AnimalCountObject.transform.localPosition.x;
		m_posBaitGauge = BaitGaugeObject.transform.localPosition.x;

		//初期位置の調整
		SetState(State.Open);
		//---------------------------------------------------------
	}

	//-----------------------------------
	// システムコールバック Update
	//===================================
	protected override void
	_OnUpdate()
	{
		base._OnUpdate();
		_UpdateEx();
	}
	//-----------------------------------
	// 各種演出
	//===================================
	public void SetState(State i_state)
	{
		// St takes the new state at once. The fade's oncomplete later sets Idle after Open, or
		// None after Close. Any other state only sets St, with no animation.
		switch( i_state ) {
		//画面上からＩＮ
		case State.Open:
			// The bait gauge slides in from the left; the other two slide in from the right.
			_SetInOutAnime( BaitGaugeObject,	m_posBaitGauge - InMove_FromPosition,		m_posBaitGauge );
			_SetInOutAnime( CoinObject,			m_posCoin + InMove_FromPosition,			m_posCoin );
			_SetInOutAnime( AnimalCountObject,	m_posAnimalCount + InMove_FromPosition,		m_posAnimalCount );

			iTween.ValueTo( gameObject, iTween.Hash( "from", 0.0f, "to", 1.0f, "time", InMove_Time, "delay", InMove_Delay,
				"onupdate", "_valueToUpdated", "oncomplete", "_valueToInFinished"));
			break;

		//アウト
		case State.Close:
			_SetInOutAnime( BaitGaugeObject,	m_posBaitGauge,		m_posBaitGauge - InMove_FromPosition );
			_SetInOutAnime( CoinObject,			m_posCoin, 			m_posCoin + InMove_FromPosition );
			_SetInOutAnime( AnimalCountObject,	m_posAnimalCount,	m_posAnimalCount + InMove_FromPosition );

			iTween.ValueTo( gameObject, iTween.Hash( "from", 1.0f, "to", 0.0f, "time", InMove_Time, "delay", InMove_Delay,
				"onupdate", "_valueToUpdated", "oncomplete", "_valueToOutFinished"));
			break;
		}
		St = i_state;
	}

	//ユニット数
	public int UnitMax
	{
		get	{ return m_unitMax; }
		set {
			m_unitMax = value;
			DebugUtility.Assert( m_unitNum <= m_unitMax, "最大値の設定は、現在設定値未満にはできません" );
		}
	}

	public int UnitNum
	{
		get	{ return m_unitNum; }
		set {
			m_unitNum = value;
			DebugUtility.Assert( m_unitNum <= m_unitMax, "最大値を超えて設定することはできません" );
			_DrawUnitNum();
		}
	}

	private void _DrawUnitNum()
	{
		// When the count equals the max, the number is wrapped in color tags so it stands out.
		string format = (UnitMax.Equals(UnitNum))?"[FE4D40]{0}[FFFFFF]/{1}":"{0}/{1}";
		m_labelNumUnit.text = string.Format( format, m_unitNum, m_unitMax );
	}

	//コイン
	public int Coin
	{
		get	{ return m_coin; }
		set {
			m_coin = value;
		}
	}

	public void AnimCoin()
	{
		// Each call adds 0.2, capped at 0.5. The decay multiplies by 0.42 per call (0.5, 0.21,
		// 0.088), so the sprites shrink back toward scale 1.
		m_animCointScale += 0.2f;
		if( m_animCointScale > 0.5f ) {
			m_animCointScale = 0.5f;
		}
	}
	private void _AnimCoinUpdated()
	{
		if( m_animCointScale != 0 ) {
			m_animCointScale *= 0.42f;
			foreach (Transform child in CoinObject.transform) {
				if( child.name.Equals("spr_00_coinBG(013)") || child.name.Equals("spr_00_CoinIcon(010)") ) {
					child.localScale = new Vector3( 1+m_animCointScale,1+m_animCointScale,1 );
				}
			}
		}
	}

	//-----------------------------------
	// 手前
	//===================================
	private void _SetInOutAnime( GameObject i_targetObject, float i_moveFromPosX, float i_moveToPosX )
	{
		Vector3 v = i_targetObject.transform.localPosition;
		v.x = i_moveFromPosX;
		i_targetObject.transform.localPosition = v;

		iTween.MoveTo( i_targetObject, iTween.Hash("x", i_moveToPosX, "islocal", true, "time", InMove_Time, "delay", InMove_Delay, "easetype", iTween.EaseType.easeOutBack ));
	}


	//-----------------------------------
	// Collback
	//===================================
	private void _valueToUpdated(float i_value)
	{
		gameObject.GetComponent<UIWidget>().alpha = i_value;
	}
	private void _valueToInFinished()
	{
		St = State.Idle;
	}
	private void _valueToOutFinished()
	{
		St = State.None;
	}


	//----------------------------------------
	// 演出ゲージ増加
	//========================================
	private void _UpdateEx() {
		Game.UserData ud = GO.UD;
		m_ex = ud.GetGnmEx();

		// Counts upward only. dif is a quarter of the gap, using integer division. A gap of 1000
		// gives 250, which is added. A gap of 200 gives 50, so 10 is added. A gap of 20 gives 5,
		// so 1 is added. A gap of 3 gives 0, so the display snaps to m_ex.
		if (m_dispEx < m_ex) {
			long dif = (m_ex - m_dispEx) / 4;	//すこしずつ増やす
			float difVal = Mathf.Abs (dif);
			if (difVal > 100f) {
				m_dispEx += dif;
			} else if (difVal > 10f) {
				if (dif > 0)
					m_dispEx += 10;
				else
					m_dispEx -= 10;
			} else if (difVal < 1.0f) {
				m_dispEx = m_ex;
			} else {
				if (dif > 0)
					m_dispEx++;
				else
					m_dispEx--;
			}
			if (m_dispEx > Game.Config_Gnm.CONFIG_GNM_EX_LIMIT)
				m_dispEx = Game.Config_Gnm.CONFIG_GNM_EX_LIMIT;

			// At most one level-up happens per frame. m_nextEx is then fetched again, so the next
			// frame compares against the new threshold. No level-up is checked once the level cap
			// is reached.
			if (ud.GetGnmLv () < Game.Config_Gnm.CONFIG_GNM_LV_LIMIT && m_dispEx >= m_nextEx) {
				//レベルアップ！
				ud.SetNextLevelState (m_dispEx);
				GO.GC.CheckGoNextStage ();
				m_nextEx = ud.GetGnmNextEx_Now ();
				_DrawLv ();
			}
			_DrawEx ();
		}
	}

	//----------------------------------------
	// テキスト
	//========================================
	private void _DrawEx() {
		// Below the cap, the text and slider show progress within the current level. With base
		// 100, next 300 and a shown value of 180, the text is 80/200 and the slider is 0.4. At the
		// cap, the total is shown zero-padded to five digits with a full bar.
		if (Game.Config_Gnm.CONFIG_GNM_LV_LIMIT > GO.UD.GetGnmLv ()) {
			Game.UserData ud = GO.UD;
			long base_ex = ud.GetGnmNextEx_base (); 
			float mEx = m_dispEx - base_ex;
			float mNextEx = m_nextEx - base_ex;
			m_labelNumEx.text = string.Format ("{0}/{1}", (int)mEx, (int)mNextEx);
			m_sliderEx.value = mEx / mNextEx;
			m_sliderBar.color = m_normalColor;
		} else {
			m_labelNumEx.text = string.Format ("{0:00000}", m_dispEx);
			m_sliderEx.value = 1;
			m_sliderBar.color = m_maxlColor;
		}
	}
	private void _DrawLv() {
		string str = "lv" + GO.UD.GetGnmLv();
		GameExtention.SetChildLabelText(gameObject, "txg_CmnFontA00_ac(004)", str);
	}

	#endregion
}
