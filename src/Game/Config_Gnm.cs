/*
 * Holds the game's compile-time constants. They cover debug switches, data-count limits, layout
 * coordinates and timings, stall slot indices, item and companion caps, and ad-reward lottery
 * numbers. They also hold message text keys, mission type codes, and the unit ID strings tied to
 * missions and rare characters. The class has no methods or mutable state, and every member is a
 * const, so each value is fixed into the code that reads it and changing one needs that code
 * rebuilt. Several unit IDs recur across groups, so editing one group can leave another pointing
 * at a different unit.
 */
namespace Game
{
	/// <summary>
	/// Static class, so it cannot be instantiated; members are read as Config_Gnm.NAME.
	/// </summary>
	public static class Config_Gnm
	{

		//----------------------
		//■□　デバッグ　□■

		public const bool CONFIG_GNM_DEBUG_DSP = false;


		//----------------------
		//■□　傳染　□■

		//登録する、 CfgUnitBox. データから選ぶ種類 ()
		public const int CONFIG_GNM_DATA_UNIT_TYPE = 2;

		//召喚時に設定されるシステムフラグのビット
		//この値 CfgUnitBoxのSystem属性 で呼ばれているSkill で判別する
		//この値が含まれてなければ通常のキャラを呼び出しにしない
		//関数： Is_Original_Unitで判別
		public const int CONFIG_SUMMON_UNIT_TYPE = 1;

		//おにぎりデータの初期化時の、一体もらえるキャラ
		public const string CONFIG_GNM_DATA_DEF_PUBLIC_PEOPLE = "unit_0012";

		//キャラ呼び出し絶対行かせない　ラベル
		public const int CONFIG_GNM_DATA_UNIT_CALL_DIABLE = 999;



		//----------------------
		//■□　データ数設定　□■

			//録できるアイテムの最大数
		public const int CONFIG_GNM_DATACNT_ITEM_MAX = 20;


		//登録できる仲間最大数
		public const int CONFIG_GNM_DATACNT_CHAR_MAX = 24;

		//仲間の表示最大数
		public const int CONFIG_GNM_DATACNT_CHAR_TOP = 29;


		//登録できるJK最大数
		public const int CONFIG_GNM_DATACNT_JK_MAX = 44;
		
		//JK表示の増キャラ
		public const int CONFIG_GNM_DATACNT_JK_BUF = 45;

		//おにぎり店のレイアウト
		public const int CONFIG_GNM_DSPLAY_SIZE_X = 720;
		
		/// <summary>
		/// With the 720 width above, this gives a 720 by 1136 portrait layout.
		/// </summary>
		public const int CONFIG_GNM_DSPLAY_SIZE_Y = 1136;


		//おにぎり角店の「始めから」でもらえる個数
		public const int CONFIG_GNM_PUSH_EXITEM_ADD = 1;

		//おにぎり角店の屋台の最大数
		public const int CONFIG_GNM_PUSH_YATAI_END = 0;



		//----------------------
		//■□　おにぎり店内の配置●の座標　□■

		/// <summary>
		/// おにぎり店内の配置●の座標
		/// <summary>
		
		public const int CONFIG_GNM_BASE_POS_X = 580;

		/// <summary>
		/// The base point uses the same value, 580, on both axes.
		/// </summary>
		public const int CONFIG_GNM_BASE_POS_Y = 580;

		public const int CONFIG_GNM_BASE_SFT_X = 20;

		/// <summary>
		/// Vertical step of 60, three times the horizontal step of 20.
		/// </summary>
		public const int CONFIG_GNM_BASE_SFT_Y = 60;


		public const int CONFIG_GNM_FUKIDAI_MOVE_TIME = 30;


		//おにぎりの毎個の大きさの違い ()
		public const float CONFIG_GNM_SIZE_SFT = 0.1f;



		//おにぎりのUIの座標調整　□■
		public const float CONFIG_GNM_POS_SFT_X = 0.0f;
		
		/// <summary>
		/// Only the Y offset is nonzero, so the UI moves 8 units vertically and not at all
		/// horizontally.
		/// </summary>
		public const float CONFIG_GNM_POS_SFT_Y = 8.0f;




