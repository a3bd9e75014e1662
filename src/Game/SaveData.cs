/*
 * Defines the serializable shape of the whole save: player settings, then one game record holding
 * the player's level, experience, stage, stall limits, bonus time, found flags and arrays of
 * per-item records, placed-creature slots and stall records. The constructors set starting values
 * that other code reads as markers for free or empty entries.
 */
using System;

namespace Game
{
	[Serializable]
	public class SaveData
	{
		[Serializable]
		public class UserConfig
		{
			public float volumeBgm = 0;
			public float volumeSe = 0;
			public bool isPushNotification = false;
			public bool isAlertAnimalZero = false;
			public bool isAlertAnimalMax = false;
			public byte menuLayoutType = 0;
			public long adsLastCheckTime = 0;
			public long adsTodayPlayCount = 0;
		}

		[Serializable]
		public class UserUnitInfo
		{
			[Serializable]
			public class Library
			{
				public int allCounts;
				public int getCounts;
				public int unitLv;
				public int unitEx;
				public int haveCount;
				public int nextEx;
				public bool newMark;
			}

			public string unitId;
			public int ofs;
			public bool have;
			public int nowCount;
			public int aliveCount;
			public int unit_type;
			public int order;
			public Library lib;

			/// <summary>
			/// Starts an entry at level 1 with order 99, so it sorts after owned items, and with
			/// newMark set; nextEx stays 0 until it is assigned.
			/// </summary>
			public UserUnitInfo()
			{
				ofs				= -1;
				nowCount		= 0;
				aliveCount		= 0;
				order			= 99;

				lib				= new Library();
				lib.allCounts	= 0;
				lib.getCounts	= 0;
				lib.unitLv		= 1;
				lib.unitEx		= 0;
				lib.haveCount	= 0;
				lib.newMark		= true;
			}
		}

		[Serializable]
		public class UserUnitData
		{
			public int ofs;
			public int state;
			public float x;
			public float y;

			//育成モード用
			public int yatai_no;
			public int itemDrop;
			public string itemDropId;
			public int unitAds;

			/// <summary>
			/// ofs -1 marks a free slot, and yatai_no -1 means no stall.
			/// </summary>
			public UserUnitData()
			{
				ofs			= -1;
				state		= 0;
				x			= 0;
				y			= 0;
				yatai_no	= -1;
				itemDrop	= Config_Gnm.CONFIG_GNM_DROP_NON;
				itemDropId	= "unit_NON";
				unitAds		= Config_Gnm.CONFIG_GNM_ADS_NON;
			}
		}
		[Serializable]
		public class UserYataiData
		{
			public string unitId;
			public int unitLv;
			public long putStartTime;
			public long nextUpTime;
			public long endTime;

			public UserUnitData yataiData;

			/// <summary>
			/// The unit_ID_empty id and a null yataiData mark a stall with nothing placed.
			/// </summary>
			public UserYataiData()
			{
				unitId		= "unit_ID_empty";
				unitLv		= 0;
				putStartTime= 0;
				nextUpTime	= 0;
				endTime		= 0;
				yataiData	= null;
			}
		}

		[Serializable]
		public class UserGame
		{
			[Serializable]
			public class Library
			{
				public long totalPlayTime;
				public long totalEx;
				public Library()
				{
					totalPlayTime = 0;
					totalEx		  = 0;
				}
			}

			public long firstTime;			///< 初回起動時間（ epoch time ）
			public long playTime;			///< 最終プレイ時間（ epoch time ）
			public long tcAnimalZero;		///< 動物0匹の通知用（ミリ秒）
			public long tcAnimalMax;		///< 動物40匹超えの通知用（ミリ秒）
			public long delCharTime;		///< 動物削除クールタイム通知用

			public int  gnm_Lv;
			public long gnm_Ex;
			public long gnm_NextEx;
			public int  gnm_stageNo;
			public int  gnm_yatai_use;
			public int  gnm_yatai_max;
			/// <summary>
			/// Local time of the next daily bonus grant.
			/// </summary>
			public DateTime gnm_exItemAddtime;
			public bool[] gnm_karuta;
			public bool[] gnm_karuta_new;
			public bool gnm_tutorial;
			public bool gnm_initData;

			/// <summary>
			/// userUnitInfo follows the unit master's order, one entry per master record.
			/// </summary>
			public Library lib;
			public UserUnitInfo[] userUnitInfo;
			public UserUnitData[] userUnitData;

			//育成モード用
			public UserYataiData[] userYataiData;
		}

		public string accountID;

		public UserConfig conf;
		public UserGame game;
	}
}
