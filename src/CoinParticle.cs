/*
 * Flies a coin from its spawn point to the header gauge icon over 1.2 seconds with iTween. When
 * the flight ends it asks the header to animate its coin display, then destroys itself.
 */
using System;
using UnityEngine;

public class CoinParticle : ObjectBase
{
	private static Vector2 ms_targetPos = Vector2.zero;

	protected override void _OnStart()
	{
		// The target is cached in a static shared by all coins, and a zero vector means it has not
		// yet been computed.
		if (ms_targetPos.Equals(Vector2.zero)) {
			GameObject uiRoot = GameObject.Find ("UI Root");
			GameObject coinIcon = GameExtention.FindChild (uiRoot, "spr_00_BaitGaugeBase(008)");
			GameObject header = GameExtention.FindChild (uiRoot, "Header");
			Vector3 add_vec = coinIcon.transform.localPosition + header.transform.localPosition;
			ms_targetPos.x = uiRoot.transform.localScale.x * add_vec.x;
			ms_targetPos.y = uiRoot.transform.localScale.y * add_vec.y;
		}
		// The iTween oncomplete callback names _OnComplete as a string, so renaming that method
		// stops it from being called.
		iTween.MoveTo(gameObject, iTween.Hash(
			"islocal", true,
			"x", ms_targetPos.x,
			"y", ms_targetPos.y,
			"time", 1.2f,
			"easeType", "easeInBack",
			"oncomplete", "_OnComplete"
		));
	}

	private void _OnComplete()
	{
		MainHeader header = SingletonMonoBehaviour<Game.GlobalObjects>.Instance.GC.UIHeader;
		if (header != null) {
			header.AnimCoin();
		}
		
		Destroy(gameObject);
	}
}
