/*
 * Drives one placed unit as a frame-counted state machine. Start restores the state saved in the
 * unit's user data, and Update runs the action bound to the current state, then moves the shadow
 * and sets depth. For most targets SetState only changes the state field; _EndAction notices the
 * change after the action runs and rebinds through _ChangeState, which restarts the frame count.
 * Kill and TimeOut go through GC.UpdateUnitData, rewards and short disposal actions that destroy
 * the object and clear its saved entry.
 */
using UnityEngine;
using System;

using Game;
using static Game.SaveData;

public class Unit : UnityEngine.MonoBehaviour {
  // ステート.
  public enum State {
    /// <summary>
    /// Numeric order matters: SetState, CheckTimeOut and CheckTimeOut_Char treat values strictly
    /// between None and Meat (Stay, Idle, Move) as the killable states, so reordering members
    /// changes those checks.
    /// </summary>
    None = 0,
    Stay,  
    Idle,
    Move,
    Meat,
    Dead,
    GetEX,
    GetFunc,
    Kill,
    TimeOut
  };
  public State state;
  public float speed = 0.2f;
  public MaterialAnim.AnimNo idleAnimNo; // Idle時のアニメ.
  public MaterialAnim.AnimNo moveAnimNo = MaterialAnim.AnimNo.Move; // Move時のアニメ.
  bool m_isShadow = true;
  
  MaterialAnim m_MA;
  /// <summary>
  /// 必要なので保持
  /// </summary>
  Rigidbody2D m_RBody;

  /// <summary>
  /// アクション用のカウンタ変数.
  /// </summary>
  int[] m_counts;
  /// <summary>
  /// アクション用の変数.
  /// </summary>
  float[] m_params;
  /// <summary>
  /// アクション.
  /// </summary>
  Action m_Action;

  /// <summary>
  /// 影.
  /// </summary>
  GameObject m_shadow;

  /// <summary>
  /// 誕生フラグ.
  /// </summary>
  public bool IsBorn {
    get;
    set;
  }

  public bool IsTimeOut {
    get;
    set;
  }

  private void Awake() {
    m_RBody = GetComponent<Rigidbody2D>();
    // The animated visual is the child named "Item", and several disposal actions destroy its
    // object.
    m_MA = GameExtention.GetFindChildAndComponent<MaterialAnim>(gameObject, "Item");
  }

  /// <summary>
  /// Y軸保持
  /// </summary>
  float m_saveY;
  /// <summary>
  /// 方向
  /// </summary>
  MaterialAnim.Dir m_dir;

  /// <summary>
  /// デバッグモードをセット
  /// </summary>
  public bool DebugMode {
    get {
      return m_isDebug;
    }
    set {
      m_isDebug = value;
    }
  }
  bool m_isDebug = false;

  /// <summary>
  /// ユーザー情報.
  /// </summary>
  [SerializeField]
  private UserUnitData m_unitData;
  private void Start() {
    // Slot 0 of m_counts is the frame count within the action, slot 1 is the state the action
    // began under, and slot 2 is the target count; _BeginAction clears everything but slot 0 on an
    // action's first frame.
    m_counts = new int[4];
    m_params = new float[4];
    m_Action = null;
    IsTimeOut = false;

    // 影を設置
    if ( m_isShadow ) {
      // The shadow is a separate object held by ShadowManager: Update repositions it and _Del
      // removes it. SetShadowOff must run before Start to skip it.
      m_shadow = SingletonMonoBehaviour<ShadowManager>.Instance.Add(transform.localPosition, m_MA.sizePtn, m_MA.shadowType);
    }

    // 元のY座標を保持
    m_saveY = m_MA.transform.localPosition.y;

    // 誕生時演出
    if ( IsBorn ) {
      GameObject prefab = SingletonMonoBehaviour<GlobalObjects>.Instance.GetClonePrefab( GlobalObjects.GamePrefab.pfSmoke );
      GameObject.Instantiate( prefab, gameObject.transform.position, Quaternion.identity );
      IsBorn = false;
    }

    // Restores the saved state. Dead only asserts and sets no state, and any value other than
    // Stay, Meat or TimeOut starts as Idle. Afterwards _ChangeState binds the matching action.
    switch ( ( State )m_unitData.state ) {
    case State.Stay:
      SetState( State.Stay );
      break;
    case State.Meat:
      SetState( State.Meat );
      break;
    case State.Dead:
      DebugUtility.Assert( false,"死んでます" );
      break;
    case State.TimeOut:
      SetState( State.TimeOut );
      break;
    default:
      SetState( State.Idle );
      IsTimeOut = false;
      break;
    }
    _ChangeState();
  }

