/*
 * Picks the renderer's material on Awake: the Turkish one when GameManager reports Turkish, the
 * English one otherwise.
 */
using UnityEngine;

public class PlaneMeshChangerLang : MonoBehaviour {
    public Material turkish;
    public Material english;

    void Awake() {
        if(GameManager.GetSelectedSystemLanguage() == SystemLanguage.Turkish) {
            renderer.material = turkish;
        }
        else {
            renderer.material = english;
        }
    }
}
