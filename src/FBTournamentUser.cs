/*
 * One friend's entry in the tournament list. SetUser stores the id and names, requests the profile
 * picture through a Facebook graph call and the score through Parse cloud calls. A coroutine then
 * polls every two seconds until the score is no longer -1 and reports it to FBTournamentManager
 * for sorting; SetRank later places the entry. The picture comes in two steps: the graph call
 * returns a URL, then a download turns the texture into a sprite.
 */
using Parse;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FBTournamentUser : MonoBehaviour
{

		public TextMesh userRankLabel;
		public TextMesh userNameLabel;
		public TextMesh userScoreLabel;
		public Sprite[] rankIcons;
		public SpriteRenderer rankIconRenderer;
		[HideInInspector]
		public string userID = string.Empty;
		[HideInInspector]
		public string userName = string.Empty;
		[HideInInspector]
		public string userLastName = string.Empty;
		private int userRank;
		private int userScore = -1;
		private bool lifeRequested;
		private bool userUpdated;
		[HideInInspector]
		public Sprite userPicture;
		public SpriteRenderer userPictureSprite;

		public	void SetUser (string ID, string name, string last_name)
		{
				userNameLabel.text = name;
				userScoreLabel.text = string.Empty;

				userID = ID;
				userName = name;
				userLastName = last_name;

				_FB_ReadPicture ();
				_Parse_ReadScore ();

				StartCoroutine (CheckScore ());
		}

		public	void UpdateScore ()
		{
				// -1 is the unknown score CheckScore waits on until the server answers.
				userScore = -1;
				_Parse_ReadScore ();

				StartCoroutine (CheckScore ());
		}

		public	void SetRank (int rank)
		{
				userRank = rank;
				// Renames the GameObject after its rank.
				name = userRank.ToString ();
			userRankLabel.text = userRank+1+".";
			// Ranks start at zero: rank 0 shows "1." and uses the first icon, and only ranks 0 to
			// 2 get an icon.
			rankIconRenderer.sprite = userRank <= 2 ? rankIcons [userRank] : null;
		}

		public	int GetUserScore ()
		{
				return userScore;
		}

		IEnumerator CheckScore ()
		{
				while (true) {
						if (userScore != -1) {
								// The manager receives each score only once per SetUser or
								// UpdateScore call, because the loop breaks after reporting.
								Singleton<FBTournamentManager>.Instance.GatherAndSortUsers (userID, userScore);

								userNameLabel.text = userName + " \n " + userLastName;
								userScoreLabel.text = userScore.ToString ();
								break;
						} else {
								yield return new WaitForSeconds (2);
						}
				}
		}
	
		void _ReadLifeRequestStatus ()
		{
				lifeRequested = CryptoPlayerPrefsX.GetBool (FBTournamentConstants.PPStrings.UserHearthRequested + "_" + userID, false);
		}

		
		void _FB_ReadPicture ()
		{
				// redirect=false makes the graph call return JSON with the picture URL under
				// data.url instead of the image itself.
				string graphPath = "/" + userID + "/picture?redirect=false";
				Facebook.instance.graphRequest (graphPath, _ReadPictureCallback);
		}

	 void _Parse_ReadScore ()
		{
				Debug.Log ("Parse Read Score for user: " + userID);

				Dictionary<string, object> userObjectPair = new Dictionary<string, object> ();
				userObjectPair.Add ("id", userID);
				userObjectPair.Add ("week", FBTournamentTimeManager.GetTournamentWeek ());

				// Either continuation may set userScore; CheckScore takes the value on its next
				// poll once it is no longer -1.
				ParseCloud.CallFunctionAsync<int> ("getscore", userObjectPair).ContinueWith (t => {
						Debug.Log ("Parse Score Callback. Result is: " + t.Result);

						userScore = t.Result;
				});

				ParseCloud.CallFunctionAsync<object> ("getscore", userObjectPair).ContinueWith (t => {
			Debug.Log("Parse Object Score Callback. Result is: " + t.Result);
			userScore = Convert.ToInt32(t.Result);
		});
	}

		void _ReadPictureCallback (string resultString, object resultObj)
		{
				var resultDic = resultObj as Dictionary<string, object>;

				var data = resultDic ["data"] as Dictionary<string, object>;
				var src = data ["url"].ToString ();

				StartCoroutine (_DownloadPicture (src));
		}


		IEnumerator _DownloadPicture (string url)
		{
				WWW request = new WWW (url);
				yield return request;

				// Uses the full texture with its pivot at the centre.
				userPicture = Sprite.Create (request.texture, new Rect (0, 0, request.texture.width, request.texture.height), new Vector2 (0.5f, 0.5f));
				userPictureSprite.sprite = userPicture;
				request.Dispose ();
		}
}
