/*
 * Runs the settings modal. It localizes the labels, loads the BGM and SE volumes and the
 * push-notification toggle from the saved user config into the widgets, and wires up the buttons.
 * The plus and minus buttons step the slider values. The SE buttons and the end of an SE drag play
 * a sample sound. OnChangeBGM and OnChangeSE push the slider values to the audio players and the
 * config. On close, the callback copies the slider and toggle values back into the config and
 * saves it.
 */
using UnityEngine;

using Game;

public class ModalConfig : ModalBase
{
	#region privateメンバ

	private bool m_isInitialize;

	#endregion

	#region protectedメンバ

	protected override void _OnStart()
	{
		base._OnStart();

		//***ロック***
		beginLock();
		{//CMD_ON

		// All setup up to endLock runs while locked, and the OnChange handlers check isLocked, so
		// they do nothing while the saved values are loaded into the widgets.
		GameObject baseObj = Base;

		//言語対応
		MessageData msg = GO.MsgMaster;
        GameExtention.SetChildLabelText( baseObj, "tx_bgm_#442200(004)", msg.GetText("KEY_settings02"));	//BGM
        GameExtention.SetChildLabelText( baseObj, "tx_se_#442200(008)", msg.GetText("KEY_settings03"));		//SE
        GameExtention.SetChildLabelText( baseObj, "tx_restore_#442200(012)", msg.GetText("KEY_settings04"));	//データ削除
        GameExtention.SetChildLabelText( baseObj, "tx_pushNotify_#442200(014)", msg.GetText("KEY_settings05"));	//ロクヨン通知
        GameExtention.SetChildLabelText( baseObj, "tx_text_Tutorial", msg.GetText("KEY_settings06"));	//チュートリアル

		//ユーザー設定取得
		SaveData.UserConfig conf = GO.UD.data.conf;
		VolumeBGM = conf.volumeBgm;
		VolumeSE = conf.volumeSe;
		IsPushNotification = conf.isPushNotification;

		//ボタン登録
		SetButtonClickEvent( "btn_00_btnPlus(005)", 			this, "OnPlusBgm" );
		SetButtonClickEvent( "btn_00_btnMinus(006)",			this, "OnMinusBgm" );
		SetButtonClickEvent( "btn_00_btnPlus(009)", 			this, "OnPlusSe" );
		SetButtonClickEvent( "btn_00_btnMinus(010)", 			this, "OnMinusSe" );
		SetButtonClickEvent( "btn_00_BtnBase00(021)",			this, "OnRestore" );
		SetButtonClickEvent( "btn_00_BtnBase_Tutorial",			this, "OnTutorial" );
		SetButtonClickEvent( PushNotificationButton, this, "OnPushNotification" );

		//スライダー
		SliderSE.GetComponent<UISlider>().onDragFinished = OnChangeSEFinished;

		//クローズ後の処理登録
		SetResultCallback(_OnCloseCallback);

		endLock();//CMD_OFF
		}//***ロック解除***
	}

	#endregion

	#region スライダー

	private GameObject SliderBGM{
		get {
			return GameExtention.FindChild( Base, "sli_lr_00_b=sliderB_g=sliderG_t=sliderT(007)" );
		}
	}

	private GameObject SliderSE{
		get {
			return GameExtention.FindChild( Base, "sli_lr_00_b=sliderB_g=sliderG_t=sliderT(011)");
		}
	}

	public float VolumeBGM
	{
		get { return SliderBGM.GetComponent<UISlider>().value; }
		// Clamped to 0..1, so a 0.1 step from 0.95 stops at 1 and a step down from 0.05 stops at
		// 0.
		set { SliderBGM.GetComponent<UISlider>().value = Mathf.Clamp01(value); }
	}

	public float VolumeSE
	{
		get { return SliderSE.GetComponent<UISlider>().value; }
		set { SliderSE.GetComponent<UISlider>().value = Mathf.Clamp01(value); }
	}


	public void OnPlusBgm(){
		VolumeBGM += 0.1f;
		PlaySeButtonOn();
	}
	public void OnMinusBgm(){
		VolumeBGM -= 0.1f;
		PlaySeButtonOn();
	}
	public void OnPlusSe(){
		VolumeSE += 0.1f;
		OnChangeSEFinished();
	}
	public void OnMinusSe(){
		VolumeSE -= 0.1f;
		OnChangeSEFinished();
	}
	//---------------
	public void OnChangeBGM(){
		if(!isLocked) {
			float v = VolumeBGM;
			GO.UD.data.conf.volumeBgm = v;
			GO.BGM.Volume = v;
		}
	}
	/// <summary>
	/// The SE value also sets the voice player's volume.
	/// </summary>
	public void OnChangeSE(){
		if(!isLocked) {
			float v = VolumeSE;
			GO.UD.data.conf.volumeSe = v;
			GO.SE.Volume = v;
			GO.VOICE.Volume = v;
		}
	}
	
	public void OnChangeSEFinished(){
		if(!isLocked) {
			GO.SE.Play( 6 );
		}
	}
	
	//チュートリアル再生
	private void	OnTutorial(){
        SingletonMonoBehaviour<Game.GlobalObjects>.Instance.UD.SetTutorialflg( true );
        SingletonMonoBehaviour<Game.GlobalObjects>.Instance.GC.StartTutorial();
    }


	// リストアボタン押したとき
	public void OnRestore() {
		PlaySeButtonOn();
		// Only opens the delete-data warning prefab; no data is removed here.
		GameObject.Instantiate(Resources.Load("Data/NGUI/Prefabs/00_common/WarningSaveDel"));
	}

	#endregion
	
	#region トグル

	private GameObject PushNotificationButton{
		get {
			return GameExtention.FindChild( Base, "btn_00_checkOff_checkOn(016)" );
		}
	}
	
	public bool IsPushNotification
	{
		get { return PushNotificationButton.GetComponent<UIToggle>().value; }
		set { PushNotificationButton.GetComponent<UIToggle>().value = value; }
	}
	
	public void OnPushNotification(){
		PlaySeButtonOn();
	}

	#endregion

	#region 終了処理

	/// <summary>
	/// Saves the current widget values, so changes are stored on close whether or not the OnChange
	/// handlers ran.
	/// </summary>
	private void _OnCloseCallback(ModalBase i_base, int i_resultNo)
	{
		// 設定保存
		SaveData.UserConfig conf = GO.UD.data.conf;
		conf.volumeBgm = VolumeBGM;	//BGM
		conf.volumeSe = VolumeSE;	//SE
		conf.isPushNotification = IsPushNotification;	//通知オプション
		
		GO.UD.Modify = true;
		GO.UD.SaveData();
	}

	#endregion
}
