/*
 * Keeps the tournament round number and its countdown, based on an online clock. Init zeroes
 * timeLeft and starts two coroutines. One polls a time service until it gets a valid timestamp,
 * then works out the round and the time left. The other waits for timeLeft to become non-zero and
 * then lowers it by one second each second. When the round differs from the last joined one, the
 * last round's list is requested from a Parse cloud function and a prize is given if the local
 * user is in it, with checkedTournamentWeek ordering those two coroutines.
 */
using UnityEngine;
using System.Collections;
using MiniJSON;
using System.Collections.Generic;
using Parse;
using System;

public class FBTournamentTimeManager : Singleton<FBTournamentTimeManager> {

	public static bool timeUpdated = false;

	/// <summary>
	/// End of the current round; it is moved forward in steps of daysInWeek days until it lies
	/// after the fetched time, and being static it keeps that value across Init calls.
	/// </summary>
	private static DateTime tournamentTime = new DateTime(2015, 1, 22, 0, 0, 0);
	/// <summary>
	/// Only tournamentWeek gets the initializer 1; tournamentWeek_LastJoined stays 0 until Init
	/// reads it from CryptoPlayerPrefs.
	/// </summary>
	private static int tournamentWeek_LastJoined, tournamentWeek = 1;
	private static int daysInWeek = 4;

	public static TimeSpan timeLeft = TimeSpan.Zero;
	private bool cdActive, checkedTournamentWeek;
	private Coroutine countdown, fetch;

	static string urlTimeAPI = "http://api.timezonedb.com/?zone=Europe/Istanbul&key=YOUR_TIMEZONEDB_KEY&format=json";

	static DateTime timeNow;

	List<object> users = new List<object>();

	void OnEnable(){
		Init();
	}

	void OnDisable(){
		cdActive = false;
		StopCoroutine(fetch);
		StopCoroutine(countdown);
	}

	public void Init(){
		tournamentWeek_LastJoined = CryptoPlayerPrefs.GetInt(FBTournamentConstants.PPStrings.TournamentWeek_LastJoined, 1);

		timeLeft = TimeSpan.Zero;
		fetch = StartCoroutine(_GetTimeOnline());

		// Init runs again at the end of every round, so the countdown that ran out is replaced by
		// one that waits for the new time.
		if(countdown != null){
			StopCoroutine (countdown);
		}
		cdActive = true;
		countdown = StartCoroutine (_TimeLeftActions ());
	}

	IEnumerator _TimeLeftActions()
	{
		// Polls every 0.1 s because Init zeroes timeLeft until _GetTimeOnline fills it in.
		while (timeLeft == TimeSpan.Zero) {
			yield return new WaitForSeconds (0.1f);
		}

		while(cdActive){
			// The count can go below zero; the label sees that and calls Init again.
			timeLeft = timeLeft.Subtract(new TimeSpan (0, 0, 1));
			yield return new WaitForSeconds (1);
		}
	}

	IEnumerator _GetTimeOnline(){

		while(true){

			// With no network it retries every half second; the loop ends only after a response
			// whose status is OK.
			if(Application.internetReachability == NetworkReachability.NotReachable){
				yield return new WaitForSeconds(0.5f);
			}
			else{
				WWW request = new WWW(urlTimeAPI);
				yield return request;

				Debug.Log (request.text);

				if(request.text != string.Empty){
					Dictionary<string, object> timeJson = Json.Deserialize(request.text) as Dictionary<string, object>;

					if(timeJson != null && timeJson["status"].ToString() == "OK"){
						Debug.Log("<color=green>Time Updated</color>");

						timeUpdated = true;

						// The timestamp is read as seconds since the Unix epoch.
						timeNow = ConvertUnixTimeStamp (timeJson["timestamp"].ToString());

						_CheckTournamentTimeLeft();
						break;
					}
					else
					{
						Debug.Log("<color=red>Time Not Available, Trying Again</color>");
						timeUpdated = false;
						yield return new WaitForSeconds(0.5f);
					}
				}
				else{
					Debug.Log("<color=red>Time Not Available, Trying Again</color>");
					timeUpdated = false;
					yield return new WaitForSeconds(0.5f);
				}
			}
		}
	}