  private void Update() {
    // ステート
    if ( m_Action != null ) {
      // These three calls must stay in this order. _BeginAction resets the slots on the first
      // frame and records the state, and _EndAction compares against that record to choose between
      // rebinding and counting up.
      _BeginAction();
      m_Action();
      _EndAction();
    }
    
    // アニメーション用の影の位置をセット
    Vector3 pos = transform.localPosition;
    if ( m_shadow != null ) {
      Vector3 spos = pos;
      // Big shadows get fixed offsets from Config_Gnm.
      if ( m_MA.shadowType == (int)Obj.ShadowType.BIG ) {
        spos.x += Config_Gnm.CONFIG_GNM_SHADOW_LARGE_X; // 大玉用の調整値
        spos.y += Config_Gnm.CONFIG_GNM_SHADOW_LARGE_Y; // 大玉用の調整値
      }
      SingletonMonoBehaviour<ShadowManager>.Instance.SetPos(m_shadow, spos, m_dir);
    }

    // 奥行きをセット.
    pos.z = pos.y;
    // z copies y, so depth follows vertical position.
    transform.localPosition = pos;
  }

  /// <summary>
  /// ステートを変更.
  /// </summary>
  public void SetState(Unit.State i_state, bool i_isForceCoin = true) {
    // Requesting the current state does nothing, which is what keeps _Stay's repeated call
    // harmless.
    if(i_state != state) {
      // Kill acts only on Meat, which turns into GetFunc once its counter ends, and on Stay, Idle
      // or Move, which turn into Meat if itemDrop is above 0 and into GetEX otherwise. From any
      // other state Kill is ignored. These branches call _ChangeState directly so the new action
      // is bound at once.
      if(i_state == State.Kill) {
        if(state == State.Meat){
          if(_IsEndCounter) {
            // アイテムを消すアニメへ変更
            IsBorn = true;
            state = State.GetFunc;
            _ChangeState();
          }
        } else if(0 < (int)state && (int)state < (int)State.Meat) {
          // コインを入手したものに変更。
          // すでにゲームオーバー後はデータを操作しない
          if ( !IsTimeOut ) {
            // Runs only when IsTimeOut is false, so a unit removed by CheckTimeOut_Char produces
            // no ad message and no EX_Update reward.
            SingletonMonoBehaviour<GlobalObjects>.Instance.UD.SetAdsMessage( m_unitData );
            EX_Update();
          }
          if(m_unitData.itemDrop > 0) {
            SingletonMonoBehaviour<GlobalObjects>.Instance.GC.UpdateUnitData( m_unitData, transform.position, State.Meat );
            state = State.Meat;
          } else {
            SingletonMonoBehaviour<GlobalObjects>.Instance.GC.UpdateUnitData( m_unitData, transform.position, State.GetEX );
            state = State.GetEX;
          }
          IsBorn = true;
          _ChangeState();
        }
        return;
      } else if(i_state == State.Dead && state == State.None) {
        // 死亡はデータ初期化直後なので、棚の状態はもう変えられません。
        return;
      } else if ( i_state == State.TimeOut ) {
        // TimeOut takes effect from every other state and binds _YataiEnd right away.
        SingletonMonoBehaviour<GlobalObjects>.Instance.GC.UpdateUnitData( m_unitData, transform.position, State.TimeOut );
        IsBorn = true;
        state = State.TimeOut;
        _ChangeState();
        return;
      } else {
        // For other targets only the field changes; when this happens inside an action, _EndAction
        // sees the difference and rebinds.
        state = i_state;
      }
    }
  }