		//----------------------
		//■□　出現のタイミング　□■

		/// <summary>
		/// 出現のタイミング
		/// <summary>

		public const int CONFIG_FUKIDASI_TIME_OPEN = 10;
		
		public const int CONFIG_FUKIDASI_TIME_IDLE = 120;
		
		/// <summary>
		/// Close matches open at 10, so the opening and closing phases last equally long.
		/// </summary>
		public const int CONFIG_FUKIDASI_TIME_CLOSE = 10;
		
		/// <summary>
		/// Open 10, idle 120 and close 10 add up to 140, so this wait of 180 is longer than that
		/// whole span.
		/// </summary>
		public const int CONFIG_FUKIDASI_TIME_WAIT = 180;





		//----------------------
		//■□　Catch メニュー　□■
		public const int CONFIG_GNM_ZUKAN_DSP_MAX = 6;
		
		public const int CONFIG_GNM_ZUKAN_DSP_KAUTA_MAX = 5;			//加算で表示さるメッセージ量

		/// <summary>
		/// Page indices 0, 1 and 2 are distinct values for the character, item and JK pages.
		/// </summary>
		public const int CONFIG_GNM_ZUKAN_PAGE_CHAR = 0;
		
		public const int CONFIG_GNM_ZUKAN_PAGE_ITEM = 1;
		
		public const int CONFIG_GNM_ZUKAN_PAGE_JK = 2;


		//----------------------
		//■□　秘密メニュー　□■

		public const int SECRET_FUNC_NON = 0;
		/// <summary>
		/// Function codes run from 0 to 2, where 0 is the no-function value.
		/// </summary>
		public const int SECRET_FUNC_MAKE = 1;
		public const int SECRET_FUNC_NEXTPAGE = 2;

		//----------------------
		//■□　仲間キャラデータ　□■

		//仲間の素材
		//図鑑の仕組みで制作じゃなくてロックにする
		public const string CONFIG_UNITID_MSK_CHAR = "unit_0062";

		//アイテムの素材
		//図鑑の仕組みで制作じゃなくてロックにする
		public const string CONFIG_UNITID_MSK_ITEM = "unit_0061";

		//カルタの素材
		//図鑑の管理から外すのでここで設定
		public const string CONFIG_UNITID_MSK_KARUTA = "unit_0114";

		/// <summary>
		/// Common prefix of the unit ID strings here. The sentinel IDs unit_ID_empty and unit_NON
		/// start with it too, so a prefix check alone cannot tell them from real units.
		/// </summary>
		public const string CONFIG_UNITID_TOP  = "unit_";
		
		public const long CONFIG_GNM_CALLTIME_MIN = 3;



		//----------------------
		//■□　秘密のメッセージ　□■
		public const int CONFIG_GNM_SECRET_LIST_MAX = 8;
		/// <summary>
		/// A list of 8 entries, with 100 as the text limit.
		/// </summary>
		public const int CONFIG_GNM_SECRET_TEXT_MAX = 100;


		//----------------------
		//■□　屋台仕様　□■
		
		public const string CONFIG_GNM_YATAI_ID_EMPTY = "unit_ID_empty";


		//----------------------
		//■□　ステージレベル　□■
		public const int CONFIG_GNM_NEXTSTAGE_LV1 = 3;
		
		/// <summary>
		/// Stage thresholds rise 3, 6, 15.
		/// </summary>
		public const int CONFIG_GNM_NEXTSTAGE_LV2 = 6;
		
		public const int CONFIG_GNM_NEXTSTAGE_LV3 = 15;
		
		public const int CONFIG_GNM_NEXTSTAGE_MAX = 0;
		
		
		/// <summary>
		/// Normal stall counts per level go 2, 3, 4, then 5 at max, which equals
		/// CONFIG_GNM_YATAI_NML_LAST.
		/// </summary>
		public const int CONFIG_GNM_YATAI_NML_LV1 = 2;
		
		public const int CONFIG_GNM_YATAI_NML_LV2 = 3;
		
		public const int CONFIG_GNM_YATAI_NML_LV3 = 4;
		
		public const int CONFIG_GNM_YATAI_NML_MAX = 5;

