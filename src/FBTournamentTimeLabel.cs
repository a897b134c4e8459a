/*
 * Shows the tournament countdown in a UILabel each frame. It reads the static time left that
 * FBTournamentTimeManager keeps and picks Turkish or English text from the selected language. The
 * label is empty and red when there is no tournament, grey while the time is still being fetched,
 * and cyan when it shows the remaining time.
 */
using UnityEngine;

public class FBTournamentTimeLabel : MonoBehaviour {

	UILabel label;
	string time = string.Empty;

	private void Awake () {
		label = GetComponent<UILabel> ();
	}

	void Update () {
		if(!FBTournamentManager.tournamentAvailable){
			label.text = string.Empty;
			label.color = Color.red;
		}
		else if(FBTournamentTimeManager.timeLeft == System.TimeSpan.Zero){
			if(GameManager.GetSelectedSystemLanguage() == SystemLanguage.Turkish){
				label.text = "Hesaplanıyor..";
			}
			else{
				label.text = "Calculating Time Left..";
			}
			label.color = Color.grey;
		}
		else{
			if(FBTournamentTimeManager.timeLeft.TotalSeconds > 0){
				if(GameManager.GetSelectedSystemLanguage() == SystemLanguage.Turkish){
					// Days, hours and minutes are left out when they are zero, but seconds always
					// show; for example 0 days, 2 hours, 0 minutes and 5 seconds gives "2 hours 5
					// seconds left".
					time = (FBTournamentTimeManager.timeLeft.Days > 0 ? FBTournamentTimeManager.timeLeft.Days.ToString() + " gün " : string.Empty) +
						(FBTournamentTimeManager.timeLeft.Hours > 0 ? FBTournamentTimeManager.timeLeft.Hours.ToString() + " saat " : string.Empty) +
							(FBTournamentTimeManager.timeLeft.Minutes > 0 ? FBTournamentTimeManager.timeLeft.Minutes.ToString() + " dakika " : string.Empty) +
							FBTournamentTimeManager.timeLeft.Seconds.ToString() + " saniye kaldı";
					label.text = time;
				}
				else{
					time = (FBTournamentTimeManager.timeLeft.Days > 0 ? FBTournamentTimeManager.timeLeft.Days.ToString() + " days " : string.Empty) +
						(FBTournamentTimeManager.timeLeft.Hours > 0 ? FBTournamentTimeManager.timeLeft.Hours.ToString() + " hours " : string.Empty) +
							(FBTournamentTimeManager.timeLeft.Minutes > 0 ? FBTournamentTimeManager.timeLeft.Minutes.ToString() + " minutes " : string.Empty) +
							FBTournamentTimeManager.timeLeft.Seconds.ToString() + " seconds left";
					label.text = time;
				}
			}
			else{
				// Init sets timeLeft back to zero at once, so from the next frame the label shows
				// the calculating text until the new time is fetched.
				Singleton<FBTournamentTimeManager>.Instance.Init();
			}
			label.color = Color.cyan;
		}
	}
}