  /// <summary>
  /// ユーザーデータをセット
  /// </summary>
  public UserUnitData SaveUnitData {
    get {
      return m_unitData;
    }
    set {
      m_unitData = value;
    }
  }

  /// <summary>
  /// 待機中の動作.
  /// </summary>
  private void _Idle() {
    if(_IsFirstAction) {
      // 材料キャラの場合は、移動しないので一発で停止させる
      if ( CheckNoMoveUnit() ) {
        SetState( State.Stay );
        return;
      }

      // セット
      m_MA.Play(idleAnimNo, MaterialAnim.Dir.N);

      // カウンタ設定
      _SetCounter(180,360);
    }
    
    // カウンタ更新
    int no = _ActionCount % ( 60 );
    // One squash cycle every 60 frames: no 0 gives scale.y 0.96, and no 30 gives rad π/2 and
    // scale.y 1.04. The target set above is 180 to 359 frames, because Random.Range on ints
    // excludes the max, and after it the unit switches to Move.
    float rad = (float)(no / 60f * 180f * Math.PI / 180);
    float sx = (float)((Math.Sin(rad) * 0.08) - 0.04f);
    Vector3 scale = transform.localScale;
    scale.y = 1.0f + sx;    
    transform.localScale = scale;
    
    if(_IsEndCounter) {
      SetState(State.Move);
    }
  }

  private void _Move() {
    if(_IsFirstAction) {
      // 材料キャラの場合は、移動しないので一発で停止させる
      if ( CheckNoMoveUnit() ) {
        SetState( State.Stay );
        return;
      }

      // 移動中は回転をすべて戻す
      Vector3 scale = transform.localScale;
      scale.y = 1.0f;
      transform.localScale = scale;

      // 移動情報の取得
      m_params[0] = Mathf.Deg2Rad * UnityEngine.Random.value * 360;
      m_params[1] = Mathf.Cos(m_params[0]) * speed;
      m_params[2] = Mathf.Sin(m_params[0]) * speed;
      if(Mathf.Abs(m_params[1]) < 0.01f) {
        m_dir = MaterialAnim.Dir.N;
      } else if(m_params[1] > 0.0f) {
        m_dir = MaterialAnim.Dir.R;
      } else {
        m_dir = MaterialAnim.Dir.L;
      }
      
      // モーションを移動モードに変更
      m_MA.Play(moveAnimNo, m_dir);
      m_MA.SetFlip(m_dir);
            
      // カウンタ.
      _SetCounter(60, 120);
    }
    
    // 移動コントロール.
    m_RBody.velocity = new Vector2(m_params[1], m_params[2]);
    
    // After 60 to 119 frames the position is reported to GC, except in debug mode, and the unit
    // returns to Idle.
    if(_IsEndCounter) {
      if ( !DebugMode ) {
        SingletonMonoBehaviour<GlobalObjects>.Instance.GC.UpdateUnitData( m_unitData, transform.position, State.Idle );
      }
      SetState(State.Idle);
    }
  }
  
  private void _Del() {
    // 削除
    Destroy( gameObject );
    // Destroy is deferred to the end of the frame, so code after _Del in the same action, such as
    // DeleteUnitData, still runs.
    if ( m_isShadow ) {
      // 影の削除
      SingletonMonoBehaviour<ShadowManager>.Instance.Del( m_shadow );
    }
  }
  
  /// <summary>
  /// 移動停止
  /// </summary>
  private void _RegidbodyStop() {
    m_RBody.velocity = Vector3.zero;
  }

  #region // アクション用のカウンタ関連

  /// <summary>
  /// そのアクションの最初か.
  /// </summary>
  private bool _IsFirstAction {
    get {
      // _InitAction zeroes this count on each rebind, so the first frame of every bound action
      // sees true here.
      return (m_counts[0] == 0);
    }
  }
  /// <summary>
  /// アクションの途中か.
  /// </summary>
  private bool _IsAction {
    get {
      return (m_counts[0] > 0);
    }
  }
  /// <summary>
  /// アクション回数.
  /// </summary>
  private int _ActionCount {
    get {
      return m_counts[0];
    }
    set {
      m_counts[0] = value;
    }
  }

