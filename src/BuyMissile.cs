/*
 * Buys the clicked missile with coins whenever this object is enabled. On success it deducts the
 * cost, shows the unlocked visual, removes the price panel, equips the missile and marks it
 * selected. If coins fall short it opens the in-app coin shop. Either way the popup and this
 * object are closed afterwards.
 */
using UnityEngine;

public class BuyMissile : MonoBehaviour
{

    public GetMoney moneyPanel;
    public GameObject[] materialChangers;
    public GameObject[] lockPricePanels;
    public GameObject buyPopUp;
    public AudioSource buySound;
    public GameObject inappMoneyBuy;

    public void OnEnable()
    {
        // c is -1 while ClickedMissile's active flag is set, which turns the enable into a no-op.
        var c = ClickedMissile.isClickedMissileActive ? -1 : ClickedMissile.clickedMissile;

        if (c != -1)
        {
            if (PlayerManager.GetMoney() >= PlayerManager.GetMissileCost(c))
            {
                if (GameManager.IsSoundFxActive())
                {
                    buySound.Play();
                }
                PlayerManager.SetMoney(PlayerManager.GetMoney() - PlayerManager.GetMissileCost(c));
                moneyPanel.UpdateMoney();
                // Here materialChangers holds GameObjects that are switched on for an unlocked
                // missile.
                materialChangers[c].SetActive(true);
                if (lockPricePanels[c])
                {
                    Destroy(lockPricePanels[c]);
                }
                gameObject.SetActive(false);
                CustomizationsHandler.SetJetpack(c);
                PlayerManager.setMissileOpen(c, true);
                GameManager.setSelectedMissile(c);
                // Setting the flag makes later enables skip the purchase while it stays set.
                ClickedMissile.isClickedMissileActive = true;
            }
            else
            {
                inappMoneyBuy.SetActive(true);
                buyPopUp.SetActive(false);
            }
            // These closing steps run on both branches.
            buyPopUp.SetActive(false);
            gameObject.SetActive(false);
        }
    }
}
