/*
 * Enabling this object makes one coin purchase attempt for a track. On success it plays a sound,
 * unlocks the track, deducts the cost and removes the popup and lock panel. The object always
 * switches itself off afterwards.
 */
using UnityEngine;

public class BuyTrack2 : MonoBehaviour {

    public LockedTrack2 track;
    public GameObject moneyBuy;
    public GameObject trackBuy;
    public GameObject lockPanel;
    public GameObject buyPopup;
    public GetMoney moneyPanel;
    public AudioSource buySound;

    void OnEnable() {
        if (PlayerManager.GetMoney() >= PlayerManager.GetTrack2Cost()) {
            buySound.Play();
            track.isLockedTrack = false;
            PlayerManager.SetMoney(PlayerManager.GetMoney() - PlayerManager.GetTrack2Cost());
            moneyPanel.UpdateMoney();

            // The popup is destroyed only while the lock panel still exists.
            if (lockPanel) {
                Destroy(buyPopup);
                DestroyObject(lockPanel);
            }
        }

        gameObject.SetActive(false);
    }
}
