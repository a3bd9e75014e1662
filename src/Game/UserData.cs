/*
 * Owns the single in-memory save and every rule that changes it. On Awake it loads the save file
 * or builds fresh data. Gameplay methods change data and then set Modify, which SaveData() checks
 * before it writes the file and updates play time. A float version kept in PlayerPrefs decides
 * whether the file is read at all. Item gains feed per-item experience and levels, player
 * experience is checked against a level table, and levels unlock stages that raise the stall
 * count. Several counts are cached in fields set to -1 when they must be recounted.
 */
using UnityEngine;
using System;
using System.Linq;

namespace Game
{
	[Serializable]
	public class UserData : MonoBehaviour
	{
		/// <summary>
		/// Compared for exact equality with the float read back from PlayerPrefs; changing it
		/// discards every existing save at the next launch.
		/// </summary>
		const float SAVE_VERSOIN = 0.6f;
		const string FILE_NAME = "LorlariaAdsData";

		[SerializeField] public float version = 0;
		public SaveData data;

		/// <summary>
		/// Dirty flag: SaveData() writes only while it is true.
		/// </summary>
		[SerializeField] bool isModify = false;
		/// <summary>
		/// Stops SaveData() from starting again before a running write has finished.
		/// </summary>
		[SerializeField] bool isLock = false;

		/// <summary>
		/// A value of -1 means not yet counted; m_numHaving is reset by the Modify setter,
		/// m_gnmUnitHavingCnt by ReCountHaveGnmUnitCnt, and m_gnmUnitMax never after its first
		/// count.
		/// </summary>
		[SerializeField] int  m_numHaving = -1;
		[SerializeField] int  m_gnmUnitHavingCnt = -1;
		[SerializeField] int  m_gnmUnitMax = -1;

		void Awake()
		{
			Load();
		}

		/// <summary>
		/// A missing version key or a different version builds fresh data, and only a matching
		/// version reads the file; a missing or unreadable file asserts and builds fresh data too.
		/// The closing SaveData call writes fresh data at once because SetInitData leaves Modify
		/// true, while a loaded save (Modify false) is not rewritten.
		/// </summary>
		public void Load()
		{
			if (LoadVersion() == false)
			{
				SetInitData();
			}
			else if (version != SAVE_VERSOIN )
			{
				SetInitData();
				version = SAVE_VERSOIN;
			}
			else if (LoadData() == false)
			{
				DebugUtility.Assert(false, "セーブデータが壊れてます");
				SetInitData();
			}
			SaveVersion();
			SaveData();
		}

		public bool LoadVersion()
		{
			// A missing key reads as 0, which is treated as no save yet.
			version = PlayerPrefs.GetFloat("VERSION", 0);
			if (version == 0)
			{
				return false;
			}
			return true;
		}

		public void SaveVersion()
		{
			PlayerPrefs.SetFloat("VERSION", version);
		}

		/// <summary>
		/// Setting true also clears the owned-animal cache, so GetHaveAnimalCount recounts after
		/// any change.
		/// </summary>
		public bool Modify
		{
			get
			{
				return isModify;
			}
			set
			{
				isModify = value;
				if (isModify == true){
					m_numHaving = -1;
				}
			}
		}

		public bool Lock
		{
			get
			{
				return isLock;
			}
			set
			{
				isLock = value;
			}
		}

