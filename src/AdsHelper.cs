/*
 * Rotates interstitial ads among Chartboost, AdMob and AppLovin, and rewarded videos between
 * Chartboost and Unity Ads. It keeps a persisted "ads show score" that completed levels lower and
 * shown ads raise, and isTimeToShowAds reports when that score has fallen to zero or below.
 * Rotation indices and the score live in PlayerPrefs, so they survive restarts. An interstitial
 * attempt that finds no ad, or is skipped because ads are removed, notifies the responder at once,
 * while a shown ad notifies it from the network's close callback. A finished rewarded video grants
 * hints through GameManager and opens the hints popup through the AppController on the same
 * GameObject.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class AdsHelper : Singleton<AdsHelper> {

    /// <summary>
    /// Object sent "AdsDidDismissed" when an interstitial closes or is skipped; while it is null no
    /// notification is sent.
    /// </summary>
    public MonoBehaviour responder;

	/// <summary>
	/// Current AdMob interstitial, created in Start through setupAdmob and replaced each time
	/// requestNewInterstitial runs, so the show paths that call IsLoaded on it rely on Start having
	/// run first.
	/// </summary>
	private GoogleMobileAds.Api.InterstitialAd admobInterstitial;
	/// <summary>
	/// Set when Chartboost reports a completed rewarded video; didDismissRewardedVideo reads and
	/// clears it, so the popup and score bonus happen once per completed view and never for a video
	/// closed early.
	/// </summary>
	private bool isChartboostHasRewards;

	private string isRemovedAdsSaveKey = "kIsRemovedAdsSaveKey";
	private string kInterstitialAdsShowTypeSaveKey = "kInterstitialAdsShowTypeSaveKey";

	private string adsShowScoreSaveKey = "kAdsShowScoreSaveKey";
	private string kVideoAdsShowTypeSaveKey = "kVideoAdsShowTypeSaveKey";

	private int tempRewardsNo = -1;

	// Use this for initialization
	void Start () {
		// Sets up all three interstitial networks when the component starts.
		initAdsService ();
	}
	
	// Update is called once per frame
	void Update () {

	}
		
	public void setIsRemoveAds(bool tIsRemovedAds) {
		PlayerPrefsX.SetBool(isRemovedAdsSaveKey, tIsRemovedAds);
	}

	public bool getIsRemoveAds() {
		return PlayerPrefsX.GetBool(isRemovedAdsSaveKey);
	}

	public void initAdsService() {
        setupChartboost();
        setupAdmob();
        setupAppLovin();
	}

	/// <summary>
	/// Example: a stored type of 2 shows AppLovin, is incremented to 3, wraps to 0, and the next
	/// call uses Chartboost.
	/// </summary>
	public void showAdsNow() {
		// PlayerPrefs.GetInt returns 0 for a missing key, so the first rotation starts with
		// Chartboost.
		int aInterstitialAdsShowType = PlayerPrefs.GetInt (kInterstitialAdsShowTypeSaveKey);

        if (getIsRemoveAds() == false) {
            switch (aInterstitialAdsShowType)
            {
                case 0:
                    showAdsChartBoost();
                    break;
                case 1:
                    showAdmobAds();
                    break;
                case 2:
                    showAppLovinAds();
                    break;
                default:
                    break;
            }
            
            // Example of the resulting wait: from a score of 0 this makes 20, and seven World1
            // levels at 3 each bring it to -1, making ads due again.
            addScoreAfterAdsShown (20f);

            aInterstitialAdsShowType++;

            if (aInterstitialAdsShowType >= 3)
            {
                aInterstitialAdsShowType = 0;
            }

            PlayerPrefs.SetInt (kInterstitialAdsShowTypeSaveKey, aInterstitialAdsShowType);
        } else {
            // With ads removed, the responder is still told the ad is done so whatever waits on it
            // carries on.
            adsDidDismissed ();
        }
	}

    public void forceShowAdsNow()
    {
        showAdsNow();
    }

	/// <summary>
	/// Example: with a score of 15 and World1 costing 3 per level, the first interstitial is due
	/// after five levels, since 15 - 15 = 0 passes the &lt;= 0 check.
	/// </summary>
	public void initAdsScoreCounter() {
		//init score to first play.
        PlayerPrefs.SetFloat(adsShowScoreSaveKey, 15);
		PlayerPrefs.SetInt (kVideoAdsShowTypeSaveKey, 0);
		PlayerPrefs.SetInt (kInterstitialAdsShowTypeSaveKey, 0);
	}

	public void addScoreAfterAdsShown(float tValue) {
		float aAdsShowScore = PlayerPrefs.GetFloat (adsShowScoreSaveKey);

		aAdsShowScore = aAdsShowScore + tValue;

		PlayerPrefs.SetFloat (adsShowScoreSaveKey, aAdsShowScore);
	}

	public float getAdsShowScore() {
		return PlayerPrefs.GetFloat (adsShowScoreSaveKey);
	}

	/// <summary>
	/// Each completed level lowers the score by a cost that rises with the world: 3, 4, 5, and 6
	/// for any later world.
	/// </summary>
	public void minusAdsScoreAfterLvCompleted(WorldType worldType) {
		float aAdsShowScore = PlayerPrefs.GetFloat (adsShowScoreSaveKey);

		switch (worldType)
        {
		case WorldType.World1:
			{
				aAdsShowScore -= 3f;
			}
			break;
		case WorldType.World2:
			{
				aAdsShowScore -= 4f;
			}
			break;
		case WorldType.World3:
			{
				aAdsShowScore -= 5f;
			}
			break;
		default:
			{
				aAdsShowScore -= 6f;
			}
			break;
		}

		PlayerPrefs.SetFloat (adsShowScoreSaveKey, aAdsShowScore);
	}

	/// <summary>
	/// A score of exactly zero already counts as due.
	/// </summary>
	public bool isTimeToShowAds() {
		bool aIsTimeToShowAds = false;

		float aAdsShowScore = PlayerPrefs.GetFloat (adsShowScoreSaveKey);

		if (aAdsShowScore <= 0f) {
			aIsTimeToShowAds = true;
		}

		return aIsTimeToShowAds;
	}

	//Public functions
	public void cacheRewardVideo(){
		Debug.Log ("cache RewardVideo");
        ChartboostSDK.Chartboost.cacheRewardedVideo(ChartboostSDK.CBLocation.Default);
	}

	/// <summary>
	/// Alternates between Chartboost (0) and Unity Ads (1); sound is paused only when a video
	/// actually starts and is resumed by the matching completion or dismissal callback.
	/// </summary>
	public void playRewardVideo(){
		String lFreeHintKeyName = "kLog_GA_ShowFreeHint";
		PlayerPrefsX.SetBool(lFreeHintKeyName, false);

		int lShowType = PlayerPrefs.GetInt (kVideoAdsShowTypeSaveKey);

		switch (lShowType)
        {
		    case 0:
			{
		        if (ChartboostSDK.Chartboost.hasRewardedVideo(ChartboostSDK.CBLocation.Default))
                {
					//GA
					Singleton<GAHelper>.instance.logEvent ("Behaviour", "Watch Video", "ChartBoost", 0);
                    ChartboostSDK.Chartboost.showRewardedVideo(ChartboostSDK.CBLocation.Default);

					Singleton<SoundController>.instance.pauseAllSoundClips();
		        }
                else
                {
                    // No cached video: one is requested and nothing is shown, and no callback
                    // reaches the caller for this attempt.
                    ChartboostSDK.Chartboost.cacheRewardedVideo(ChartboostSDK.CBLocation.Default);
		        }
            }
			break;
		    case 1:
			{
                if (Advertisement.IsReady("rewardedVideo"))
                {
					//GA
					Singleton<GAHelper>.instance.logEvent ("Behaviour", "Watch Video", "Unity", 0);

					// Unity Ads reports the outcome through HandleAdResult.
					Advertisement.Show("rewardedVideo", new ShowOptions(){ resultCallback = HandleAdResult});

					Singleton<SoundController>.instance.pauseAllSoundClips();
				} else {
					//No ads
				}
			}
			break;
		    default:
			    break;
		}

		// The index flips whether or not a video was shown, so the next attempt tries the other
		// network; any value other than 0 becomes 0.
		if (lShowType == 0) {
			lShowType = 1;
		} else {
			lShowType = 0;
		}

		PlayerPrefs.SetInt (kVideoAdsShowTypeSaveKey, lShowType);
	}

	/// <summary>
	/// Checks only the network the next playRewardVideo call will use.
	/// </summary>
	public bool hasRewardedVideoAds()
	{
		int lShowType = PlayerPrefs.GetInt (kVideoAdsShowTypeSaveKey);

		if (lShowType == 0) {
			return ChartboostSDK.Chartboost.hasRewardedVideo (ChartboostSDK.CBLocation.Default);
		} else {
			return Advertisement.IsReady ("rewardedVideo");
		}
	}

	public void setVideoAdsRewards(int rewardsNo) {
		tempRewardsNo = rewardsNo;
	}

	/// <summary>
	/// Returns 3 hints for every rewarded video.
	/// </summary>
	public int getVideoAdsRewards() {
		int lHintNo = 3;

		return lHintNo;
	}

    #region AppLovin
    /// <summary>
    /// Registers this GameObject's name as the AppLovin Unity listener; onAppLovinEventReceived
    /// handles the event strings.
    /// </summary>
    private void setupAppLovin()
    {
        AppLovin.SetSdkKey("YOUR_APPLOVIN_SDK_KEY");
        AppLovin.InitializeSdk();
        AppLovin.PreloadInterstitial();
        AppLovin.SetUnityAdListener(this.name);
    }

    /// <summary>
    /// Falls back to the AdMob interstitial when AppLovin has none preloaded; with neither ready,
    /// it preloads AppLovin and reports dismissal at once so the game does not wait.
    /// </summary>
    private void showAppLovinAds()
    {
        if (AppLovin.HasPreloadedInterstitial())
        {
            AppLovin.ShowInterstitial();
        }
        else {
            if (admobInterstitial.IsLoaded())
            {
                admobInterstitial.Show();
            }
            else
            {
                AppLovin.PreloadInterstitial();
                adsDidDismissed();
                Debug.Log("No applovin ads");
            }
        }
    }

    /// <summary>
    /// The first three events match by substring and the last by exact equality; only HIDDENINTER
    /// resumes game flow, and it preloads the next ad before notifying.
    /// </summary>
    void onAppLovinEventReceived(string ev)
    {
        if (ev.Contains("DISPLAYEDINTER"))
        {
            // An ad was shown. Pause game engagement here.
            Debug.Log("applovin DISPLAYEDINTER");
        }
        else if (ev.Contains("HIDDENINTER"))
        {
            // Ad ad was closed. Resume game engagement here.
            AppLovin.PreloadInterstitial();

            adsDidDismissed();

            Debug.Log("applovin ads close");
        }
        else if (ev.Contains("LOADEDINTER"))
        {
            // An ad was successfully loaded.
            Debug.Log("applovin LOADEDINTER");
        }
        else if (string.Equals(ev, "LOADINTERFAILED"))
        {
            // An ad failed to load.
            Debug.Log("applovin LOADINTERFAILED");
        }
    }
    #endregion

    #region Admob
    private void setupAdmob()
	{
		requestNewInterstitial ();
	}

    /// <summary>
    /// Without a loaded ad, a new one is requested and dismissal is reported at once so the game
    /// continues.
    /// </summary>
    private void showAdmobAds()
    {
        if (admobInterstitial.IsLoaded())
        {
            admobInterstitial.Show();
        }
        else
        {
            requestNewInterstitial();
            adsDidDismissed();
            Debug.Log("No admob ads");
        }
    }

    /// <summary>
    /// Destroys the previous interstitial before creating the next; the close handler is attached
    /// to each new instance, so every close leads through AdmobInterstitialAdsClosed back here to
    /// load another.
    /// </summary>
    private void requestNewInterstitial()
    {
        String lInterstitialId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";
        if (admobInterstitial != null)
        {
            admobInterstitial.Destroy();
        }
        admobInterstitial = new GoogleMobileAds.Api.InterstitialAd(lInterstitialId);
        admobInterstitial.OnAdClosed += (o, a) => AdmobInterstitialAdsClosed();

        GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder().Build();
        admobInterstitial.LoadAd(request);
    }

    /// <summary>
    /// Reloads before notifying, so a new ad is already loading when play resumes.
    /// </summary>
    private void AdmobInterstitialAdsClosed()
    {
        Debug.Log("admob ads closed");
        requestNewInterstitial();

        adsDidDismissed();
    }
    #endregion

    #region ChartBoost

    /// <summary>
    /// Uses += on static events, so calling this again adds the handlers a second time and each
    /// dismissal would then notify the responder twice.
    /// </summary>
    private void setupChartboost() {
        ChartboostSDK.Chartboost.shouldDisplayInterstitial += shouldDisplayInterstitial;		
        ChartboostSDK.Chartboost.didDismissInterstitial += didDismissInterstitial;

        ChartboostSDK.Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
        ChartboostSDK.Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;

        ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
        cacheRewardVideo();
    }

    private void showAdsChartBoost(){
        if (ChartboostSDK.Chartboost.hasInterstitial (ChartboostSDK.CBLocation.Default)) {
            ChartboostSDK.Chartboost.showInterstitial (ChartboostSDK.CBLocation.Default);
        } else {
            ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);

            adsDidDismissed();
            Debug.Log("No chartboost ads");
        }
    }

    /// <summary>
    /// Returning true lets every cached interstitial display.
    /// </summary>
    private bool shouldDisplayInterstitial(ChartboostSDK.CBLocation location)
    {
        //Function should return true or false according to when you want the ads to show
        return true;
    }

    //This is used to do stuff after the user is done watching 
    void didDismissInterstitial(ChartboostSDK.CBLocation location) 
    {       
        ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);

        adsDidDismissed();
    }

    /// <summary>
    /// Hints are granted here, while the popup and score bonus wait for the dismissal callback.
    /// </summary>
    private void didCompleteRewardedVideo(ChartboostSDK.CBLocation location, int reward) 
    {
		Singleton<SoundController>.instance.resumeAllSoundClips();

		int lHintsNo = getVideoAdsRewards ();

		Singleton<GameManager>.instance.addOwnedHintsValue (lHintsNo);

		isChartboostHasRewards = true;
    }

    void didDismissRewardedVideo(ChartboostSDK.CBLocation location) {
		Singleton<SoundController>.instance.resumeAllSoundClips();
		if (isChartboostHasRewards) 
        {
			isChartboostHasRewards = false;

			int lHintsNo = getVideoAdsRewards ();

			// Requires an AppController component on the same GameObject.
			base.GetComponent<AppController> ().showGetHintsPopup(lHintsNo, true);

			// A rewarded view adds 6 to the score, less than the 20 an interstitial adds.
			addScoreAfterAdsShown(6f);
		}
    }
    #endregion

    #region Unity Advertisement
    /// <summary>
    /// Only Finished grants hints, showing the popup in the same step; every outcome resumes the
    /// sound paused in playRewardVideo.
    /// </summary>
    private void HandleAdResult(ShowResult result)
    {
        switch (result)
        {
		    case ShowResult.Finished:
			{
				Debug.Log("gain video ads rewards");
						
				Singleton<SoundController>.instance.resumeAllSoundClips();

				int lHintsNo = getVideoAdsRewards ();
				Singleton<GameManager>.instance.addOwnedHintsValue (lHintsNo);

				base.GetComponent<AppController> ().showGetHintsPopup(lHintsNo, true);

				addScoreAfterAdsShown(6f);
			}
			break;
		    case ShowResult.Skipped:
			{
				Debug.Log("skipped video ads");
				Singleton<SoundController>.instance.resumeAllSoundClips();
			}
			break;
		    case ShowResult.Failed:
			{
				Debug.Log("Fail to launch video ads");
				Singleton<SoundController>.instance.resumeAllSoundClips();
			}
			break;
		    default:
			    break;
        }
    }
    #endregion

    /// <summary>
    /// DontRequireReceiver means a responder with no AdsDidDismissed method is silently skipped;
    /// true is passed as the message argument.
    /// </summary>
    public void adsDidDismissed()
    {
        if (responder != null)
        {
            responder.SendMessage("AdsDidDismissed", true, SendMessageOptions.DontRequireReceiver);
        }
    }
}
