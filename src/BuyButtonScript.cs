/*
 * Shop button whose id picks its action: 11 shows an ad, 0 shares on Facebook and 1 tweets, both
 * for coins, and any other id buys a coin pack. A coin pack button shows its store price once the
 * store data has arrived and becomes clickable half a second later. It then sends its in-app id to
 * the store.
 */
using UnityEngine;

public class BuyButtonScript : MonoBehaviour {

    public int id;
    public string inAppIdAffix;
    public TextMesh cost;
    public Sprite onPressTexture, normalTexture;
    public SpriteRenderer sRenderer;
    private bool isCostUpdated;
    public AudioSource buttonSound;
    private float positionMagnitude = -1;

    /// <summary>
    /// Id 11 keeps its sprite and cost state; every other button resets to the normal sprite and
    /// re-reads its price on each enable.
    /// </summary>
    void OnEnable() {
        if (id != 11) {
            sRenderer.sprite = normalTexture;
            isCostUpdated = false;
        }
        // The Facebook and Twitter buttons call GameManager's share and tweet checks whenever they
        // are shown.
        if (id == 0) { //facebook
            GameManager.isShared();
        }
        else if (id == 1) { //twitter
            GameManager.isTwitted();
        }
    }

    void OnClick() {
        trigger();
    }

    /// <summary>
    /// Shows the pressed sprite while held and the normal sprite on release.
    /// </summary>
    void OnPress(bool isDown) {
        if (isDown) {
            sRenderer.sprite = onPressTexture;
        } else {
            sRenderer.sprite = normalTexture;
        }
    }
    /// <summary>
    /// Polls until the store data is retrieved, since prices arrive later than the button is shown.
    /// </summary>
    void FixedUpdate() {
        if(GameManager.storeRetrieved) {
            if (id != 0 && id != 1 && id!=11) {
                // Coin pack prices start at index 0 for id 2, e.g. id 4 reads moneyCost[2].
                if (!isCostUpdated && GameManager.moneyCost[id - 2] != null) {
                    cost.text = GameManager.moneyCost[id - 2];
                    isCostUpdated = true;
                    // The collider is switched on by _EnablePurchase 0.5 s after the price first
                    // appears.
                    Invoke("_EnablePurchase", 0.5f);
                }
            }
            else {
                // The social and ad buttons have no price and are just marked as updated.
                isCostUpdated = true;
            }
        }
    }

    /// <summary>
    /// A coin pack can be bought once its store price shows: its collider turns on then.
    /// </summary>
    void _EnablePurchase() {
        collider.enabled = true;
    }

    /// <summary>
    /// Only the coin-pack branch plays the button sound and logs analytics; the social and ad
    /// branches hand off directly.
    /// </summary>
    public void trigger() {
        if (id == 11) {
            GameAdsHandler.ShowImpact(GameAdsHandler.ShowingFor.Coin);
        } else if (id == 0) {
            Singleton<FacebookTwitterManager>.Instance.ShareForMoney();
        } else if (id == 1) {
            Singleton<FacebookTwitterManager>.Instance.TweetForMoney();
        } else {

            if (GameManager.IsSoundFxActive() && buttonSound) {
                buttonSound.Play();
            }

            System.Collections.Generic.Dictionary<string, string> articleParams = new System.Collections.Generic.Dictionary<string, string>();
            articleParams.Add (GameManager.pressedButtonString, gameObject.name);
            
            FlurryCaller.FlurryLogEventWithParameters(GameManager.pressedButtonEvent, articleParams);
            FlurryCaller.FlurryLogEvent("Shop : " + gameObject.name);

            Debug.Log ("Request Purchase");
            // The in-app id comes from inAppIdAffix as set in the inspector.
            StoreScript.RequestPurchase (inAppIdAffix);
        }
    }
}