  /// <summary>
  /// アクション回数.
  /// </summary>
  private void _InitAction() {
    _ActionCount = 0;
  }

  /// <summary>
  /// アクション開始.
  /// </summary>
  private void _BeginAction() {
    if(_IsFirstAction) {
      // 初期化.
      for(int i = 1;i < m_counts.Length;i++) {
        m_counts[i] = 0;
      }
      for(int i = 0;i < m_params.Length;i++) {
        m_params[i] = 0.0f;
      }
      // The action's starting state is recorded here for _EndAction to compare against.
      m_counts[1] = (int)state;
    }
  }
  
  /// <summary>
  /// アクション終了.
  /// </summary>
  private void _EndAction() {
    // A state change during the action rebinds and restarts the count at zero; otherwise the count
    // advances by one.
    if(m_counts[1] != (int)state) {
      _ChangeState();
    } else {
      // アクションのカウントを１増やす.
      _ActionCount++;
    }
  }

  /// <summary>
  /// カウンタ設定.
  /// </summary>
  private void _SetCounter(int i_min, int i_max = 0) {
    // A max of 0, or equal bounds, gives a fixed target; otherwise Random.Range excludes the max,
    // so (60, 120) gives 60 to 119.
    if(i_min == i_max || i_max == 0) {
      // 固定値をセット.
      m_counts[2] = i_min;
    } else {
      // 乱数値をセット.
      m_counts[2] = UnityEngine.Random.Range(i_min, i_max);
    }
  }

  /// <summary>
  /// 指定数経過したか.
  /// </summary>
  private bool _IsEndCounter {
    get {
      // Until _SetCounter runs, the target is 0, so this is true from the first frame.
      return (m_counts[0] >= m_counts[2]);
    }
  }

  /// <summary>
  /// ステートチェンジを行う.
  /// </summary>
  public void _ChangeState() {
    // Kill and Dead fall to default and leave m_Action as it was; TimeOut is bound to _YataiEnd.
    switch(state) {
    case State.None:
      m_Action = null;
      break;
    case State.Idle:
      m_Action = _Idle;
      break;
    case State.Move:
      m_Action = _Move;
      break;
    case State.Meat:
      m_Action = _Item;
      break;
    case State.Stay:
      m_Action = _Stay;
      break;        
    case State.GetEX:
      m_Action = _GetEX;
      break;
    case State.GetFunc:
      m_Action = _GetFunc;
      break;
    case State.TimeOut:
      m_Action = _YataiEnd;
      break;
    default: break;
    }
    // Resetting the count makes the newly bound action's next call its first frame.
    if(m_Action != null) {
      _InitAction();
    }
  }
  #endregion

  /// <summary>
  /// ガノコンかチェック
  /// </summary>
  public bool CheckGnmUnit() {
    GlobalObjects go = SingletonMonoBehaviour<GlobalObjects>.Instance;
    UserUnitInfo unitInfo = go.UD.GetUnitInfo( m_unitData );

    // タイプでチェック
    if ( unitInfo.unit_type == 2 ) {
      return true;
    }

    return false;
  }

  /// <summary>
  /// ユニットID.
  /// </summary>
  public string GetUnitId() {
    GlobalObjects go = SingletonMonoBehaviour<GlobalObjects>.Instance;
    UserUnitInfo unitInfo = go.UD.GetUnitInfo( m_unitData );
    return unitInfo.unitId;
  }

  /// <summary>
  /// 厨台ナンバー.
  /// </summary>
  public int GetYataiNo() {
    return m_unitData.yatai_no;
  }

  /// <summary>
  /// ユニットデータを削除.
  /// </summary>
  public void DeleteUnitData() {
    //ユーザー情報を更新.
    UserUnitInfo unitInfo = SingletonMonoBehaviour<GlobalObjects>.Instance.UD.GetUnitInfo( m_unitData );
    // nowCount is only decremented when it is above zero, so it never goes negative here.
    if ( unitInfo.nowCount > 0 ) {
      unitInfo.nowCount--;
    }
    m_unitData.ofs = -1;
    m_unitData.state = (int)State.None;
    m_unitData.yatai_no = -1;
    SingletonMonoBehaviour<GlobalObjects>.Instance.UD.Modify = true;
  }

