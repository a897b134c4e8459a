/*
 * When enabled, unless paused, it compares total distance with the stored record and saves it if
 * higher. On a new record it shows the label and reports the score when the social user is signed
 * in. It then sends the distance to the tournament manager and writes it, followed by " M", into
 * the GUIText.
 */
using UnityEngine;

public class TotalDistance : MonoBehaviour 
{
	public bool isRecordLabel;
	private bool isRecordAchieved;
	public GameObject newRecordLabel;
	public bool isPause;
	
	void OnEnable()
	{
		if (!isPause)
		{
			// Cleared on each enable, so the label shows only for the run that set the record.
			isRecordAchieved = false;
			if(isRecordLabel)
			{
				int totalDistance= GameManager.getTotalDistance();
				if(totalDistance > GameManager.GetDistanceRecord())
				{
					GameManager.SetDistanceRecord(totalDistance);
					isRecordAchieved = true;
				}
			}
			if (isRecordAchieved)
			{
				newRecordLabel.SetActive(true);
				string leaderboardID = "NOT DEFINED IN ANDROID";

				if (Social.localUser.authenticated)
				{
					Debug.Log ("Reporting score " + GameManager.getTotalDistance() + " on leaderboard " + leaderboardID);
					Social.ReportScore(GameManager.getTotalDistance(), leaderboardID,
					                   success => {
						Debug.Log (success ? "Reported total distance successfully" : "Failed to report distance");
					});
				}
			}
			else if (newRecordLabel)
			{
				// The label is null-checked only on this path; a new record uses it without a
				// check.
				newRecordLabel.SetActive(false);
			}
		}

		FBTournamentManager.Parse_SendScore(GameManager.getTotalDistance());

		guiText.text = GameManager.getTotalDistance().ToString() + " M";
	}
}
