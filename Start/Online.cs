// The start's online parts of the menu (level 1): the Facebook tournament screen with its
// managers and the Batch manager with its plug-in object, wired as the menu scene wires them, and
// the visit the start pays them.
using System;
using System.Collections.Generic;
using Parse;
using UnityEngine;

static partial class Program
{
	// The stand-in account's friends, who with the player make the four users the tournament
	// needs, and the scores the server holds for them (and for the player) this tournament week.
	static readonly Facebook.User[] tournamentFriends = {
		new Facebook.User("100000000000002", "Ayse", "Kaya"),
		new Facebook.User("100000000000003", "Mehmet", "Demir"),
		new Facebook.User("100000000000004", "Elif", "Sahin"),
	};
	static readonly int[] tournamentFriendScores = { 1240, 180, 860 };
	const int tournamentMyScore = 300;

	static FBTournamentManager tournament;
	static BatchManager batchManager;

	// The tournament screen (login screen shown, standard screen with the ranking grid hidden, the
	// time label, the friends-needed screen, the prizes, the shade and the prize popup), its
	// managers and the Batch manager with its plug-in object and message.
	static GameObject[] BuildOnline()
	{
		var root = new GameObject("Tournament");
		var screens = root.AddComponent<TournamentScreenManager>();
		screens.prize1 = Child(root, "Prize1");
		screens.prize2 = Child(root, "Prize2");
		screens.prize3 = Child(root, "Prize3");
		screens.prizeabi = Child(root, "PrizeAbi");
		screens.LoginScreen = Child(root, "LoginScreen");
		screens.StandartScreen = Child(root, "StandardScreen");
		screens.StandartScreen.SetActive(false);
		screens.FriendsNeeededScreen = Child(root, "FriendsNeeded");
		screens.FriendsNeeededScreen.SetActive(false);
		screens.PrizeLocked = Child(root, "PrizeLocked");
		screens.PrizeUnLocked = Child(root, "PrizeUnlocked");
		screens.LockedMaterial = new Material();
		screens.UnLockedMaterial = new Material();
		screens.DolmusRenderer = Add<Renderer>(root, "PrizeDolmus");

		var login = Child(screens.LoginScreen, "Login");
		login.AddComponent<BoxCollider>();
		login.AddComponent<SpriteRenderer>();
		login.AddComponent<FBTournamentLogin>();
		login.AddComponent<FBTournamentLoginButtonControl>().label = Add<UILabel>(login, "LoginLabel");

		tournament = Add<FBTournamentManager>(root, "FBTournamentManager");
		tournament.shade = Child(root, "Shade");
		tournament.shade.SetActive(false);
		tournament.usersGrid = Add<UIGrid>(screens.StandartScreen, "Users");
		tournament.usersGrid.arrangement = UIGrid.Arrangement.Vertical;
		tournament.usersGrid.cellHeight = 120f;
		tournament.usersGrid.sorted = true;
		tournament.userParent = tournament.usersGrid.transform;
		tournament.prefab_FBTournamentUser = UserRow();
		tournament.prizePopUp = Child(root, "PrizePopUp");
		tournament.prizeLabel = Add<UILabel>(tournament.prizePopUp, "PrizeLabel");
		tournament.prizeImages = new[] { Child(tournament.prizePopUp, "AbiImage"), Child(tournament.prizePopUp, "FirstImage"),
			Child(tournament.prizePopUp, "SecondImage"), Child(tournament.prizePopUp, "ThirdImage") };
		tournament.prizePopUp.SetActive(false);
		Add<FBTournamentTimeManager>(root, "FBTournamentTimeManager");
		Add<UILabel>(root, "TimeLeft").gameObject.AddComponent<FBTournamentTimeLabel>();

		var plugin = new GameObject("BatchPlugin").AddComponent<Batch.BatchPlugin>();
		batchManager = new GameObject("BatchManager").AddComponent<BatchManager>();
		batchManager.BatchPluginRef = plugin;
		batchManager.BatchMessageGO = Child(batchManager.gameObject, "BatchMessage");
		batchManager.BatchMessageLabel = Add<UILabel>(batchManager.BatchMessageGO, "BatchMessageLabel");
		batchManager.BatchMessageGO.SetActive(false);
		return new[] { root, batchManager.gameObject };
	}

	// The ranking's row prefab: rank, name and score labels, the rank icon (three sprites, for the
	// top three) and the picture.
	static GameObject UserRow()
	{
		var row = new GameObject("FBTournamentUser");
		var user = row.AddComponent<FBTournamentUser>();
		user.userRankLabel = Add<TextMesh>(row, "Rank");
		user.userNameLabel = Add<TextMesh>(row, "Name");
		user.userScoreLabel = Add<TextMesh>(row, "Score");
		user.rankIconRenderer = Add<SpriteRenderer>(row, "RankIcon");
		user.rankIcons = new[] { new Sprite(), new Sprite(), new Sprite() };
		user.userPictureSprite = Add<SpriteRenderer>(row, "Picture");
		return Host.Prefab(row);
	}

