// Stand-in for Prime31's Etcetera plugin for Android (EtceteraAndroid, global namespace): keeps the
// scheduled local notifications (cancelling removes them), the e-mails and review prompts it was
// asked for, and logs each call.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Records calls in static lists without reaching Android: a scheduled notification replaces any
/// earlier one with the same request code, cancelling drops the matches, and each review request is
/// counted whatever its launch and hour thresholds.
/// </summary>
public static class EtceteraAndroid
{
	public class Notification
	{
		public int requestCode;
		public long secondsFromNow;
		public DateTime fireTime;
		public string title, subtitle, tickerText, extraData, smallIcon, largeIcon;
	}

	public static readonly List<Notification> ScheduledNotifications = new List<Notification>();
	// One line per e-mail composer shown: "to | subject".
	public static readonly List<string> Emails = new List<string>();
	public static int ReviewPrompts { get; private set; }

	public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML)
	{
		Emails.Add(toAddress + " | " + subject);
		Debug.Log("Etcetera: e-mail to " + toAddress + ", subject \"" + subject + "\"\n" + text);
	}

	public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, bool isAmazonAppStore)
	{
		ReviewPrompts++;
		Debug.Log("Etcetera: ask for review after " + launchesUntilPrompt + " launches: " + title + " / " + message);
	}

	public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData, string smallIcon, string largeIcon, int requestCode)
	{
		ScheduledNotifications.RemoveAll(n => n.requestCode == requestCode);
		ScheduledNotifications.Add(new Notification {
			requestCode = requestCode, secondsFromNow = secondsFromNow, fireTime = DateTime.Now.AddSeconds(secondsFromNow),
			title = title, subtitle = subtitle, tickerText = tickerText, extraData = extraData, smallIcon = smallIcon, largeIcon = largeIcon });
		Debug.Log("Etcetera: notification " + requestCode + " in " + secondsFromNow + " s: " + title + " - " + subtitle);
		return requestCode;
	}

	public static void cancelNotification(int notificationId)
	{
		int n = ScheduledNotifications.RemoveAll(x => x.requestCode == notificationId);
		Debug.Log("Etcetera: cancel notification " + notificationId + (n > 0 ? "" : " (none)"));
	}

	public static void cancelAllNotifications()
	{
		Debug.Log("Etcetera: cancel all " + ScheduledNotifications.Count + " notifications");
		ScheduledNotifications.Clear();
	}

	// For tests: nothing scheduled, sent or asked.
	public static void Reset()
	{
		ScheduledNotifications.Clear();
		Emails.Clear();
		ReviewPrompts = 0;
	}
}
