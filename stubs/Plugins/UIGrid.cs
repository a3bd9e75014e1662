// Stand-in for NGUI's UIGrid: lays its active children out downward, one per cell, sorted by name.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellHeight = 200f;

	public void Reposition()
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform t in transform)
		{
			if (t.gameObject.activeSelf) list.Add(t);
		}
		list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		for (int i = 0; i < list.Count; i++)
		{
			list[i].localPosition = new Vector3(0f, -i * cellHeight, list[i].localPosition.z);
		}
	}
}