		/// <summary>
		/// 6 equals CONFIG_GNM_YATAI_EXTRA, the highest slot index, and the buffer of 8 is larger
		/// than that.
		/// </summary>
		public const int CONFIG_GNM_YATAI_CNT_MAX = 6;
		
		public const int CONFIG_GNM_YATAI_BUF = 8;


		/// <summary>
		/// -1 lies outside the slot indices 0 to 6 below, so it cannot collide with a real slot.
		/// </summary>
		public const int CONFIG_GNM_YATAI_IDX_ERR = -1;

		/// <summary>
		/// Slot 0 is NORA, 1 to 5 are the normal range and 6 is the extra slot, seven indices in
		/// all.
		/// </summary>
		public const int CONFIG_GNM_YATAI_NO_NORA = 0;
		public const int CONFIG_GNM_YATAI_NML_FIRST = 1;
		public const int CONFIG_GNM_YATAI_NML_LAST = 5;
		public const int CONFIG_GNM_YATAI_EXTRA = 6;
	
		
		

		/// <summary>
		/// unit_0060 sits next to the mask IDs unit_0061 and unit_0062 above.
		/// </summary>
		public const string CONFIG_KARA_YATAI_UNITID = "unit_0060";






		//----------------------
		//■□　アイテム情報　□■
		public const int CONFIG_GNM_ITEM_LV_MAX = 3;
		/// <summary>
		/// One more than CONFIG_GNM_ITEM_LV_MAX of 3, enough for one entry per level from 0 to 3.
		/// </summary>
		public const int CONFIG_GNM_ITEM_TBL_BUF_MAX = 4;
		public const int CONFIG_GNM_ITEM_EX_MAX = 9999;
		/// <summary>
		/// Caps grow by one digit each: held 999, experience 9999, obtained count 99999, all within
		/// int.
		/// </summary>
		public const int CONFIG_GNM_ITEM_HAVE_MAX = 999;
		public const int CONFIG_GNM_GET_CNT_MAX = 99999;
		
		/// <summary>
		/// Drop kind 0 means no drop, paired with the string ID CONFIG_GNM_DROP_ID_NON below.
		/// </summary>
		public const int CONFIG_GNM_DROP_NON = 0;
		public const int CONFIG_GNM_DROP_GNM_UNIT = 1;

		public const string CONFIG_GNM_DROP_ID_NON = "unit_NON";

		public const int CONFIG_GNM_ITEM_INIT_HAVE = 10;

		public const int CONFIG_GNM_EXITEM_ADD_TIME = 12; 		//EXアイテム追加用の時間 []
		/// <summary>
		/// 86400 is 24 times 60 times 60, one day in seconds.
		/// </summary>
		public const int CONFIG_GNM_EXITEM_ADD_REPEAT = 86400; 	//EXアイテム追加用の処理 [sec/day]

		public const float CONFIG_GNM_DROPITEM_SIZE = 0.16f; 	//アイテムドロップ時のサイズ []
		
		

		//----------------------
		//■□　仲間情報　□■
		public const int CONFIG_GNM_LV_LIMIT = 99;
		/// <summary>
		/// Same 99999 as CONFIG_GNM_GET_CNT_MAX, but typed long.
		/// </summary>
		public const long CONFIG_GNM_EX_LIMIT = 99999;
		public const long CONFIG_GNM_EX_NEXT_INIT = 300;




		//----------------------
		//■□　アド関連　□■

		//アド無し　アド閲覧　アド報酬
		public const int CONFIG_GNM_ADS_NON = 0;
		public const int CONFIG_GNM_ADS_DEF = 1;

		//アド報酬閾値
		public const int CONFIG_GNM_ADS_ADDUNIT_MIN = 4;
		/// <summary>
		/// The reward threshold spans 4 to 6.
		/// </summary>
		public const int CONFIG_GNM_ADS_ADDUNIT_MAX = 6;

		public const int CONFIG_GNM_ADS_REWARD_UNIT = 1;

		public const int CONFIG_GNM_ADS_REWARD_YATAI = 2;

		public const int CONFIG_GNM_ADS_LOT_BASE = 1000;

