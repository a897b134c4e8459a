using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Parse;
using UnityEngine;
using Xunit;
using static Fixture;

// Jobs 55-61 and 64-67: the Facebook tournament (gate and login, clock, leaderboard, score, weekly
// prize, invite, in-race rival), Batch's offers, the server's message and WebHandler.
public class OnlineTests : IDisposable
{
	TournamentScreenManager screens;
	FBTournamentManager manager;
	GameObject login, shade;
	UILabel timeLabel;
	// The time the time API answers (Istanbul): in week 3, 2 days 12 hours before its end.
	DateTime now = new DateTime(2015, 1, 27, 12, 0, 0);
	const NetworkReachability Online = NetworkReachability.ReachableViaLocalAreaNetwork;

	public OnlineTests()
	{
		Fixture.Restart();
		Fixture.Add<PlayerManager>();
		ClockAnswers();
	}

	// Every path here could fail silently: the engine logs a script's exception and goes on.
	public void Dispose() => Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));

	void ClockAnswers() => Host.RouteWeb("api.timezonedb.com", url => Encoding.UTF8.GetBytes(
		"{\"status\":\"OK\",\"timestamp\":" + (long)(now - new DateTime(1970, 1, 1)).TotalSeconds + "}"));

	// The tournament screen as the menu wires it: the login screen with its button, the hidden
	// standard screen with the ranking grid, the time label, the friends-needed screen, the prizes,
	// the shade, the prize popup, the row prefab and the clock.
	void BuildTournament()
	{
		Host.Build(() => {
			var root = new GameObject("Tournament");
			screens = root.AddComponent<TournamentScreenManager>();
			foreach (string field in new[] { "prize1", "prize2", "prize3", "prizeabi", "PrizeLocked", "PrizeUnLocked", "LoginScreen" })
				typeof(TournamentScreenManager).GetField(field).SetValue(screens, Child(root, field));
			screens.StandartScreen = Child(root, "StandardScreen", false);
			screens.FriendsNeeededScreen = Child(root, "FriendsNeeded", false);
			screens.LockedMaterial = new Material();
			screens.UnLockedMaterial = new Material();
			screens.DolmusRenderer = root.AddComponent<Renderer>();
			login = Child(screens.LoginScreen, "Login");
			login.AddComponent<SpriteRenderer>();
			login.AddComponent<FBTournamentLogin>();
			login.AddComponent<FBTournamentLoginButtonControl>().label = Child(login, "Label").AddComponent<UILabel>();
			manager = Child(root, "Manager").AddComponent<FBTournamentManager>();
			manager.shade = shade = Child(root, "Shade", false);
			manager.usersGrid = Child(screens.StandartScreen, "Users").AddComponent<UIGrid>();
			manager.usersGrid.arrangement = UIGrid.Arrangement.Vertical;
			manager.usersGrid.sorted = true;
			manager.userParent = manager.usersGrid.transform;
			var user = new GameObject("Row").AddComponent<FBTournamentUser>();
			foreach (string field in new[] { "userRankLabel", "userNameLabel", "userScoreLabel" })
				typeof(FBTournamentUser).GetField(field).SetValue(user, Child(user.gameObject, field).AddComponent<TextMesh>());
			user.rankIconRenderer = Child(user.gameObject, "Icon").AddComponent<SpriteRenderer>();
			user.rankIcons = new[] { new Sprite(), new Sprite(), new Sprite() };
			user.userPictureSprite = Child(user.gameObject, "Picture").AddComponent<SpriteRenderer>();
			manager.prefab_FBTournamentUser = Host.Prefab(user.gameObject);
			manager.prizePopUp = Child(root, "PrizePopUp", false);
			manager.prizeLabel = manager.prizePopUp.AddComponent<UILabel>();
			manager.prizeImages = Enumerable.Range(0, 4).Select(i => Child(manager.prizePopUp, "Image" + i)).ToArray();
			Child(root, "Clock").AddComponent<FBTournamentTimeManager>();
			timeLabel = Child(root, "TimeLeft").AddComponent<UILabel>();
			timeLabel.gameObject.AddComponent<FBTournamentTimeLabel>();
		});
		Host.Frame();
	}

	// Online: the clock is read and the gate opens.
	static void OpenGate()
	{
		Host.InternetReachability = Online;
		Assert.True(Host.RunUntil(() => FBTournamentManager.tournamentActive, 120));
	}

	// The gate opens; the account's friends and this week's scores (the player's 300) are on the
	// server; a tap on login, then the ranking's wait.
	void LogIn(params int[] friendScores)
	{
		OpenGate();
		int week = FBTournamentTimeManager.GetTournamentWeek();
		ParseCloud.Scores[(Facebook.Me.id, week)] = 300;
		for (int i = 0; i < friendScores.Length; i++)
		{
			Facebook.Friends.Add(new Facebook.User("10" + i, "Friend" + i, "Last" + i));
			ParseCloud.Scores[("10" + i, week)] = friendScores[i];
		}
		Assert.True(Host.Click(login));
		Host.Frames(110);
	}

	// The ranking's rows, top first.
	List<FBTournamentUser> Rows() => manager.usersGrid.GetComponentsInChildren<FBTournamentUser>().OrderByDescending(r => r.transform.localPosition.y).ToList();

	[Theory]
	[InlineData(SystemLanguage.English, "internet connection required", "Login with facebook")]
	[InlineData(SystemLanguage.Turkish, "internet baglantisi gerekli", "FACEBOOK İLE GİRİŞ")]
	public void LoginWaitsForTheNetworkAndTheClockThenShowsTheStandardScreen(SystemLanguage language, string offline, string online)
	{
		GameManager.SetSelectedSystemLanguage(language);
		BuildTournament();
		UILabel label = login.GetComponent<FBTournamentLoginButtonControl>().label;
		Host.Frames(100);
		Assert.Equal(offline, label.text);
		Assert.Equal(0.4f, login.GetComponent<SpriteRenderer>().color.a);
		Assert.True(Host.Click(login));
		Assert.False(FBTournamentManager.tournamentActive || screens.StandartScreen.activeSelf || shade.activeSelf);
		// Online, but the time API does not answer: the button lights, the gate stays shut.
		Host.RouteWeb("api.timezonedb.com", url => null);
		Host.InternetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
		Host.Frames(100);
		Assert.Equal(online, label.text);
		Assert.Equal(Color.white, login.GetComponent<SpriteRenderer>().color);
		Assert.False(FBTournamentManager.tournamentActive);
		ClockAnswers();
		LogIn(500, 100);
		Assert.True(!screens.LoginScreen.activeSelf && screens.StandartScreen.activeSelf);
		// Fewer than four users: ranked, but friends are needed, the prize stays locked and no time shows.
		Assert.Equal(new[] { "1.", "2.", "3." }, Rows().Select(r => r.userRankLabel.text));
		Assert.False(FBTournamentManager.tournamentAvailable);
		Assert.True(screens.FriendsNeeededScreen.activeSelf && screens.PrizeLocked.activeSelf && !screens.PrizeUnLocked.activeSelf);
		Assert.Same(screens.LockedMaterial, screens.DolmusRenderer.material);
		Assert.Equal("", timeLabel.text);
	}

	[Theory]
	[InlineData(SystemLanguage.English, "2 days 11 hours 59 minutes 59 seconds left", "Calculating Time Left..")]
	[InlineData(SystemLanguage.Turkish, "2 gün 11 saat 59 dakika 59 saniye kaldı", "Hesaplanıyor..")]
	public void TheClockCountsTheWeekAndTheTimeLeftOnTheLabel(SystemLanguage language, string left, string calculating)
	{
		GameManager.SetSelectedSystemLanguage(language);
		BuildTournament();
		// Four users open the tournament (job 57); until the clock is read the label calculates.
		FBTournamentManager.tournamentAvailable = true;
		Host.Frame();
		Assert.Equal(calculating, timeLabel.text);
		Host.InternetReachability = Online;
		Assert.True(Host.RunUntil(() => FBTournamentTimeManager.GetTournamentTimeLeftInSeconds() == (2 * 24 + 12) * 3600 - 1, 60));
		Host.Frame();
		Assert.Equal(left, timeLabel.text);
		Assert.Equal(Color.cyan, timeLabel.color);
		Assert.Equal(3, FBTournamentTimeManager.GetTournamentWeek());
		Assert.Equal(3, CryptoPlayerPrefs.GetInt("TournamentWeekLastJoinedString", 1));
		Host.Frames(50);
		Assert.Equal((2 * 24 + 12) * 3600 - 2, FBTournamentTimeManager.GetTournamentTimeLeftInSeconds());
	}

	// At the round's end the label has the clock read again; the countdown waits for the answer,
	// and the new week is checked once, with the ended week's ranking: second in week 2 pays
	// 65000, fourth in week 3 nothing.
	[Fact]
	public void AtTheRoundsEndTheClockIsReadAgainOnceAndTheEndedWeekIsRanked()
	{
		now = new DateTime(2015, 1, 29, 23, 59, 40);
		CryptoPlayerPrefs.SetInt("TournamentWeekLastJoinedString", 2);
		ParseCloud.Scores[(Facebook.Me.id, 2)] = 700;
		for (int i = 0; i < 3; i++)
			ParseCloud.Scores[("10" + i, 2)] = 900 - 400 * i;
		BuildTournament();
		LogIn(500, 400, 350);
		Assert.True(Host.RunUntil(() => manager.prizePopUp.activeSelf, 600));
		int money = PlayerManager.GetMoney();
		Host.RouteWeb("api.timezonedb.com", url => null);
		now = now.AddMinutes(1);
		Assert.True(Host.RunUntil(() => timeLabel.text == "Calculating Time Left..", 1000));
		Host.Frames(200);
		Assert.Equal(TimeSpan.Zero, FBTournamentTimeManager.timeLeft);
		ClockAnswers();
		Assert.True(Host.RunUntil(() => FBTournamentTimeManager.GetTournamentWeek() == 4, 60));
		Host.Frames(200);
		Assert.Equal(2, Host.Logs.Count(log => log.StartsWith("New Week is Here!")));
		Assert.Equal(money, PlayerManager.GetMoney());
	}

	// A login dialog closed with no answer: 7 s later the shade goes and login can be tapped again.
	[Fact]
	public void AnUnansweredLoginCanBeTriedAgain()
	{
		BuildTournament();
		OpenGate();
		manager.enabled = false;
		Assert.True(Host.Click(login));
		manager.enabled = true;
		Host.Frames(400);
		Assert.False(shade.activeSelf || screens.StandartScreen.activeSelf);
		Assert.True(Host.Click(login));
		Assert.True(screens.StandartScreen.activeSelf);
	}

	[Fact]
	public void TheLeaderboardRanksEveryFriendWithTheServersScore()
	{
		BuildTournament();
		LogIn(1240, 180, 860);
		List<FBTournamentUser> rows = Rows();
		Assert.Equal(new[] { "1.", "2.", "3.", "4." }, rows.Select(r => r.userRankLabel.text));
		Assert.Equal(new[] { "Friend0 \n Last0", "Friend2 \n Last2", "Stand \n In", "Friend1 \n Last1" }, rows.Select(r => r.userNameLabel.text));
		Assert.Equal(new[] { "1240", "860", "300", "180" }, rows.Select(r => r.userScoreLabel.text));
		Assert.Equal(new[] { rows[0].rankIcons[0], rows[1].rankIcons[1], rows[2].rankIcons[2], null }, rows.Select(r => r.rankIconRenderer.sprite));
		Assert.True(FBTournamentManager.tournamentAvailable && screens.PrizeUnLocked.activeSelf && !screens.FriendsNeeededScreen.activeSelf);
		Assert.True(screens.UnLockedMaterial == screens.DolmusRenderer.material && !shade.activeSelf);
		Assert.Equal(4, ParseCloud.Users.Count);
	}

	// The restart screen's total distance is sent only online, logged in, and above the score the
	// server gave (300).
	[Theory]
	[InlineData(true, true, 450, 450)]
	[InlineData(true, true, 250, 300)]
	[InlineData(true, false, 450, 0)]
	[InlineData(false, true, 450, 300)]
	public void TheTotalDistanceIsSentWhenItBeatsTheKnownScore(bool online, bool loggedIn, int distance, int onServer)
	{
		BuildTournament();
		if (loggedIn)
			LogIn(100, 200, 400);
		Host.InternetReachability = Online;
		Host.RunUntil(() => FBTournamentTimeManager.timeUpdated, 10);
		Host.InternetReachability = online ? Online : NetworkReachability.NotReachable;
		GameManager.SetTotalDistance(distance);
		var total = new GameObject("TotalDistance");
		Host.Build(() => {
			total.AddComponent<GUIText>();
			total.AddComponent<TotalDistance>().newRecordLabel = Child(total, "NewRecord", false);
		});
		Assert.Equal(distance + " M", total.guiText.text);
		Assert.Equal(onServer, ParseCloud.Scores.GetValueOrDefault((Facebook.Me.id, 3)));
	}

	[Theory]
	[InlineData(0, false, 0, 0, "You've Become First in Tournament\nAnd Won The New Driver")]
	[InlineData(0, true, 110000, 1, "You've Become First in Tournament\nAnd Won 110000 Coins")]
	[InlineData(1, false, 65000, 2, "You've Become 2. in Tournament\nAnd Won 65000 Coins")]
	[InlineData(2, false, 30000, 3, "You've Become 3. in Tournament\nAnd Won 30000 Coins")]
	[InlineData(3, false, 0, -1, "You didn't get in the top tree. \nDon't give up, try harder this week.\nPrizes are waiting for you!")]
	public void ANewWeekGivesLastWeeksPrizeByRank(int rank, bool driverOpen, int prize, int image, string text)
	{
		// Last joined in week 2; the server's week-2 list of the player and three friends puts the
		// player at rank.
		PlayerManager.setDriver4Open(driverOpen);
		CryptoPlayerPrefs.SetInt("TournamentWeekLastJoinedString", 2);
		var lastWeek = new List<int> { 900, 700, 500, 100 };
		ParseCloud.Scores[(Facebook.Me.id, 2)] = lastWeek[rank];
		lastWeek.RemoveAt(rank);
		for (int i = 0; i < 3; i++)
			ParseCloud.Scores[("10" + i, 2)] = lastWeek[i];
		BuildTournament();
		Host.Build(() => {
			var abi = new GameObject("BuyAbi").AddComponent<BuyAbi>();
			abi.buySound = abi.gameObject.AddComponent<AudioSource>();
			abi.buyAbiPopup = Child(abi.gameObject, "Popup");
			abi.abi = Child(abi.gameObject, "Card").AddComponent<LockedDriver4>();
			abi.abi.driverLocked = Child(abi.abi.gameObject, "Locked");
			abi.abi.driverUnlocked = Child(abi.abi.gameObject, "Unlocked");
			abi.abi.carRenderer = abi.abi.gameObject.AddComponent<Renderer>();
		});
		int money = PlayerManager.GetMoney();
		LogIn(10, 20, 30);
		Assert.True(Host.RunUntil(() => manager.prizePopUp.activeSelf, 600));
		Assert.Equal(text, manager.prizeLabel.text);
		Assert.Equal(money + prize, PlayerManager.GetMoney());
		Assert.Equal(Enumerable.Range(0, 4).Select(i => i == image), manager.prizeImages.Select(i => i.activeSelf));
		Assert.Equal(driverOpen || rank == 0, PlayerManager.isDriver4Open());
		Assert.Equal(driverOpen || rank == 0, screens.prize1.activeSelf && !screens.prizeabi.activeSelf);
		// The prize has the rows read this week's scores again.
		Host.Frames(150);
		Assert.Equal(new[] { "300", "30", "20", "10" }, Rows().Select(r => r.userScoreLabel.text));
	}

	[Theory]
	[InlineData(SystemLanguage.English, "iOS/Android Racing Game", "Join the tournament with me")]
	[InlineData(SystemLanguage.Turkish, "iOS/Android Yarış Oyunu", "Büyük ödülü kazanma şansı")]
	public void InvitingFriendsSharesTheStoreLink(SystemLanguage language, string caption, string text)
	{
		GameManager.SetSelectedSystemLanguage(language);
		Assert.True(Host.Click(Fixture.Add<FBTournamentInviteFriends>().gameObject));
		Dictionary<string, object> dialog = FacebookAndroid.LastShareDialog;
		string store = (string)dialog["link"];
		Assert.StartsWith("https://play.google.com/store/apps/details?id=", store);
		Assert.Equal(caption, dialog["caption"]);
		Assert.StartsWith(text, (string)dialog["description"]);
		Assert.EndsWith(store, (string)dialog["description"]);
	}

	// In the race the panel chases the next user above the player's distance, the player among them.
	[Fact]
	public void TheRivalPanelShowsTheNextFriendToPassAndTheGap()
	{
		BuildTournament();
		LogIn(1240, 180, 860);
		GameManager.SetTotalDistance(0);
		var panel = new GameObject("InGame").AddComponent<FBTournamentInGame>();
		Host.Build(() => {
			panel.targetPanel = Child(panel.gameObject, "Panel");
			panel.spaceBetweenLabel = Child(panel.gameObject, "Gap").AddComponent<TextMesh>();
			panel.userNameLabel = Child(panel.gameObject, "Name").AddComponent<TextMesh>();
			panel.targetUserPic = Child(panel.gameObject, "Picture").AddComponent<SpriteRenderer>();
		});
		Host.Frame();
		Assert.Equal(new[] { "FRIEND1\nLAST1", "180 M" }, new[] { panel.userNameLabel.text, panel.spaceBetweenLabel.text });
		Assert.Same(Rows()[3].userPicture, panel.targetUserPic.sprite);
		Assert.Equal(new Vector3(-4f, 0f, 0f), panel.targetPanel.transform.localPosition);
		GameManager.SetTotalDistance(200);
		Host.Frames(3);
		Assert.Equal(new[] { "STAND\nIN", "100 M" }, new[] { panel.userNameLabel.text, panel.spaceBetweenLabel.text });
		Assert.Equal(new Vector3(-2f, 0f, 0f), panel.targetPanel.transform.localPosition);
		GameManager.SetTotalDistance(5000);
		Host.Frames(10);
		Assert.Equal("FRIEND0\nLAST0", panel.userNameLabel.text);
		Assert.Equal(new Vector3(-4f, 0f, 0f), panel.targetPanel.transform.localPosition);
	}

	BatchManager BuildBatch()
	{
		var batch = new GameObject("BatchManager").AddComponent<BatchManager>();
		Host.Build(() => {
			batch.BatchPluginRef = new GameObject("BatchPlugin").AddComponent<Batch.BatchPlugin>();
			batch.BatchMessageGO = Child(batch.gameObject, "Message", false);
			batch.BatchMessageLabel = batch.BatchMessageGO.AddComponent<UILabel>();
		});
		return batch;
	}

	static string Offer(params (string reference, int quantity)[] resources) => "{\"reference\": \"OFFER\", \"resources\": ["
		+ string.Join(", ", resources.Select(r => "{\"reference\": \"" + r.reference + "\", \"quantity\": " + r.quantity + "}")) + "]}";

	// An offer queued before the plug-in starts comes at its start. TWEETDRIVER opens the
	// Christmas driver's tweet window for that many minutes; an unknown reference gives nothing.
	[Fact]
	public void BatchStartsThePluginAndAnOffersResourcesAreGrantedByReference()
	{
		int money = PlayerManager.GetMoney();
		BatchUnityBridge.QueueOffer(Offer(("COIN", 500)));
		BuildBatch();
		Assert.Equal(money, PlayerManager.GetMoney());
		Host.Frame();
		Assert.Equal(new[] { "YOUR_BATCH_API_KEY", "YOUR_GCM_SENDER_ID" }, new[] { BatchUnityBridge.APIKey, BatchUnityBridge.GCMSenderID });
		Assert.True(BatchUnityBridge.RegisteredForPush);
		Assert.Equal(money + 500, PlayerManager.GetMoney());
		BatchUnityBridge.QueueOffer(Offer(("GEM", 7), ("TWEETDRIVER", 30)));
		Assert.Equal(money + 500, PlayerManager.GetMoney());
		Assert.True(CryptoPlayerPrefsX.GetBool("TweetBuyActive", false));
		DateTime end = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("TweetBuyActive", "0")));
		Assert.InRange((end - DateTime.Now).TotalMinutes, 29.9, 30);
		Assert.True(Singleton<BuyAbi>.Instance.GetTweetBuyActive());
	}

	// The manager polls the server after an offer: the message shows once it comes, but never over
	// one already showing.
	[Fact]
	public void TheServersMessageShowsOnceItComesUnlessOneIsShowing()
	{
		BatchManager batch = BuildBatch();
		Host.Frame();
		BatchUnityBridge.QueueOffer(Offer(("COIN", 1)));
		Host.Frames(100);
		Assert.False(batch.BatchMessageGO.activeSelf);
		ParseCloud.BatchMessage = "Happy holidays!";
		Assert.True(Host.RunUntil(() => batch.BatchMessageGO.activeSelf, 50));
		Assert.Equal("Happy holidays!", batch.BatchMessageLabel.text);
		batch.BatchMessageLabel.text = "Earlier news";
		BatchUnityBridge.QueueOffer(Offer(("COIN", 1)));
		Host.Frames(30);
		Assert.Equal("Earlier news", batch.BatchMessageLabel.text);
	}

	// The fetch goes to a host reserved never to resolve: it fails, and the result is only logged.
	[Theory]
	[InlineData(true, "saved tweets")]
	[InlineData(false, "")]
	public void WebHandlerReadsItsFlagAndOnlyLogsTheFetch(bool online, string saved)
	{
		if (saved != "")
			PlayerPrefs.SetString("DolmusTweets", saved);
		Host.InternetReachability = online ? Online : NetworkReachability.NotReachable;
		var web = Fixture.Add<WebHandler>();
		// The flag has no reader in the game: it is read as it is kept.
		Assert.Equal(saved != "", typeof(WebHandler).GetField("isDolmusTweetsAvailable", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(web));
		Host.Frames(2);
		Assert.Equal(online ? new[] { "Connection result is: True Connection Error String: Cannot resolve destination host: www.syritia.example" } : new string[0],
			Host.Logs.Where(l => l.StartsWith("Connection result")));
		Assert.Equal(saved, PlayerPrefs.GetString("DolmusTweets", ""));
	}
}
