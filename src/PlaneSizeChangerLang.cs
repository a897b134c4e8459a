/*
 * Sets this object's local scale on Awake to sizeTR when GameManager reports Turkish, sizeEN
 * otherwise.
 */
using UnityEngine;

public class PlaneSizeChangerLang : MonoBehaviour {
    public Vector3 sizeEN;
    public Vector3 sizeTR;

    void Awake() {
        if(GameManager.GetSelectedSystemLanguage() == SystemLanguage.Turkish) {
            transform.localScale = sizeTR;
        }
        else {
            transform.localScale = sizeEN;
        }
    }
}