		/// <summary>
		/// Read against the lot base of 1000, a hit value of 20 is 20 in 1000, or 2 percent.
		/// </summary>
		public const int CONFIG_GNM_ADS_LOT_HIT = 20;			//アドによる継続加入の、キャラ抽選確率

		public const string CONFIG_GNM_ADS_UNIT = "unit_0018";



		//----------------------
		//■□　ステージ情報　□■
		
		public const int CONFIG_GNM_STAGE_MAX = 5;

		public const int CONFIG_GNM_POS_RANGE = 60;
		/// <summary>
		/// A minimum of 30 alongside a range of 60.
		/// </summary>
		public const int CONFIG_GNM_POS_MIN = 30;


		//----------------------
		//■□　ミニメッセージ　□■

		public const float CONFIG_GNM_MINI_MSG_ENDTIME = 60;

		/// <summary>
		/// These times are floats though written as whole numbers: 60, 80 and 90.
		/// </summary>
		public const float CONFIG_GNM_MINI_MSG_TIME_ZUKAN = 80;
		
		public const float CONFIG_GNM_MINI_MSG_TIME_YATAI = 90;




		//----------------------
		//■□　おにぎりミニメッセージ　□■

		/// <summary>
		/// おにぎりミニメッセージ
		/// <summary>

		//メッセージのオブジェクト識別 直書きで修正中。
		public const int CONFIG_GNM_MSG_TYPE_INFO = 1;
		/// <summary>
		/// Message type codes start at 1 and run to 4.
		/// </summary>
		public const int CONFIG_GNM_MSG_TYPE_GETITEM = 2;
		public const int CONFIG_GNM_MSG_TYPE_LVUPITEM = 3;
		public const int CONFIG_GNM_MSG_TYPE_YATAI_OPEN = 4;


		//メッセージ文章定型文
		public const string CONFIG_GNM_INFO_PTN_LVUP = "KEY_Gnm_LevelUp"; //"もっと仲間を増やそう。";
		
		/// <summary>
		/// Each value is a text key of the KEY_Gnm_ form, not display text. The trailing comment
		/// shows the template, where &lt;%= %&gt; marks an inserted value.
		/// </summary>
		public const string CONFIG_GNM_INFO_PTN_YATAI = "KEY_Gnm_YataiAdd"; //"おにぎり屋台を増やそう。";


		public const string CONFIG_GNM_INFO_PTN_ITEMGET = "KEY_Gnm_ItemGet"; //"アイテット [Gnm_singleclose.Other]<%= %>[-] をゲットしました。";

		public const string CONFIG_GNM_INFO_PTN_ITEMLVUP = "KEY_Gnm_ItemLvUp"; //"アイテムがレベルアップ! [Gnm_singleclose.Other]<%= %>[-] はLv <%= %>になりました。";

		public const string CONFIG_GNM_INFO_PTN_MMS_ITEM = "KEY_Gnm_ItemGetMini"; //"アイテム <%= %> をゲットしました";

		public const string CONFIG_GNM_INFO_PTN_MMS_CHAR = "KEY_Gnm_CharGetMini"; //"仲間 <%= %> が加わりました";
		
		public const string CONFIG_GNM_INFO_PTN_MMS_CLOSE = "KEY_Gnm_CloseMini"; //"そろそろ また　おにぎりを 作ろ。";

		public const string CONFIG_GNM_INFO_PTN_MISSON = "KEY_Gnm_Misson"; //"ミッション達成！ヤキマンジュウを<%= %>個ゲット!!";

		public const string CONFIG_GNM_INFO_PTN_YATAI_OPEN = "KEY_Gnm_YataiOpen"; //"屋台の修理が終わりました<%= %>";



		

		//----------------------
		//■□　アイテムガチャ□■
		/// <summary>
		/// ガチャ用抽選テーブル
		/// <summary>

		public const int CONFIG_GNM_GACHA_TOTAL_RATIO = 5000; //抽選の設定最大数

		public const int CONFIG_GNM_GACHA_TBL_MAX = 21; //抽選テーブルの数。

		public const int CONFIG_GNM_ITEMDROP_TBL_MAX = 25; //アイテムドロップ参照するユニットの数



		//----------------------
		//■□　チュートリアルテキスト　□■

		public const int CONFIG_GNM_TUTORIAL_PAGE_MAX = 3;

