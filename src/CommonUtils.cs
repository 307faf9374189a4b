/*
 * Runs a callback after a delay in seconds by handing it to LeanTween, with a coroutine that waits
 * and then invokes it.
 */
using System;
using System.Collections;

public static class CommonUtils {
	public static void performActionWithDelay(float delay, Action action) {
		LeanTween.delayedCall (delay, action);
	}

	private static IEnumerator ExecuteAfterTime(float time, Action action)
	{
		yield return new UnityEngine.WaitForSeconds(time);
		// Code to execute after the delay
		action ();
	}
}
