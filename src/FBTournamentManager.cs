/*
 * Runs a weekly friends leaderboard: after a Facebook login it fetches the player's profile and
 * friend list, builds one FBTournamentUser row per unique id, sends the collected profiles to a
 * Parse cloud function, and later ranks the rows by score. Two counters order the asynchronous
 * work. fbRequestsLeft counts down the two Graph requests before the upload, and queriesLeft
 * counts down score replies before the rows are ranked and the grid is shown. The collections are
 * static so that static callers such as Parse_SendScore and GetFriendUser can reach them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Parse;
using Prime31;
using UnityEngine;
using Random = UnityEngine.Random;

public class FBTournamentManager : Singleton<FBTournamentManager>
{
    /// <summary>
    /// The count includes the player's own id, so the player plus three friends gives 4 ids and
    /// makes the tournament available.
    /// </summary>
    public const int MIN_USERS = 4;

    public GameObject shade;

    [HideInInspector]
    public string[] SentLifeRequests;

    public static int friendsCount = 0;
    public static bool tournamentAvailable = false;

    public static FBTournamentUser userMe = null;

    /// <summary>
    /// fb_users holds the raw Graph dictionaries of newly created rows only, and fb_ids holds their
    /// ids in creation order.
    /// </summary>
    public static List<object> fb_users = new List<object>();
    public static List<string> fb_ids = new List<string>();

    /// <summary>
    /// friends maps an id to its row. friend_scores maps an id to its latest score, and after
    /// SortDictionary its order is the rank order.
    /// </summary>
    private static Dictionary<string, FBTournamentUser> friends = new Dictionary<string, FBTournamentUser>();
    private static Dictionary<string, int> friend_scores = new Dictionary<string, int>();

    public static bool tournamentActive = false;
    public Transform userParent;

    public GameObject prefab_FBTournamentUser;

    public UIGrid usersGrid;

    private bool loggedIn = false;
    private string userMeId = string.Empty;

    /// <summary>
    /// One count for the profile request and one for the friends request.
    /// </summary>
    private int fbRequestsLeft = 2;
    /// <summary>
    /// Stays at -1 until both Graph requests finish, then becomes the number of rows whose scores
    /// are awaited.
    /// </summary>
    private int queriesLeft = -1;

    public GameObject prizePopUp;
    public UILabel prizeLabel;
    public GameObject[] prizeImages;

    /// <summary>
    /// Blocks a second login dialog while one is pending. The login callback, the failure handler
    /// or the 7 second timeout clears it.
    /// </summary>
    private bool FBLoginActive;

    private void Awake()
    {
        fb_users = new List<object>();
        fb_ids = new List<string>();
        friends = new Dictionary<string, FBTournamentUser>();
        friend_scores = new Dictionary<string, int>();
        // A blank user stands in for the player until the profile callback replaces it with the
        // real row.
        userMe = new FBTournamentUser();


        fbRequestsLeft = 2;
        queriesLeft = -1;
        loggedIn = false;
        tournamentActive = false;
        tournamentAvailable = false;
        friendsCount = 0;
        // The internet check sets the flag and the time check can only clear it, so the order of
        // these two calls matters.
        _ControlInternetAccess();
        _ControlTimeUpdate();
        // When either check fails, Invoke runs this whole method again one second later, resetting
        // all state on every retry until both pass.
        if (tournamentActive)
            FacebookTwitterCaller.FBCallerFacebookInit();
        else
            Invoke("Awake", 1f);
    }

    private void OnEnable()
    {
        // Subscribed here and removed in OnDisable, so a disabled manager gets no login events.
        FacebookManager.sessionOpenedEvent += _FBLoginCallback;
        FacebookManager.loginFailedEvent += _FBLoginFailed;
    }

    private void OnDisable()
    {
        FacebookManager.sessionOpenedEvent -= _FBLoginCallback;
        FacebookManager.loginFailedEvent -= _FBLoginFailed;
    }

    private void _ControlInternetAccess()
    {
        tournamentActive = Application.internetReachability != NetworkReachability.NotReachable;
    }

    private void _ControlTimeUpdate()
    {
        tournamentActive = tournamentActive && FBTournamentTimeManager.timeUpdated;
    }

    public void FBLogin()
    {
		if (!tournamentActive)
            return;

        if (FBLoginActive == false)
        {
            FacebookAndroid.loginWithReadPermissions(new[] {"public_profile, user_friends, email"});
            FBLoginActive = true;
            shade.SetActive(true);
            // The timeout only clears the flag and the shade, so a session event that arrives
            // later is still handled by _FBLoginCallback.
            Invoke("_FBLoginTimeout", 7f);
        }
    }

    private void _FBLoginCallback()
    {
        Debug.Log("Login Callback");
        // Makes the callback's work run once even if the session event fires again.
        if (loggedIn)
            return;
        loggedIn = true;

        Debug.Log("Login Succeed Requesting Me");

        shade.SetActive(true);

        FBLoginActive = false;

        Singleton<TournamentScreenManager>.Instance.FBLoginComplete();
        // Both requests go out together. Each callback decrements fbRequestsLeft, and whichever
        // finishes second triggers _FB_RequestsDone.
        _FB_RequestMe();
        _FB_RequestFriendsAll();
    }

    private void _FBLoginFailed(P31Error error)
    {
        Debug.Log("Login Failed Error: ");
        Utils.logObject(error);
        FBLoginActive = false;
        shade.SetActive(false);
    }

    private void _FBLoginTimeout()
    {
        FBLoginActive = false;
        shade.SetActive(false);
    }

    private void _FB_RequestsDone()
    {
        // Only the second caller gets through: the first callback takes the count from 2 to 1, and
        // the second takes it to 0.
        if (fbRequestsLeft == 0)
        {
            // One score reply is expected per row, own row included.
            queriesLeft = fb_ids.Count;
            friendsCount = fb_ids.Count;
            tournamentAvailable = fb_ids.Count >= MIN_USERS;
            Singleton<TournamentScreenManager>.Instance.FriendsNeeded(!tournamentAvailable);
            _Parse_CreateUser();
        }
    }

    //NGUI METHODS
    private bool _CreateUser(string ID, string name, string last_name)
    {
        // A repeated id returns false, so callers skip adding the same profile to fb_users twice.
        if (!friends.ContainsKey(ID))
        {
            Debug.Log("Creating User: " + name + " With Id: " + ID);
            GameObject temp = Instantiate(prefab_FBTournamentUser, transform.position, Quaternion.identity) as GameObject;

            temp.transform.parent = userParent;

            // Placed far off-screen until the grid lays it out.
            temp.transform.localPosition = new Vector3(1000, 1000, transform.localPosition.z);
            FBTournamentUser script = temp.GetComponent<FBTournamentUser>();

            script.SetUser(ID, name, last_name);
            fb_ids.Add(ID);
            friends.Add(ID, script);

            // Works only because the profile callback sets userMeId before calling this method.
            if (ID == userMeId)
                userMe = script;
            return true;
        }
        return false;
    }

    //FB METHODS
    private void _FB_RequestMe()
    {
        // Once the player's id is known, the profile is not requested again.
        if (userMeId != string.Empty)
            return;

        string queryString = "me?fields=first_name,last_name,id,email";
        Facebook.instance.graphRequest(queryString, HTTPVerb.GET, _FB_RequestMeCallback);
    }

    private void _FB_RequestFriendsAll()
    {
        string queryString = "/me/friends?fields=first_name,last_name,id,email";
        Facebook.instance.graphRequest(queryString, HTTPVerb.GET, _FB_RequestFriendsAllCallback);
    }

    /// <summary>
    /// A repeated id replaces its score but still decrements queriesLeft. At zero the scores are
    /// sorted and ranks given by position. For example, {a:30, b:90, c:60} ranks b 0, c 1 and a 2.
    /// </summary>
    public void GatherAndSortUsers(string id, int score)
    {
        if (friend_scores.ContainsKey(id))
        {
            friend_scores.Remove(id);
        }
        friend_scores.Add(id, score);
        queriesLeft--;

        if (queriesLeft == 0)
        {
            friend_scores = SortDictionary(friend_scores);

            for (int i = 0; i < friend_scores.Count; i++)
            {
                string key = friend_scores.ElementAt(i).Key;
                // The lookup throws if a score arrives for an id that has no row.
                friends[key].SetRank(i);
            }

            UpdateGrid();
            shade.SetActive(false);
        }
    }

    //PARSE METHODS
    private void _Parse_CreateUser()
    {

        Dictionary<string, object> pFunctionParams = new Dictionary<string, object>();
        pFunctionParams.Add("users", fb_users);
        // The continuation is empty, so the result of the call is not used.
        ParseCloud.CallFunctionAsync<string>("createuser",pFunctionParams).ContinueWith(t =>
        {
        });
    }

    public static void Parse_SendScore(int score)
    {
		Debug.Log("Parse_SendScore internet control");
        if (Application.internetReachability == NetworkReachability.NotReachable)
            return;
        
        Debug.Log("Parse_SendScore UserId Control. UserMe Id: " + userMe.userID);
        if (userMe.userID == string.Empty)
            return;
         
        Debug.Log("Sending Score. New Score : " + score + " Last Score : " + userMe.GetUserScore());

        // Compares against the score the player's row holds locally, and sends only a strictly
        // higher score.
        if (score > userMe.GetUserScore())
        {
        
        Debug.Log("Sending Score To Parse");

        
        Dictionary<string, object> pFunctionParams = new Dictionary<string, object>();
        pFunctionParams.Add("id", userMe.userID);
        pFunctionParams.Add("week", FBTournamentTimeManager.GetTournamentWeek());
        pFunctionParams.Add("score", score);

        ParseCloud.CallFunctionAsync<string>("updatescore", pFunctionParams).ContinueWith(t =>
        {
            Debug.Log("Sent Score To Parse: " + t.Result);
        });
        }
        else
        {
            Debug.Log("Sending Score To Parse -> Score on server is higher, not sending");
        }
    }

    private void _Parse_SendScore()
    {
        Dictionary<string, object> pFunctionParams = new Dictionary<string, object>();
        pFunctionParams.Add("id", userMe.userID);
        pFunctionParams.Add("week", FBTournamentTimeManager.GetTournamentWeek());
        pFunctionParams.Add("score", Random.Range(50, 150));

        ParseCloud.CallFunctionAsync<string>("updatescore", pFunctionParams).ContinueWith(t =>
        {
        });
    }

    //CALLBACKS
    private void _FB_RequestMeCallback(string resultString, object resultObj)
    {
        Utils.logObject(resultObj);
        if (resultObj == null)
            return;

        // The id, first_name and last_name fields are read by key from the Graph response
        // dictionary.
        var data = resultObj as Dictionary<string, object>;
        if (data["id"] != null)
        {
            // Set before _CreateUser so that the new row is recognised and stored as userMe.
            userMeId = data["id"].ToString();
            bool userCreated = _CreateUser(data["id"].ToString(), data["first_name"].ToString(),
                                           data["last_name"].ToString());

            // When the id already had a row, the counter is not decremented here.
            if (userCreated)
            {
                // These extra fields travel with the profile in the batch sent to createuser.
                data.Add("platformname", Application.platform.ToString());
                data.Add("paidstatus", StoreScript.boughtIA ? "Premium":"Normal");

                fb_users.Add(data);

                fbRequestsLeft--;
                _FB_RequestsDone();
            }
        }
        else
        {
            // The profile is requested again each time the id comes back null.
            Debug.Log("Request Me Response is null. Requesting again");
            _FB_RequestMe();
        }
    }

    private void _FB_RequestFriendsAllCallback(string resultString, object resultObj)
    {
        Utils.logObject(resultObj);
        if (resultObj == null)
            return;

        var data = resultObj as Dictionary<string, object>;
        if (data["data"] != null)
        {
            var friendsData = data["data"] as List<object>;
            foreach (var friend in friendsData)
            {
                var friend_data = friend as Dictionary<string, object>;
                bool userCreated = _CreateUser(friend_data["id"].ToString(), friend_data["first_name"].ToString(),
                                               friend_data["last_name"].ToString());
                if (userCreated)
                {
                    // The raw friend dictionary is queued as it is, without the platform and
                    // paid-status fields added to the player's own profile.
                    fb_users.Add(friend);
                }
            }

            // Decremented once for the whole list, however many friends it contained.
            fbRequestsLeft--;
            _FB_RequestsDone();
        }
        else
        {
            // The friends request is repeated each time the response has no data field.
            _FB_RequestFriendsAll();
        }
    }

    /// <summary>
    /// The rank is 0-based. Scores are refreshed first, which restarts the countdown in
    /// GatherAndSortUsers.
    /// </summary>
    public void TournamentGivePrize(int rank)
    {
        UpdateUserScores();

        // Indexed by rank: 0 gets 110000, 1 gets 65000 and 2 gets 30000.
        var rankMoneys = new int[] { 110000, 65000, 30000 };

        switch (rank)
        {
            case 0:
                // First place pays coins and shows image 1 if the fourth driver is already open.
                // Otherwise it unlocks the driver through BuyAbi and shows image 0 instead.
                if(PlayerManager.isDriver4Open())
                {
                    prizePopUp.SetActive(true);
                    if (GameManager.GetSelectedSystemLanguage() == SystemLanguage.Turkish)
                    {
                        prizeLabel.text = "Turnuvada 1. Oldun ve\nBüyük Ödül, " + rankMoneys[0] + " Para Kazandın.";
                    }
                    else
                    {
                        prizeLabel.text = "You've Become First in Tournament\nAnd Won " + rankMoneys[0] + " Coins";
                    }
                    ActivatePrizeImage(1);
                    PlayerManager.GainMoney(rankMoneys[rank]);
                }
                else
                {
                    Singleton<BuyAbi>.Instance.BuyAbiSucceed();
                    prizePopUp.SetActive(true);
                    if (GameManager.GetSelectedSystemLanguage() == SystemLanguage.Turkish)
                    {
                        prizeLabel.text = "Turnuvada 1. Oldun ve\nBüyük Ödül, Noel Abiyi Kazandın";
                    }
                    else
                    {
                        prizeLabel.text = "You've Become First in Tournament\nAnd Won The New Driver";
                    }
                    ActivatePrizeImage(0);
                }
                break;
            case 1:
            // For example, rank 1 pays 65000 and shows image 2, and rank 2 pays 30000 and shows
            // image 3.
            case 2:
                prizePopUp.SetActive(true);
                if (GameManager.GetSelectedSystemLanguage() == SystemLanguage.Turkish)
                {
                    prizeLabel.text = "Turnuvada " + (rank + 1) + ". Oldun ve\n" +  rankMoneys[rank] + " Para Kazandın.";
                }
                else
                {
                    prizeLabel.text = "You've Become " + (rank + 1) + ". in Tournament\nAnd Won " + rankMoneys[rank] + " Coins";
                }
                PlayerManager.GainMoney(rankMoneys[rank]);
                ActivatePrizeImage(1 + rank);
                break;
            // Every other rank, negative ones included, gets only the message and no reward.
            default:
                prizePopUp.SetActive(true);
                if (GameManager.GetSelectedSystemLanguage() == SystemLanguage.Turkish)
                {
                    prizeLabel.text = "Turnuvada İlk 3'e Giremedin.\nVazgeçme, Tekrar Dene. Harika ödüller seni bekliyor.";
                }
                else
                {
                    prizeLabel.text = "You didn't get in the top tree. \nDon't give up, try harder this week.\nPrizes are waiting for you!";
                }
                // Index 99 matches no image in an array shorter than 100, so all prize images are
                // hidden.
                ActivatePrizeImage(99);
                break;
        }
        Singleton<TournamentScreenManager>.Instance.ControlAbiBought();
    }

    /// <summary>
    /// Turns on exactly the image at index and turns off the rest. An index outside the array hides
    /// them all.
    /// </summary>
    private void ActivatePrizeImage(int index)
    {
        for (int i = 0; i < prizeImages.Length; i++)
        {
            prizeImages[i].SetActive(i == index);   
        }
    }

    public void UpdateUserScores()
    {
        // Every re-read score counts down again, so the last one sorts the rows anew.
        queriesLeft = friends.Count;
        foreach (KeyValuePair<string, FBTournamentUser> item in friends)
        {
            item.Value.UpdateScore();
        }
    }

    public void UpdateGrid()
    {
        usersGrid.enabled = true;
    }

    /// <summary>
    /// Ranks index into friend_scores by position, so they are meaningful only after
    /// GatherAndSortUsers has sorted it. A negative rank returns a new blank user. A rank past the
    /// end throws from ElementAt.
    /// </summary>
    public static FBTournamentUser GetFriendUser(int rankOfUser)
    {
        Debug.Log("Requesting user on rank: " + rankOfUser);

        if (rankOfUser >= 0)
        {
            return friends[friend_scores.ElementAt(rankOfUser).Key];
        }
        else
        {
            return new FBTournamentUser();
        }
    }

    private Dictionary<string, int> SortDictionary(Dictionary<string, int> members)
    {
        List<KeyValuePair<string, int>> scoresList = members.ToList();

        // The comparer's parameters are swapped so each pair is compared in reverse, sorting
        // scores high to low, for example 90, 60, 30.
        scoresList.Sort((nextPair, firstPair) => firstPair.Value.CompareTo(nextPair.Value));

        // The dictionary is rebuilt in sorted order, which callers read back by position with
        // ElementAt.
        return scoresList.ToDictionary(keyItem => keyItem.Key, valueItem => valueItem.Value);
    }
}