		public const string CONFIG_GNM_TUTORIAL_BTN_NON = "";
		/// <summary>
		/// Button labels are literal display text, unlike the key-based message strings above.
		/// </summary>
		public const string CONFIG_GNM_TUTORIAL_BTN_BACK = "<<戻る";
		public const string CONFIG_GNM_TUTORIAL_BTN_NEXT = "次へ>>";
		public const string CONFIG_GNM_TUTORIAL_BTN_START = "start>>";



		//----------------------
		//■□　ミッション　□■

		//ユニットタイプ
		public const int CONFIG_GNM_MISSON_TYPE_ITEM_GET = 1;
		/// <summary>
		/// Mission type codes are grouped by tens: 1 to 4 for items, 10 and 11 for characters, 20
		/// to 22 for stage, stall and survival, and 90 for other.
		/// </summary>
		public const int CONFIG_GNM_MISSON_TYPE_ITEM_CMP = 2;
		public const int CONFIG_GNM_MISSON_TYPE_ITEM_PUT = 3;
		public const int CONFIG_GNM_MISSON_TYPE_ITEM_LV = 4;

		public const int CONFIG_GNM_MISSON_TYPE_CHAR_GET = 10;
		public const int CONFIG_GNM_MISSON_TYPE_CHAR_CMP = 11;

		public const int CONFIG_GNM_MISSON_TYPE_ST_LV = 20;
		public const int CONFIG_GNM_MISSON_TYPE_ST_YATAI = 21;

		public const int CONFIG_GNM_MISSON_TYPE_CHAR_ALIVE = 22;

		public const int CONFIG_GNM_MISSON_TYPE_OTHER = 90;


		//---- アイテム系
		//通しのアイテムレベル
		public const int CONFIG_GNM_MISSON_ITEM_LV = 40; //アイテムレベルの共通ミッション

		//やきまんじゅう
		public const int CONFIG_GNM_MISSON_NO_YAKIMANJU = 11;
		
		/// <summary>
		/// Target count of 1000 for mission 11.
		/// </summary>
		public const int CONFIG_GNM_MISSON_CNT_YAKIMANJU = 1000;
		
		/// <summary>
		/// Same ID, unit_0012, as CONFIG_GNM_DATA_DEF_PUBLIC_PEOPLE and CONFIG_GNM_MISSON_34_02.
		/// </summary>
		public const string CONFIG_GNM_MISSON_ID_YAKIMANJU = "unit_0012";


		//---- キャラ系のおにぎり入れる系
		//ミッション：梅／焼き
		public const int CONFIG_GNM_MISSON_PUT_01 = 32;

		public const int CONFIG_GNM_MISSON_PUT_01_LAST = 2; //ネスト最終ナンバー

		/// <summary>
		/// The 32 in each name matches CONFIG_GNM_MISSON_PUT_01, tying IDs 32_01 to 32_03 to
		/// mission 32. The same scheme ties the 33, 34, 35 and 36 groups to their mission numbers.
		/// </summary>
		public const string CONFIG_GNM_MISSON_32_01 = "unit_0005";
		
		public const string CONFIG_GNM_MISSON_32_02 = "unit_0006";
		
		public const string CONFIG_GNM_MISSON_32_03 = "unit_0010";


		//ミッション：まい＼世
		public const int CONFIG_GNM_MISSON_PUT_02 = 33; 
		
		public const string CONFIG_GNM_MISSON_33_01 = "unit_0001";
		
		public const string CONFIG_GNM_MISSON_33_02 = "unit_0007";
		
		public const string CONFIG_GNM_MISSON_33_03 = "unit_0019";
		
		public const string CONFIG_GNM_MISSON_33_04 = "unit_0020";
		
		public const string CONFIG_GNM_MISSON_33_05 = "unit_0008";


		//ミッション：目ん玉そろえ
		public const int CONFIG_GNM_MISSON_PUT_03 = 34; 
		
		public const string CONFIG_GNM_MISSON_34_01 = "unit_0017";
		
		public const string CONFIG_GNM_MISSON_34_02 = "unit_0012";
		
		public const string CONFIG_GNM_MISSON_34_03 = "unit_0002";
		