  /// <summary>
  /// コイン演出専用.
  /// </summary>
  private void _GetEX() {
    // 最初のフレーム.
    if(_IsFirstAction) {
      // On the first frame this stops the body, replaces the visual with a smoke puff and reports
      // the position. With a target of 8, the object and its saved entry are removed on the frame
      // whose count reaches 8, the ninth call.
      GlobalObjects go = SingletonMonoBehaviour<GlobalObjects>.Instance;

      // 移動停止.
      _RegidbodyStop();
      
      // 物体消去.
      GameObject.Destroy(m_MA.gameObject);
      
      // 誕生時演出
      if ( IsBorn ) {
        GameObject prefab = go.GetClonePrefab( GlobalObjects.GamePrefab.pfSmoke );
        GameObject.Instantiate( prefab, gameObject.transform.position, Quaternion.identity );
        IsBorn = false;
      }

      // 最大排出数をリセット
      go.UD.data.game.tcAnimalMax = 0;
      
      // ユーザー情報を更新.
      go.GC.UpdateUnitPos( m_unitData, transform.position );
      // No coin sound is played when the unit was removed by time-out.
      if ( !IsTimeOut ) {
        go.GC.SetPlayingSE( (int)GlobalConstant.PlayingEffSE.SeCoinPuop );
      }
      // カウンタ.
      _SetCounter(8, 0);
    }
    
    // コインをアニメなどさせて一定時間後消去する.
    if(_IsEndCounter) {
      // 削除
      _Del();
      // ユーザー情報
      DeleteUnitData();
    }
  }

  /// <summary>
  /// タイムオーバーによる
  /// </summary>
  private void _TimeOut() {
    // 最初のフレーム.
    if ( _IsFirstAction ) {
      // Disposal like _YataiEnd, but with a smoke puff, and with the position update and max reset
      // skipped in debug mode.
      GlobalObjects go = SingletonMonoBehaviour<GlobalObjects>.Instance;

      // 物体消去.
      GameObject.Destroy( m_MA.gameObject );

      // 誕生時演出
      if ( IsBorn ) {
        GameObject prefab = go.GetClonePrefab( GlobalObjects.GamePrefab.pfSmoke );
        GameObject.Instantiate( prefab, gameObject.transform.position, Quaternion.identity );
        IsBorn = false;
      }
      
      // 移動停止.
      _RegidbodyStop();

      // ユーザー情報を更新.
      if ( !DebugMode ) {
        DebugUtility.Log( "TimeOut:ユニット更新" );
        // 最大排出数をリセット        
        go.UD.data.game.tcAnimalMax = 0;
        go.GC.UpdateUnitPos( m_unitData, transform.position );
      }
      // カウンタ.
      _SetCounter( 1, 0 );
    }
    
    // 廃棄
    if ( _IsEndCounter ) {
      DebugUtility.Log( "TimeOut:ユニットDEL" );
      // 削除
      _Del();
      // ユーザー情報
      DeleteUnitData();
    }
  }

  /// <summary>
  /// 厨台の時間切れ
  /// </summary>
  private void _YataiEnd() {
    // 最初のフレーム.
    if ( _IsFirstAction ) {
      // Disposal without smoke. The first frame sets the target to 1, which count 0 does not
      // reach, so deletion happens on the next call when the count is 1.
      GlobalObjects go = SingletonMonoBehaviour<GlobalObjects>.Instance;

      // 物体消去.
      GameObject.Destroy( m_MA.gameObject );
      IsBorn = false;

      // 移動停止.
      _RegidbodyStop();

      // ユーザー情報を更新.
      go.GC.UpdateUnitPos( m_unitData, transform.position );
      // カウンタ.
      _SetCounter( 1, 0 );
    }

    // 廃棄
    if ( _IsEndCounter ) {
      // 削除
      _Del();
      // ユーザー情報
      DeleteUnitData();
    }
  }
  
