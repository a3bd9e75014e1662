/*
 * Moves a coin toward the header coin icon over 48 frames by setting its local position every
 * Update, then destroys itself. Like CoinParticle, it caches the target in a static, using zero as
 * not yet computed.
 */
using UnityEngine;

public class CoinParticle2 : MonoBehaviour
{
	private const int 	MoveFrame = 48;

	private static Vector2 ms_targetPos = Vector2.zero;

	private float m_startX;
	private float m_startY;
	private int   m_count;

	private void Start ()
	{
		if (ms_targetPos.Equals (Vector2.zero)) {
			GameObject uiRoot = GameObject.Find ("UI Root");
			GameObject coinIcon = GameExtention.FindChild (uiRoot, "spr_00_CoinIcon(010)");
			GameObject header = GameExtention.FindChild (uiRoot, "Header");
			Vector3 add_vec = coinIcon.transform.localPosition + header.transform.localPosition;
			ms_targetPos.x = uiRoot.transform.localScale.x * add_vec.x;
			ms_targetPos.y = uiRoot.transform.localScale.y * add_vec.y;
		}
		
		m_startX = transform.localPosition.x;
		m_startY = transform.localPosition.y;
		m_count  = 0;
	}
	
	private void Update()
	{
		Vector3 pos = transform.localPosition;
		float rate = (float)m_count / (float)MoveFrame;
		// x follows sin(π/2·rate), fast then slow, while y follows 1 − cos(π/2·rate), slow then
		// fast. At rate 0.5, x has covered about 71% of its distance and y about 29%.
		float xOffset = (ms_targetPos.x - m_startX) * Mathf.Sin (Mathf.PI / 2f * rate);
		float yOffset = (ms_targetPos.y - m_startY) * (1 + Mathf.Sin (Mathf.PI / 2f * rate + Mathf.PI * 1.5f));
		pos.x = m_startX + xOffset;
		pos.y = m_startY + yOffset;
		transform.localPosition = pos;
		// The count reaches 48 right after the move at rate 47/48, so the coin is destroyed there
		// without a frame at rate 1.
		if (++m_count >= MoveFrame) {
			MainHeader header = SingletonMonoBehaviour<Game.GlobalObjects>.Instance.GC.UIHeader;
			if (header != null) {
			}
			
			Destroy(gameObject);
		}
	}
}