		public const string CONFIG_GNM_MISSON_34_04 = "unit_0014";


		//---- キャラ系の生存ステージ
		//ミッション
		public const int CONFIG_GNM_MISSON_ALIVE_01 = 35;
		
		/// <summary>
		/// unit_0033 and unit_0034 equal CONFIG_GNM_RARE_IEKI and CONFIG_GNM_RARE_KIMURA, and 35_05
		/// equals CONFIG_GNM_RARE_KAMITUKI.
		/// </summary>
		public const string CONFIG_GNM_MISSON_35_01 = "unit_0033";
		
		public const string CONFIG_GNM_MISSON_35_02 = "unit_0034";
		
		/// <summary>
		/// unit_0031 and unit_0032 equal CONFIG_GNM_RARE_TODOROKI and CONFIG_GNM_RARE_SINOOKA, and
		/// mission 36 lists the same two first.
		/// </summary>
		public const string CONFIG_GNM_MISSON_35_03 = "unit_0031";
		
		public const string CONFIG_GNM_MISSON_35_04 = "unit_0032";
		
		public const string CONFIG_GNM_MISSON_35_05 = "unit_0030";


		//ミッション
		public const int CONFIG_GNM_MISSON_ALIVE_02 = 36; 
		
		public const string CONFIG_GNM_MISSON_36_01 = "unit_0031";
		
		public const string CONFIG_GNM_MISSON_36_02 = "unit_0032";
		
		public const string CONFIG_GNM_MISSON_36_03 = "unit_0037";
		
		public const string CONFIG_GNM_MISSON_36_04 = "unit_0038";


		//柴犬すべて取るの
		public const int CONFIG_GNM_MISSON_41_CNT = 10;


		//----------------------
		//■□　Ｂグラ　□■

		public const int CONFIG_GNM_BGCHAR_MAX = 3;

		/// <summary>
		/// Declared long, like CONFIG_GNM_CALLTIME_MIN and CONFIG_GNM_DEL_CHAR_TIME_ADD.
		/// </summary>
		public const long CONFIG_GNM_BGCHAR_RND_TIME = 10;



		//----------------------
		//■□　シャドータイプ　□■

		public const int CONFIG_GNM_SHADOW_TYPE_NML = 0;

		public const int CONFIG_GNM_SHADOW_TYPE_LARGE = 1;

		/// <summary>
		/// Unlike the unit IDs, this name uses the ITEM_L_ form.
		/// </summary>
		public const string CONFIG_GNM_SHADOW_NAME_YATAI = "ITEM_L_005";

		/// <summary>
		/// Offsets and a scale of 4 named for the large shadow type 1.
		/// </summary>
		public const float CONFIG_GNM_SHADOW_LARGE_X = -0.015f;
		public const float CONFIG_GNM_SHADOW_LARGE_Y = 0.11f;
		public const float CONFIG_GNM_SHADOW_LARGE_SIZE = 4f;




		//----------------------
		//■□　レア□■
		
		public const string CONFIG_GNM_RARE_KAMITUKI = "unit_0030";
		
		/// <summary>
		/// Rare IDs run consecutively from unit_0030 to unit_0036, and five of them also appear
		/// among the mission 35 and 36 members.
		/// </summary>
		public const string CONFIG_GNM_RARE_TODOROKI = "unit_0031";
		
		public const string CONFIG_GNM_RARE_SINOOKA = "unit_0032";
		
		public const string CONFIG_GNM_RARE_IEKI = "unit_0033";
		
		public const string CONFIG_GNM_RARE_KIMURA = "unit_0034";
		
		public const string CONFIG_GNM_RARE_KOKORO = "unit_0035";
		
		public const string CONFIG_GNM_RARE_MINORU = "unit_0036";
		

		//----------------------
		//■□　その他表示　□■
		
		public const string CONFIG_GNM_RARE_JKJ = "unit_0053";




		//----------------------
		//■□　キャラ削除　□■

		public const long CONFIG_GNM_DEL_CHAR_TIME_ADD = 600;
		

		//----------------------
		//■□　キャラ図鑑　□■

		public const bool CONFIG_GNM_ZUKAN_DESPALL = false;

		



	}
}