  /// <summary>
  /// 材料キャラ用の静止待ち.
  /// </summary>
  private void _Stay() {
    // 最初のフレーム
    if ( _IsFirstAction ) {
      // 初期化して
      m_MA.InitStay();
      // 厨台に乗っているので移動の制限をかける
      m_RBody.constraints =   RigidbodyConstraints2D.FreezeRotation 
                            | RigidbodyConstraints2D.FreezePositionX
                            | RigidbodyConstraints2D.FreezePositionY;
    }

    // 多少カウンタ
    if ( _IsEndCounter ) {
      // _Stay never sets a target, so this is true every frame, and SetState to the current state
      // changes nothing; the unit stays frozen in Stay.
      SetState( State.Stay );
    }
  }

  /// <summary>
  /// 好感度を更新
  /// </summary>
  private void EX_Update() {
    // Rewards a collected unit: adds the master getEx, spawns the coin effect and raises the
    // collection count up to CONFIG_GNM_GET_CNT_MAX. A previous count of 0 marks the first
    // acquisition, which shows a notice and runs the new-character mission check.
    GlobalObjects go = SingletonMonoBehaviour<GlobalObjects>.Instance;
    UserUnitInfo uui = go.UD.GetUnitInfo(m_unitData);
    AssetUnitMaster.Data aud = go.UM.GetData(uui.unitId);
    MessageData md = SingletonMonoBehaviour<GlobalObjects>.Instance.MsgMaster;
    go.UD.AddEx(aud.getEx);
    SetExEffect();

    bool isFirst = false;
    if(uui.lib.getCounts == 0) {
      isFirst = true;
    }
    
    // A count of 0 becomes 1 with isFirst true; a count already at the cap stays unchanged.
    uui.lib.getCounts = CheckCnt(uui.lib.getCounts, Config_Gnm.CONFIG_GNM_GET_CNT_MAX);

    if(isFirst) {
      // ユニットが増えた時のお知らせ
      SingletonMonoBehaviour<GlobalObjects>.Instance.GC.m_GsmMini.SetGnmMessage("KEY_Gnm_CharGetMini",string.Format(md.GetText("KEY_Gnm_CharGetMini"),aud.name), 80f);

      // サプライズミッションチェック
      SingletonMonoBehaviour<GlobalObjects>.Instance.GC.SecretMisson_Check((int)Game.SpecialMissionTable.Condition.GetNewChar,uui.unitId, 0);
    }

    // サプライズミッションチェック 指定ユニットを手にいれた数
    SingletonMonoBehaviour<GlobalObjects>.Instance.GC.SecretMisson_Check((int)Game.SpecialMissionTable.Condition.GetChar,uui.unitId, uui.lib.getCounts);
  }

