/*
 * Enabling this object makes one coin purchase attempt for a driver, and the object then switches
 * itself off so the next enable tries again. On success it plays a sound, unlocks the driver,
 * deducts its cost, updates the money display and removes the lock and buy objects.
 */
using UnityEngine;

public class BuyDayi : MonoBehaviour {

    public LockedDriver1 dayi;
    public GameObject moneyBuy;
    public GameObject driverBuy;
    public GameObject lockPanel;
    public GetMoney moneyPanel;
    public AudioSource buySound;

    void OnEnable() {
        if (PlayerManager.GetMoney() >= PlayerManager.GetDriver1Cost()) {
            if (GameManager.IsSoundFxActive()) {
                buySound.Play();
            }
            dayi.isLockedDriver = false;
            PlayerManager.SetMoney(PlayerManager.GetMoney() - PlayerManager.GetDriver1Cost());
            moneyPanel.UpdateMoney();

            // The lock panel and buy button are destroyed only while the lock panel still exists.
            if (lockPanel) {
                DestroyObject(lockPanel);
                Destroy(driverBuy);
            }
        }

        gameObject.SetActive(false);
    }
}
