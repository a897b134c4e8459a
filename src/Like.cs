/*
 * Enabling the object logs an event, opens a web page, then disables it again.
 */
using UnityEngine;
public class Like : MonoBehaviour
{
    public void OnEnable()
    {
        FlurryCaller.FlurryLogEvent("Click Info -> FacebookPage", false);
        EtceteraCaller.EtceteraShowWebPage("https://m.facebook.com/SampleGamePage?fref=ts", true);
        // Deactivating lets the next activation run OnEnable again.
        base.gameObject.SetActive(false);
    }
}
