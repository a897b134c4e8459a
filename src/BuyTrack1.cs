/*
 * Enabling this object makes one coin purchase attempt for a track. On success it plays a sound,
 * unlocks the track, deducts the cost and removes the popup and lock panel. The object always
 * switches itself off afterwards.
 */
using UnityEngine;

public class BuyTrack1 : MonoBehaviour {

    public LockedTrack1 track;
    public GameObject moneyBuy;
    public GameObject trackBuy;
    public GameObject lockPanel;
    public GameObject buyPopup;
    public GetMoney moneyPanel;
    public AudioSource buySound;

    void OnEnable() {
        if (PlayerManager.GetMoney() >= PlayerManager.GetTrack1Cost()) {
            // Unlike the driver buyers, the sound plays here without checking the sound effects
            // setting.
            buySound.Play();
            track.isLockedTrack = false;
            PlayerManager.SetMoney(PlayerManager.GetMoney() - PlayerManager.GetTrack1Cost());
            moneyPanel.UpdateMoney();
            if (lockPanel) {
                Destroy(buyPopup);
                DestroyObject(lockPanel);
            }
        }
        gameObject.SetActive(false);
    }
}
