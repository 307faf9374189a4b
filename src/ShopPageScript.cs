/*
 * Runs the shop page: it fills localized labels and store prices, and each frame switches the
 * free-hint area between a countdown, a loading message and a play-video button, depending on the
 * hint timer and whether a rewarded video is ready. Prices are copied from the purchase manager's
 * product list, retried once per second from Update until the list holds a product, and all three
 * price labels share one font size chosen by the longest price. Purchase buttons register this
 * page as the manager's responder before buying, and the completion methods credit hints or record
 * ad removal.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopPageScript : MonoBehaviour {

    AppController appController;
    MyIAPManager iapManager;

    public GameObject freeVideoAdsObject;
    public Text freeVideoAdsCountText;

    public GameObject videoAdsCountingObject;
    public GameObject freeVideoAdsButtonHolder;
    public GameObject restorePurchaseObject;

    public Text videoText;
    public Text freeHintDesc;
    public Text freeHintsNoText;
    public Text removeAdsDesc;
    public Text restorePurchaseDesc;

    public Text hintsPackAPriceText;
    public Text hintsPackBPriceText;
    public Text removeAdsPriceText;

    /// <summary>
    /// Cached store products, read again from the purchase manager in languageChanged and in the
    /// price retry loop.
    /// </summary>
    UnityEngine.Purchasing.Product[] iapProducts;

    /// <summary>
    /// Start and the video button set it to -1, a value no frame computes, so the next
    /// updateVideoPlayState call always compares unequal and rewrites the video area's texts and
    /// layout.
    /// </summary>
    int videoAdsState = 0; //0: show Ads Counting , 1: show Loading..., 2: Play Now
    /// <summary>
    /// Seconds spent in the loading state since the last cache request; it only grows on frames
    /// where the state is 1 and resets each time it passes 10.
    /// </summary>
    float adsCachingTimer = 0;
    /// <summary>
    /// Seconds since the last price retry; -1 marks prices as loaded and turns the retry off.
    /// </summary>
    float updateCounter = 0;
    /// <summary>
    /// Seconds since the last bounce of the play-video button while it is shown.
    /// </summary>
    float videoAdsButtonBounceTimer = 0;

    void Awake() {
        this.appController = GameObject.Find("AppController").GetComponent<AppController>();
		this.iapManager = GameObject.Find("IAPManager").GetComponent <MyIAPManager>();
    }

    // Use this for initialization
    void Start () {
        videoAdsState = -1;
        freeVideoAdsObject.SetActive(false);
        updateCounter = 0;
    }

    /// <summary>
    /// Reapplies every localized text on the page and refreshes prices from the current product
    /// list. The video heading follows the current state, while the count text is reset to the
    /// loading message, which the next state 0 frame overwrites with the countdown.
    /// </summary>
    public void languageChanged() {
        if (videoAdsState == 2) {
            videoText.text = LocaleHelper.instance.localeString("Watch a short video:");
        }else
            videoText.text = LocaleHelper.instance.localeString("Next free hints in:");
        freeHintDesc.text = LocaleHelper.instance.localeString("Free Hints");
        removeAdsDesc.text = LocaleHelper.instance.localeString("Remove Ads");
        restorePurchaseDesc.text = LocaleHelper.instance.localeString("Restore Purchase");
        freeVideoAdsCountText.text = LocaleHelper.instance.localeString("Loading...");

        // English gets a larger font with tighter line spacing; every other language uses 75 with
        // spacing 0.85.
        if (LocaleHelper.instance.getCurrentLanguageString() == "en") {
            freeHintDesc.fontSize = 90;
            freeHintDesc.lineSpacing = 0.68f;
        }
        else {
            freeHintDesc.fontSize = 75;
            freeHintDesc.lineSpacing = 0.85f;
        }

        freeHintsNoText.text = AdsHelper.instance.getVideoAdsRewards().ToString();

        iapProducts = iapManager.getProductsArray();
        // A null product list leaves the price labels unchanged; the length check below then runs
        // on whatever they already hold.
        if(iapProducts != null)
        {
            for (int i = 0; i < iapProducts.Length; i++)
            {
                UnityEngine.Purchasing.Product product = iapProducts[i];
                if (product.definition.id == "com.bribefen.snakes.hintspacka")
                {
                    hintsPackAPriceText.text = product.metadata.localizedPriceString;
                }
                else if (product.definition.id == "com.bribefen.snakes.hintspackb")
                {
                    hintsPackBPriceText.text = product.metadata.localizedPriceString;
                }
                else if (product.definition.id == "com.bribefen.snakes.removeads")
                {
                    // Once ads are removed, the label shows the localized word for bought instead
                    // of a price.
                    if (AdsHelper.instance.getIsRemoveAds())
                    {
                        removeAdsPriceText.text = LocaleHelper.instance.localeString("Bought");
                    }
                    else {
                        removeAdsPriceText.text = product.metadata.localizedPriceString;
                    }
                }
            }


        }
        // One long price shrinks all three labels together so they stay the same size. For
        // example, a 5 character price keeps 90, but a 9 character price on any button drops all
        // three to 84.
        bool isLongPrice = false;
        if (hintsPackAPriceText.text.Length >= 8)
        {
            isLongPrice = true;
        }
        if (hintsPackBPriceText.text.Length >= 8)
        {
            isLongPrice = true;
        }
        if (removeAdsPriceText.text.Length >= 8)
        {
            isLongPrice = true;
        }

        if (isLongPrice)
        {
            hintsPackAPriceText.fontSize = 84;
            hintsPackBPriceText.fontSize = 84;
            removeAdsPriceText.fontSize = 84;
        }
        else
        {
            hintsPackAPriceText.fontSize = 90;
            hintsPackBPriceText.fontSize = 90;
            removeAdsPriceText.fontSize = 90;
        }

        // The restore button is hidden after every language change.
        restorePurchaseObject.SetActive(false);
    }

    // Update is called once per frame
    void Update () {
        // 0 means the hint timer is still counting, 1 that it has finished but no rewarded video
        // is ready, and 2 that a video can be played now.
        int newVideoAdsState = 0;
        if (TimerManager.instance.isReachTargetTime() == true)
        {
            if (AdsHelper.instance.hasRewardedVideoAds())
            {
                newVideoAdsState = 2;
            }
            else
            {
                newVideoAdsState = 1;
            }
        }
        updateVideoPlayState(newVideoAdsState);

        // Price retry: every second after the page starts, the product list is read again; once it
        // holds any product, the labels are filled and the counter is set to -1.
        if (updateCounter >= 0) {
            updateCounter += Time.deltaTime;
            if (updateCounter > 1.0f) {
                updateCounter = 0;
                Debug.Log("try update price");
                iapProducts = iapManager.getProductsArray();

                if (iapProducts.Length > 0)
                {
                    for (int i = 0; i < iapProducts.Length; i++)
                    {
                        UnityEngine.Purchasing.Product product = iapProducts[i];

                        if (product.definition.id == "com.bribefen.snakes.hintspacka")
                        {
                            hintsPackAPriceText.text = product.metadata.localizedPriceString;
                        }
                        else if (product.definition.id == "com.bribefen.snakes.hintspackb")
                        {
                            hintsPackBPriceText.text = product.metadata.localizedPriceString;
                        }
                        else if (product.definition.id == "com.bribefen.snakes.removeads")
                        {
                            if (AdsHelper.instance.getIsRemoveAds())
                            {
                                removeAdsPriceText.text = LocaleHelper.instance.localeString("Bought");
                            }
                            else
                            {
                                removeAdsPriceText.text = product.metadata.localizedPriceString;
                            }
                        }


                    }
                    bool isLongPrice = false;
                    if (hintsPackAPriceText.text.Length >= 8)
                    {
                        isLongPrice = true;
                    }
                    if (hintsPackBPriceText.text.Length >= 8)
                    {
                        isLongPrice = true;
                    }
                    if (removeAdsPriceText.text.Length >= 8)
                    {
                        isLongPrice = true;
                    }

                    if (isLongPrice)
                    {
                        hintsPackAPriceText.fontSize = 84;
                        hintsPackBPriceText.fontSize = 84;
                        removeAdsPriceText.fontSize = 84;
                    }
                    else
                    {
                        hintsPackAPriceText.fontSize = 90;
                        hintsPackBPriceText.fontSize = 90;
                        removeAdsPriceText.fontSize = 90;
                    }


                    // Stops the retry; afterwards prices change only through languageChanged or
                    // the remove-ads methods.
                    updateCounter = -1;
                }
            }

        }

        // While waiting for a video, a new cache request is made for every 10 seconds of frames
        // spent in this state.
        if (newVideoAdsState == 1)
        {
            adsCachingTimer += Time.deltaTime;
            if (adsCachingTimer > 10.0f)
            {
                adsCachingTimer = 0;
                AdsHelper.instance.cacheRewardVideo();
            }
        }

        if (newVideoAdsState == 2)
        {
            videoAdsButtonBounceTimer += Time.deltaTime;
            // Every 5 seconds the button bounces through four chained 0.1 second tweens, scaling 1
            // to 0.9 to 1.05 to 0.95 to 1.0, 0.4 seconds in all; the last step snaps the scale to
            // exactly one. The tweens belong to the video object but scale its button holder,
            // which is captured in a local for the closures.
            if (videoAdsButtonBounceTimer > 5.0f)
            {
                videoAdsButtonBounceTimer = 0;
                GameObject fvBtnObject = freeVideoAdsButtonHolder;
                LeanTween.value(freeVideoAdsObject, 1f, 0.9f, 0.1f).setEase(LeanTweenType.easeOutQuad).setOnUpdate((float val)=> {
                    fvBtnObject.GetComponent<RectTransform>().localScale = Vector3.one * val;
                }).setOnComplete(()=> {
                    LeanTween.value(freeVideoAdsObject, 0.9f, 1.05f, 0.1f).setEase(LeanTweenType.easeOutQuad).setOnUpdate((float val) => {
                        fvBtnObject.GetComponent<RectTransform>().localScale = Vector3.one * val;
                    }).setOnComplete(() => {
                        LeanTween.value(freeVideoAdsObject, 1.05f, 0.95f, 0.1f).setEase(LeanTweenType.easeOutQuad).setOnUpdate((float val) => {
                            fvBtnObject.GetComponent<RectTransform>().localScale = Vector3.one * val;
                        }).setOnComplete(() => {
                            LeanTween.value(freeVideoAdsObject, 0.95f, 1.0f, 0.1f).setEase(LeanTweenType.easeOutQuad).setOnUpdate((float val) => {
                                fvBtnObject.GetComponent<RectTransform>().localScale = Vector3.one * val;
                            }).setOnComplete(() => {
                                fvBtnObject.GetComponent<RectTransform>().localScale = Vector3.one;
                            });
                        });
                    });
                });
            }
        }
    }

    /// <summary>
    /// Changes texts, visibility and positions only when the state differs from the last one, so
    /// the layout is not redone each frame. While counting, the countdown text is refreshed every
    /// frame.
    /// </summary>
    void updateVideoPlayState(int newState) {
        if (videoAdsState != newState) {
            videoAdsState = newState;
            switch (videoAdsState) {
                case 0:
                    videoText.text = LocaleHelper.instance.localeString("Next free hints in:");
                    freeVideoAdsObject.SetActive(false);
                    videoAdsCountingObject.SetActive(true);
                    // States 0 and 1 place the heading lower, at 794, and state 2 moves it up to
                    // 840 above the shown video button.
                    videoText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 794);
                    break;
                case 1:
                    videoText.text = LocaleHelper.instance.localeString("Next free hints in:");
                    freeVideoAdsCountText.text = LocaleHelper.instance.localeString("Loading...");
                    freeVideoAdsObject.SetActive(false);
                    videoAdsCountingObject.SetActive(true);
                    videoText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 794);
                    break;
                case 2:
                    videoText.text = LocaleHelper.instance.localeString("Watch a short video:");
                    freeVideoAdsObject.SetActive(true);
                    videoAdsCountingObject.SetActive(false);
                    videoText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 840);
                    freeVideoAdsObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 571);
                    // The reward count is read again each time the button appears.
                    freeHintsNoText.text = AdsHelper.instance.getVideoAdsRewards().ToString();
                    break;
                default:
                    break;
            }
        }

        if (videoAdsState == 0) {
            freeVideoAdsCountText.text = TimerManager.instance.timeCountingString();
        }
    }

    public void rewardsVideoButtonClicked() {
        Debug.Log("play reward Video");
        // Forces the next Update to rebuild the video area after the timer resets and the video
        // starts.
        videoAdsState = -1;
        TimerManager.instance.resetCountingTimer();
        AdsHelper.instance.playRewardVideo();
    }

    public void getHintButton1Clicked() {
		// The page registers itself as responder right before each purchase request.
		iapManager.responder = this;
		iapManager.BuyHintsPackA ();
    }
    public void getHintButton2Clicked() {
		iapManager.responder = this;
		iapManager.BuyHintsPackB ();
    }
    public void buyRemoveAds() {
        if (AdsHelper.instance.getIsRemoveAds())
        {
            removeAdsPriceText.text = LocaleHelper.instance.localeString("Bought");
            Debug.Log("is Removed Ads Already");
        }
        else {
            iapManager.responder = this;
            iapManager.BuyRemoveAds();
        }
    }
    public void restoreIAP() {
		iapManager.RestorePurchases ();
    }
    
    /// <summary>
    /// Credits 10 hints and opens the hints popup with the same count; pack B below does the same
    /// with 50.
    /// </summary>
    public void HintsPackABroughtCompleted() {
        Debug.Log("HintsPackA Bought");
        GameManager.instance.addOwnedHintsValue(10);
        appController.showGetHintsPopup(10);
    }
    public void HintsPackBBroughtCompleted() {
        Debug.Log("HintsPackB Bought");
        GameManager.instance.addOwnedHintsValue(50);
        appController.showGetHintsPopup(50);
    }
    /// <summary>
    /// Marks ads as removed and shows the bought label, matching what languageChanged and the retry
    /// loop display once the flag is set.
    /// </summary>
    public void RemoveAdsBroughtCompleted() {
        Debug.Log("RemoveAds Bought");
        AdsHelper.instance.setIsRemoveAds(true);
        removeAdsPriceText.text = LocaleHelper.instance.localeString("Bought");
    }

}
