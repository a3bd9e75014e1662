/*
 * Caches sprites by pack name and then by sprite name. All sprites under a Resources path are
 * loaded at once. getSprite loads a pack the first time it is requested and then retries the
 * lookup. The outer dictionary is created in Awake, so these methods must not run before Awake.
 */
using UnityEngine;
using System.Collections.Generic;



public class SpriteManager : MonoBehaviour
{
	/// <summary>読み込んだスプライトの辞書</summary>
	private Dictionary<string, Dictionary<string, Sprite>> m_dicSprites;	// スプライトの辞書

    void Awake()
    {
        m_dicSprites = new Dictionary<string, Dictionary<string, Sprite>>();
    }

	/// <summary>
	/// スプライトの読み込み関数
	/// </summary>
	/// <param name="i_packName">Atlas名</param>
	public void loadSprite(string i_packName)
	{
		if ( m_dicSprites.ContainsKey( i_packName ) == true )
		{
			//すでにロードされてるスプライトだったら
			return;
		}

		//指定のスプライトがない場合リソースから探してくる
		Sprite[] sprites = Resources.LoadAll<Sprite>( i_packName );
		int sprite_num = sprites.Length;
		// The pack is still stored below even when the list is empty, so later requests do not
		// load it again.
		DebugUtility.Assert( sprite_num > 0, "not found " + i_packName );
		
		//スプライトを辞書に登録しておく
		Dictionary<string, Sprite> sprte_dic = new Dictionary<string, Sprite>();
		for( int i = 0; i < sprite_num; i++ )
		{			
			// If two sprites share a name, the later one in the loaded array replaces the earlier
			// one.
			sprte_dic[ sprites[i].name ] = sprites[i];
		}
		m_dicSprites[ i_packName ] = sprte_dic;
		
		DebugUtility.Log( i_packName + " texture atras loaded." );
	}

	/// <summary>
	/// スプライトの取得
	/// </summary>
	/// <param name="i_packName">取得対象のパック名</param>
	/// <param name="i_spriteName">取得対象の画像名</param>
	/// <returns>スプライトデータ</returns>
	public Sprite getSprite(string i_packName ,string i_spriteName )
	{
		// After loadSprite returns, the pack always has an entry, possibly empty, so the recursive
		// retry goes through the first branch and recurses only once.
		if ( m_dicSprites.ContainsKey( i_packName ) == true )
		{
			//パケット名で辞書にアクセスしてスプライト辞書を取得
			Dictionary<string, Sprite> sprteDic = m_dicSprites[ i_packName ];
			
			if ( sprteDic.ContainsKey( i_spriteName ) == true )
			{
				//スプライト辞書にスプライト名でアクセスしスプライト情報を返す
				return sprteDic[ i_spriteName ];
			}
			else
			{	//スプライトが見つからなかった時
				// A missing sprite name is reported and returns null; the pack is not reloaded.
				DebugUtility.Assert( false, "not found sprite name is \"" + i_spriteName + "\" in " + i_packName );		
				return null;
			}
		}
		else
		{
			//スプライトが格納されてなかった時
			loadSprite( i_packName );
			//再びスプライトの取得を試行
			return getSprite( i_packName , i_spriteName );//再帰使用
		}
	}
}