		public bool LoadData()
		{
			this.data = FileController.Load<SaveData>(FILE_NAME);
			if (this.data == null)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Returns true because SetInitData always assigns data.
		/// </summary>
		public bool LoadChangeVersion()
		{
			this.SetInitData();
			return this.data != null;
		}

		/// <summary>
		/// Returns true only when a write was made and succeeded; it returns false when nothing
		/// changed, when a save is already running, or when the write failed.
		/// </summary>
		public bool SaveData()
		{
			if (Modify == true)
			{
				if (Lock == true)
				{
					DebugUtility.Log("セーブが呼ばれましたが、ロック中です");
					return false;
				}
				Lock = true;

				long now = GameUtility.getNowUT();

				// Adds the whole gap since the last saved playTime, however long; e.g. playTime
				// 1000 and now 1300 add 300 to totalPlayTime.
				long last_playTime				= this.data.game.playTime;
				this.data.game.playTime			= now;
				this.data.game.lib.totalPlayTime += now - last_playTime;

				bool res = FileController.Save<SaveData>(FILE_NAME, this.data);
				DebugUtility.Assert(res, "セーブできませんでした。");

				// Cleared even after a failed write, so the same changes are not written again
				// until something sets Modify.
				Modify = false;
				Lock = false;

				return res;
			}
			return false;
		}

		/// <summary>
		/// Clears every PlayerPrefs key including VERSION; ModalSaveDel writes VERSION again with
		/// the new data, so the next Load keeps that save.
		/// </summary>
		public void saveDelete()
		{
			DebugUtility.Log("PlayerPrefs.DeleteAll");
			PlayerPrefs.DeleteAll();
		}

		/// <summary>
		/// PlayerPrefs changes, such as the version key, reach disk when this runs or when Unity
		/// saves them itself.
		/// </summary>
		public void Flush()
		{
			DebugUtility.Log("PlayerPrefs.Save");
			PlayerPrefs.Save();
		}

		/// <summary>
		/// Builds a complete new save: default settings, level 1, stage 0 with two stalls, the next
		/// noon bonus time, and one entry per unit master record. It ends with Modify true so the
		/// next SaveData writes it.
		/// </summary>
		public void SetInitData()
		{
			int have_cnt = 1;
			
			this.data = new SaveData();

			this.data.accountID = "new Game";

			this.data.conf = new SaveData.UserConfig();
			this.data.conf.volumeBgm			= 1.0f;
			this.data.conf.volumeSe				= 1.0f;
			this.data.conf.isPushNotification	= true;
			this.data.conf.isAlertAnimalZero	= true;
			this.data.conf.isAlertAnimalMax		= true;
			this.data.conf.adsLastCheckTime		= 0;
			this.data.conf.adsTodayPlayCount	= 0;
			this.data.conf.menuLayoutType		= 0;

			long now  	= GameUtility.getNowUT();
			this.data.game							= new SaveData.UserGame();
			this.data.game.firstTime				= now;
			this.data.game.playTime					= this.data.game.firstTime;
			this.data.game.lib						= new SaveData.UserGame.Library();


			this.data.game.gnm_Lv					= 1;
			this.data.game.gnm_Ex					= 0;
			this.data.game.gnm_NextEx				= GetGnmNextEx(1);
			this.data.game.gnm_stageNo				= 0;
			this.data.game.gnm_yatai_use				= 0;
			this.data.game.gnm_yatai_max				= Config_Gnm.CONFIG_GNM_YATAI_NML_LV1;
			this.data.game.gnm_exItemAddtime			= GetNextAddAdsItemTime();
			this.data.game.gnm_tutorial				= true;
			this.data.game.gnm_initData				= true;

			this.data.game.tcAnimalZero				= 0;
			this.data.game.tcAnimalMax				= 0;
			this.data.game.delCharTime				= 0;

			{// UserUnitInfo
				// Each entry's ofs is its index in the master; GetUnitInfo(UserUnitData) and
				// ReCountHaveGnmUnitCnt later use that index into userUnitInfo.
				UnitMaster um = SingletonMonoBehaviour<GlobalObjects>.Instance.UM;
				int num = um.GetCount();

				this.data.game.userUnitInfo = new SaveData.UserUnitInfo[num];
				um.Foreach((_i, _x) => {
					this.data.game.userUnitInfo[_i] = new SaveData.UserUnitInfo();
					SaveData.UserUnitInfo ui = this.data.game.userUnitInfo[_i];
					ui.unitId = _x.unitId;
					ui.ofs    = _i;
					ui.have   = _x.isHave;
					// Owned items start with 10 held, except unit_0018, which gets 1 held and
					// order 1. The others take orders 2, 3, ... in master order; e.g. three more
					// owned items get 2, 3 and 4, while unowned ones keep 99.
					if (ui.have == true)
					{
						if (ui.unitId == "unit_0018")
						{
							ui.lib.haveCount = 1;
							ui.order			= 1;
							ui.lib.getCounts = 1;
						}
						else
						{
							ui.lib.haveCount	= Config_Gnm.CONFIG_GNM_ITEM_INIT_HAVE;
							ui.lib.getCounts	= Config_Gnm.CONFIG_GNM_ITEM_INIT_HAVE;
							have_cnt++;
							ui.order			= have_cnt;
						}
					}
					// Every master entry needs at least one levelTbl row.
					ui.lib.nextEx = _x.levelTbl[0].nextEx;
				});
			}
			{// UserUnitData
				// 112 placed-creature slots; ofs -1 marks a free slot for GetUnitDataEmpty.
				this.data.game.userUnitData = new SaveData.UserUnitData[112];//マックス分準備
				for (int i = 0; i < 112; i++)
				{
					this.data.game.userUnitData[i] = new SaveData.UserUnitData();
				}
			}
			{// UserYataiData
				this.data.game.userYataiData = new SaveData.UserYataiData[Config_Gnm.CONFIG_GNM_YATAI_BUF];//マックス分準備
				for (int i = 0; i < Config_Gnm.CONFIG_GNM_YATAI_BUF; ++i)
				{
					this.data.game.userYataiData[i] = new SaveData.UserYataiData();
				}
			}
			{/// カルタ発見フラグ
				// 45 flags, all set to not found and marked new.
				this.data.game.gnm_karuta		= new bool[Config_Gnm.CONFIG_GNM_DATACNT_JK_BUF];
				this.data.game.gnm_karuta_new	= new bool[Config_Gnm.CONFIG_GNM_DATACNT_JK_BUF];
				for (int i = 0; i < Config_Gnm.CONFIG_GNM_DATACNT_JK_BUF; ++i)
				{
					this.data.game.gnm_karuta[i]		= false;
					this.data.game.gnm_karuta_new[i]	= true;
				}
			}

			version = SAVE_VERSOIN;

			Modify = true;
		}

		/// <summary>
		/// Counts occupied slots with state up to 4, while GetAliveCount stops below 4, so state-4
		/// slots count as placed but not alive.
		/// </summary>
		public int GetPutCount()
		{
			return (from _p in data.game.userUnitData
					where _p.ofs >= 0 && _p.state <= (int)Unit.State.Meat
					select _p).Count();
		}

		public int GetAliveCount()
		{
			return (from _p in data.game.userUnitData
					where _p.ofs >= 0 && _p.state < (int)Unit.State.Meat
					select _p).Count();
		}

		/// <summary>
		/// Cached until Modify is next set true; entries with unit_type 2 are left out.
		/// </summary>
		public int GetHaveAnimalCount()
		{
			if (m_numHaving < 0)
			{
				m_numHaving = (from _p in data.game.userUnitInfo
							where _p.have == true && _p.unit_type != 2
							select _p).Count();
			}

			return m_numHaving;
		}

		/// <summary>
		/// Linear search; returns null for an unknown id.
		/// </summary>
		public SaveData.UserUnitInfo GetUnitInfo(string i_unitId)
		{
			return (from _p in data.game.userUnitInfo
					where _p.unitId == i_unitId
						select _p).FirstOrDefault();
		}

		/// <summary>
		/// ofs is the userUnitInfo index that SetInitData assigned.
		/// </summary>
		public SaveData.UserUnitInfo GetUnitInfo(SaveData.UserUnitData i_UnitData )
		{
			if (i_UnitData.ofs < 0)
			{
				DebugUtility.Log("GetUnitInfo() オフセットが不正です : " + i_UnitData.ofs);
			}
			return data.game.userUnitInfo[i_UnitData.ofs];
		}

		/// <summary>
		/// Returns the first slot with ofs below 0, or null when all 112 are occupied.
		/// </summary>
		public SaveData.UserUnitData GetUnitDataEmpty()
		{
			return (from _p in data.game.userUnitData
					where _p.ofs < 0
					select _p).FirstOrDefault();
		}

		public int GetYataiCount()
		{
			return (data.game.gnm_yatai_use);
		}

		public int GetYataiMax()
		{
			return (data.game.gnm_yatai_max);
		}

		/// <summary>
		/// Spends one held item and gives it one point of item experience through CheckLevelUp.
		/// Returns false for an unknown id or when none is held.
		/// </summary>
		public bool UseGnmItem(string i_unitId)
		{
			SaveData.UserUnitInfo unitinfo = GetUnitInfo(i_unitId);

			if (unitinfo != null )
			{
				if (unitinfo.lib.haveCount > 0 )
				{
					unitinfo.lib.haveCount--;
					CheckLevelUp(unitinfo);

					SingletonMonoBehaviour<GlobalObjects>.Instance.GC.SecretMisson_Check(Config_Gnm.CONFIG_GNM_MISSON_TYPE_ITEM_PUT	, i_unitId, unitinfo.lib.allCounts);
					SingletonMonoBehaviour<GlobalObjects>.Instance.GC.SecretMisson_Check(Config_Gnm.CONFIG_GNM_MISSON_TYPE_ST_YATAI, i_unitId, 0					  );

					Modify = true;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Every gain adds to getCounts, up to 99999. A first gain marks the item owned with one
		/// held and gives it the new owned total as its order, so it sorts last. Later gains add
		/// one held, up to 999, and show the smaller message.
		/// </summary>
		public bool GetGnmItem(string i_unitId)
		{
			SaveData.UserUnitInfo	unitinfo = GetUnitInfo(i_unitId);
			AssetUnitMaster.Data	unitData = SingletonMonoBehaviour<GlobalObjects>.Instance.UM.GetData(i_unitId);
			MessageData				msg		 = SingletonMonoBehaviour<GlobalObjects>.Instance.MsgMaster;

			if (unitinfo != null)
			{
				unitinfo.lib.getCounts = CheckCnt(unitinfo.lib.getCounts, Config_Gnm.CONFIG_GNM_GET_CNT_MAX);

				Modify = true;
				if (unitinfo.have == false)
				{
					unitinfo.have = true;
					unitinfo.lib.haveCount = 1;
					unitinfo.order = ReCountHaveGnmUnitCnt();

					ReCountHaveGnmUnitCnt();
					SingletonMonoBehaviour<GlobalObjects>.Instance.GC.m_DropId.SetGnmMessage("KEY_Gnm_ItemGet", i_unitId, 0);
					SingletonMonoBehaviour<GlobalObjects>.Instance.GC.SecretMisson_Check(Config_Gnm.CONFIG_GNM_MISSON_TYPE_ITEM_GET, i_unitId, unitinfo.lib.getCounts  );
					SingletonMonoBehaviour<GlobalObjects>.Instance.GC.SecretMisson_Check(Config_Gnm.CONFIG_GNM_MISSON_TYPE_ITEM_CMP, i_unitId, 0					  );
					return true;
				}

				unitinfo.lib.haveCount = CheckCnt( unitinfo.lib.haveCount, Config_Gnm.CONFIG_GNM_ITEM_HAVE_MAX);

				SingletonMonoBehaviour<GlobalObjects>.Instance.GC.m_GsmMini.SetGnmMessage("KEY_Gnm_ItemGetMini", string.Format(msg.GetText("KEY_Gnm_ItemGetMini"), unitData.name), 0);
				SingletonMonoBehaviour<GlobalObjects>.Instance.GC.SecretMisson_Check(Config_Gnm.CONFIG_GNM_MISSON_TYPE_ITEM_GET, i_unitId, unitinfo.lib.getCounts);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Adds one point, capped at 9999, and levels up when the points reach nextEx, to at most
		/// level 3; e.g. nextEx 3 and unitEx 2 become level 2 with unitEx 0 and nextEx taken from
		/// levelTbl[1]. Returns true whenever the item can still level, whether or not it did this
		/// time.
		/// </summary>
		public bool CheckLevelUp(SaveData.UserUnitInfo i_userInfo)
		{
			i_userInfo.lib.unitEx = CheckCnt(i_userInfo.lib.unitEx, Config_Gnm.CONFIG_GNM_ITEM_EX_MAX);

			Modify = true;
			if( i_userInfo.lib.nextEx > 0 &&
				i_userInfo.lib.unitLv < Config_Gnm.CONFIG_GNM_ITEM_LV_MAX)
			{
				if (i_userInfo.lib.unitEx >= i_userInfo.lib.nextEx)
				{
					i_userInfo.lib.unitLv++;
					i_userInfo.lib.unitEx = 0;

					AssetUnitMaster.Data	unitData = SingletonMonoBehaviour<GlobalObjects>.Instance.UM.GetData(i_userInfo.unitId);
					i_userInfo.lib.nextEx = unitData.levelTbl[i_userInfo.lib.unitLv -1].nextEx;

					SingletonMonoBehaviour<GlobalObjects>.Instance.GC.m_LvupId.SetGnmMessage("KEY_Gnm_ItemLvUp", i_userInfo.unitId, i_userInfo.lib.unitLv);
					SingletonMonoBehaviour<GlobalObjects>.Instance.GC.SecretMisson_Check(Config_Gnm.CONFIG_GNM_MISSON_TYPE_ITEM_LV, i_userInfo.unitId, i_userInfo.lib.unitLv);
				}

				return true;
			}

			return false;
		}

		public SaveData.UserYataiData GetYataiData(int i_yatai_no)
		{
			return data.game.userYataiData[i_yatai_no];
		}

		public int GetGnmLv()
		{
			return (data.game.gnm_Lv);
		}

		public long GetGnmEx()
		{
			return (data.game.gnm_Ex);
		}

		/// <summary>
		/// Adds experience only while the lifetime total is under 99999, then clamps both totals
		/// there; e.g. totalEx 99990 plus 20 is stored as 99999, and later calls do nothing. Level
		/// changes are left to CheckLevelUp(long) and SetNextLevelState.
		/// </summary>
		public void AddEx(long i_ex)
		{
			long ex = i_ex;
			if (data.game.lib.totalEx < Config_Gnm.CONFIG_GNM_EX_LIMIT)
			{
				data.game.lib.totalEx	+= ex;
				data.game.gnm_Ex		+= ex;

				if (data.game.gnm_Ex > Config_Gnm.CONFIG_GNM_EX_LIMIT)
				{
					data.game.gnm_Ex = Config_Gnm.CONFIG_GNM_EX_LIMIT;
				}
				if (data.game.lib.totalEx > Config_Gnm.CONFIG_GNM_EX_LIMIT)
				{
					data.game.lib.totalEx = Config_Gnm.CONFIG_GNM_EX_LIMIT;
				}

				SingletonMonoBehaviour<GlobalObjects>.Instance.GC.SetPlayingSE((int)PlaySoundSe.No.Ex);
				Modify = true;
			}
		}

		/// <summary>
		/// Looks up the experience threshold for index 0 to 100. The gaps widen by 10 per step (5,
		/// 20, 30, 40, ...), and index 100 is 99999. An index outside that range throws.
		/// </summary>
		public long GetGnmNextEx(int i_idx)
		{
			long[] nextEx = new long[]{
				0,		5,		25,		55,		95,
				145	,	205	,	275	,	355	,	445,
				545	,	655	,	775	,	905	,	1045,
				1195,	1355,	1525,	1705,	1895,
				2095,	2305,	2525,	2755,	2995,
				3245,	3505,	3775,	4055,	4345,
				4645,	4955,	5275,	5605,	5945,
				6295,	6655,	7025,	7405,	7795,
				8195,	8605,	9025,	9455,	9895,
				10345,	10805,	11275,	11755,	12245,
				12745,	13255,	13775,	14305,	14845,
				15395,	15955,	16525,	17105,	17695,
				18295,	18905,	19525,	20155,	20795,
				21445,	22105,	22775,	23455,	24145,
				24845,	25555,	26275,	27005,	27745,
				28495,	29255,	30025,	30805,	31595,
				32395,	33205,	34025,	34855,	35695,
				36545,	37405,	38275,	39155,	40045,
				40945,	41855,	42775,	43705,	44645,
				45595,	46555,	47525,	48505,	49495,
				99999
			};
			return (nextEx[i_idx]);
		}

		public long GetGnmNextEx_Now()
		{
			return GetGnmNextEx(data.game.gnm_Lv);
		}

		/// <summary>
		/// Threshold of the previous index; at level 3 this gives 25, while GetGnmNextEx_Now gives
		/// 55.
		/// </summary>
		public long GetGnmNextEx_base()
		{
			return GetGnmNextEx(data.game.gnm_Lv-1);
		}

		/// <summary>
		/// Reports whether the given experience reaches gnm_NextEx while the level is below 99; the
		/// caller then applies SetNextLevelState.
		/// </summary>
		public bool CheckLevelUp(long i_nowEx)
		{
			if (data.game.gnm_Lv < Config_Gnm.CONFIG_GNM_LV_LIMIT && i_nowEx >= data.game.gnm_NextEx)
			{
				DebugUtility.Log("nextEx:"+data.game.gnm_NextEx);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Raises the level by one and sets gnm_NextEx to the table value at the new level; e.g.
		/// going from level 2 to 3 sets it to 55.
		/// </summary>
		public void SetNextLevelState(long i_nowEx)
		{
			int level = data.game.gnm_Lv + 1;
			data.game.gnm_Lv++;
			data.game.gnm_NextEx = GetGnmNextEx(level);
			Modify = true;
			SingletonMonoBehaviour<GlobalObjects>.Instance.GC.m_GnmInfo.SetGnmMessage("KEY_Gnm_LevelUp", data.game.gnm_Lv);
			SingletonMonoBehaviour<GlobalObjects>.Instance.GC.SecretMisson_Check(Config_Gnm.CONFIG_GNM_MISSON_TYPE_ST_LV, string.Empty, data.game.gnm_Lv);
		}

		public int GetStageNo()
		{
			return (data.game.gnm_stageNo);
		}

		/// <summary>
		/// A stage advances only when the level equals its threshold exactly. Stage 0 at level 3
		/// gives 3 stalls, stage 1 at level 6 gives 4, and stage 2 at level 15 gives 5; stage 3 has
		/// threshold 0 and never advances. A level passed without calling this is never matched
		/// afterwards.
		/// </summary>
		public bool SetNextStage()
		{
			int[] nextStage = new int[]			{ Config_Gnm.CONFIG_GNM_NEXTSTAGE_LV1, Config_Gnm.CONFIG_GNM_NEXTSTAGE_LV2, Config_Gnm.CONFIG_GNM_NEXTSTAGE_LV3, Config_Gnm.CONFIG_GNM_NEXTSTAGE_MAX, Config_Gnm.CONFIG_GNM_NEXTSTAGE_MAX };
			// Index 0 matches the two stalls set in SetInitData.
			int[] addYatai = new int[]			{ Config_Gnm.CONFIG_GNM_YATAI_NML_LV1, Config_Gnm.CONFIG_GNM_YATAI_NML_LV2, Config_Gnm.CONFIG_GNM_YATAI_NML_LV3, Config_Gnm.CONFIG_GNM_YATAI_NML_MAX, Config_Gnm.CONFIG_GNM_YATAI_NML_MAX };
			int   stageNo = data.game.gnm_stageNo;

			if (nextStage[stageNo] > 0 && data.game.gnm_Lv == nextStage[stageNo])
			{
				stageNo++;
				data.game.gnm_yatai_max		= addYatai[stageNo];
				data.game.gnm_stageNo		= stageNo;
				SingletonMonoBehaviour<GlobalObjects>.Instance.GC.Set_waitYatai(data.game.gnm_yatai_max);
				SingletonMonoBehaviour<GlobalObjects>.Instance.GC.ChangeBgTexure(stageNo);
				SingletonMonoBehaviour<GlobalObjects>.Instance.GC.m_GnmInfo.SetGnmMessage("KEY_Gnm_YataiAdd", data.game.gnm_yatai_max);

				Modify = true;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns the first slot with its ad flag set, or null.
		/// </summary>
		public SaveData.UserUnitData GetUnitDta_AdsOn()
		{
			return (from _p in data.game.userUnitData
					where _p.unitAds != Config_Gnm.CONFIG_GNM_ADS_NON
						select _p).FirstOrDefault();
		}

		/// <summary>
		/// Shows the warning only when the flag is set, but always clears the flag.
		/// </summary>
		public void SetAdsMessage(SaveData.UserUnitData i_userData)
		{
			if (i_userData.unitAds != Config_Gnm.CONFIG_GNM_ADS_NON)
			{
				SingletonMonoBehaviour<GlobalObjects>.Instance.GC.ShowWarning(GameController.Warning.GnmMsgAdsSelect);
			}
			i_userData.unitAds = Config_Gnm.CONFIG_GNM_ADS_NON;
		}

		/// <summary>
		/// Counted once from the unit master (shop items with base type 2) and never recounted.
		/// </summary>
		public int  GetGnmUnitMax()
		{
			if (m_gnmUnitMax < 0 )
			{
				m_gnmUnitMax = 0;
				SingletonMonoBehaviour<GlobalObjects>.Instance.UM.Foreach((_i, _x) => {
					if (_x.isShop == true && _x.unit_type_base == 2)
					{
						m_gnmUnitMax++;
					}
				});
			}

			return m_gnmUnitMax;
		}

		public int GetHaveGnmUnitCnt()
		{
			if (m_gnmUnitHavingCnt < 0)
			{
				ReCountHaveGnmUnitCnt();
			}
			return m_gnmUnitHavingCnt;
		}

		/// <summary>
		/// Counts owned items in inventory order through the global UD instance's data, refreshes
		/// the cache and returns the count, which GetGnmItem uses as a new item's order.
		/// </summary>
		public int ReCountHaveGnmUnitCnt()
		{
			SaveData.UserGame		gameData	= SingletonMonoBehaviour<GlobalObjects>.Instance.UD.data.game;
			UnitMaster				unitMaster = SingletonMonoBehaviour<GlobalObjects>.Instance.UM;

			m_gnmUnitHavingCnt = 0;
			foreach (UnitMaster.UnitOrder order in unitMaster.GetOrderInventoryItems)
			{
				SaveData.UserUnitInfo unitinfo = gameData.userUnitInfo[order.ofs];
				if (unitinfo.have == true)
				{
					m_gnmUnitHavingCnt++;
				}
			}
			return m_gnmUnitHavingCnt;
		}

		/// <summary>
		/// Returns the next local noon: before 12:00 it is today's noon, and from 12:00 on it is
		/// tomorrow's; e.g. 09:30 gives 12:00 today and 15:00 gives 12:00 tomorrow.
		/// </summary>
		public DateTime GetNextAddAdsItemTime()
		{
			DateTime time;
			time = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, Config_Gnm.CONFIG_GNM_EXITEM_ADD_TIME, 0, 0);
			if (DateTime.Now.Hour >= Config_Gnm.CONFIG_GNM_EXITEM_ADD_TIME)
			{
				time = time.AddDays(1);
			}
			return time;
		}

		/// <summary>
		/// Once that time has passed, it raises unit_0018 to one held only if none is held, so the
		/// grant never stacks, and then schedules the next noon.
		/// </summary>
		public void CheckNextAddAdsItemTime()
		{
			if (DateTime.Now > data.game.gnm_exItemAddtime)
			{
				SaveData.UserUnitInfo unitinfo = GetUnitInfo("unit_0018");
				if (unitinfo.lib.haveCount == 0)
				{
					unitinfo.lib.haveCount = 1;
				}
				data.game.gnm_exItemAddtime = GetNextAddAdsItemTime();
				Modify = true;
			}
		}

		public void SetTutorialflg(bool i_flg)
		{
			data.game.gnm_tutorial = i_flg;
			Modify = true;
		}

		public bool CheckTutorialOn()
		{
			return data.game.gnm_tutorial;
		}

		/// <summary>
		/// Adds one unless the count is already at or above i_max; e.g. CheckCnt(999, 999) returns
		/// 999.
		/// </summary>
		private int CheckCnt(int i_cnt, int i_max)
		{
			int cnt = i_cnt;
			if (cnt < i_max)
			{
				cnt++;
			}
			return cnt;
		}
	}
}

namespace Game.Version
{
	/// <summary>
	/// A separate layout that names its level and experience fields gmn_Lv and gmn_Ex; its
	/// yataiData field resolves to Game.SaveData.UserUnitData, the current layout's type.
	/// </summary>
	public class SaveData032
	{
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
				public int next_Ex;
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
			public int	ofs;
			public int	state;
			public float x;
			public float y;

			//育成モード用
			public int  yatai_no;
			public int	itemDrop;
			public string itemDropId;
			public int  unitAds;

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
			public int    unitLv;
			public long   putStartTime;
			public long   nextUpTime;
			public long   endTime;

			public SaveData.UserUnitData yataiData;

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

			public int	gmn_Lv;
			public long gmn_Ex;
			public long gnm_NextEx;
			public int  gnm_stageNo;
			public int  gnm_yatai_use;
			public int  gnm_yatai_max;
			public DateTime gnm_exItemAddtime;
			public bool[] gnm_karuta;
			public bool[] gnm_karuta_new;
			public bool gnm_tutorial;
			public bool gnm_initData;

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

namespace Game
{
	//這裡是版本號
	public class SaveVersionTypes
	{
		/// <summary>
		/// Current equals Ver032 (0.32); Load compares against SAVE_VERSOIN, not against these
		/// values.
		/// </summary>
		public const float Ver032 = 0.32f;
		public const float Ver100 = 1.00f;
		public const float Current = Ver032;
	}
}
