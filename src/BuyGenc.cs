/*
 * Unlocks a driver on Start, deducts its cost from the player's money and refreshes the money
 * display.
 */
using UnityEngine;

public class BuyGenc : MonoBehaviour {

    public GameObject lockPanel;
    public GetMoney moneyPanel;
    public LockedDriver0 genc;

    void Start() {       
        genc.isLockedDriver = false;
        PlayerManager.SetMoney(PlayerManager.GetMoney() - PlayerManager.GetDriver0Cost());
        moneyPanel.UpdateMoney();
    }
}
