/*
 * Works as a one-shot action: enabling the object logs an event, opens
 * GameManager.advertisementUrl through EtceteraCaller, then deactivates it so it can fire again.
 */
using UnityEngine;

public class OpenWebPage : MonoBehaviour {
    void OnEnable()
    {
        FlurryCaller.FlurryLogEvent("Click Info -> Ad Page", false);
        EtceteraCaller.EtceteraShowWebPage(GameManager.advertisementUrl, true);
        this.gameObject.SetActive(false);
    }
}
