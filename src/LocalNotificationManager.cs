/*
 * Schedules and cancels Android local notifications by calling a Java plugin object through
 * Unity's Android bridge; the other static members are empty or return fixed values. Each
 * notification ID is a fixed base plus the caller's number.
 */
using UnityEngine;
using System.Diagnostics;

public class LocalNotificationManager {
	public LocalNotificationManager(){}
	private void test() {

	}

	public static void Init()
	{
	}

	/// <summary>
	/// A one-off notification is sent as a repeating one with interval 0.
	/// </summary>
	public static void SetNotification(int i_time, string i_message, int i_no)
	{
		LocalNotificationManager.SetNotificationRepeat(i_time, 0, i_message, i_no);
	}

	public static void SetNotificationRepeat(int i_time, int i_repeatInterval, string i_message, int i_no)
	{
		DebugUtility.Log("SetLocalNotification. time: " + i_time.ToString() + " message: " + i_message);
		using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject obj = new AndroidJavaObject("htjads.androidlib.localNotification"))
		{
			// Java-side failures arrive as AndroidJavaException and are only logged, so callers
			// never see them.
			try
			{
				object[] param = new object[4];
				param[0] = i_message;
				param[1] = i_time;
				param[2] = i_repeatInterval;
				// Example: i_no 3 gives ID 7045063.
				param[3] = NOTIFICATION_ID_START + i_no;

				obj.Call("sendNotification", param);
			}
			catch (AndroidJavaException e)
			{
				DebugUtility.LogError(e.Message);
			}
		}
	}

	static int NOTIFICATION_ID_START = 7045060;
	static int NOTIFICATION_ID_COUNT = 1;

	public static void RemoveAllNotification()
	{
		DebugUtility.Log("RemoveAllNotification");
		using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject obj = new AndroidJavaObject("htjads.androidlib.localNotification"))
		{
			try
			{
				object[] param = new object[2];
				param[0] = NOTIFICATION_ID_START;
				param[1] = NOTIFICATION_ID_COUNT;

				obj.Call("cancelNotification", param);
			}
			catch (AndroidJavaException e)
			{
				DebugUtility.LogError(e.Message);
			}
		}
	}


	/// <summary>
	/// バッジのクリア
	/// </summary>
	public static void RemoveBadge()
	{
	}

	/// <summary>
	/// Always reports false.
	/// </summary>
	public static bool isNotification
	{
		get
		{
			return false;
		}
	}

	/// <summary>
	/// Calls to this are compiled out unless _DEBUG is defined.
	/// </summary>
	[Conditional("_DEBUG")]
	public static void DumpNotification()
	{
	}

}
