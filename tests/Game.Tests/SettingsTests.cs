/*
 * Checks that GameManager's sound, sensitivity and control-mode settings come back after the game
 * restarts from its saved preferences file. Each test changes settings, then reloads through
 * Restart and reads them back.
 */
using UnityEngine;
using Xunit;

// Job 25 and the settings rules that the start reads: music, sound fx, vocals, control mode and
// sensitivity.
public class SettingsTests
{
	public SettingsTests()
	{
		Fixture.Restart();
		Fixture.Add<PlayerManager>();
	}

	/// <summary>
	/// Unlike the constructor's Fixture.Restart(), which starts fresh, this reloads from
	/// Host.PrefsPath, so only what reached the prefs file survives.
	/// </summary>
	static void Restart()
	{
		Fixture.Restart(Host.PrefsPath);
		Fixture.Add<PlayerManager>();
	}

	[Fact]
	public void SoundSettingsPersistToTheNextStart()
	{
		GameManager.SetMusicActive(false);
		GameManager.SetSoundFxActive(false);
		GameManager.SetVocalsActive(true);

		Restart();

		Assert.False(GameManager.IsMusicActive());
		Assert.False(GameManager.IsSoundFxActive());
		Assert.True(GameManager.IsVocalsActive());
	}

	[Fact]
	public void AnyStoredValueButZeroIsOn()
	{
		// Stores 2, not 1, so the check shows that the start treats any nonzero value as on.
		PlayerPrefs.SetInt("musicSettingString", 2);
		PlayerPrefs.Save();

		Restart();

		Assert.True(GameManager.IsMusicActive());
	}

	[Fact]
	public void SensitivityOutsideOneToTenIsIgnoredAndStoredRounded()
	{
		// Example: 4.6 is in range and kept, 0.5 and 10.5 are outside 1 to 10 and dropped, so
		// touch stays at 5.
		GameManager.SetGyroscopeSensitivity(4.6f);
		GameManager.SetGyroscopeSensitivity(0.5f);
		GameManager.SetTouchSensitivity(10.5f);
		Assert.Equal(4.6f, GameManager.GetGyroscopeSensitivity());
		Assert.Equal(5f, GameManager.GetTouchSensitivity());

		GameManager.SetControlMode(GameManager.ControlMode.cButton);
		// Saved explicitly so the control mode is in the prefs file that Restart reads.
		PlayerPrefs.Save();
		Restart();

		// Read live, the sensitivity was 4.6; read back from the file, it is the rounded 5.
		Assert.Equal(5f, GameManager.GetGyroscopeSensitivity());
		Assert.Equal(GameManager.ControlMode.cButton, GameManager.GetControlMode());
	}
}
