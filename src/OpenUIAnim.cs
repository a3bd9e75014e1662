/*
 * Plays a one-shot opening effect on start: a fade-in, then optional iTween scale, move and alpha
 * tweens, each lasting one second after openDelay. The component removes itself once it is no
 * longer needed. That happens at once when no alpha tween runs; otherwise it waits for the alpha
 * tween's completion callback, because that tween calls back into this component by method name.
 */
using UnityEngine;

public class OpenUIAnim : ObjectBase
{
	public GameObject objectScale;
	public GameObject objectMove;
	public GameObject objectAlpha;
	public float openDelay = 0f;
	public Vector3 startOffset;

	protected override void _OnStart()
	{
		base._OnStart();

		bool isAlphaFade = false;

		FadeIn();

		if(objectScale != null)
		{
			// Scale grows from zero on x and y only; z keeps its value.
			iTween.ScaleFrom(objectScale,
			                 iTween.Hash(
    			                    "x", 0.0f,
									"y", 0.0f,
    			                    "time", 1f,
    			                    "delay", openDelay,
    			                    "easetype",iTween.EaseType.easeOutBack)
    			                   );
		}

		if(objectMove != null)
		{
			// MoveFrom starts at the current local position plus startOffset and slides back to
			// where the object sits.
			Vector3 pos = objectMove.transform.localPosition + startOffset;
			iTween.MoveFrom(objectMove,
			                iTween.Hash(
    			                    "islocal", true,
    			                    "position", pos,
    			                    "time", 1f,
    			                    "delay", openDelay,
    			                    "easetype",iTween.EaseType.easeOutBack)
    			                    );
		}

		if(objectAlpha != null)
		{
			UIRect rect = objectAlpha.GetComponent<UIRect>();
			if(rect == null)
			{
				rect = objectAlpha.GetComponentInChildren<UIRect>();
			}

			if(rect != null)
			{
				// Alpha is zeroed at once so the target stays invisible during openDelay.
				rect.alpha = 0.0f;

				// The value tween runs on this GameObject and feeds each step to _updateSetAlpha.
				iTween.ValueTo(gameObject,
				               iTween.Hash( 
    			                    "from", 0.0f,
    			                    "to", 1.0f,
    			                    "time", 1f,
    			                    "delay", openDelay,
    			                    "onupdate","_updateSetAlpha",
    			                    "oncomplete","_finishSetAlpha")
    			                    );
				isAlphaFade = true;
			}
		}

		if(isAlphaFade == false)
		{
			Destroy(this);
		}
	}

	void _updateSetAlpha(float i_value)
	{
		// The UIRect is looked up again on every step, first on the object and then in its
		// children.
		UIRect rect = objectAlpha.GetComponent<UIRect>();
		if(rect == null)
		{
			rect = objectAlpha.GetComponentInChildren<UIRect>();
		}

		if(rect != null)
		{
			rect.alpha = i_value;
		}
	}

	void _finishSetAlpha()
	{
		Destroy(this);
	}
}
