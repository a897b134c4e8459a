/*
 * Shows a panel during a run that names the next friend to overtake and the metres left to reach
 * that friend's score. Start begins just past the end of the friend list. Each _UpdateRank call
 * steps one rank down and loads that friend's picture, name and score. Update counts the gap down
 * against the run's total distance and moves to the next target once the gap reaches zero. It
 * hides the panel when the rank drops below zero.
 */
using UnityEngine;

public class FBTournamentInGame : MonoBehaviour
{

    public GameObject targetPanel;

    public TextMesh spaceBetweenLabel;

    public TextMesh userNameLabel;

    public SpriteRenderer targetUserPic;

    private FBTournamentUser targetUser;

    private Vector3 posOut = new Vector3(-4f, 0f, 0f);

    private Vector3 posIn = new Vector3(-2f, 0f, 0f);

    private int targetDistance;

    private int spaceBetweenTarget;

    private bool updateSpaceLabel = true;

    private int currentRank;

    void Start()
    {

        targetPanel.transform.localPosition = posOut;

        if (!FBTournamentManager.tournamentActive)
            return;

        // With 3 friends the rank starts at 3, so the first _UpdateRank call targets rank 2.
        currentRank = FBTournamentManager.friendsCount;
        _UpdateRank();
    }

    void Update()
    {

        if (!FBTournamentManager.tournamentActive)
            return;

        if (currentRank < 0)
        {
            targetPanel.transform.localPosition = posOut;
            return;
        }

        // Zero or less means the target was reached. spaceBetweenTarget changes only in
        // _UpdateRank or the branch below, so a user with an empty userID leaves it at zero or
        // less, and the next frame steps down again.
        if (spaceBetweenTarget <= 0)
        {
            Debug.Log("Total Distance: " + GameManager.getTotalDistance() + " spaceBetweenTarget : " + spaceBetweenTarget);
            targetPanel.transform.localPosition = posIn;

            _UpdateRank();
        }


        else if (spaceBetweenTarget > 0)
        {
            // Example: a target score of 500 and a distance of 120 give 380, shown as "380 M".
            spaceBetweenTarget = targetDistance - GameManager.getTotalDistance();

            spaceBetweenLabel.text = spaceBetweenTarget.ToString() + " M";
        }
    }

    void _UpdateRank()
    {
        currentRank--;
        Debug.Log("<color=orange>Rank Decreased to: " + currentRank + "</color>");
        targetUser = FBTournamentManager.GetFriendUser(currentRank);

        if (targetUser.userID != string.Empty)
        {
            targetUserPic.sprite = targetUser.userPicture;
            userNameLabel.text = targetUser.userName.ToUpper() + "\n" + targetUser.userLastName.ToUpper();

            targetDistance = targetUser.GetUserScore();
            spaceBetweenTarget = targetDistance - GameManager.getTotalDistance();
        }

        Debug.Log("<color=green>Changed target user: " + targetUser.userName + " Distance: " + targetDistance + " Space Between: " + spaceBetweenTarget + "</color>");
    }

}
