/*
 * Highlight frame for one missile slot: it plays a sound when shown, and once another missile is
 * selected it shows the plain frame again and hides itself.
 */
using UnityEngine;

public class ActiveFrameController : MonoBehaviour {

    public int id;
    public GUITexture normalFrame;
    public AudioSource nosSound;

    void OnEnable() {
        if (GameManager.IsSoundFxActive()) {
            nosSound.Play();
        }
    }

    void Update() {
        // Checked every frame, so the swap happens on the first frame after the selection moves to
        // a different id.
        if(id!=GameManager.getSelectedMissile()) {
            normalFrame.enabled = true;
            gameObject.SetActive(false);
        }
    }

}
