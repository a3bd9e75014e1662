/*
 * Adds GameObject and Transform helpers. Every child search goes through _Descendants, a lazy
 * breadth-first walk that leaves out the root and includes inactive children, so the find helpers
 * return the shallowest match, in sibling order within a level. The label helpers need the object
 * to exist and carry a UILabel, or they throw NullReferenceException.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// GameObject/Transformの拡張
/// 子の検索は自分自身を含まず、非アクティブの子も含めて近い階層から順に探す
/// </summary>
public static class GameExtention
{
	/// <summary>
	/// 名前で子孫を探す(見つからなければnull)
	/// </summary>
	public static GameObject FindChild(this GameObject i_root, string i_name)
	{
		return _FindChild(i_root, _go => _go.name == i_name);
	}

	/// <summary>
	/// タグで子孫を探す(見つからなければnull)
	/// </summary>
	public static GameObject FindChildTag(this GameObject i_root, string i_tag)
	{
		return _FindChild(i_root, _go => _go.tag == i_tag);
	}

	/// <summary>
	/// 名前で子孫を探してそのコンポーネントを返す(子がいなければnull)
	/// </summary>
	public static T GetFindChildAndComponent<T>(this GameObject i_root, string i_name) where T : Component
	{
		// Null is returned only when no descendant has the name; a found child without T yields
		// GetComponent's result.
		GameObject _child = FindChild(i_root, i_name);
		if (_child == null)
		{
			return null;
		}
		return _child.GetComponent<T>();
	}

	/// <summary>
	/// ラベルの文字を設定する
	/// </summary>
	public static void SetLabelText(this GameObject i_go, string i_text)
	{
		i_go.GetComponent<UILabel>().text = i_text;
	}

	/// <summary>
	/// 名前で探した子孫のラベルの文字を設定する
	/// </summary>
	public static void SetChildLabelText(this GameObject i_root, string i_name, string i_text)
	{
		SetLabelText(FindChild(i_root, i_name), i_text);
	}

	/// <summary>
	/// タグで探した子孫のラベルの文字を設定する
	/// </summary>
	public static void SetChildTagLabelText(this GameObject i_root, string i_tag, string i_text)
	{
		SetLabelText(FindChildTag(i_root, i_tag), i_text);
	}

	/// <summary>
	/// タグの付いた子孫すべてに処理を行う
	/// </summary>
	public static void ExecuteChildTags(this GameObject i_root, string i_tag, Action<GameObject> i_action)
	{
		// Unlike the find helpers, this walks every descendant and runs the action on each match.
		foreach (GameObject _go in _Descendants(i_root))
		{
			if (_go.tag == i_tag)
			{
				i_action(_go);
			}
		}
	}

	/// <summary>
	/// ローカル座標のXを設定する
	/// </summary>
	public static void SetLocalPositionX(this Transform i_transform, float i_x)
	{
		// Vector3 is a struct, so localPosition is copied, edited and written back; assigning to
		// localPosition.x directly does not compile.
		Vector3 _pos = i_transform.localPosition;
		_pos.x = i_x;
		i_transform.localPosition = _pos;
	}

	/// <summary>
	/// ローカル座標のYを設定する
	/// </summary>
	public static void SetLocalPositionY(this Transform i_transform, float i_y)
	{
		Vector3 _pos = i_transform.localPosition;
		_pos.y = i_y;
		i_transform.localPosition = _pos;
	}

	/// <summary>
	/// ローカル座標のXに加算する
	/// </summary>
	public static void AddLocalPositionX(this Transform i_transform, float i_x)
	{
		Vector3 _pos = i_transform.localPosition;
		_pos.x += i_x;
		i_transform.localPosition = _pos;
	}

	/// <summary>
	/// 条件に合う最初の子孫
	/// </summary>
	private static GameObject _FindChild(GameObject i_root, Func<GameObject, bool> i_match)
	{
		// For root A with children B (holding C named "X") and D named "X", the walk visits B, D,
		// C, so FindChild(A, "X") returns D.
		foreach (GameObject _go in _Descendants(i_root))
		{
			if (i_match(_go))
			{
				return _go;
			}
		}
		return null;
	}

	/// <summary>
	/// 子孫を幅優先で列挙する(自分自身は含まない)
	/// </summary>
	private static IEnumerable<GameObject> _Descendants(GameObject i_root)
	{
		Queue<Transform> _queue = new Queue<Transform>();
		// The root is queued but never yielded; children are enqueued after being yielded, so
		// stopping early leaves deeper levels unvisited.
		_queue.Enqueue(i_root.transform);
		while (_queue.Count > 0)
		{
			Transform _parent = _queue.Dequeue();
			for (int i = 0; i < _parent.childCount; i++)
			{
				Transform _child = _parent.GetChild(i);
				yield return _child.gameObject;
				_queue.Enqueue(_child);
			}
		}
	}
}
