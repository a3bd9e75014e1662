/*
 * Persistent singleton that creates, places and removes shadow objects made from the Resources
 * prefab Prefabs/Shadow. It keeps every shadow it makes as a child, so AllClear can remove them
 * together. Every shadow sits at z 50, BIG shadows get a position offset and a fixed scale, and
 * SetPos can mirror a shadow horizontally by direction.
 */
using UnityEngine;

public class ShadowManager : SingletonMonoBehaviour<ShadowManager>
{
	GameObject m_ShadowPrefab;

	const float ShadowZ=50f;

//======================================
// システム関数
//======================================

    protected void Awake() 
	{
	
		// An instance for which CheckInstance returns false destroys itself at once and skips the
		// prefab load.
		if (CheckInstance() == false)
		{
			Destroy(gameObject);
			return;
		}

		DontDestroyOnLoad(gameObject);
	
		m_ShadowPrefab = Resources.Load("Prefabs/Shadow") as GameObject;
		DebugUtility.Assert(m_ShadowPrefab != null, "影prefab取得失敗");
	}

	//全削除
	public void AllClear()
	{
		foreach (Transform child in this.gameObject.transform)
		{
			// Destroy is deferred to the end of the frame, so destroying children inside this loop
			// does not disturb it.
			Destroy(child.gameObject);
		}
	}



	//影を作成
	public GameObject Add(Vector2 i_pos,MaterialAnim.SizePattern i_sizePtn,int i_shadowType)
	{
		Vector3 _pos=new Vector3(i_pos.x,i_pos.y,ShadowZ);
		//大きい影の場合は補正を入れる

		if(i_shadowType==(int)Obj.ShadowType.BIG)
		{
				_pos.x+=-0.015f;
				_pos.y+=0.11f;
		}
		// Assigning transform.parent afterwards keeps the world position, so _pos acts as a world
		// position here, while SetPos sets local positions.
		GameObject _shadowObj = Instantiate(m_ShadowPrefab, _pos,Quaternion.identity) as GameObject;
		//親要素を付ける
		_shadowObj.transform.parent=transform;
		

		float _scale = 1f;		
		//影の場合は模様を拡大する
		if(i_shadowType==(int)Obj.ShadowType.BIG)
		{
			_scale = 4f;
		}
		else
		{
		    // Size patterns other than S, M and L keep a scale of 1.
		    switch (i_sizePtn)
		    {
		        case MaterialAnim.SizePattern.S:
		    	    _scale = 0.41666666f;
		    	    break;
		    	case MaterialAnim.SizePattern.M:
		    	   _scale = 0.625f;
		    	    break;
		    	case MaterialAnim.SizePattern.L:
		    	    _scale = 1.0416666f;
		    	    break;
            }
		}
        MaterialQuad material = _shadowObj.GetComponent<MaterialQuad>();
		material.dispScale = _scale;
		material.Setup();
		

        return _shadowObj;
	}
	
	//消去
	public void Del(GameObject i_go)
	{
		Destroy(i_go);
	}

	//位置設定
	public void SetPos(GameObject i_go,float i_x,float i_y)
	{
	    i_go.transform.localPosition=new Vector3(i_x,i_y,ShadowZ);
	}
	//方向の情報も追加する(右向きではscale.xを負にする)
	public void SetPos(GameObject i_go, Vector2 i_pos,MaterialAnim.Dir i_dir=MaterialAnim.Dir.N)
	{
		i_go.transform.localPosition=new Vector3(i_pos.x,i_pos.y,ShadowZ);

		//方向指示無し以外の場合は方向修正
		if(i_dir!=MaterialAnim.Dir.N)
		{
			Vector3 _scale=i_go.transform.localScale;
			// Taking the absolute value first makes the result independent of earlier flips: a
			// scale.x of -2 becomes 2 for any direction other than R, and -2 for R. Dir.N never
			// reaches this code, so it leaves the scale untouched.
			_scale.x=Mathf.Abs(_scale.x);
			if(i_dir==MaterialAnim.Dir.R)
			{
				_scale.x*=-1;
			}
			i_go.transform.localScale=_scale;
		}
	}

}
