/*
 * Stores the character-draw tables as a Unity asset: an array of tables, each a list of unit ids
 * with four weight columns, plus a count of tables in use. A draw takes a random number and walks
 * the list, subtracting the chosen column's weights until the number is used up.
 */
using System;
using System.Collections.Generic;
using UniLinq;
using UnityEngine;

namespace Game
{
	[Serializable]
	public class AssetGachaMaster : ScriptableObject
	{
		public GachaDataTbl[] gachaTbl;
		public int gacha_tbl_max = 0;

		public void GachaTblInit()
		{
			// Allocates 21 tables; each Clear empties the list and sets its total to 5000, and the
			// in-use count goes back to zero.
			gachaTbl = new GachaDataTbl[21];
			for (int i=0; i < 21; i++) {
				gachaTbl[i] = new GachaDataTbl();
				gachaTbl[i].Clear();
			}

			gacha_tbl_max = 0;
		}
	}
	
	[System.Serializable]
	public class GachaDataTbl
	{
		[SerializeField]
		public int m_totalRatio;

		[System.Serializable]
		public class UnitGachaData
		{
			public string	unitId;
			public int[] 	ratio = new int[4];
		}
		
		[SerializeField]
		public List<UnitGachaData>	m_list = new List<UnitGachaData>();
		
		public GachaDataTbl()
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
		public void Add(UnitGachaData i_unitData)
		{
			m_list.Add(i_unitData);
		}
		
		/// <summary>
		/// リストに追加
		/// </summary>
		public void Add(string i_unitId, int[] i_ratio)
		{
			UnitGachaData  unitData = new UnitGachaData();
			
			unitData.unitId = i_unitId;
			for (int i=0; i < 4; i++) {
				// Copies only the first four weights, so i_ratio needs at least four entries.
				unitData.ratio[i] = i_ratio[i];
			}
			
			Add(unitData);
		}
		
		/// <summary>
		/// ユニットのIDでデータを取得する
		/// </summary>
		public UnitGachaData Get(string i_unitId)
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
		public UnitGachaData GetLotterySimple()
		{
			return m_list.RandomElement();
		}

		/// <summary>
		/// 抽選する
		/// </summary>
		public UnitGachaData GetLottery(int i_idx)
		{
			DebugUtility.Assert(Count > 0, "ガチャデータがロードされてません");
			
			// Unity's integer Range leaves out its maximum, so with the default total of 5000 the
			// number falls between 1 and 4999.
			int randam_number = UnityEngine.Random.Range(1, m_totalRatio);
			UnitGachaData result_unit = null;

			foreach( UnitGachaData unitData in GetList() ) {
				if(unitData.ratio[i_idx] <= 0) continue;
				if(randam_number <= 0) break;

				// The last entry assigned before the number reaches zero wins. With weights 3000
				// and 2000, a draw of 3500 goes 500 then -1500 and picks the second; a draw of
				// 3000 picks the first. Zero-weight entries in column i_idx are skipped, and if
				// none are positive the result is null.
				result_unit = unitData;
				randam_number -= unitData.ratio[i_idx];
			}
			
			return result_unit;
		}

		/// <summary>
		/// リストをゲットする
		/// </summary>
		/// <returns>抽選結果</returns>
		public List<UnitGachaData>  GetList()
		{
			return m_list;
		}
	}

}
