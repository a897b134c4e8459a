using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Facebook twitter caller.
/// 
/// This script is a bridge between FacebookTwitterManager and the Facebook and Twitter plugins.
/// </summary>
public class FacebookTwitterCaller : MonoBehaviour {

	public static void FBCallerFacebookInit(){

		Debug.Log("Trying to Init Facebook!");
		FacebookAndroid.init(true);
		FacebookAndroid.setSessionLoginBehavior(FacebookSessionLoginBehavior.SSO_WITH_FALLBACK);
		
	}

	public static void FBCallerTwitterInit(string consumerKey, string consumerSecret){

		TwitterAndroid.init(consumerKey,consumerSecret,"twitterplugin");

	}

	/// <summary>
	/// These capability checks always return false.
	/// </summary>
	public static bool FBCallerCanUserUseFacebookComposer(){
		return false;
	}
	
	public static bool FBCallerIsTweetSheetSupported(){
		return false;
	}

	public static bool FBCallerCanUserTweet(){
		return false;

	}

	public static void FBCallerShowTweetComposer(string status){
	
	}
	
	/// <summary>
	/// Posts the status update. Twitter method that Unity File calls.
	/// </summary>
	public static void FBCallerTwitterPostStatusUpdate(string status){
		// Without a login, only the login dialog is shown here.
		if (TwitterAndroid.isLoggedIn())
			TwitterAndroid.postStatusUpdate(status);
		else{
			TwitterAndroid.showLoginDialog(false);
		}
	}
	
	/// <summary>
	/// Facebooks the post dialog action. Facebook method that Unity File calls.
	/// </summary>
	public static void FBCallerShowFacebookShareDialog(Dictionary<string,object> parameters){

		// Each value is cast to string, and any non-string value throws InvalidCastException.
		Dictionary<string, string> parameterNew = new Dictionary<string,string>();

		foreach (KeyValuePair<string,object> pair in parameters){
			Debug.Log(pair.Key + " = " + (string)pair.Value);
			parameterNew.Add(pair.Key, (string)pair.Value);
		}
		FacebookAndroid.showFacebookShareDialog(parameters);
		Debug.Log("Show Facebook Share Dialog");
	}
}
