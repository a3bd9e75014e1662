/*
 * Loads a texture by name into this object's UITexture at start and sizes the widget to the
 * texture's pixel size. It then applies the pivot, raises the object by the texture height and
 * removes this component. SetSpriteName and Pivot must be set before Start, and Awake defaults
 * Pivot to Top.
 */
using UnityEngine;
using Serialize;

/// <summary>
/// 透過スプライトを表示するスクリプト
/// </summary>
public class GnmSpriteBox : MonoBehaviour
{
	[Header("ロードするスプライト名")]
	public string		m_name = string.Empty;

	public UIWidget.Pivot Pivot { get; set; }

	public void SetSpriteName(string i_name)
	{
		m_name = i_name;
	}

	// Use this for initialization
	void Awake ()
	{
		Pivot = UIWidget.Pivot.Top;
	}

	// Use this for initialization
	void Start ()
	{
		UITexture uiTex = GetComponent<UITexture>();
		DebugUtility.Assert( uiTex != null, "UITextureがありません" );
		var inst = Game.GlobalObjects.Instance;
		Texture texture = inst.TexMan.Get( "Data/Sprites/GNM/" + m_name );
		DebugUtility.Assert( texture != null, "テクスチャ読み込み失敗: " + m_name );
		var sw = 1.0f;
		var ox = 0.0f;
		var oy = 0.0f;
		uiTex.mainTexture	= texture;
		// Rect (0, 0, 1, 1) shows the whole texture.
		uiTex.uvRect	= new Rect( ox, oy, sw, sw );
		int w = texture.width;
		int h = texture.height;
		uiTex.SetDimensions( w, h );
		uiTex.pivot		= Pivot;

		float offx = 0;
		// A texture 64 pixels high lifts the object 64 units up.
		float offy = h; // ちょい上詰め
		transform.localPosition = new Vector2(offx,offy);

		// ロードが終わったら不要なので削除
		Destroy( this );
	}
}
