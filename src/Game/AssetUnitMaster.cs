/*
 * Holds the per-character master rows as a Unity asset: ids and resource names, shop and stock
 * numbers, experience, store product ids, unlock missions and level steps. Get scans the list and
 * returns the first row with the given unit id, or null if there is none.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	public class UnitConstant
	{
		/// <summary>
		/// Values run None 0, Bait 1, Animal 2, so Num is 3, one past the last real value.
		/// </summary>
		public enum Type
		{
			None = 0,
			// エサ
			Bait,
			// 魚介類
			Animal,
			// タイプ数
			Num
		}
	};
	
	/// <summary>
	/// ユニットマスター
	/// </summary>
	[Serializable]
	public class AssetUnitMaster : ScriptableObject
	{
		[System.Serializable]
		public class Data
		{
			public string		unitId;
			public string		resId;
			public string		name;
			public int			type;
			public bool			isHave;
			public bool			isShop;
			public int			shopNumber;
			public int			stockNumber;
			// 取得経験値
			public int			getEx;
			public string		texName;
			public int			texPos;
			public int			frame;
			public string		seName;

			public int			intermediateType;
			
			//iOSストア道で利用する
			[System.Serializable]
			public class iOS
			{
				public string productId;
				public string priceTier;
			}
			
			//Androidストア道で利用する
			[System.Serializable]
			public class Android
			{
				public string productId;
				public int price;
			}

			[System.Serializable]
			public class Unlock
			{
				public int misson;
				public int collectNum;
			}
			
			[System.Serializable]
			public class LvTbl
			{
				public int nextEx;						// Exがこえないと進めない
				public long nextTime;					// レベルアップまで何秒必要か？
				public long endTime;					// 終了時間
			}
			
			// キャラ解放ミッション
 			public Unlock[]			unlocks = new Unlock[3];
			// レベル条件
			public LvTbl[]			levelTbl = new LvTbl[4]; 

			public int              unit_type_base;

			//投てき先
			public int tblNo;

		};

		
		public List<Data>	m_list = new List<Data>();
		
		/// <summary>
		/// クリアする
		/// </summary>
		public void Clear()
		{
			m_list.Clear();
		}
		
		/// <summary>
		/// リストに追加
		/// </summary>
		public void Add(Data i_unitData)
		{
			m_list.Add(i_unitData);
		}
		
		/// <summary>
		/// ユニットのIDでデータを取得する
		/// </summary>
		public Data Get(string i_unitId)
		{
			// Add does not reject duplicate unit ids, so Get returns whichever matching row comes
			// first in the list.
			return m_list.Find(x => x.unitId == i_unitId);
		}

		public List<Data>  GetList()
		{
			return m_list;
		}
		

	}

}
