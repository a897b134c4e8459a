/*
 * Tests how PlayerManager and GameManager load, reset and keep progress and settings across
 * restarts. Each test begins from a restarted fixture. RestartWithSavedPrefs saves the prefs,
 * restarts on Host.PrefsPath and adds a fresh PlayerManager, so any value written before it must
 * come back through loading alone. Most tests add the PlayerManager themselves, because adding it
 * is the load under test.
 */
using UnityEngine;
using Xunit;

// Jobs 3 and 4: loading saved progress and settings, resetting progress, and the records.
public class ProgressTests
{
	public ProgressTests()
	{
		Fixture.Restart();
	}

	static void RestartWithSavedPrefs()
	{
		// Saving first puts the values set in the test into the file that the restart loads from.
		PlayerPrefs.Save();
		Fixture.Restart(Host.PrefsPath);
		Fixture.Add<PlayerManager>();
	}

	[Fact]
	public void FirstLoadGivesStartingMoneyAndDefaultSettings()
	{
		// German is set as the device language, yet the first load selects English.
		Host.SystemLanguage = SystemLanguage.German;
		Fixture.Add<PlayerManager>();

		// With no saved prefs, the first load writes 75000 both to money and to the Money pref.
		Assert.Equal(75000, PlayerManager.GetMoney());
		Assert.Equal(75000, PlayerPrefs.GetInt("Money"));
		Assert.False(PlayerManager.isDriver1Open());
		// Index 0 of missiles, horns and vinyls starts unlocked; vinyl 1 does not.
		Assert.True(PlayerManager.isMissileOpen(0));
		Assert.True(PlayerManager.isHornUnlocked(0));
		Assert.True(PlayerManager.isVinlyUnlocked(0));
		Assert.False(PlayerManager.isVinlyUnlocked(1));
		Assert.False(PlayerManager.isGameFirstLaunched());
		Assert.Equal(GameManager.ControlMode.cGyroscope, GameManager.GetControlMode());
		Assert.Equal(5f, GameManager.GetGyroscopeSensitivity());
		Assert.Equal(5f, GameManager.GetTouchSensitivity());
		Assert.Equal(SystemLanguage.English, GameManager.GetSelectedSystemLanguage());
		Assert.True(GameManager.IsMusicActive() && GameManager.IsSoundFxActive() && GameManager.IsVocalsActive());
	}

	[Fact]
	public void PausingTheAppSavesTheProgress()
	{
		Fixture.Add<PlayerManager>();
		PlayerManager.SetMoney(1234);
		Host.Pause(true);
		// One frame after the pause, the saved file holds the new money, read here as raw text.
		Host.Frame();
		Assert.Contains("1234", System.IO.File.ReadAllText(Host.PrefsPath));
	}

	[Fact]
	public void SavedProgressAndSettingsAreReadBack()
	{
		PlayerPrefs.SetInt("Money", 1234);
		PlayerPrefs.SetInt("driver2Lock", 1);
		PlayerPrefs.SetInt("track1Lock", 1);
		// missileLock0 is stored as 0, yet missile 0 reads open after loading.
		PlayerPrefs.SetInt("missileLock0", 0);
		PlayerPrefs.SetInt("hornLock3", 1);
		PlayerPrefs.SetInt("vinlyLock5", 2);
		PlayerPrefs.SetInt("controlModeString", 1);
		PlayerPrefs.SetInt("gyroSensitivityString", 3);
		PlayerPrefs.SetInt("buttonSensitivityString", 8);
		PlayerPrefs.SetInt("selectedSystemLanguageString", (int)SystemLanguage.Turkish);
		PlayerPrefs.SetInt("vocalSettingString", 0);
		PlayerPrefs.SetInt("PlayerApplicationOpenCountString", 7);
		RestartWithSavedPrefs();

		Assert.Equal(1234, PlayerManager.GetMoney());
		Assert.True(PlayerManager.isDriver2Open());
		Assert.True(PlayerManager.isTrack1Open());
		Assert.True(PlayerManager.isMissileOpen(0));
		Assert.True(PlayerManager.isHornUnlocked(3));
		// Only exactly 1 unlocks a vinyl.
		Assert.False(PlayerManager.isVinlyUnlocked(5));
		// Control mode 1 loads as cButton, and sensitivities 3 and 8 come back as floats.
		Assert.Equal(GameManager.ControlMode.cButton, GameManager.GetControlMode());
		Assert.Equal(3f, GameManager.GetGyroscopeSensitivity());
		Assert.Equal(8f, GameManager.GetTouchSensitivity());
		Assert.Equal(SystemLanguage.Turkish, GameManager.GetSelectedSystemLanguage());
		Assert.False(GameManager.IsVocalsActive());
		Assert.Equal(7, PlayerManager.GetPlayerApplicationOpenCount());
	}

	[Fact]
	public void ATurkishDeviceGetsTurkishAndTheTurkishPushName()
	{
		Host.SystemLanguage = SystemLanguage.Turkish;
		PlayerManager manager = Fixture.Add<PlayerManager>();
		Assert.Equal(SystemLanguage.Turkish, GameManager.GetSelectedSystemLanguage());

		// ResetPlayer picks the push name from the language: Sen here, You on the default device.
		manager.ResetPlayer();
		Assert.Equal("Sen", PlayerManager.GetPlayerNameForLocalPush());
	}

	[Fact]
	public void ResetPlayerWritesTheDefaults()
	{
		PlayerManager manager = Fixture.Add<PlayerManager>();
		PlayerManager.SetMoney(5);
		PlayerManager.setDriver3Open(true);
		PlayerManager.setTrack0Open(false);
		PlayerManager.setMissileOpen(2, true);
		PlayerManager.setHornUnlock(0, false);
		PlayerManager.SetCoinRecord(40);
		PlayerManager.SetPlayerApplicationOpenCount(9);

		// ResetPlayer undoes every change made above and also sets isFirstLaunch to 1.
		manager.ResetPlayer();

		Assert.Equal(75000, PlayerManager.GetMoney());
		Assert.True(PlayerManager.isDriver0Open());
		Assert.False(PlayerManager.isDriver3Open());
		Assert.True(PlayerManager.isTrack0Open());
		Assert.False(PlayerManager.isMissileOpen(2));
		Assert.True(PlayerManager.isHornUnlocked(0));
		Assert.Equal(0, PlayerManager.GetCoinRecord());
		Assert.Equal(0, PlayerManager.GetPlayerApplicationOpenCount());
		Assert.Equal("You", PlayerManager.GetPlayerNameForLocalPush());
		Assert.Equal(1, PlayerPrefs.GetInt("isFirstLaunch"));

		// The reset reaches the prefs file too: after a reload, money is 75000 and driver 3 stays
		// locked.
		RestartWithSavedPrefs();
		Assert.Equal(75000, PlayerManager.GetMoney());
		Assert.False(PlayerManager.isDriver3Open());
	}

	[Fact]
	public void ARecordSavedInOneRunIsTheOneComparedWithInTheNext()
	{
		Fixture.Add<PlayerManager>();
		GameManager.SetDistanceRecord(1200);
		GameManager.SetCoinRecord(35);

		// PlayerPrefs.Save is not called, yet the records set through GameManager survive a
		// restart on the same file.
		Fixture.Restart(Host.PrefsPath);
		Fixture.Add<PlayerManager>();

		Assert.Equal(1200, GameManager.GetDistanceRecord());
		Assert.Equal(35, GameManager.GetCoinRecord());
	}
}
