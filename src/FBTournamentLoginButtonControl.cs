/*
 * Sets the login button's label and tint in Turkish or English from network reachability each time
 * the button is enabled.
 */
using UnityEngine;

public class FBTournamentLoginButtonControl : MonoBehaviour
{
    private SpriteRenderer sRenderer;

    public UILabel label;

	void Awake ()
	{
	    // Awake runs before OnEnable, so the renderer is cached before the first Control call.
	    sRenderer = GetComponent<SpriteRenderer>();
	}

    void OnEnable()
    {
        Control();
    }

    void Control()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            if (GameManager.GetSelectedSystemLanguage() == SystemLanguage.Turkish)
            {
                label.text = "internet baglantisi gerekli";
            }
            else
            {
                label.text = "internet connection required";
            }

            // Rechecks every half second while offline. The online branch does not reschedule, so
            // polling stops once a connection appears.
            Invoke("Control", 0.5f);
            
            // Grey at 40% alpha marks the button as unavailable; the online branch restores opaque
            // white.
            sRenderer.color = new Color(100.0f/255, 100.0f/255, 100.0f/255, 0.4f);
            return;
        }
        else
        {
            if (GameManager.GetSelectedSystemLanguage() == SystemLanguage.Turkish)
            {
                label.text = "FACEBOOK İLE GİRİŞ";
            }
            else
            {
                label.text = "Login with facebook";
            }

            sRenderer.color = new Color(255.0f/255, 255.0f/255, 255.0f/255, 255.0f/255);
        }
    }
}
