/*
 * Each request stores its pending reward in a per-channel field; the plug-in's completion event
 * then reads and clears that field, and a stored flag stops a second grant for the same offer.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shares and tweets for rewards, through FacebookTwitterCaller. A reward is granted once, when the
/// plug-in reports the share or tweet done: 10 horns for the horn offers, moneyReward coins for the
/// coin offers. ShareForShare and TweetForAbi grant nothing here; BuyAbi unlocks its driver itself.
/// </summary>
public class FacebookTwitterManager : Singleton<FacebookTwitterManager> {

	/// <summary>
	/// None makes a completion grant nothing.
	/// </summary>
	enum Reward {
		None,
		Horn,
		Money
	}

	public string twitterConsumerKey;
	public string twitterConsumerSecret;
	public string tweetText;
	public string shareLink;
	public string shareName;
	public string shareCaption;
	public string shareDescription;
	public int moneyReward = 1000;

	/// <summary>
	/// Only the latest request per channel counts: a second share before the first completes
	/// overwrites the pending reward.
	/// </summary>
	Reward shareReward;
	Reward tweetReward;

	/// <summary>
	/// The Twitter key fields must be set before this object wakes, because they are read only
	/// here.
	/// </summary>
	void Awake() {
		FacebookTwitterCaller.FBCallerTwitterInit(twitterConsumerKey, twitterConsumerSecret);
	}

	/// <summary>
	/// Handlers are attached only while enabled, so a completion reported while this is disabled
	/// grants nothing.
	/// </summary>
	void OnEnable() {
		FacebookManager.shareSucceededEvent += ShareSucceeded;
		TwitterManager.requestDidFinishEvent += TweetFinished;
	}

	void OnDisable() {
		FacebookManager.shareSucceededEvent -= ShareSucceeded;
		TwitterManager.requestDidFinishEvent -= TweetFinished;
	}

	public static void ShareForHorn() {
		Singleton<FacebookTwitterManager>.Instance.Share(Reward.Horn);
	}

	public static void TweetForHorn() {
		Singleton<FacebookTwitterManager>.Instance.Tweet(Reward.Horn);
	}

	public void TweetForAbi() {
		Tweet(Reward.None);
	}

	public void ShareForMoney() {
		Share(Reward.Money);
	}

	public void TweetForMoney() {
		Tweet(Reward.Money);
	}

	public void ShareForShare() {
		Share(Reward.None);
	}

	void Share(Reward reward) {
		shareReward = reward;
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add("link", shareLink);
		parameters.Add("name", shareName);
		parameters.Add("caption", shareCaption);
		parameters.Add("description", shareDescription);
		FacebookTwitterCaller.FBCallerShowFacebookShareDialog(parameters);
	}

	void Tweet(Reward reward) {
		tweetReward = reward;
		FacebookTwitterCaller.FBCallerTwitterPostStatusUpdate(tweetText);
	}

	/// <summary>
	/// Clearing before granting makes a repeated event harmless: after ShareForMoney, the first
	/// success pays moneyReward (1000 by default) and a second sees None.
	/// </summary>
	void ShareSucceeded() {
		Reward reward = shareReward;
		shareReward = Reward.None;
		// Once the flag is set, later horn shares complete without reward.
		if (reward == Reward.Horn && !HornManager.IsSharedForHorn()) {
			HornManager.GainHornSocial();
			HornManager.SetSharedForHorn();
		}
		else if (reward == Reward.Money && !GameManager.isShared()) {
			PlayerManager.GainMoney(moneyReward);
			StoreScript.ShowMoney();
			GameManager.setShared();
		}
	}

	/// <summary>
	/// The result is not read, so any finished request counts as a completed tweet.
	/// </summary>
	void TweetFinished(object result) {
		Reward reward = tweetReward;
		tweetReward = Reward.None;
		if (reward == Reward.Horn && !HornManager.IsTweetedForHorn()) {
			HornManager.GainHornSocial();
			HornManager.SetTweetedForHorn();
		}
		else if (reward == Reward.Money && !GameManager.isTwitted()) {
			PlayerManager.GainMoney(moneyReward);
			StoreScript.ShowMoney();
			GameManager.setTwitted();
		}
	}
}
