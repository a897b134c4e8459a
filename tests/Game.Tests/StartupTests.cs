/*
 * Checks start-up: the preloader hands over to the menu level, and one GameManager outlives level
 * loads while a second copy shows the menu and removes itself. It also checks that pausing saves
 * prefs and swaps the splash for the menu, and that quitting counts the open for the next run.
 * Levels are registered on Host as builder callbacks, and each frame, pause and quit is driven by
 * hand.
 */
using UnityEngine;
using Xunit;

// Jobs 1 and 2: the preloader hop and the GameManager bootstrap.
public class StartupTests
{
	public StartupTests()
	{
		// xUnit builds a new instance for each test, so this restart runs before every one of
		// them.
		Fixture.Restart();
	}

	[Fact]
	public void PreLoaderLoadsTheMenuLevel()
	{
		bool menuBuilt = false;
		Host.RegisterLevel(0, () => new GameObject("PreLoader").AddComponent<PreLoader>());
		Host.RegisterLevel(1, () => menuBuilt = true);

		Host.LoadLevel(0);
		// Looked up before the frame so the later null check can see it destroyed, through Unity's
		// overloaded equality.
		PreLoader preLoader = Object.FindObjectOfType<PreLoader>();
		Host.Frame();

		Assert.True(menuBuilt);
		Assert.Equal(1, Application.loadedLevel);
		Assert.True(preLoader == null);
	}

	[Fact]
	public void FirstManagerSurvivesLoadsAndASecondCopyShowsTheMenuAndGoes()
	{
		GameObject firstSplash, firstMenu, secondSplash = null, secondMenu = null;
		GameManager first = Fixture.BuildMenu(out firstSplash, out firstMenu);
		GameManager second = null;
		Host.RegisterLevel(1, () => second = Fixture.BuildMenu(out secondSplash, out secondMenu));

		Assert.True(GameManager.isCreated());
		Assert.Equal(1, PlayerPrefs.GetInt(GameManager.openningCounterString));
		Assert.False(firstMenu.activeSelf);

		Application.LoadLevel(1);
		Host.Frame();
		Assert.True(secondMenu.activeSelf);
		Host.Frame();

		Assert.True(first != null);
		Assert.True(second == null);
		Assert.True(secondSplash == null);
		Assert.True(firstSplash == null);
		Assert.Equal(1, PlayerPrefs.GetInt(GameManager.openningCounterString));
		// The counter stays at 1 because the second copy does not count again, and no open has
		// been counted in this run.
		Assert.Equal(0, GameManager.GetPlayerApplicationOpenCount());
	}

	[Fact]
	public void PauseAndResumeSaveAndResumeSwapsSplashForMenu()
	{
		GameObject splash, menu;
		Fixture.BuildMenu(out splash, out menu);
		GameManager.SetControlMode(GameManager.ControlMode.cButton);

		Host.Pause(true);
		Host.Frame();
		Assert.True(splash != null);
		Assert.False(menu.activeSelf);
		Assert.Contains("controlModeString", System.IO.File.ReadAllText(Host.PrefsPath));

		Host.Pause(false);
		Host.Frame();
		Assert.True(splash == null);
		Assert.True(menu.activeSelf);
	}

	[Fact]
	public void QuitCountsTheOpenAndSavesForTheNextRun()
	{
		GameObject splash, menu;
		Fixture.BuildMenu(out splash, out menu);
		Host.Quit();

		string prefs = Host.PrefsPath;
		Fixture.Restart(prefs);
		Fixture.BuildMenu(out splash, out menu);

		Assert.Equal(1, GameManager.GetPlayerApplicationOpenCount());
		Assert.Equal(2, GameManager.openningCounter);
	}
}
