/*
 * Unlocks a driver through a popup, paying in coins, by an in-app purchase or by a tweet. The
 * tweet route is open only while a timed offer is active. The offer's on flag and end time are
 * kept in player prefs, and the flag is switched off once the end time has passed. A tweet counts
 * only after BuyAbiWith has set the processing flag. Then either Twitter callback clears the flag
 * and calls BuyAbiSucceed.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class BuyAbi : Singleton<BuyAbi> {

    /// <summary>
    /// The numbers match the order in which these options are handled in BuyAbiWith.
    /// </summary>
    public enum BuyMethods {
        Tweet = 0,
        BuyNow = 1,
        BuyCoin = 2
    }
    #region Fields

    public GameObject buyAbiPopup;
    public LockedDriver4 abi;
    public GameObject moneyBuy;
    public GameObject driverBuy;
    public GetMoney moneyPanel;
    public AudioSource buySound;

    private const string TweetBuyActiveString = "TweetBuyActive";
    private const string TweetBuyEndTimeString = "TweetBuyActive";
    private bool tweetBuyActive;
    /// <summary>
    /// Set when a tweet for this unlock starts and cleared by whichever Twitter callback completes
    /// it first, so one tweet grants one unlock.
    /// </summary>
    private bool tweetBuyProccessing;
    private System.DateTime tweetBuyEndTime;
    private string inAppId = "inapp.christmasdriver";

    #endregion

    #region Awake & Destroy

    /// <summary>
    /// Reloads the stored offer state each time the object is enabled, then subscribes to the
    /// Twitter events.
    /// </summary>
    private void OnEnable() {
        tweetBuyActive = CryptoPlayerPrefsX.GetBool(TweetBuyActiveString, false);
        _ReadTweetBuyEndTime();
        TwitterManager.requestDidFinishEvent += HandleTwitterFinishedRequestEvent;
        TwitterManager.tweetSheetCompletedEvent += tweetSheetCompletedEvent;
    }

    /// <summary>
    /// Unsubscribes so the static Twitter events stop calling into a disabled object.
    /// </summary>
    private void OnDisable() {
        TwitterManager.requestDidFinishEvent -= HandleTwitterFinishedRequestEvent;
        TwitterManager.tweetSheetCompletedEvent -= tweetSheetCompletedEvent;
    }

    #endregion

    #region Memory Operations

    /// <summary>
    /// Expires the offer lazily: a call made after the end time clears the flag and saves it.
    /// </summary>
    public bool GetTweetBuyActive() {
        if(tweetBuyActive && System.DateTime.Now > tweetBuyEndTime) {
            tweetBuyActive = false;
            _SaveTweetBuyActive();
        }
        return tweetBuyActive;
    }

    /// <summary>
    /// time is in minutes, e.g. 30 sets the end to thirty minutes from now.
    /// </summary>
    public void ActivateTweetBuy(int time) {
        // Set Time
        tweetBuyEndTime = System.DateTime.Now.AddMinutes(time);

        // Set active true
        tweetBuyActive = true;
        
        // Save Them
        _SaveTweetBuyActive();
        _SaveTweetBuyEndTime();
    }

    private void _SaveTweetBuyActive() {
        CryptoPlayerPrefsX.SetBool(TweetBuyActiveString, tweetBuyActive);
        CryptoPlayerPrefs.Save();
    }

    private void _SaveTweetBuyEndTime() {
        // The end time is stored as the string form of DateTime.ToBinary so that it can be parsed
        // back into a long.
        PlayerPrefs.SetString(TweetBuyActiveString, tweetBuyEndTime.ToBinary().ToString());
        PlayerPrefs.Save();
    }

    private void _ReadTweetBuyEndTime() {
        // With nothing stored, "0" gives FromBinary(0), the earliest DateTime, so any expiry check
        // treats the offer as already over.
        long temp = System.Convert.ToInt64(PlayerPrefs.GetString(TweetBuyActiveString, "0"));
        tweetBuyEndTime = System.DateTime.FromBinary(temp);
    }

    #endregion

    #region Tweet Event Responses

    private void HandleTwitterFinishedRequestEvent(object result)
    {
        // Only a tweet started by BuyAbiWith grants the unlock, as in tweetSheetCompletedEvent.
        if (result != null && tweetBuyProccessing)
        {
            Prime31.Utils.logObject(result);
            tweetBuyProccessing = false;
            BuyAbiSucceed();
        }
    }

    /// <summary>
    /// A cancelled or failed tweet sheet leaves the processing flag set.
    /// </summary>
    private void tweetSheetCompletedEvent(bool succeed) {
        if(!succeed) {
            return;
        }
        if(tweetBuyProccessing) {
            tweetBuyProccessing = false;
            BuyAbiSucceed();
        }
    }

    #endregion

    #region Buy Methods

    /// <summary>
    /// The coin option is handled by BuyCoinClick; here its case does nothing.
    /// </summary>
    public void BuyAbiWith(BuyMethods method) {
        Debug.Log("Buying Noel Abi With: " + method.ToString());
        switch(method) {
            case BuyMethods.BuyCoin:
                break;
            case BuyMethods.BuyNow:
                BuyNowClick();
                break;
            case BuyMethods.Tweet:
            // The tweet is only started while the offer flag is on, and the flag is set before the
            // tweet so the callbacks know to grant the unlock.
            if(tweetBuyActive)
            {
                tweetBuyProccessing = true;
                Singleton<FacebookTwitterManager>.Instance.TweetForAbi();
            }
                break;
            default:
                break;
        }
    }

    // Buy by money
    public void BuyCoinClick() {
        // The price is taken from GetDriver3Cost; the unlock is granted before the coins are
        // deducted, and only when the balance covers the price.
        if(PlayerManager.GetMoney() >= PlayerManager.GetDriver3Cost()) {
            BuyAbiSucceed();
            PlayerManager.SetMoney(PlayerManager.GetMoney() - PlayerManager.GetDriver3Cost());
            moneyPanel.UpdateMoney();
        }
    }

    public void BuyNowClick() {
        // Only starts the store request; the unlock is not granted here.
        StoreScript.RequestPurchase(inAppId);
    }

    /// <summary>
    /// Shared end point of every purchase route: it unlocks the driver, saves the open state and
    /// closes the popup.
    /// </summary>
    public void BuyAbiSucceed() {
        if(GameManager.IsSoundFxActive()) {
            buySound.Play();
        }
        abi.isLockedDriver = false;
        PlayerManager.setDriver4Open(true);
        buyAbiPopup.SetActive(false); //buyAbiPopup
    }

    #endregion
}
