/*
 * Buys a vinyl decal when enabled, either with coins or through the store. Indices 1, 5, 6, 7, 17
 * and 19 go to the store under decal product ids, and every other index is bought with coins. Both
 * routes end the same way: the slider icon turns white, the price panel is removed, the decal is
 * equipped and selected, and ClickedVinly's active flag is set.
 */
using UnityEngine;

public class BuyVinly : MonoBehaviour {

    /// <summary>
    /// Set in Awake by the last instance to wake; VinlyPurchased calls through it.
    /// </summary>
    public static BuyVinly instance;

    public GetMoney moneyPanel;
    public SpriteRenderer[] sliderIconRenderer;
    public GameObject[] lockPricePanels;
    public GameObject buyPopUp;
    public GameObject inappMoneyBuy;
    public AudioSource buySound;

    void Awake() {
        instance = this;
    }

    public void OnEnable() {
        // c is -1 while ClickedVinly's active flag is set, so a re-enable then does nothing.
        var c = ClickedVinly.isClickedVinlyActive ? -1 : ClickedVinly.clickedVinly;

        if (c != -1)
        {
            // Coin path for every index that is not one of the six store decals.
            if (c != 1 && c != 5 && c != 6 && c != 7 && c != 17 && c != 19)
            {
                if (PlayerManager.GetMoney() >= PlayerManager.GetVinlyCost(c))
                {
                    _VinlyPurchased(c);
                }
                else
                {
                    // Too few coins opens the in-app coin shop instead.
                    inappMoneyBuy.SetActive(true);
                    buyPopUp.SetActive(false);
                }
                gameObject.SetActive(false);
                buyPopUp.SetActive(false);
            }
            else
            {
                // Leaves this object active, so OnEnable does not run again until it is disabled;
                // the unlock comes later through VinlyPurchased.
                StoreScript.RequestPurchase(_ConvertStoreIndex(c));
            }
        }
    }

    /// <summary>
    /// Maps a decal index to its store id, e.g. 6 gives "decal03"; unlisted indices fall back to
    /// "decal01".
    /// </summary>
    private string _ConvertStoreIndex(int index)
    {
        string s = "decal01";
        switch (index)
        {
            case 1:
                s = "decal01";
                break;
            case 5:
                s = "decal04";
                break;
            case 6:
                s = "decal03";
                break;
            case 7:
                s = "decal02";
                break;
            case 17:
                s = "decal05";
                break;
            case 19:
                s = "decal06";
                break;
        }
        return s;
    }

    public static void VinlyPurchased(int index) {
        instance._InAppVinlyPurchase(index);
    }

    /// <summary>
    /// Same unlock as the coin path except that no coins are deducted.
    /// </summary>
    private void _InAppVinlyPurchase(int index) {
        if (GameManager.IsSoundFxActive()) {
            buySound.Play();
        }
        if (lockPricePanels[index]) {
            Destroy(lockPricePanels[index]);
        }
        if (sliderIconRenderer[index]) {
            // A white tint shows the slider icon as unlocked.
            sliderIconRenderer[index].color = Color.white;
        }
        CustomizationsHandler.SetVinly(index);
        PlayerManager.setVinlyUnlock(index, true);
        GameManager.setSelectedVinly(index);
        ClickedVinly.isClickedVinlyActive = true;
    }

    private void _VinlyPurchased(int index) {
        Debug.Log("Buy Vinly: Vinly Purchased");
        if (GameManager.IsSoundFxActive()) {
            buySound.Play();
        }
        // Deducts the cost without a new check; OnEnable has already confirmed the balance covers
        // it.
        PlayerManager.SetMoney(PlayerManager.GetMoney() - PlayerManager.GetVinlyCost(index));
        moneyPanel.UpdateMoney();
        if (sliderIconRenderer[index]) {
            sliderIconRenderer[index].color = Color.white;
        }
        if (lockPricePanels[index]) {
            Destroy(lockPricePanels[index]);
        }
        CustomizationsHandler.SetVinly(index);
        PlayerManager.setVinlyUnlock(index, true);
        GameManager.setSelectedVinly(index);
        ClickedVinly.isClickedVinlyActive = true;
    }
}
