/*
 * Track 0 is always open. Awake shows the unlocked background, snaps the logo to its final height
 * and removes the shake, the tween and LogoAnimation so that no animation plays. Start then saves
 * the track as open in PlayerManager.
 */
using UnityEngine;

public class LockedTrack0 : MonoBehaviour {
        public SpriteRenderer guiBGUnlocked;
        public LogoAnimation onTheTabela;
        bool previousTrackStatus;
    
    void Awake()
    {
        SetTrackMenu(true);
    }

    void Start()
    {
        PlayerManager.setTrack0Open(true);
    }

    void SetTrackMenu(bool isCalledFromAwake)
    {
            guiBGUnlocked.gameObject.SetActive(true);

            if(isCalledFromAwake)
            {
                onTheTabela.transform.localPosition = new Vector3(onTheTabela.transform.localPosition.x, onTheTabela.finalYPosition, onTheTabela.transform.localPosition.z);
                
                // The shake and tween are looked up among this object's children, not the logo's.
                SelfShake shake = gameObject.GetComponentInChildren<SelfShake>();

                if(shake != null)
                {
                    Destroy(shake);
                }

                iTween tween = gameObject.GetComponentInChildren<iTween>();

                if(tween != null)
                {
                   Destroy(tween);
                }

                Destroy(onTheTabela);
            }
            else
            {
                onTheTabela.enabled = true;
            }
    }
}
