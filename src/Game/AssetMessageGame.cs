/*
 * Stores key/text pairs as a Unity asset and looks them up by linear search, returning the first
 * pair whose key matches. AssetMessageNotify, AssetMessageSecret and AssetMessageZukan derive from
 * it unchanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	public class AssetMessageGame : ScriptableObject
	{
		[Serializable]
		public class Data
		{
			public string key;
			public string value;

			public Data(string i_key, string i_value)
			{
				key = i_key;
				value = i_value;
			}
		}
		
		public List<AssetMessageGame.Data>	m_list = new List<AssetMessageGame.Data>();
		
		/// <summary>
		/// クリアする
		/// </summary>
		public void Clear()
		{
			m_list.Clear();
		}
		
		/// <summary>
		/// 追加
		/// </summary>
		public void Add(string i_key, string i_text)
		{
			m_list.Add(new AssetMessageGame.Data(i_key, i_text));
		}
		
		/// <summary>
		/// データを取得する
		/// </summary>
		public AssetMessageGame.Data Get(string i_key)
		{
			return m_list.Find(x => x.key == i_key);
		}

		public string GetText(string i_key)
		{
			// The key must exist: List.Find returns null for a missing key, and reading value from
			// null throws.
			return Get(i_key).value;
		}
		
		/// <summary>
		/// リストを取得する
		/// </summary>
		public List<AssetMessageGame.Data>  GetList()
		{
			return m_list;
		}

	}
}
