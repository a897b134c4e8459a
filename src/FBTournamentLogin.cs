/*
 * Starts the Facebook login through the tournament manager singleton when clicked.
 */
using UnityEngine;

public class FBTournamentLogin : MonoBehaviour {

    void OnClick()
    {
        Singleton<FBTournamentManager>.Instance.FBLogin();
    }

}
