/*
 * Collects timestamped debug messages and sends each one to the Unity console, to a per-day text
 * file under the persistent data path, and to an in-memory buffer that an on-screen view reads
 * through GetLog. Log and LogError build the line and fan it out, PrintViewLog alone trims the
 * buffer, and ClearLog empties it. Methods marked Conditional vanish from any call site where
 * DEBUG_LOG is undefined, so the define here only affects calls inside this file.
 */
#define DEBUG_LOG

using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// ゲーム固有のデバッグユーティリティ
/// </summary>
public static class DebugUtility
{
	public const bool IsOutput = true;

	/// <summary>デバッグログに登録された文字列</summary>
	private static string m_Log;


	/// <summary>
	/// ログに登録された文字列を取得します
	/// </summary>
	public static string GetLog()
	{
		// Null until the first message or ClearLog, since m_Log starts unset.
		return m_Log;
	}


	/// <summary>
	/// ログに文字列を登録します
	/// </summary>
	[Conditional("DEBUG_LOG")]
	public static void Log( string i_message )
	{
		// 日時付き文字列生成
		string message = DateString + " -> " + i_message;
		
		// Debug.Logを呼んでる
		UnityEngine.Debug.Log( message );

		// ログ出力
		PrintLog( message );

		// ログ表示そのものに出力
		PrintViewLog( message );
	}


	/// <summary>
	/// エラーをログに登録します
	/// </summary>
	[Conditional("DEBUG_LOG")]
	public static void LogError( string i_message )
	{
		// 日時付き文字列生成
		string message = DateString + " -> " + i_message;

		// Debug.Logを呼んでる
		UnityEngine.Debug.LogError( message );

		// ログ出力
		PrintLog( message );

		// ログ表示そのものに出力
		PrintViewLog( message );
	}


	/// <summary>
	/// ログを削除します
	/// </summary>
	public static void ClearLog()
	{
		m_Log = string.Empty;
	}


	/// <summary>
	/// ファイルにログを書き出し
	/// </summary>
	[Conditional("DEBUG_LOG")]
	public static void PrintLog( string i_message )
	{
		// ファイルパス
		string filePath = OutputPath;
		if ( !Directory.Exists( filePath ) )
		{
			Directory.CreateDirectory( filePath );
		}
		// Names are Log followed by yyyyMMdd, so each calendar day gets its own file, and every
		// call appends one line to it.
		filePath = filePath + "Log" + DateTime.Now.ToString( "yyyyMMdd" ) + ".txt";

		// ファイルに出力
		using ( StreamWriter writer = new StreamWriter( filePath, true, Encoding.UTF8 ) )
		{
			writer.WriteLine( i_message );
		}
	}


	/// <summary>
	/// ゲーム中表示するログメッセージ
	/// </summary>
	public static void PrintViewLog( string i_message )
	{
		// 500文字以下に制限
		int MaxLength = 500;
		// Messages over 500 characters keep their first 500 plus " ...".
		if ( i_message.Length > MaxLength ) {
			i_message = i_message.Substring( 0, MaxLength ) + " ...";
		}

		// Each entry is preceded by a newline, so the buffer starts with one; a null buffer
		// concatenates as empty.
		m_Log = m_Log + System.Environment.NewLine + i_message;

		// 足りない分削る
		int over = m_Log.Length - 15 * 1000;
		// Example: at 15020 characters, over is 20, so the first 20 are dropped and then
		// everything through the next newline, leaving the buffer starting on a whole entry.
		if ( over > 0 )
		{
			m_Log = m_Log.Substring( over );

			// 改行の位置を探してそこから先頭にする
			m_Log = m_Log.Substring( m_Log.IndexOf( System.Environment.NewLine ) + System.Environment.NewLine.Length );
		}
	}


	/// <summary>
	/// 主にゲーム開発側で想定していない引数のチェックを行います
	/// </summary>
	public static void Assert( bool i_condition )
	{
		if ( !i_condition )
		{
		}
	}


	/// <summary>
	/// 主にゲーム開発側で想定していない引数のチェックを行います
	/// </summary>
	public static void Assert( bool i_condition, string i_message )
	{
		if ( !i_condition )
		{
			LogError( i_message );
		}
	}


	/// <summary>
	/// 主にゲーム開発側で想定していない引数のチェックを行います
	/// </summary>
	public static void Assert( bool i_condition, System.Func<string> i_getMessage )
	{
		if ( !i_condition )
		{
			string message = i_getMessage();
			LogError( message );
		}
	}


	/// <summary>
	/// 現在時刻の文字列を取得します
	/// </summary>
	private static string DateString
	{
		get { return DateTime.Now.ToString( "yyyy/MM/dd HH:mm:ss" ); }
	}


	/// <summary>
	/// ファイル保存場所のパス
	/// </summary>
	public static string OutputPath
	{
		get { return Application.persistentDataPath + "/AppData/"; }
	}

	/// <summary>
	/// スクリーンショット
	/// </summary>
	public static void CaptureScreenshot()
	{
		string date = DateTime.Now.ToString( "yyyyMMdd_HHmmss" );
		Application.CaptureScreenshot( date + "_ScreenShot.png" );
	}
}
