using System;
using UnityEngine;
using Xunit;

// Jobs 49, 50, 62 and 63: the AdMob interstitial and banner, recording and replaying the race with
// Everyplay, and the video prize.
public class AdsAndVideoTests : IDisposable
{
	public AdsAndVideoTests()
	{
		Fixture.Restart();
		Fixture.Add<PlayerManager>();
	}

	// The engine logs a script's exception and goes on: none may have been logged.
	public void Dispose()
	{
		Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
	}

	static GameObject Inactive(string name)
	{
		var go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	static string LastLog()
	{
		return Host.Logs[Host.Logs.Count - 1];
	}

	[Fact]
	public void TheHandlerRequestsAnInterstitialAtStartAndAScreenShowsItWhenSwitchedOn()
	{
		GameObject gameOver = null;
		Host.Build(() => {
			new GameObject("AdMob").AddComponent<AdMobHandler>();
			new GameObject("Early").AddComponent<AdMobShowInterstOnEnable>();
			(gameOver = Inactive("GameOver")).AddComponent<AdMobShowInterstOnEnable>();
		});
		// A screen switched on before the handler has started asks for nothing.
		Assert.DoesNotContain("Showing Interstital Ad", Host.Logs);
		Assert.False(AdMobAndroid.InterstitialReady);

		Host.Frame();
		Assert.True(AdMobAndroid.InterstitialReady);
		Assert.Equal(1, PlayerPrefs.GetInt("ShouldShowAds"));

		gameOver.SetActive(true);
		Assert.Equal("Showing Interstital Ad", LastLog());
		// The dismissal asks for the next interstitial at once.
		Assert.True(AdMobAndroid.InterstitialReady);
	}

	// Ad removal is not implemented: the handler turns a saved "no ads" flag back on.
	[Theory]
	[InlineData(false, false)]
	[InlineData(true, true)]
	public void TheAdRemovalInfoIsRemovedOnlyWhileTheAdsFlagIsOff(bool handlerStarted, bool kept)
	{
		PlayerPrefs.SetInt("ShouldShowAds", 0);
		if (handlerStarted)
		{
			Fixture.Add<AdMobHandler>();
			Host.Frame();
		}

		GameObject info = Fixture.Add<InfoTextAdRemove>().gameObject;
		Host.Frame();

		Assert.Equal(kept, info != null);
	}

	[Fact]
	public void TheBannerShowsWhileAScreenAsksForItAndGoesWhenItCloses()
	{
		AdmobShowBanner banner = null;
		GameObject menu = null, race = null;
		// The banner starts before the handler has.
		Host.Build(() => {
			banner = new GameObject("Banner").AddComponent<AdmobShowBanner>();
			new GameObject("AdMob").AddComponent<AdMobHandler>();
		});
		Host.Frame();
		Host.Build(() => {
			(menu = Inactive("Menu")).AddComponent<AdMobToggleBanners>().activate = true;
			menu.AddComponent<AdMobToggleBannersDisable>();
			(race = Inactive("Race")).AddComponent<AdMobToggleBanners>().activate = false;
		});

		menu.SetActive(true);
		Assert.True(AdMobAndroid.BannerShown);
		menu.SetActive(false);
		Assert.False(AdMobAndroid.BannerShown);
		menu.SetActive(true);
		race.SetActive(true);
		Assert.False(AdMobAndroid.BannerShown);
		race.SetActive(false);
		menu.SetActive(false);
		menu.SetActive(true);
		Assert.True(AdMobAndroid.BannerShown);

		banner.enabled = false;
		Assert.False(AdMobAndroid.BannerShown);
	}

	static GameObject EveryplayButton()
	{
		GameObject button = null;
		Host.Build(() => {
			new GameObject("Everyplay").AddComponent<EveryplayHandler>();
			(button = new GameObject("EveryplayButton")).AddComponent<EveryplayButton>();
		});
		return button;
	}

	// A recorder on a screen: the race's starts recording, the end screen's stops it.
	static GameObject Recorder(string name, bool record)
	{
		GameObject screen = null;
		Host.Build(() => (screen = Inactive(name)).AddComponent<EveryplayRecordingHandler>().shouldRecord = record);
		return screen;
	}

	[Fact]
	public void TheRaceIsRecordedWhileOnAndTheButtonThenReplaysIt()
	{
		GameObject button = EveryplayButton();
		Assert.True(Host.Click(button));
		Assert.Equal("Everyplay Showing GUI", LastLog());

		GameObject race = Recorder("Race", true);
		race.SetActive(true);
		Assert.True(Everyplay.IsRecording);
		race.SetActive(false);
		Assert.False(Everyplay.IsRecording);
		Assert.True(Everyplay.HasRecording);

		Host.Click(button);
		Assert.Equal("Everyplay Playing Last Recorded Video", LastLog());
	}

	[Fact]
	public void TheEndScreenStopsTheRecordingAndAStopWithoutOneLeavesNothingToReplay()
	{
		GameObject button = EveryplayButton();
		GameObject race = Recorder("Race", true), end = Recorder("RestartScreen", false);

		end.SetActive(true);
		end.SetActive(false);
		Host.Click(button);
		Assert.Equal("Everyplay Showing GUI", LastLog());

		race.SetActive(true);
		end.SetActive(true);
		Assert.False(Everyplay.IsRecording);
		Host.Click(button);
		Assert.Equal("Everyplay Playing Last Recorded Video", LastLog());
	}

	// The prize handler with its clickable panel and the money label, and the end screen whose
	// EveryplayPrizePanel picks an offer each time it is switched on.
	class Prize
	{
		public GameObject screen, panel;
		public GUIText amount, type;
		public GetMoney money;
	}

	static Prize BuildPrize(bool adsReady)
	{
		var p = new Prize();
		Host.Build(() => {
			if (adsReady)
				new GameObject("Ads").AddComponent<GameAdsHandler>();
			var handler = new GameObject("PrizeHandler").AddComponent<EveryplayPrizeHandler>();
			handler.prizePanel = p.panel = Inactive("PrizePanel");
			p.panel.AddComponent<BoxCollider>();
			p.panel.AddComponent<EveryplayPrizePanelClick>();
			handler.moneyScript = p.money = new GameObject("Money").AddComponent<GetMoney>();
			p.money.gameObject.AddComponent<GUIText>();
			var offer = (p.screen = Inactive("EndScreen")).AddComponent<EveryplayPrizePanel>();
			offer.panel = p.panel;
			offer.prizeAmountText = p.amount = new GameObject("Amount").AddComponent<GUIText>();
			offer.prizeTypeText = p.type = new GameObject("Type").AddComponent<GUIText>();
			p.amount.transform.parent = p.type.transform.parent = p.panel.transform;
		});
		return p;
	}

	static void AssertPaidAndHidden(Prize p, int money)
	{
		Assert.Equal(money, PlayerManager.GetMoney());
		Assert.Equal(money.ToString("0,000"), p.money.guiText.text);
		Assert.False(p.panel.activeSelf);
	}

	[Fact]
	public void AWatchAndWinOfferPaysForAFinishedAdAndHidesThePanel()
	{
		Prize p = BuildPrize(true);

		p.screen.SetActive(true);
		Assert.True(p.panel.activeSelf);
		Assert.Equal("Watch & Win", p.type.text);
		Assert.Equal("1250", p.amount.text);
		// An upload pays only a share offer.
		Everyplay.CompleteUpload(1);
		Assert.Equal(75000, PlayerManager.GetMoney());

		Assert.True(Host.MouseDown(p.panel));
		AssertPaidAndHidden(p, 76250);
	}

	[Fact]
	public void AWatchOfferIsNotShownWithoutAReadyAd()
	{
		Prize p = BuildPrize(false);

		p.screen.SetActive(true);

		Assert.False(p.panel.activeSelf);
		Assert.False(Host.MouseDown(p.panel));
	}

	// The engine's reset seeds Random: the first four offers of a run are Watch & Win, the fifth
	// Share & Win.
	[Fact]
	public void AShareAndWinOfferPaysWhenTheVideoUploadCompletes()
	{
		Prize p = BuildPrize(true);
		for (int i = 0; i < 5; i++)
		{
			p.screen.SetActive(false);
			p.screen.SetActive(true);
		}
		Assert.Equal("Share & Win", p.type.text);
		Assert.Equal("4000", p.amount.text);

		Assert.True(Host.MouseDown(p.panel));
		Assert.Equal("Everyplay Showing GUI", LastLog());
		Assert.Equal(75000, PlayerManager.GetMoney());
		Everyplay.CompleteUpload(1);

		AssertPaidAndHidden(p, 79000);
	}
}
