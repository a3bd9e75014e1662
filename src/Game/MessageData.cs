/*
 * Loads the game, notify, zukan and secret message assets from the current language folder under
 * Data/Master and merges them into one MessageList, which GetText queries by key. Setup must run
 * before GetText, because m_texts is only created there.
 */
using UnityEngine;
using UniLinq;
using Serialize;

using Game;

namespace Game
{
public class MessageData 
{
	private MessageList m_texts;

	public MessageData ()
	{
	}
		
	public void Setup()
	{
		// ゲームテキストインポート
		var path = "Data/Master/" + SingletonMonoBehaviour<GlobalObjects>.Instance.LangDir + "/";
		// The as cast yields null when the resource is missing or is a different asset type.
		var gameTexts = Resources.Load(path + "AssetMessageGame") as AssetMessageGame;
		m_texts = new MessageList ();
		m_texts.Import (gameTexts);

		var notifyTexts = Resources.Load(path + "AssetMessageNotify") as AssetMessageNotify;
		m_texts.Import (notifyTexts);

		var zukanTexts = Resources.Load(path + "AssetMessageZukan") as AssetMessageZukan;
		m_texts.Import (zukanTexts);

		var secretTexts = Resources.Load(path + "AssetMessageSecret") as AssetMessageSecret;
		m_texts.Import (secretTexts);

		// テスト実行
		Debug.Log (m_texts.GetValue ("KEY_inventory01"));
	}

	public string GetText( string i_key )
	{
		return m_texts.GetValue( i_key );
	}
}
}
