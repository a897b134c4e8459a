/*
 * GUITexture button that toggles a target object, working like the sprite-based button but on
 * textures. Each frame it shows the pressed texture while the target is active and the normal
 * texture while it is not. Both a mouse-down and an OnClick message run trigger. trigger plays a
 * sound, logs the press to analytics and flips the target's active state.
 */
using UnityEngine;

public class ButtonControlGUITexture : MonoBehaviour {

    public Texture normalTexture, onPressTexture;
    public GUITexture renderer;
    public float delay;
    public int GUIDepth;
    public GameObject triggerObject;
    protected float left, top, width, height, startingTime, positionMagnitude = -1;
    protected Texture hoverTexture;
    public bool isLockScreenButton, isAvatar;
    public AudioSource buttonSound;
    private bool isTouchMoved;
    public bool isSwipable;

    /// <summary>
    /// Falls back to the GUITexture on this same object when no renderer was assigned in the
    /// inspector.
    /// </summary>
    protected void Awake() {
        if (!renderer) {
            renderer = guiTexture;
        }
        startingTime = Time.time;
    }

    public void ChangeStandardTexture(Texture texture) {
        normalTexture = texture;
    }

    /// <summary>
    /// Needs both onPressTexture and triggerObject; otherwise the displayed texture is left
    /// untouched.
    /// </summary>
    public virtual void ButtonProperties() {
        if (onPressTexture && triggerObject) {
            if (triggerObject.activeInHierarchy) {
                // The as-cast gives null for any texture that is not a Texture2D.
                renderer.texture = onPressTexture as Texture2D;
                hoverTexture = onPressTexture;
            } else {
                renderer.texture = normalTexture as Texture2D;
                hoverTexture = normalTexture;
            }
        }
    }

    protected void Update() {
        ButtonProperties();
    }

    /// <summary>
    /// Runs trigger as well, so a mouse click and an OnClick message each toggle the target.
    /// </summary>
    void OnMouseDown() {
        trigger();
    }

    void OnClick() {
        trigger();
    }

    /// <summary>
    /// Does nothing unless triggerObject is assigned.
    /// </summary>
    public virtual void trigger() {
        if (triggerObject) {
            if (GameManager.IsSoundFxActive() && buttonSound) {
                buttonSound.Play();
            }

            // The first event carries the bare object name under the pressed-button key; the
            // second event, further down, is named by the ancestor path.
            System.Collections.Generic.Dictionary<string, string> articleParams = new System.Collections.Generic.Dictionary<string, string>();
            articleParams.Add (GameManager.pressedButtonString, gameObject.name);
            
            FlurryCaller.FlurryLogEventWithParameters(GameManager.pressedButtonEvent, articleParams);

            // Logged name holds the button plus up to two ancestors joined by " -> ".
            string buttonName = gameObject.name;
            GameObject objectIns = gameObject.transform.parent ? gameObject.transform.parent.gameObject : null;
            for(int i = 0; i < 2; i++) {
                if(objectIns) {
                    buttonName = objectIns.name + " -> " + buttonName;
                    if(objectIns.transform.parent) {
                        objectIns = objectIns.transform.parent.gameObject;
                    }
                    else {
                        break;
                    }
                }
                else {
                    break;
                }
            }
            FlurryCaller.FlurryLogEvent(buttonName);

            // The new state is picked up by ButtonProperties on the next Update.
            triggerObject.SetActive(!triggerObject.activeInHierarchy);
        }
    }
}
