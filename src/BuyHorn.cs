/*
 * Buys a horn when enabled, either with coins or through the store. Horns 3, 7, 9 and 13 go to the
 * store under their own product ids, and every other horn is bought with coins on the spot. Both
 * routes end the same way: the lock is removed, the horn is equipped and selected, and the horn
 * gains its usage reward. Afterwards ClickedHorn's active flag is set.
 */
using UnityEngine;

public class BuyHorn : MonoBehaviour {

    /// <summary>
    /// Last instance to run Awake wins; HornPurchased relies on it being set.
    /// </summary>
    public static BuyHorn instance;

    public GetMoney moneyPanel;
    public MaterialChangerLock[] materialChangers;
    public GameObject[] lockPricePanels;
    public GameObject buyPopUp;
    public GameObject inappMoneyBuy;
    public AudioSource buySound;

    void Awake() {
        instance = this;
    }

    void OnEnable() {
        // c is -1 while ClickedHorn's active flag is set, so a re-enable then does nothing;
        // otherwise it is the clicked horn index.
        int c = ClickedHorn.isClickedHornActive ? -1 : ClickedHorn.clickedHorn;

        if (c != -1)
        {
            // Coin path: these four indices are the in-app horns and are excluded here.
            if (c != 7 && c != 3 && c != 9 && c != 13)
            {
                if (PlayerManager.GetMoney() >= PlayerManager.GetHornCost(c))
                {
                    _HornPurchased(c);
                }
                else
                {
                    // Too few coins opens the in-app coin shop instead.
                    inappMoneyBuy.SetActive(true);
                    buyPopUp.SetActive(false);
                }
                // Whatever the coin result, the buyer object and the popup are both closed.
                gameObject.SetActive(false);
                buyPopUp.SetActive(false);
            }
            else
            {
                Debug.Log ("In App Horn Buy. Index: " + c + " Store Index: " + _ConvertStoreIndex(c));
                // The store path leaves this object active, so OnEnable does not run again until
                // it is disabled; the unlock arrives later through HornPurchased.
                StoreScript.RequestPurchase(_ConvertStoreIndex(c));
            }
        }
    }

    /// <summary>
    /// Maps a horn index to its store id, e.g. 9 gives "h02"; any index not listed falls back to
    /// "h01".
    /// </summary>
    private string _ConvertStoreIndex(int index)
    {
        string s = "h01";
        switch (index)
        {
            case 3:
                s = "h03";
                break;
            case 7:
                s = "h01";
                break;
            case 9:
                s = "h02";
                break;
            case 13:
                s = "h04";
                break;
        }
        return s;
    }


    /// <summary>
    /// Static entry point that forwards to the instance set in Awake.
    /// </summary>
    public static void HornPurchased(int index) {
        instance._InAppHornBuy(index);
    }

    /// <summary>
    /// Same unlock as the coin path except that no coins are deducted.
    /// </summary>
    private void _InAppHornBuy(int index) {
        if (GameManager.IsSoundFxActive()) {
            buySound.Play();
        }
        if (lockPricePanels[index]) {
            Destroy(lockPricePanels[index]);
        }
        materialChangers[index].UnlockMaterial();
        CustomizationsHandler.SetHorn(index);
        // The player gains horns equal to the usage reward of the unlocked horn.
        HornManager.GainHorn(PlayerManager.GetHornUsageReward(index));
        PlayerManager.setHornUnlock(index, true);
        GameManager.setSelectedHorn(index);
        ClickedHorn.isClickedHornActive = true;
    }

    private void _HornPurchased(int index) {
        Debug.Log("Buy Horn: Horn Purchased");
        if (GameManager.IsSoundFxActive())
        {
            buySound.Play();
        }
        // Coins are deducted here without a new balance check; OnEnable has already checked the
        // balance.
        PlayerManager.SetMoney(PlayerManager.GetMoney() - PlayerManager.GetHornCost(index));
        moneyPanel.UpdateMoney();
        materialChangers[index].UnlockMaterial();
        if (lockPricePanels[index])
        {
            Destroy(lockPricePanels[index]);
        }
        CustomizationsHandler.SetHorn(index);
        HornManager.GainHorn(PlayerManager.GetHornUsageReward(index));
        PlayerManager.setHornUnlock(index, true);
        GameManager.setSelectedHorn(index);
        ClickedHorn.isClickedHornActive = true;
    }
}
