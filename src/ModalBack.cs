/*
 * Dimming backdrop behind modals: Begin shows it one panel depth below a modal's Base panel, End
 * fades out then deactivates it, and the Top pair fades in or destroys it.
 */
using UnityEngine;
using Game;

public class ModalBack : ObjectBase
{
	public void Begin(ModalBase i_base)
	{
		if( !this.gameObject.activeSelf )
		{
			this.gameObject.SetActive(true);
		}
		
		base.FadeIn();

		//ベースObjectのDepth -1
		this.GetComponent<UIPanel>().depth = i_base.gameObject.FindChildTag("Base").GetComponent<UIPanel>().depth - 1;
	}

	public void End()
	{
		base.FadeOut (()=> {
			this.gameObject.SetActive(false);
		});

	}

	public void BeginTop()
	{
		base.FadeIn ();
	}

	public void EndTop()
	{
		NGUITools.Destroy (this.gameObject);
	}
}
