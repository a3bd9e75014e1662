/*
 * Stores the item-drop tables as a Unity asset: tables of ids with one weight each, plus a count
 * of tables in use. GetLottery walks a table, subtracting weights from a random number, and
 * returns the entry where the number runs out.
 */
using System;
using System.Collections.Generic;
using UniLinq;
using UnityEngine;

namespace Game
{
	[Serializable]
	public class AssetItemDropMaster : ScriptableObject
	{		
		public ItemDropDataTbl[] itemDropTbl;
		public int itemDrop_tbl_max = 0;

		public void ItemDropTblInit()
		{
			// Resets to 25 cleared tables, each with a total of 5000, and marks none of them as in
			// use.
			itemDropTbl = new ItemDropDataTbl[25];
			for (int i=0; i < 25; i++) {
				itemDropTbl[i] = new ItemDropDataTbl();
				itemDropTbl[i].Clear();
			}
			
			itemDrop_tbl_max = 0;
		}

	}
	
	[System.Serializable]
	public class ItemDropDataTbl
	{
		[SerializeField]
		public int m_totalRatio;

		[System.Serializable]
		public class ItemDropData
		{
			public string unitId;
			public int ratio;
		}
		
		[SerializeField]
		public List<ItemDropData>	m_list = new List<ItemDropData>();
		
		public ItemDropDataTbl()
		{
		}
		
		/// <summary>
		/// クリアする
		/// </summary>
		public void Clear()
		{
			m_list.Clear();
			m_totalRatio = 5000;
		}
		
		/// <summary>
		/// リストに追加
		/// </summary>
		public void Add(ItemDropData i_unitData)
		{
			m_list.Add(i_unitData);
		}
		
		/// <summary>
		/// リストに追加
		/// </summary>
		public void Add(string i_unitId, int i_ratio)
		{
			ItemDropData  itemData = new ItemDropData();
			
			itemData.unitId = i_unitId;
			itemData.ratio = i_ratio;
			
			Add(itemData);
		}
		
		/// <summary>
		/// ユニットのIDでデータを取得する
		/// </summary>
		public ItemDropData Get(string i_unitId)
		{
			return m_list.Find(x => x.unitId == i_unitId);
		}
		
		/// <summary>
		/// リストの数を取得する
		/// </summary>
		public int Count
		{
			get { return m_list.Count(); }
		}
		
		/// <summary>
		/// 単純抽選
		/// </summary>
		/// <returns>抽選結果</returns>
		public ItemDropData GetLotterySimple()
		{
			// Uses the RandomElement extension rather than the weights.
			return m_list.RandomElement();
		}
		
		/// <summary>
		/// 抽選する
		/// </summary>
		public ItemDropData GetLottery()
		{
			DebugUtility.Assert(Count > 0, "アイテムドロップデータがロードされてません");
			
			// Draws 1 to 4999 with the default total, because the integer Range leaves out its
			// maximum.
			int randam_number = UnityEngine.Random.Range(1, m_totalRatio);
			ItemDropData result_unit = null;
			
			foreach( ItemDropData unitData in GetList() ) {
				if(unitData.ratio <= 0) continue;
				if(randam_number <= 0) break;
				
				// With weights 1000 and 4000, a draw of 1000 picks the first entry, since 1000
				// minus 1000 is 0 and that stops the loop; a draw of 1001 picks the second. If the
				// weights sum below the draw, the last positive entry is returned.
				result_unit = unitData;
				randam_number -= unitData.ratio;
			}
			
			return result_unit;
		}
		
		/// <summary>
		/// リストをゲットする
		/// </summary>
		/// <returns>抽選結果</returns>
		public List<ItemDropData>  GetList()
		{
			return m_list;
		}

	}

}
