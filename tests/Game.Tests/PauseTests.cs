using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Pause and resume: the save, the local notifications, the simulation stopped and restarted.</summary>
public class PauseTests
{
	/// <summary>
	/// Prefix of a send call as AndroidJavaObject.Call logs it: "Android ", the class, ".", the
	/// method and "(".
	/// </summary>
	const string Send = "Android htjads.androidlib.localNotification.sendNotification(";

	[Fact]
	public void PauseSchedulesTheStallEndAndTheNextGrantThenSavesAndResumeRestartsAndClears()
	{
		Farm.Start();
		Farm.PutStall();
		// Ends 500 s ahead; the logged delay reads 499 or 500 depending on when the second turns.
		Farm.Stall1.endTime = Farm.Now + 500;
		// The grant an hour ahead yields the second send, with 3599 or 3600.
		GameHost.Data.game.gnm_exItemAddtime = DateTime.Now.AddSeconds(3600);
		GameHost.GO.UD.Modify = true;
		GameHost.Log.Clear();
		GameHost.Do("pause");
		Assert.Equal(Farm.Stall1.endTime, GameHost.Saved().game.userYataiData[1].endTime);
		string[] sent = GameHost.Log.Where(l => l.StartsWith(Send)).ToArray();
		Assert.Equal(2, sent.Length);
		Assert.Matches(@"\(屋台の営業が終わりました。また出しましょう！, (499|500), 0, 7045060\)$", sent[0]);
		Assert.Matches(@"\(ごちそうが入荷しました！, (3599|3600), 86400, 7045061\)$", sent[1]);

		// Stall 1 is due while paused; no character comes until resume.
		Farm.Stall1.nextUpTime = Farm.Now - 1;
		GameHost.Run(3);
		Assert.Empty(Farm.Chars());
		GameHost.Do("resume");
		GameHost.Run(1.1f);
		Assert.Single(Farm.Chars());
		// Resume cancels the stall end notice by the same id the first send used.
		Assert.Contains("Android htjads.androidlib.localNotification.cancelNotification(7045060, 1)", GameHost.Log);
		GameHost.NoExceptions();
	}

	[Fact]
	public void WithNotificationsOffInTheSettingsPauseSchedulesNone()
	{
		Farm.Start();
		GameHost.Do("click MainMenu/btn_config");
		GameHost.Run(2);
		// Tapping the push checkbox once turns notifications off, as asserted below.
		GameHost.Do("click ConfigModal00(Clone)/Base/btn_00_checkOff_checkOn(016)");
		GameHost.Do("click ConfigModal00(Clone)/Base/btn_close");
		GameHost.Run(1);
		Assert.False(GameHost.Data.conf.isPushNotification);
		Farm.PutStall();
		GameHost.Do("pause");
		Assert.DoesNotContain(GameHost.Log, l => l.StartsWith(Send));
		GameHost.Do("resume");
		GameHost.NoExceptions();
	}
}
