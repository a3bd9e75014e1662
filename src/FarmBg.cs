/*
 * Lays out the farm background at startup. It scales the background quad to its texture and places
 * the movable collider for the left or right menu layout. It pushes the side colliders outward by
 * how much wider the screen is than the UI design. It also picks random points in a placement area
 * and slides the movable collider when the menu side changes.
 */
using System;
using UnityEngine;

public class FarmBg : ObjectBase
{
	private const  float  LeftMenuLayoutPos = 0f;
	private const  float  RightMenuLayoutPos = -0.22f;

	private GameObject		m_moveClliderObj;

	private Rect m_putArea = new Rect (0f, 0f, 0f, 0f);

	protected override void _OnAwake()
	{
		// 背景スケーリング
		GameObject uiRoot		= GameObject.Find("UI Root");
		GameObject back			= GameExtention.FindChild(base.gameObject, "Quad");
		Texture	   backTexture  = back.GetComponent<Renderer>().material.mainTexture;
		// Scales the quad to the texture's pixel size times the UI Root scale, so the quad keeps
		// the texture's aspect.
		back.transform.localScale = new Vector3( backTexture.width *uiRoot.transform.localScale.x,
		                                        backTexture.height *uiRoot.transform.localScale.y, 1f);

		// 左右にあるパネルとの境界線を変動メニューカバーに渡す必要がある
		if (GO.UD.data.conf.menuLayoutType == (byte)Game.GameTypes.MenuLayoutType.Left) {
			GameExtention.SetLocalPositionX(MoveCollider.transform, FarmBg.LeftMenuLayoutPos);
		} else {
			GameExtention.SetLocalPositionX(MoveCollider.transform, FarmBg.RightMenuLayoutPos);
		}

		UIRoot uiRootScr = uiRoot.GetComponent<UIRoot>();
		float  manualAspect = (float)uiRootScr.manualWidth / (float)uiRootScr.manualHeight;
		// Screen aspect minus design aspect. A 1136 by 640 design (1.775) on a 2436 by 1125 screen
		// (about 2.165) gives about 0.39, moving the right colliders +0.39 and the left ones
		// -0.39. A narrower screen gives a negative value and pulls them inward.
		float  scaleRatioRight =  (float)Screen.width / (float)Screen.height - manualAspect;

		// コライダーのスケーリング
		GameObject	colR = GameExtention.FindChild(base.gameObject, "Collider_r");
		GameExtention.AddLocalPositionX(colR.transform, scaleRatioRight);

		GameObject	colL = GameExtention.FindChild(base.gameObject, "Collider_l");
		GameExtention.AddLocalPositionX(colL.transform, -scaleRatioRight);

		// 移動ができるコライダーのスケーリング
		GameObject	mColR = GameExtention.FindChild(MoveCollider, "MCollider_r");
		GameExtention.AddLocalPositionX(mColR.transform, scaleRatioRight);

		GameObject	mColL = GameExtention.FindChild(MoveCollider, "MCollider_l");
		GameExtention.AddLocalPositionX(mColL.transform, -scaleRatioRight);
	}
	/// <summary>
	/// ランダムな位置を返す。
	/// </summary>
	public Vector3 PutRandomPos {
		get {
			// A zero width marks the area as not yet measured, so it is measured from the mesh on
			// first use.
			if (m_putArea.width == 0f) {
				GameObject putAreaObj = GameExtention.FindChild (gameObject, "PutArea");
				MeshFilter putArea = putAreaObj.GetComponent<MeshFilter> ();
				Vector3 end1Pos = putAreaObj.transform.TransformPoint (new Vector3 (putArea.mesh.vertices [0].x, putArea.mesh.vertices [0].y));
				Vector3 end2Pos = putAreaObj.transform.TransformPoint (new Vector3 (putArea.mesh.vertices [1].x, putArea.mesh.vertices [1].y));
				// The area starts at vertex 0's world point and spans the absolute distances to
				// vertex 1; the returned point has z 0.
				m_putArea = new Rect (
			        end1Pos.x,
					end1Pos.y,
					Mathf.Abs (end1Pos.x - end2Pos.x),
					Mathf.Abs (end1Pos.y - end2Pos.y)
				);
			}
			return new Vector3 (
				UnityEngine.Random.value * m_putArea.width + m_putArea.xMin,
				UnityEngine.Random.value * m_putArea.height + m_putArea.yMin,
				0f
			);
		}
	}
	/// <summary>
	/// モーションコライダーへの参照。
	/// </summary>
	private GameObject MoveCollider
	{
		get {
			if (m_moveClliderObj == null) {
				m_moveClliderObj = GameExtention.FindChild(base.gameObject, "MoveCollider");;
			}
			return	m_moveClliderObj;
		}
	}

	/// <summary>
	/// メニュの位置が変動するときに呼ぶ。
	/// </summary>
	public void ChangeMenuLayer()
	{
		// Chooses the same two x positions Awake uses for menuLayoutType, then tweens there over
		// one second.
		float moveCoverPos = (GO.UD.data.conf.menuLayoutType == (byte)Game.GameTypes.MenuLayoutType.Left) ? FarmBg.LeftMenuLayoutPos : FarmBg.RightMenuLayoutPos;
		iTween.MoveTo(MoveCollider, iTween.Hash(
			"islocal", true,
			"x", moveCoverPos,
			"time", 1.0f
		));
	}
}
