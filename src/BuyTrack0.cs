/*
 * Enabling this object removes the track's lock panel if it still exists.
 */
using UnityEngine;

public class BuyTrack0 : MonoBehaviour {

    public LockedTrack0 track;
    public GameObject lockPanel;
    public GetMoney moneyPanel;

    void OnEnable() {      
        if (lockPanel) {
            DestroyObject(lockPanel);
        }
    }
}
