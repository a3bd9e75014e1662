/*
 * Moves the object once along one of three preset local paths, then destroys it. On start it jumps
 * to the pattern's start point and hands x and y to an iTween move toward the pattern's end point,
 * whose completion callback destroys the object.
 */
using UnityEngine;

public class GnmAutoCharMove : ObjectBase
{
	/// <summary>
	/// Static, so it is shared by every instance and overwritten at each start.
	/// </summary>
	static Vector2 ms_targetPos = Vector2.zero;

	/// <summary>
	/// Must be 0, 1 or 2, because it indexes rows of the three-row tables.
	/// </summary>
	[Header("移動パターン"),SerializeField] public int m_movePtn = 0;
	float [,] _startPos = new float[3,3]{
		{ 1.0f,   0.75f,    10.0f },
		{ -1.0f,  0.7f,     10.0f },
		{ 1.5f,   -0.7f,    10.0f }
	};
	float [,] _endPos = new float[3,3]{
		{ -1.0f,  0.85f,    10.0f },
		{ 1.0f,   0.9f,    10.0f },
		{ -1.5f,  -0.75f,    10.0f }
	};
	float [] _speed = new float[3]{
		4.0f, 5.5f, 7.0f
	};


	protected override void _OnStart()
	{
		Vector3 ofs = this.transform.localPosition;
		ofs.x = _startPos [m_movePtn,0];
		ofs.y = _startPos [m_movePtn,1];
		ofs.z = _startPos [m_movePtn,2];
		this.transform.localPosition = ofs;

		ms_targetPos.x = _endPos [m_movePtn,0];
		ms_targetPos.y = _endPos [m_movePtn,1];
		float spd = _speed [m_movePtn];

		// The speed value is used as the tween duration, so pattern 2 takes 7 time units;
		// oncomplete names _OnComplete by string.
		iTween.MoveTo(this.gameObject, iTween.Hash(
			"islocal", true,
			"x", ms_targetPos.x,
			"y", ms_targetPos.y,
			"time", spd,
			"easeType", "easeInBack",
			"oncomplete", "_OnComplete"
		));
	}

	private void _OnComplete()
	{
		Destroy (this.gameObject);
	}
}
