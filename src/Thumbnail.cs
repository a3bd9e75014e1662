/*
 * Shows one unit's thumbnail by cropping a cell from a sprite sheet onto the UITexture on the same
 * object. Start reads the character at index 5 of the unit's texture name to choose the cells per
 * column and the cell size, and computes the UV rect for the unit's texPos. It then sizes and
 * places the widget and removes this component, so the setup runs once.
 */
using UnityEngine;

public class Thumbnail : MonoBehaviour {
  public UIWidget.Pivot Pivot {
    get;
    set;
  }
  
  /// <summary>
  /// 影の有無.
  /// </summary>
  public bool isShadow = true;

  /// <summary>
  /// ユニットID.
  /// </summary>
  public string unitId = "unit_0002";
  
  #region // method

  /// <summary>
  /// ユニットIDのセット.
  /// </summary>
  public void SetUnitID(int i_unitId) {
    // Uses the same "unit_" plus at-least-four-digit format as UnitMaster.GetDataFromId, so 2
    // gives "unit_0002".
    unitId = string.Format("unit_{0:D4}", i_unitId);
  }

  /// <summary>
  /// ユニットIDのセット.
  /// </summary>
  public void SetUnitID(string i_unitId) {
    unitId = i_unitId;
  }

  #region // MonoBehaviour 関連
  /// <summary>
  /// カメラ搭載を前提に設定をしておく
  /// </summary>
  private void Awake() {    
    // Set in Awake so a caller can still change Pivot before Start applies it to the widget.
    Pivot = UIWidget.Pivot.Top;
  }
  
  /// <summary>
  /// 開始時に、表示の設定を行う
  /// </summary>
  private void Start() {
    UITexture cp = GetComponent<UITexture>();
    DebugUtility.Assert(cp != null, "thumbnail用のオブジェクトではなさそうです");

    Game.GlobalObjects go = SingletonMonoBehaviour<Game.GlobalObjects>.Instance;
    Game.AssetUnitMaster.Data ud = go.UM.GetData(unitId);
    Texture texture = go.TexMan.Get("Data/Sprites/Item/" + ud.texName);
    DebugUtility.Assert(texture != null, "thumbnail用テクスチャ読み込み失敗(" + ud.texName + ")");

    // テクスチャファイル名からサイズを見る
    char sizeKey = ud.texName[5];
    int texBlockCount = 1; // 一列の個数
    int sizeChip = 1; // 選択サイズ
    // 'M' gives 8 cells of 120 px, 'L' 5 of 200, 'A' 1 of 120 and 'S' 6 of 80; any other key
    // asserts and keeps 1 and 1.
    switch(sizeKey) {
    case 'M':
      texBlockCount = 8;
      sizeChip = 120;
      break;
    case 'L':
      texBlockCount = 5;
      sizeChip = 200;
      break;
    default:
      switch(sizeKey) {
      case 'A':
        texBlockCount = 1;
        sizeChip = 120;
        break;
      case 'S':
        texBlockCount = 6;
        sizeChip = 80;
        break;
      default:
        DebugUtility.Assert(false, "識別できないサイズです");
        break;
      }
      break;
    }
    float ratio = (float)sizeChip / (float)texture.width;
    
    // ユーザーのテクスチャ情報に合わせてテクスチャのデータを見る.
    // TextureはUV座標はLBから
    float texX = 0f;
    // UVs start at the bottom left, so texPos 0 is the top cell, and the second term skips the
    // unused strip below the grid. For 'M' on a 1024-wide texture, ratio is 0.1171875 and texPos 0
    // gives 0.1171875*7 + 64/1024 = 0.8828125.
    float texY = ratio * (float)(texBlockCount - (ud.texPos + 1)) + (float)(texture.width - texBlockCount * sizeChip) / (float)texture.width;
    cp.mainTexture = texture;
    // texX is fixed at 0, so only the leftmost column is read, and the same ratio is used for both
    // width and height.
    cp.uvRect = new Rect(texX, texY, ratio, ratio);

    // 影はサムネの大きさに限るので小さい標準でもよい
    if(!isShadow) {
      Shadow = isShadow;
    }

    // 指定のサイズ
    int size = sizeChip;
    int height = size;
    cp.SetDimensions(size, height);
    cp.pivot = this.Pivot;
    
    // 指定のサイズによって表示オフセットを調整する
    float offsetX = 0;
    // Raises the widget by 80 percent of its height, for example 96 for a 120 cell.
    float offsetY = height * 0.8f;
    transform.localPosition = new Vector2(offsetX, offsetY);
    // Removes only this component; the configured UITexture stays on the object.
    Destroy(this);
  }
  #endregion

  /// <summary>
  /// 影の有無.
  /// </summary>
  public bool Shadow {
    get {
      // Requires a child named "Shadow", whose active state is read and set through NGUITools.
      GameObject goShadow = transform.FindChild("Shadow").gameObject;
      return NGUITools.GetActive(goShadow);
    }
    set {
      GameObject go = transform.FindChild("Shadow").gameObject;
      NGUITools.SetActive(go, value);
    }
  }
  
  #endregion
}