	void _CheckTournamentTimeLeft(){

		// With 4-day rounds and a fetched time 9 days past tournamentTime, the week is incremented
		// three times (-9, -5 and -1 days) before 3 days remain.
		TimeSpan remaining = tournamentTime.Subtract(timeNow);

		if(remaining.TotalSeconds <= 0){
			_IncTournamentWeek();
			tournamentTime = tournamentTime.AddDays(daysInWeek);
			_CheckTournamentTimeLeft();
		} else {
			timeLeft = remaining;

			Debug.Log ("Current Tournament Week : " + tournamentWeek);

			if (tournamentWeek != tournamentWeek_LastJoined) {//Tournament Refreshed.  New Week is in session.
				Debug.Log ("New Week is Here! Controlling Last Weeks Results");
				CryptoPlayerPrefs.SetInt (FBTournamentConstants.PPStrings.TournamentWeek_LastJoined, tournamentWeek);
				// Clearing the flag and the list before both coroutines start makes the prize step
				// wait for this round's list.
				checkedTournamentWeek = false;
				users = new List<object>();
				StartCoroutine (CheckTournamentWeek_LastJoined ());
				StartCoroutine (TournamentLastWeek_GivePrize ());
			}
		}
	}

	DateTime ConvertUnixTimeStamp(string unixTimeStamp)
	{
		return new System.DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(System.Convert.ToDouble(unixTimeStamp));
	}

	void _ReadTournamentWeek(){
		tournamentWeek = CryptoPlayerPrefs.GetInt(FBTournamentConstants.PPStrings.TournamentWeek, 1);
	}

	static void _IncTournamentWeek(){
		tournamentWeek++;
		CryptoPlayerPrefs.SetInt(FBTournamentConstants.PPStrings.TournamentWeek, tournamentWeek);
	}

	IEnumerator CheckTournamentWeek_LastJoined(){

		int tryNo = 0;

		while(tryNo < 10){

			Debug.Log("<color=orange>Parse Checking last tournament</color>");

			// Retries only while there is at most one id, waiting 0, 1, 2 and more seconds between
			// tries.
			if(FBTournamentManager.fb_ids.Count > 1){
				Dictionary<string, object> weekList = new Dictionary<string, object>();
				weekList.Add("week", tournamentWeek_LastJoined);
				weekList.Add("ids", FBTournamentManager.fb_ids);
				
				// With fewer than four ids, no week list is requested, and there is no prize.
				if(FBTournamentManager.fb_ids.Count < 4){
					checkedTournamentWeek = true;
					yield return true;
					break;
				}
				
				// The continuation runs when the cloud call ends; the coroutine breaks out at once
				// without waiting for it.
				ParseCloud.CallFunctionAsync<object> ("getweeklist", weekList).ContinueWith (t => {
					if (!t.IsFaulted && t.Result is List<object>){
						Debug.Log("Get Week List Result is List of Objects");
						users = t.Result as List<object>;
					}
					else if(!t.IsFaulted && Convert.ToInt32(t.Result) == 0){
						Debug.Log("Get Week List Result is 0");
					}
					else{
						Debug.Log("Get Week List Result is SomethingElse");
					}
					
					// TournamentLastWeek_GivePrize polls this flag before reading users.
					checkedTournamentWeek = true;
				} );
				
				break;
			}
			else{
				yield return new WaitForSeconds(tryNo);
				tryNo++;
			}
		}
		// No ids came in ten tries: there is no prize to look for.
		if(tryNo == 10){
			checkedTournamentWeek = true;
		}
		yield return false;
	}

	IEnumerator TournamentLastWeek_GivePrize(){

		while(!checkedTournamentWeek){
			yield return new WaitForSeconds(1);
		}

		// Index i is the user's place in the returned list, and it is passed on as the prize
		// position.
		for(int i = 0; i < users.Count; i++){
			ParseObject userParse = users[i] as ParseObject;
			Debug.Log("Iteration : " + i + " Id: " + userParse.Get<string>("fb_id"));
			if(userParse.Get<string>("fb_id") == FBTournamentManager.userMe.userID){
				Singleton<FBTournamentManager>.Instance.TournamentGivePrize(i);
			}
		}
	}

	/// <summary>
	/// -1 means the online time has not been fetched yet; FBTournamentUser sends this value as the
	/// week to the score function.
	/// </summary>
	public static int GetTournamentWeek(){
		if(timeUpdated){
			return tournamentWeek;
		}
		else
		{
			return -1;
		}
	}

	/// <summary>
	/// Cast to int, so any fractional second is dropped.
	/// </summary>
	public static int GetTournamentTimeLeftInSeconds(){
		return (int)timeLeft.TotalSeconds;
	}
}
