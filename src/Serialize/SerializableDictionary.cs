/*
 * Stores key/value pairs as a serializable List for Unity and builds a Dictionary from it lazily
 * for lookups. GetTable converts the list the first time it is asked. SetValue changes only the
 * dictionary, so Apply must copy the dictionary back into the list before those changes are saved.
 * Reset clears both.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniLinq;

namespace Serialize
{
	/// <summary>
	/// シリアライズ対応 Dictionaryクラス.
	/// </summary>
	[Serializable]
	public class TableBase<TKey, TValue, TPair> where TPair : KeyAndValue<TKey, TValue>, new()
	{
		[SerializeField]
		protected List<TPair> list;
		
		/// <summary>
		/// Not serialized; it is rebuilt from the list on the first GetTable after loading.
		/// </summary>
		protected Dictionary<TKey, TValue> table;

        /// <summary>コンストラクタ</summary>
        public TableBase()
        {
            list = new List<TPair>();
        }

		/// <summary>Dictionary 取得処理</summary>
		public Dictionary<TKey, TValue> GetTable()
		{
			if (table == null) {
				// A repeated key in the list makes Dictionary.Add throw, so the list must hold
				// each key only once.
				table = ConvertListToDictionary (this.list);
			}
			return table;
		}

		/// <summary>List 取得処理</summary>
		public List<TPair> GetList()
		{
			return this.list;
		}

		/// <summary>Value 取得処理</summary>
		public TValue GetValue(TKey key)
		{
			// A missing key returns default(TValue), such as null or 0, which looks the same as a
			// stored default.
			if (GetTable().Keys.Contains(key))
			{
				return GetTable()[key];
			}
			return default(TValue);
		}

		/// <summary> 設定処理 (無ければ追加） </summary>
		/// <param name="key">キー</param>
		/// <param name="value">値</param>
		public void SetValue(TKey key, TValue value)
		{
			// Calling GetTable first guarantees table is built before the direct access below.
			if ( GetTable().Keys.Contains(key) )
			{
				this.table[key] = value;
			}
			else
			{
				this.table.Add(key, value);
			}
		}

		/// <summary>リセット処理</summary>
		public void Reset()
		{
			this.table = new Dictionary<TKey, TValue>();
			this.list = new List<TPair>();
		}

		/// <summary>Inspectorで編集したパラメータをリストに反映させる</summary>
		public void Apply()
		{
			// The list order follows the dictionary's enumeration order, not the order of earlier
			// list entries.
			this.list = TableBase<TKey,TValue,TPair>.ConvertDictionaryToList(GetTable());
		}

		/// <summary>リスト → ディクショナリ 変換処理</summary>
		/// <param name="list">リスト</param>
		private static Dictionary<TKey, TValue> ConvertListToDictionary(List<TPair> list)
		{
			var table = new Dictionary<TKey, TValue>();
			foreach (var element in list)
			{
                KeyAndValue<TKey, TValue> temp = element;
				table.Add(temp.Key, temp.Value);
			}
			return table;
		}

		/// <summary> ディクショナリ → リスト 変換処理</summary>
		/// <param name="table">ディクショナリ</param>
		private static List<TPair> ConvertDictionaryToList(Dictionary<TKey, TValue> table)
		{
			var list = new List<TPair>();
			if (table != null)
			{
				foreach (var element in table)
				{
					// The new() constraint on TPair allows each pair object to be created here.
					var temp = new TPair {Key = element.Key, Value = element.Value};
					list.Add(temp);
				}
			}
			return list;
		}
	}

    [Serializable]
    public class KeyAndValue<TKey, TValue>
    {
        public TKey Key;
        public TValue Value;
    }
}
