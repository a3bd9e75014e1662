/*
 * Formats numbers with digit grouping, converts between Unix seconds and DateTime through a shared
 * UTC epoch, and copies marshalable structs to and from raw bytes through a temporary unmanaged
 * buffer.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// ゲーム固有の汎用処理を行います
/// </summary>
public class GameUtility
{
	/// <summary>なせか何回も使われるので作っときますた</summary>
	private static readonly DateTime UNIX_EPOCH = new DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc );


    /// <summary>
    /// 数値を3桁ごとにカンマでくぎって文字列化します
    /// </summary>
    public static string CommaToNumber(int i_number)
    {
        // Uses the current culture's group separator, so 1234567 becomes 1,234,567 where that
        // separator is a comma.
        return string.Format("{0:#,0}", i_number);
    }


	/// <summary>
	/// 現在時刻をUNIX時刻で取得します
	/// </summary>
	public static long getNowUT()
	{
		return dateTimeToUnixTime( DateTime.UtcNow );
	}


	/// <summary>
	/// UNIX時刻をDateTimeに変換します
	/// </summary>
	public static DateTime unixTimeToDateTime( long i_unixTime )
	{
		// Example: 90 becomes the epoch plus 90 seconds, then shifted to local time.
		return UNIX_EPOCH.AddSeconds( i_unixTime ).ToLocalTime();
	}


	/// <summary>
	/// DateTimeをUNIX時刻に変換します
	/// </summary>
	public static long dateTimeToUnixTime( DateTime i_dateTime )
	{
		// ToUniversalTime treats an Unspecified kind as local time, and the cast truncates
		// fractional seconds toward zero.
		var span = i_dateTime.ToUniversalTime() - UNIX_EPOCH;
		return ( long )span.TotalSeconds;
	}


	/// <summary>
	/// DateTimeを文字列に変換する
	/// </summary>
	public static string unixTimeToDateTimeString( long i_unixTime )
	{
		return unixTimeToDateTime( i_unixTime ).ToString( "yyyy/MM/dd HH:mm:ss" );
	}


	/// <summary>
	/// 構造体をバイナリデータに変換します
	/// http://oshiete.goo.ne.jp/qa/3624221.html
	/// </summary>
	public static byte[] toBinary<T>( T i_obj ) {
		var size = Marshal.SizeOf( typeof( T ) );
		var ptr = IntPtr.Zero;
		var buff = ( byte[] )null;

		try  {
			ptr = Marshal.AllocHGlobal( size );
			buff = new byte[ size ];

			Marshal.StructureToPtr( i_obj, ptr, false );
			// The buffer length is Marshal.SizeOf(T), the unmanaged size, which can differ from
			// the managed layout.
			Marshal.Copy( ptr, buff, 0, size );
		}
		finally	{
			if ( ptr != IntPtr.Zero )	{
				Marshal.FreeHGlobal( ptr );
			}
		}
		return buff;
	}


	/// <summary>
	/// バイナリーデーターを構造体に変換します
	/// http://oshiete.goo.ne.jp/qa/3624221.html
	/// </summary>
	public static T toStructure<T>( byte[] i_binary ) {
		int size = Marshal.SizeOf( typeof( T ) );
		IntPtr ptr = IntPtr.Zero;

		try {
            ptr = Marshal.AllocHGlobal(size);

            // i_binary must hold at least SizeOf(T) bytes or Marshal.Copy throws; the finally
            // block frees the buffer after PtrToStructure has copied out the result.
            Marshal.Copy(i_binary, 0, ptr, size);

            return (T)Marshal.PtrToStructure(ptr, typeof(T));
        }
        finally {
			if ( ptr != IntPtr.Zero ) {
				Marshal.FreeHGlobal( ptr );
			}
		}
	}
}
