/*
 * Holds one serialized flag, on by default; the component also runs in edit mode.
 */
using UnityEngine;

/// <summary>
/// UIプレハブのヒエラルキー表示非表示
/// </summary>
[ExecuteInEditMode]
public class UIHierarchySignify : MonoBehaviour {
	[SerializeField]
	public bool isHierarchy = true;
}