  /// <summary>
  /// アイテム演出専用.
  /// </summary>
  private void _Item() {
    // 最初のフレーム.
    if(_IsFirstAction) {
      GlobalObjects go = SingletonMonoBehaviour<GlobalObjects>.Instance;

      // 物体消去.
      Vector3 savePos = m_MA.gameObject.transform.localPosition;
      // Uses the visual's height saved in Start, so the item appears at the original level even if
      // the visual was squashed.
      savePos.y = m_saveY;
      GameObject.Destroy(m_MA.gameObject);

      // 誕生時演出
      if ( IsBorn ) {
        GameObject prefab = go.GetClonePrefab( GlobalObjects.GamePrefab.pfSmoke );
        GameObject.Instantiate( prefab, gameObject.transform.position, Quaternion.identity );
        IsBorn = false;
      }

      // 向きセットのバグフィックス
      if ( m_dir == MaterialAnim.Dir.N ) {
        // A unit that never moved still faces N, so a random left or right is chosen instead.
        m_dir = ( UnityEngine.Random.value > 0.5f ) ? MaterialAnim.Dir.R : MaterialAnim.Dir.L;
      }

      // マテリアルを入れ替える。
      AssetUnitMaster.Data itemData = go.UM.GetData(m_unitData.itemDropId);
      // The dropped item is looked up by itemDropId and attached under the name "Meat", which the
      // per-frame code below finds by that name.
      GameObject meat = GetDropItemObj(itemData);
      meat.name = "Meat";
      meat.transform.parent = gameObject.transform;
      meat.transform.localPosition = savePos;

      // 影をマテリアルの大きさに合わせて小さくしておく
      if ( m_shadow != null ) {
        Vector3 scale = m_shadow.transform.localScale;
        // 現在の処置用. 本来要素の追加が決まったら、どうなるかが決まる
        scale.x = 0.3f;
        scale.y = 0.1f;
        m_shadow.transform.localScale = scale;
      }

      // 当たり判定も小さくしておく
      CircleCollider2D cc = gameObject.GetComponent<CircleCollider2D>();
      // The collider shrinks to match the small item.
      cc.radius = 0.045f;

      // ユーザー情報を更新.
      go.GC.UpdateUnitPos( m_unitData, transform.position );
      // 転がり音はここ
      if ( !IsTimeOut ) {
        go.GC.SetPlayingSE( (int)GlobalConstant.PlayingEffSE.SeCoinPuop );
      }

      // アイテム演出は浮いて出て地面に接地する演出
      // そのためのパラメータ引き継ぎ
      m_params[0] = ( ( UnityEngine.Random.value * 4 ) + 16 ) * 0.005f; // 初速
      // The initial height above is (rand*4+16)*0.005, from 0.08 to 0.1; slot 1 is the fall speed
      // and slot 2 its per-frame increase.
      m_params[1] = 0.0f; // 加速度
      m_params[2] = 0.005f; // 重力

      // カウンタ.
      _SetCounter( 8, 0 );      
    }
    // マテリアルの位置を制御する。
    GameObject goMeat = gameObject.transform.FindChild("Meat").gameObject;
    Vector3 meatPos = goMeat.transform.localPosition;
    // Each frame the speed grows by 0.005 and the height drops by the speed, clamped once below
    // -0.031. Starting from 0.09 the heights are 0.085, 0.075, 0.06, 0.04, 0.015 and -0.015, then
    // -0.05 is clamped to -0.030, where the item rests.
    m_params[1] += m_params[2];
    m_params[0] -= m_params[1];
    if ( m_params[0] < -0.031f ) {
      m_params[0] = -0.030f;
    }
    meatPos.y = m_params[0];
    goMeat.transform.localPosition = meatPos;

    // ユーザー情報を更新
    SingletonMonoBehaviour<GlobalObjects>.Instance.UD.Modify = true;
  }

  /// <summary>
  /// 機能コイン獲得専用
  /// </summary>
  private void _GetFunc() {    
    // 最初のフレーム.
    if(_IsFirstAction) {
      GlobalObjects go = SingletonMonoBehaviour<GlobalObjects>.Instance;

      // 移動停止.
      _RegidbodyStop();

      // 誕生時演出
      if ( IsBorn ) {
        GameObject prefab = go.GetClonePrefab( GlobalObjects.GamePrefab.pfSmoke );
        GameObject.Instantiate( prefab, gameObject.transform.position, Quaternion.identity );
        IsBorn = false;
      }

      // 最大排出数をリセット（デバッグ時は飛ばす）
      if ( !DebugMode ) {
        go.UD.data.game.tcAnimalMax = 0;
      }

      // ポンという効果音
      SingletonMonoBehaviour<GlobalObjects>.Instance.GC.SetPlayingSE( (int)GlobalConstant.PlayingEffSE.SeSpecialCoin );

      // カウンタ.
      _SetCounter(8, 0);
    }
    // After 8 frames the drop item is granted by itemDropId, then the unit is disposed of as in
    // _GetEX.
    if(_IsEndCounter) {
      // アイテム加算
      SingletonMonoBehaviour<GlobalObjects>.Instance.UD.GetGnmItem(m_unitData.itemDropId);
      // 削除
      _Del();
      // ユーザー情報
      DeleteUnitData();
    }
  }

  #region // タイムアウト系
  /// <summary>
  /// ガノン厨房の「扉」のみのOFF用
  /// ユニットここは、Aグループの可能性があるので、同じステートの場合は単に処理しないようにする。
  /// </summary>
  public void CheckTimeOut() {
    // Only Stay, Idle and Move switch to TimeOut; units already in an item or disposal state are
    // left alone.
    if ( 0 < (int)state && (int)state < (int)State.Meat ) {
      SetState( State.TimeOut, false );
    }
  }

