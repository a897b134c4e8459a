/*
 * Fixed strings for the tournament feature: a heart request message fragment and string keys for
 * tournament week, life requests and login state.
 */
using UnityEngine;

public class FBTournamentConstants : MonoBehaviour
{
    public static class Messages
    {
        /// <summary>
        /// Starts with a space so it can follow a name directly.
        /// </summary>
        public static string HeartRequestMessage = " requested hearth from you, help him!";
    }

    public static class PPStrings
    {
        public static string LifeRequestsSent = "LifeRequestsSentString";

        public static string UserHearthRequested = "UserHearthRequestedString";

        public static string TournamentWeek = "TournamentWeekString";

        public static string TournamentWeek_LastJoined = "TournamentWeekLastJoinedString";

        public static string UserLoginAuto = "UserLoginAuto";
    }
}
