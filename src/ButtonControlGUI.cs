/*
 * Sprite button that toggles a target object on click. Each frame it shows the pressed sprite
 * while the target is active and the normal sprite while it is not. A click plays a sound, sends
 * two analytics events and then flips the target's active state. That change shows up as the
 * sprite swap on the next Update.
 */
using UnityEngine;

public class ButtonControlGUI : MonoBehaviour {

    public Sprite normalTexture, onPressTexture;
    public SpriteRenderer renderer;
    public float delay;
    public int GUIDepth;
    public GameObject triggerObject;
    /// <summary>
    /// Only positionMagnitude gets an initializer (-1); the other floats start at 0.
    /// </summary>
    protected float left, top, width, height, startingTime, positionMagnitude = -1;
    protected Sprite hoverTexture;
    public bool isLockScreenButton, isAvatar;
    public AudioSource buttonSound;
    private bool isTouchMoved;
    public bool isSwipable;

    /// <summary>
    /// Records the creation time in startingTime; nothing shown here reads it.
    /// </summary>
    protected void Awake() {
        startingTime = Time.time;
    }

    /// <summary>
    /// Only updates the field; the sprite changes when ButtonProperties next runs and the target is
    /// inactive.
    /// </summary>
    public void ChangeStandardTexture(Sprite texture) {
        normalTexture = texture;
    }

    /// <summary>
    /// Does nothing unless both onPressTexture and triggerObject are set, so a button without a
    /// target keeps whatever sprite it has.
    /// </summary>
    public virtual void ButtonProperties() {
        if (onPressTexture && triggerObject) {
            if (triggerObject.activeInHierarchy) {
                renderer.sprite = onPressTexture;
                hoverTexture = onPressTexture;
            } else {
                renderer.sprite = normalTexture;
                hoverTexture = normalTexture;
            }
        }
    }

    protected void Update() {
        ButtonProperties();
    }

    /// <summary>
    /// Left empty, so clicks reach trigger only through the OnClick message.
    /// </summary>
    void OnMouseDown() {
    }

    void OnClick() {
        trigger();
    }

    /// <summary>
    /// Without a triggerObject a click does nothing at all: no sound, no analytics, no toggle.
    /// </summary>
    public virtual void trigger() {
        if (triggerObject) {
            if (GameManager.IsSoundFxActive() && buttonSound) {
                buttonSound.Play();
            }

            System.Collections.Generic.Dictionary<string, string> articleParams = new System.Collections.Generic.Dictionary<string, string>();
            articleParams.Add (GameManager.pressedButtonString, gameObject.name);
            
            FlurryCaller.FlurryLogEventWithParameters(GameManager.pressedButtonEvent, articleParams);

            // Builds a path from the button and up to two ancestors, e.g. "Play" under "Menu"
            // under "Root" gives "Root -> Menu -> Play".
            string buttonName = gameObject.name;
            GameObject objectIns = gameObject.transform.parent ? gameObject.transform.parent.gameObject : null;
            // Each pass prepends the current ancestor and climbs one level, stopping early when
            // there is no parent left.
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

            // Flipping the target here makes ButtonProperties show the matching sprite on the next
            // frame.
            triggerObject.SetActive(!triggerObject.activeInHierarchy);
        }
    }
}
