/*
 * Runs the countdown until the next free hint and stores its target time in PlayerPrefs as text,
 * so Start can restore it after a restart. Each time resetCountingTimer runs, it raises a stored
 * level and picks a longer wait; startCountingForSeconds then sets the new target and schedules a
 * matching local notification. Callers poll isReachTargetTime and timeCountingString to show
 * progress. The class also holds a dictionary of named UnityEvents, created by Init in Start,
 * which the static listening and trigger methods reach through the singleton instance, so they
 * expect Start to have run.
 */
using UnityEngine;
using System;
using UnityEngine.Events;
using System.Collections.Generic;

/*
	 * This class count down for free hint of game, ....
	 * 
	 */

public class TimerManager : Singleton<TimerManager>
{
		public string systemDateTimeSaveKey = "SystemDateTimeSaveKey";
		public string targetDateTimeSaveKey = "TargetDateTimeSaveKey";
		public string counterLevelSaveKey = "CounterLevelSaveKey";
	
		// responder
		public MonoBehaviour responder;

		public bool isEnable;
		private float lastUpdatedDate;

		DateTime startCountingTime;
		DateTime targetTime;

		float timerCounter;

		private Dictionary <string, UnityEvent> eventDictionary;
		
		void Start ()
		{
				// This reads the text written by targetTime.ToString() in firstInitCountingTimer
				// or startCountingForSeconds; before either has run it is empty, and the target
				// stays at its earliest value, so the first free hint is due at once.
				string savedTargetTime = PlayerPrefs.GetString (targetDateTimeSaveKey);
				DateTime.TryParse (savedTargetTime, out targetTime);

				Init ();	
		}
		
		// Update is called once per frame
		void Update ()
		{

		}

		void FixedUpdate ()
		{
		}

		// public functions
		public void initTimer ()
		{
				timerCounter = 0;
		}

		public void resetTimer ()
		{
		}

		public void pauseTimer ()
		{
		}

		public void resumeTimer ()
		{
		}
	
		public void firstInitCountingTimer ()
		{
				PlayerPrefs.SetInt(counterLevelSaveKey, 0);
				startCountingTime = DateTime.Now;
				// The first target is one second out with level 0, so the first hint comes almost
				// at once; no notification is scheduled here.
				targetTime = DateTime.Now.AddSeconds (1);				
				PlayerPrefs.SetString (targetDateTimeSaveKey, targetTime.ToString ());
		}

		public void resetCountingTimer ()
		{
				// Worked steps: a stored 0 becomes 1 and waits 30 minutes, then 2 hours, 6, 12,
				// and from level 5 onward 23 hours, because the level is capped at 5.
				int counterLevel = PlayerPrefs.GetInt(counterLevelSaveKey);
				counterLevel ++;
				if (counterLevel > 5) {
						counterLevel = 5;
				}
				PlayerPrefs.SetInt(counterLevelSaveKey, counterLevel);
	
				switch (counterLevel) {
				case 0:
						startCountingForMinutes (30);
					break;
			
				case 1:
						startCountingForMinutes (30);
					break;
			
				case 2:
						startCountingForHours (2);
					break;
			
				case 3:
						startCountingForHours (6);
					break;
			
				case 4:
						startCountingForHours (12);
					break;
			
				case 5:
						startCountingForHours (23);
					break;
			
				default:
						startCountingForHours (23);
					break;
				}
		}

		public void instantCountingCompleted(){
				startCountingForSeconds(0.5f);
		}
	
		public void startCountingForHours (float hoursValue)
		{
				float secondsValue = hoursValue * 60 * 60;
				startCountingForSeconds (secondsValue);
		}

		public void startCountingForMinutes (float minutesValue)
		{
				float secondsValue = minutesValue * 60; 
				startCountingForSeconds (secondsValue);
		}

		public void startCountingForSeconds (float secondValue)
		{
				startCountingTime = DateTime.Now;
				targetTime = DateTime.Now.AddSeconds (secondValue);
				
				// Stored as text so Start can parse it back on the next launch.
				PlayerPrefs.SetString (targetDateTimeSaveKey, targetTime.ToString ());

				// Set local notification
				LocalNotificationManager.instance.freeHintsNotificationAfterSeconds(secondValue);
		}

		public string timeCountingString ()
		{
				TimeSpan remainingSpan = targetTime.Subtract (DateTime.Now);
				// Only the hour, minute and second parts are shown, e.g. 1 h 5 min 3 s gives
				// "01:05:03"; the longest wait, 23 hours, fits.
				return string.Format("{0:D2}:{1:D2}:{2:D2}", remainingSpan.Hours, remainingSpan.Minutes, remainingSpan.Seconds);
		}

		public bool isReachTargetTime(){
				bool isComplete = false;
				// Strictly below zero, so the exact target instant does not yet count as reached.
				if (targetTime.Subtract (DateTime.Now).TotalSeconds < 0) {
						isComplete = true;
				}
				
				return isComplete;
		}

		public void fireActionToResponder(){
				// DontRequireReceiver lets the responder lack a CountDownCompleted method without
				// an error.
				responder.SendMessage ("CountDownCompleted", true, SendMessageOptions.DontRequireReceiver);
		}

		void OnApplicationQuit ()
		{
				// Saved in ToBinary form, unlike the target's text form, so a reader must parse a
				// long and use DateTime.FromBinary.
				PlayerPrefs.SetString (systemDateTimeSaveKey, DateTime.Now.ToBinary ().ToString ());
				print ("Saving this date to prefs: " + DateTime.Now);
		}
		
		// static functions for easy to use
		// for global events
		private void Init ()
		{
				if (eventDictionary == null) {
						eventDictionary = new Dictionary<string, UnityEvent> ();
				}
		}
		
		public static void StartListening (string eventName, UnityAction listener)
		{
				UnityEvent thisEvent = null;
				if (instance.eventDictionary.TryGetValue (eventName, out thisEvent)) {
						thisEvent.AddListener (listener);
				} else { 
						thisEvent = new UnityEvent ();
						thisEvent.AddListener (listener);
						instance.eventDictionary.Add (eventName, thisEvent);
				}
		}

		public static void StopListening (string eventName, UnityAction listener)
		{
				if (instance == null)
						return;
				UnityEvent thisEvent = null;
				if (instance.eventDictionary.TryGetValue (eventName, out thisEvent)) {
						thisEvent.RemoveListener (listener);
				}
		}

		public static void TriggerEvent (string eventName)
		{
				UnityEvent thisEvent = null;
				if (instance.eventDictionary.TryGetValue (eventName, out thisEvent)) {
						thisEvent.Invoke ();
				}
		}
	
}