	// The device comes online: the tournament's clock is read and its gate opens; the server holds
	// this week's scores and the account its friends; a tap on login shows the ranking. Then Batch
	// delivers a coin offer and the server's message shows.
	static void VisitOnline()
	{
		GameObject login = Find("Login");
		Console.WriteLine("Tournament offline: login screen " + Shown("LoginScreen") + ", login button " + ButtonState(login));
		Host.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Host.RunUntil(() => FBTournamentTimeManager.timeUpdated, 100);
		int week = FBTournamentTimeManager.GetTournamentWeek();
		Console.WriteLine("Network up: the clock is read at frame " + Time.frameCount + ", tournament week " + week
			+ " (4-day rounds from 2015-01-22)");
		Host.RunUntil(() => FBTournamentManager.tournamentActive, 100);
		Console.WriteLine("Tournament open at frame " + Time.frameCount + ", login button " + ButtonState(login));

		// The server's data: this week's scores of the player and the friends.
		ParseCloud.Scores[(Facebook.Me.id, week)] = tournamentMyScore;
		for (int i = 0; i < tournamentFriends.Length; i++)
		{
			Facebook.Friends.Add(tournamentFriends[i]);
			ParseCloud.Scores[(tournamentFriends[i].id, week)] = tournamentFriendScores[i];
		}
		Host.Click(login);
		Console.WriteLine("Tap on login: login screen " + Shown("LoginScreen") + ", standard screen " + Shown("StandardScreen")
			+ ", shade " + Shown("Shade"));
		bool ranked = Host.RunUntil(() => Ranked().Count == tournamentFriends.Length + 1 && !tournament.shade.activeSelf, 500);
		Console.WriteLine((ranked ? "Ranked" : "Not ranked") + " at frame " + Time.frameCount + ": " + Ranked().Count + " users, friends needed "
			+ Shown("FriendsNeeded") + ", prize " + (Find("PrizeUnlocked").activeSelf ? "unlocked" : "locked")
			+ ", time left \"" + Find("TimeLeft").GetComponent<UILabel>().text + "\"");
		foreach (FBTournamentUser row in Ranked())
			Console.WriteLine("  " + row.userRankLabel.text + " " + row.userNameLabel.text.Replace(" \n ", " ") + " " + row.userScoreLabel.text
				+ " (row at y " + row.transform.localPosition.y + ")");

		ParseCloud.BatchMessage = "Welcome back, driver! 500 coins are yours.";
		int money = PlayerManager.GetMoney();
		BatchUnityBridge.QueueOffer("{\"reference\": \"WELCOME_BACK\", \"resources\": [{\"reference\": \"COIN\", \"quantity\": 500}]}");
		Console.WriteLine("Batch (started: API key " + BatchUnityBridge.APIKey + ", push " + (BatchUnityBridge.RegisteredForPush ? "registered" : "not registered")
			+ ") delivers a COIN offer of 500: money " + money + " -> " + PlayerManager.GetMoney());
		Host.RunUntil(() => batchManager.BatchMessageGO.activeSelf, 100);
		Console.WriteLine("The server's message " + Shown(batchManager.BatchMessageGO) + " at frame " + Time.frameCount
			+ ": \"" + batchManager.BatchMessageLabel.text + "\"");
	}

	// The ranking's rows that have a rank, in the grid's order.
	static List<FBTournamentUser> Ranked()
	{
		var rows = new List<FBTournamentUser>();
		foreach (FBTournamentUser row in tournament.usersGrid.GetComponentsInChildren<FBTournamentUser>(true))
			if (row.userRankLabel.text != string.Empty)
				rows.Add(row);
		rows.Sort((a, b) => b.transform.localPosition.y.CompareTo(a.transform.localPosition.y));
		return rows;
	}

	static string ButtonState(GameObject button)
	{
		return "\"" + button.GetComponent<FBTournamentLoginButtonControl>().label.text + "\" ("
			+ (button.GetComponent<SpriteRenderer>().color.a < 1f ? "greyed" : "lit") + ")";
	}

	// After the race: the score the restart screen sent to the tournament's server.
	static void PrintTournamentScore()
	{
		int score;
		ParseCloud.Scores.TryGetValue((Facebook.Me.id, FBTournamentTimeManager.GetTournamentWeek()), out score);
		Console.WriteLine("Tournament score on the server this week: " + score + " (was " + tournamentMyScore + ")");
	}
}
