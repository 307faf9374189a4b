// Stand-in for the device's local notification service: prints what would be scheduled or asked.
using System;

public class LocalNotificationManager {
	public static readonly LocalNotificationManager instance = new LocalNotificationManager();

	public void freeHintsNotificationAfterSeconds(float seconds) {
		Console.WriteLine("[notification] free hints reminder in " + seconds + " s");
	}

	public void RequestNotificationAuth() {
		Console.WriteLine("[notification] ask permission to notify");
	}
}
