// Stand-in for the AppLovin SDK: a preloaded interstitial shows and sends "HIDDENINTER" to the listener object.
using UnityEngine;

public static class AppLovin {
	static bool preloaded;
	static string listener;

	public static void SetSdkKey(string sdkKey) { }
	public static void InitializeSdk() { }
	public static void PreloadInterstitial() { preloaded = true; }
	public static bool HasPreloadedInterstitial() { return preloaded; }
	public static void SetUnityAdListener(string gameObjectName) { listener = gameObjectName; }

	public static void ShowInterstitial() {
		preloaded = false;
		AdCallbacks.show("AppLovin", "interstitial", () => GameObject.Find(listener)?.SendMessage("onAppLovinEventReceived", "HIDDENINTER"));
	}
}
