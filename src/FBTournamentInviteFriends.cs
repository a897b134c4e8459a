/*
 * Builds a tournament invitation in Turkish or English with a store link and hands it to the
 * Facebook share dialog when the object is clicked.
 */
using UnityEngine;
using System.Collections.Generic;

public class FBTournamentInviteFriends : MonoBehaviour
{

    void OnClick()
    {
        Share();
    }

    void Share()
    {

        string appUrl = "https://play.google.com/store/apps/details?id=syritia.game.dolmusdriver";

        string description, caption;

        // Only Turkish gets Turkish text; every other language falls back to English.
        if (GameManager.GetSelectedSystemLanguage() == SystemLanguage.Turkish)
        {
            description = "Büyük ödülü kazanma şansı için hemen benimle turnuvada yarış! #dolmusdriver #syritia " + appUrl;
            caption = "iOS/Android Yarış Oyunu";
        }
        else
        {
            description = "Join the tournament with me to win the big prize! #dolmusdriver #syritia " + appUrl;
            caption = "iOS/Android Racing Game";
        }

        // The share dialog receives the link, name, caption and description; the link also appears
        // at the end of the description.
        Dictionary<string, object> shareData = new Dictionary<string, object>
        {
            { "link" , appUrl},
            { "name","Dolmus Driver"},
            { "caption" , caption},
            { "description" , description }
        };

        if (FacebookTwitterCaller.FBCallerCanUserUseFacebookComposer())
        {
            FacebookTwitterCaller.FBCallerShowFacebookShareDialog(shareData);
        }
        else
        {
            FacebookTwitterCaller.FBCallerShowFacebookShareDialog(shareData);
        }

    }
}