  /// <summary>
  /// キャラクターの仕込の演出用.
  /// </summary>
  public void CheckTimeOut_Char() {
    if ( 0 < (int)state && (int)state < (int)State.Meat ) {
      // IsTimeOut makes the following Kill skip the ad message, the reward and the coin sound, and
      // IsBorn adds the smoke puff.
      IsTimeOut = true;
      IsBorn = true;
      SetState( State.Kill, false );
      DebugUtility.Log( "TimeOut" );
    }
  }
  #endregion

  /// <summary>
  /// 豪華なエフェクトが出る
  /// </summary>
  private void SetExEffect() {
    GlobalObjects go = SingletonMonoBehaviour<GlobalObjects>.Instance;

    // コインの演出
    GameObject coinPrefab = go.GetClonePrefab( GlobalObjects.GamePrefab.pfCoin );
    GameObject obj = (GameObject)GameObject.Instantiate( coinPrefab,gameObject.transform.position, Quaternion.identity );
    // Parents the coin under the "Coin Camera" child of GlobalObjects and uses the unit's world
    // position as its local position there.
    obj.transform.parent = GameExtention.FindChild( SingletonMonoBehaviour<GlobalObjects>.Instance.gameObject, "Coin Camera" ).transform;
    obj.transform.localPosition = gameObject.transform.position;
  }

  /// <summary>
  /// 影をOFFに
  /// </summary>
  public void SetShadowOff() {
    m_isShadow = false;
  }

  /// <summary>
  /// 対象のアイテム情報をもとにマテリアルを引っ張って挿し替えて返却する。
  /// </summary>
  private GameObject GetDropItemObj(AssetUnitMaster.Data i_itemData) {
    GlobalObjects go = SingletonMonoBehaviour<GlobalObjects>.Instance;
    GameObject prefab = go.GetClonePrefab(GlobalObjects.GamePrefab.pfImMeat);
    GameObject clone = GameObject.Instantiate(prefab);
    // The material and the texture are both loaded by the item's texName; the texture is set on
    // the loaded material, which then goes onto the clone's "Item" renderer.
    Material mat = Resources.Load("Data/Materials/Item/" + i_itemData.texName, typeof(Material)) as Material;
    Texture texture = go.TexMan.Get("Data/Sprites/Item/" + i_itemData.texName);
    DebugUtility.Assert(texture != null, "thumbnail用テクスチャ読み込み失敗(" + i_itemData.texName + ")");
    mat.mainTexture = texture;
    GameObject gmat = GameExtention.FindChild(clone, "Item");
    gmat.GetComponent<Renderer>().material = mat;
    // マテリアルユニット情報をセットしておく
    MaterialQuadGnm mqg = gmat.GetComponent<MaterialQuadGnm>();
    mqg.SetTexture(i_itemData);
    return clone;
  }

  /// <summary>
  /// 数は動かないので、それを確認する
  /// </summary>
  private bool CheckNoMoveUnit() {
    GlobalObjects go = SingletonMonoBehaviour<GlobalObjects>.Instance;
    UserUnitInfo unitInfo = go.UD.GetUnitInfo( m_unitData );
    AssetUnitMaster.Data aud = go.UM.GetData( unitInfo.unitId );
    // Units whose master unit_type_base is 2 are sent to Stay by Idle and Move instead of moving.
    if ( aud.unit_type_base == 2 ) { // 材料も、同種のものが動かないので処理を飛ばす
      return true;
    }
    return false;
  }

  /// <summary>
  /// コレクション.
  /// </summary>
  /// <param name="i_cnt">現在のコレクション数</param>
  /// <param name="i_max">コレクション最大数</param>
  /// <returns>更新したコレクション数</returns>
  private int CheckCnt(int i_cnt, int i_max) {
    int newCnt = i_cnt;
    // Increments up to i_max: 4 with a max of 5 gives 5, and 5 stays 5.
    if( newCnt < i_max ) {
      newCnt++;
    }
    return newCnt;
  }
}
