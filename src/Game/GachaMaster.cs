/*
 * Draws characters and item drops from the gacha and item-drop assets. Setup must run first to
 * load both assets from the language folder. UnitLottery picks a table and draws a weighted unit;
 * if CheckUnigueUnit rejects it, it draws again from table 0, column 0. ItemLottery draws from an
 * item table the same way, without the check.
 */
using UnityEngine;

namespace Game
{
	/// <summary>
	/// ガチャ関連マスター
	/// 2013-08-08 ガチャもアイテムドロップも同じマスター使ってるのでクラスを統合
	/// </summary>
	public class GachaMaster
	{
		public class Result
		{
			public Result( string i_unitId, bool i_isNew )
			{
				UnitId = i_unitId;
				IsNew = i_isNew;
			}

			public string UnitId
			{
				get; private set;
			}

			public bool IsNew
			{
				get; private set;
			}
		}

		private AssetGachaMaster    		m_gachaMaster;
		private AssetItemDropMaster			m_itemDropMaster;


		public GachaMaster()
		{}

		/// <summary>
		/// ガチャ関連マスターを作る
		/// </summary>
		public void Setup()
		{
			// Loads only while the field is null, so calling Setup again keeps the assets already
			// loaded.
			if (m_gachaMaster == null) {
				m_gachaMaster = Resources.Load("Data/Master/"+SingletonMonoBehaviour<GlobalObjects>.Instance.LangDir+"/AssetGachaMaster") as AssetGachaMaster;
			}

			if (m_itemDropMaster == null) {
				m_itemDropMaster = Resources.Load("Data/Master/"+SingletonMonoBehaviour<GlobalObjects>.Instance.LangDir+"/AssetItemDropMaster") as AssetItemDropMaster;
			}
		}//Setup
		
		/// <summary>
		/// クエストで使用する抽選のプロパティ
		/// </summary>
		public Result Lottery
		{
			get {
				bool isNew = false;
				string unitId = string.Empty;

				return new Result(unitId, isNew );
			}
		}
		
		/// <summary>
		/// テスト用の抽選プロパティ
		/// </summary>
		public Result TestLottery
		{
			get {
				bool isNew = false;
				string unitId = string.Empty;
				
				return new Result(unitId, isNew );
			}
		}

		/// <summary>
		/// ユニットを抽選する
		/// </summary>
		/// <param name="gachaLevel">温度</param>
		public Result UnitLottery( int gachaLevel, int i_tblNo )
		{
			int idx = 0;
			// A table number at or beyond gacha_tbl_max falls back to table 0; gachaLevel picks
			// which of the four weight columns the draw uses.
			if (i_tblNo < m_gachaMaster.gacha_tbl_max) {
				idx = i_tblNo;
			}
			
			GachaDataTbl.UnitGachaData unitData = m_gachaMaster.gachaTbl[idx].GetLottery(gachaLevel);
			if (!( CheckUnigueUnit( unitData.unitId ) ))
			{
				// The replacement draw is not checked again, and the result is always marked new.
				unitData=m_gachaMaster.gachaTbl[0].GetLottery(0);
			}
			
			return new Result( unitData.unitId, true );
		}
		
		/// <summary>
		/// 重複エラーが発生したら呼び出す
		/// </summary>
		/// <returns>The unit lottery.</returns>
		public Result ReUnitLottery( )
		{
			GachaDataTbl.UnitGachaData unitData = m_gachaMaster.gachaTbl[0].GetLottery(0);
			return new Result( unitData.unitId, true );
		}
		
		private bool CheckUnigueUnit( string i_unitId )
		{
			// A listed unit is rejected while any copy of it is alive. unit_0032 is also rejected
			// while unit_0053 is alive, and the other way round. Ids not in the list always pass.
			string[] uniqueList = new string[] {"unit_0030","unit_0031","unit_0032","unit_0033","unit_0034","unit_0035","unit_0036","unit_0053"};
			foreach( string s in uniqueList ){
				if ( s == i_unitId ){
					SaveData.UserUnitInfo data = SingletonMonoBehaviour<GlobalObjects>.Instance.UD.GetUnitInfo(i_unitId);
					if ( data.aliveCount > 0 )
					{
						DebugUtility.Log( "レアキャラ重複。レアなし均等抽選実行" );
						return false;
					}
					if ( s == "unit_0032" )
					{
						data = SingletonMonoBehaviour<GlobalObjects>.Instance.UD.GetUnitInfo("unit_0053");
						if ( data.aliveCount > 0 )
						{
							DebugUtility.Log( "ＪＫＪ一同出現中。 篠岡 京 出現不可。レアなし均等抽選実行" );
							return false;
						}
					}
					if ( s == "unit_0053" )
					{
						data = SingletonMonoBehaviour<GlobalObjects>.Instance.UD.GetUnitInfo("unit_0032");
						if ( data.aliveCount > 0 )
						{
							DebugUtility.Log( "篠岡 京出現中 ＪＫＪ一同 出現不可。レアなし均等抽選実行" );
							return false;
						}
					}
				}
			}
			return true;
		}
		
		/// <summary>
		/// アイテム抽選
		/// </summary>
		public Result ItemLottery( int i_tblNo )
		{
			int idx = 0;
			// Same fallback as UnitLottery: a table number at or past itemDrop_tbl_max uses table
			// 0.
			if (i_tblNo < m_itemDropMaster.itemDrop_tbl_max) {
				idx = i_tblNo;
			}
			
			ItemDropDataTbl.ItemDropData itemData = m_itemDropMaster.itemDropTbl[idx].GetLottery();

			return new Result( itemData.unitId, true );
		}

	}

}
