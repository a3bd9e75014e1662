/*
 * Maps a quad mesh to one rectangle of its texture and sizes the transform once, then removes the
 * component. Setup does nothing while sprite.name is empty. Start runs Setup unless it has already
 * succeeded, then destroys the component either way.
 */
using UnityEngine;


public class MaterialQuad : MonoBehaviour 
{
	private bool _isInitialize = false;

	[System.Serializable]
	public class Sprite
	{
		public string name			= string.Empty;
		public Rect src 			= new Rect(0,0,1,1);
		public float scaleX 		= 0;
		public float scaleY			= 0;
	}

	[SerializeField]
	public Sprite sprite = new Sprite();
	/// <summary>表示スケール</summary>
	public float dispScale = 1.0f;
	/// <summary>スプライトの向き</summary>
	public float dirScale = 1;

	public void Setup()
	{
		var filter = GetComponent<MeshFilter>();

		if ( sprite.name.Length > 0 ) 
		{
			var u0 = this.sprite.src.xMin;
			var v0 = this.sprite.src.yMin;
			var u1 = this.sprite.src.xMax;
			var v1 = this.sprite.src.yMax;
			// The UV corners follow the same (min,min), (max,max), (max,min), (min,max) order the
			// mesh vertices use.
			filter.mesh.uv = new[]{
				new Vector2(u0,v0),
				new Vector2(u1,v1),
				new Vector2(u1,v0),
				new Vector2(u0,v1),};

			// スケールは実行時に変更する必要なし
			Vector3 scl = transform.localScale;
			// A negative dirScale mirrors the sprite. Example: scaleX 2, dispScale 1.5, dirScale
			// -1 gives x = -3.
			scl.x = sprite.scaleX * dispScale * dirScale; 
			scl.y = sprite.scaleY * dispScale;
			transform.localScale = scl;

			_isInitialize = true;
		}
	}

	//===================================================================
	// Unity イベント
	//===================================================================

	// Use this for initialization
	void Start () {
		if (!_isInitialize)
		{
			Setup();
		}
		// Only this component is destroyed; the mesh UVs and scale it set remain.
		Destroy( this );
	}

}
