/*
 * Compile-time integer constants in the Game namespace. The animal pair maps 0% to position 90 and
 * 100% to position 30, so the 0% value is the larger one.
 */
using UnityEngine;


namespace Game{
    public static class Config
    {
        #region -- 定数

        public const int CONFIG_CATEGORY_CHECK			    = 100;	///<	担当者名スペースチェック
        public const int CONFIG_CATEGORY_MAXIMUM		    = 112;	///<	最大値
        public const int CONFIG_CATEGORY_SCREEN_VALUE	    = 520;	///<	画面比率改変値

        public const int CONFIG_CT_ANIMAL_ZERO			    = 90;	///<	動物　0％位置座標
        public const int CONFIG_CT_ANIMAL_MAX			    = 30;	///<	動物　100％位置座標


        #endregion

    }

}
