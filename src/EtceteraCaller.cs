using UnityEngine;


/// <summary>
/// Etcetera caller.
/// 
/// Call or Method should be here for Etcetera plugin activation and usage.
/// </summary>
public class EtceteraCaller : MonoBehaviour{

	#region Cross platform methods
	
	/// <summary>
	/// Several methods here have empty bodies, so calling them does nothing.
	/// </summary>
	public static void EtceteraSetBadgeCount( int badgeCount ){}

	/// <summary>
	/// Etceteras the ask for review.
	/// </summary>
	public static void EtceteraAskForReview (string title, string message, string iTunesAppId, bool isAmazon){}

	/// <summary>
	/// Etceteras the ask for review.
	/// </summary>
	public static void EtceteraAskForReview(int launchCount, float hoursBetweenPrompts, string title, string message, string iTunesAppId, bool isAmazon){}
	
	/// <summary>
	/// Etceteras the show alert with title message and buttons.
	/// </summary>
	public static void EtceteraShowAlertWithTitleMessageAndButtons (string title, string message, string[] buttons ){

		// Only one or two buttons count as valid. Any other count is only logged, and no alert is
		// shown for any count.
		if (buttons.Length == 1) {
		} else if (buttons.Length == 2) {
		} else {
			Debug.Log("Etcetera Button Error : Total button count is " + buttons.Length );
		}
	}

	/// <summary>
	/// Etceteras the show web page.
	/// </summary>
	public static void EtceteraShowWebPage( string url, bool showControls ){
		// showControls is ignored. The page opens through Application.OpenURL.
		Application.OpenURL(url);	
	}
	
	public static void EtceteraShowMailComposer(string toAdress, string subject, string body, bool isHTML){
		
	}
	
	public static void EtceteraShowProgressDialog(string title, string message){}
	
	public static void EtceteraHideProgressDialog(){}

	#endregion
}
