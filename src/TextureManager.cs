/*
 * Caches textures loaded from Resources by their path. Setup creates the dictionary and must be
 * called before Load or Get. Get loads the texture on a miss and then reads it again.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>テクスチャロード管理</summary>
public class TextureManager
{
	private Dictionary<string, Texture>	m_dicTexture;

	public TextureManager()
	{

	}

	public void Setup ()
	{
		m_dicTexture = new Dictionary<string, Texture>();
	}

	void OnDestroy () 
	{
		DebugUtility.Log("テクスチャ破棄 : " + m_dicTexture.ToString());
		m_dicTexture = null;
	}

	/// <summary>
	/// 指定されたフォルダーのテクスチャを読み込み
	/// Resourcesフォルダ内でない場合は読み込み不可
	/// </summary>
	/// <param name="i_texPath">読み込み対象のテクスチャフォルダ指定</param>
	public void Load (string i_texPath)
	{
		//Resourcesファイル以下の対象のフォルダのテクスチャを読み込む
		if ( m_dicTexture.ContainsKey(i_texPath) ) 
		{
			return;
		}
		// Resources.Load returns null for a missing path; that null is still cached, so every
		// later Get for that path returns null.
		Texture tex	= Resources.Load<Texture>( i_texPath );
		DebugUtility.Assert( tex != null, "テクスチャ読み込み失敗 -> " + i_texPath );

		// The early return above guarantees the key is not already present, so Add cannot throw.
		m_dicTexture.Add( i_texPath, tex );

		DebugUtility.Log(i_texPath + "テクスチャ読み込み完了!");
	}

	/// <summary>
	/// 画像情報を返す
	/// </summary>
	/// <param name="i_texPath">対象のフォルダ名</param>
	/// <returns>対象の画像(Texture)</returns>
	public Texture Get(string i_texPath)
	{
		if ( m_dicTexture.ContainsKey(i_texPath) ) {
			return m_dicTexture[i_texPath];
		}
		
		// Load always leaves the key present once it returns, so this recursion happens only once.
		Load(i_texPath);
		return Get(i_texPath);
	}
}
