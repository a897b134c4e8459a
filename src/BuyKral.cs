/*
 * Enabling this object makes one coin purchase attempt for a driver, and the object then switches
 * itself off so the next enable tries again. On success it plays a sound, unlocks the driver,
 * deducts its cost and removes the lock and buy objects.
 */
using UnityEngine;

public class BuyKral : MonoBehaviour {

    public LockedDriver2 kral;
    public GameObject moneyBuy;
    public GameObject driverBuy;
    public GameObject lockPanel;
    public GetMoney moneyPanel;
    public AudioSource buySound;

    void OnEnable() {
        if (PlayerManager.GetMoney() >= PlayerManager.GetDriver2Cost()) {
            if (GameManager.IsSoundFxActive()) {
                buySound.Play();
            }
            kral.isLockedDriver = false;
            PlayerManager.SetMoney(PlayerManager.GetMoney() - PlayerManager.GetDriver2Cost());
            moneyPanel.UpdateMoney();
            // The buy button is destroyed together with the lock panel, and only while that panel
            // still exists.
            if (lockPanel) {
                DestroyObject(lockPanel);
                Destroy(driverBuy);
            }
        }
        gameObject.SetActive(false);
    }
}
