/*
 * Turns menu button presses into modal windows. Each button handler plays the OK sound and records
 * a pending Execute. On the next update, CheckExecute runs that request by instantiating the
 * matching modal prefab from Resources, and the request is then cleared. With isAnimDebugMode on,
 * buttons only play the sound and updates run nothing.
 */
using UnityEngine;

using Game;

//-------------------------------------
/// <summary>
/// メインのメニュー
/// </summary>
//=====================================
public class MainMenu : ObjectBase
{
	#region 定義部

	private enum State
	{
		None = 0,
		Open,
		Idle,
		Close,
	}

	private	enum Execute
	{
		None = 0,
		Warehouse,
		Zukan,
		Config,
		Help,
	}

	#endregion

	#region フィールド

	private State St { get; set; }

	/// <summary>
	/// Holds at most one pending request, so a second press before the next update replaces the
	/// first.
	/// </summary>
	private Execute Exe { get; set; }

	[SerializeField]
	public GameTypes.MenuLayoutType	menuLayoutType;

	[SerializeField]
	public bool		isAnimDebugMode;

	#endregion

	#region Public

	//-----------------------------------
	// システムコールバック Awake
	//===================================
	protected override void
	_OnAwake()
	{
		base._OnAwake();

		St = State.None;
		Exe = Execute.None;
	}

	//-----------------------------------
	// システムコールバック Start
	//===================================
	protected override void
	_OnStart()
	{
		base._OnStart();
	}

	//-----------------------------------
	// システムコールバック Update
	//===================================
	protected override void
	_OnUpdate()
	{
		base._OnUpdate();

		//次の動作
		if( isAnimDebugMode == false ) {
			if( Exe != Execute.None ) {
				CheckExecute( Exe );
				// The request is cleared even when CheckExecute returned early because a modal was
				// open, so that press is dropped rather than retried.
				Exe = Execute.None;
			}
		}
	}

	private void _PlaySe()
	{
		GO.SE.Play( (int)PlaySoundSe.No.OK );
	}
	//----------------------------------------
	// 実行
	//========================================
	private void CheckExecute(Execute i_exe){
		if( ModalBase.IsOnModal() ) {
			return;
		}

		switch( i_exe ) {
		//倉庫
		case Execute.Warehouse:
			// The warehouse instance is kept on the game controller; this code does not store the
			// other modals.
			GO.GC.WarehouseModal = (GameObject)GameObject.Instantiate(Resources.Load("Data/NGUI/Prefabs/00_common/WarehouseModal00"));
			break;
		//図鑑
		case Execute.Zukan:
			GameObject.Instantiate(Resources.Load("Data/NGUI/Prefabs/00_common/ZukanModal_Line"));
			break;
		//設定
		case Execute.Config:
			GameObject.Instantiate(Resources.Load("Data/NGUI/Prefabs/00_common/ConfigModal00"));
			break;
		//ヘルプ
		case Execute.Help:
			GameObject.Instantiate(Resources.Load("Data/NGUI/Prefabs/00_common/SecretModal_List"));
			break;
		}
	}

	//-----------------------------------
	// 各種ボタン
	//===================================
	//倉庫
	public void OnWarehouse()
	{
		_PlaySe();
		if( isAnimDebugMode == true ) {
			return;
		}
		Exe = Execute.Warehouse;
	}

	//図鑑
	public void OnZukan()
	{
		_PlaySe();
		if( isAnimDebugMode == true ) {
			return;
		}
		Exe = Execute.Zukan;
	}

	//設定
	public void OnConfig()
	{
		_PlaySe();
		if( isAnimDebugMode == true ) {
			return;
		}
		Exe = Execute.Config;
	}

	//ヘルプ
	public void OnHelp()
	{
		_PlaySe();
		if( isAnimDebugMode == true ) {
			return;
		}
		Exe = Execute.Help;
	}

	#endregion
}
