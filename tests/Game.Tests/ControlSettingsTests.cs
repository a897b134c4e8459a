/*
 * Tests for the settings panel that chooses tilt or button steering and raises or lowers each
 * mode's sensitivity. BuildPanel wires a SelectedControlType to its highlights, icons, texts, the
 * four sensitivity buttons, two value labels and the inactive SetGyro and SetButton objects, which
 * two toggle buttons switch on. Each test clicks through that panel with Host and then checks the
 * GameManager statics, the values saved in PlayerPrefs and what the panel shows. AssertModeShown
 * holds in one place everything that must differ between the two modes.
 */
using UnityEngine;
using Xunit;
using static Fixture;

// Jobs 23 and 24: choosing tilt or button control, and raising or lowering the steering sensitivity.
public class ControlSettingsTests
{
	/// <summary>
	/// Objects kept from BuildPanel so that tests can click them and read their state afterwards.
	/// </summary>
	SelectedControlType panel;
	GameObject tiltButton, buttonsButton, setButtonObject;
	GameObject gyroUp, gyroDown, touchUp, touchDown;
	UILabel gyroLabel, touchLabel;
	/// <summary>
	/// Distinct sprite instances that Assert.Same compares by identity: active[0] and active[1]
	/// mark the minus and plus backs of the chosen mode, inactive marks the other mode's backs, and
	/// normal and pressed are a sensitivity button's resting and pressed looks.
	/// </summary>
	readonly Sprite[] active = { new Sprite(), new Sprite() };
	readonly Sprite inactive = new Sprite(), normal = new Sprite(), pressed = new Sprite();

	public ControlSettingsTests()
	{
		// Restarting before the PlayerManager is added means it starts from empty prefs and
		// first-value statics.
		Fixture.Restart();
		Fixture.Add<PlayerManager>();
	}

	// The settings panel as the menu holds it: two buttons that toggle the SetGyro / SetButton
	// one-shot objects, the highlights, the four sensitivity buttons and their labels.
	void BuildPanel()
	{
		Host.Build(() => {
			var root = new GameObject("Settings");
			panel = root.AddComponent<SelectedControlType>();
			panel.touchButtonSelected = SpriteChild(root, "TouchSelected");
			panel.gyroButtonSelected = SpriteChild(root, "GyroSelected");
			panel.touchSpriteRenderer = SpriteChild(root, "TouchIcon");
			panel.gyroSpriteRenderer = SpriteChild(root, "GyroIcon");
			panel.touchTexts = new[] { Child(root, "TouchText").AddComponent<UILabel>() };
			panel.gyroTexts = new[] { Child(root, "GyroText").AddComponent<UILabel>() };
			panel.touchTextures = new[] { SpriteChild(root, "TouchMinusBack"), SpriteChild(root, "TouchPlusBack") };
			panel.gyroTextures = new[] { SpriteChild(root, "GyroMinusBack"), SpriteChild(root, "GyroPlusBack") };
			panel.activeButtonTextures = active;
			panel.deactiveButtonTexture = inactive;
			panel.gyroIncScript = SensitivityButton<IncreaseGyroSens>(root, out gyroUp);
			panel.gyroDecScript = SensitivityButton<DecreaseGyro>(root, out gyroDown);
			panel.touchIncScript = SensitivityButton<IncreaseTouch>(root, out touchUp);
			panel.touchDecScript = SensitivityButton<DecreaseTouch>(root, out touchDown);

			var gyroValue = Child(root, "GyroValue").AddComponent<GetGyroSensitivity>();
			gyroValue.gyroSensitivityLabel = gyroLabel = gyroValue.gameObject.AddComponent<UILabel>();
			var touchValue = Child(root, "TouchValue").AddComponent<GetTouchSensitivity>();
			touchValue.touchSensitivityLabel = touchLabel = touchValue.gameObject.AddComponent<UILabel>();

			// SetGyro and SetButton start inactive, and a toggle button's click switches its
			// target on; the first test checks that SetButton is off again after the click.
			var setGyro = Child(root, "SetGyro").AddComponent<SetGyro>();
			setGyro.controlTypeController = panel;
			setGyro.gameObject.SetActive(false);
			var setButton = Child(root, "SetButton").AddComponent<SetButton>();
			setButton.controlTypeController = panel;
			setButtonObject = setButton.gameObject;
			setButtonObject.SetActive(false);
			tiltButton = ToggleButton(root, "TiltButton", setGyro.gameObject);
			buttonsButton = ToggleButton(root, "ButtonsButton", setButton.gameObject);
		});
	}

	static SpriteRenderer SpriteChild(GameObject parent, string name)
	{
		return Child(parent, name).AddComponent<SpriteRenderer>();
	}

	static GameObject ToggleButton(GameObject parent, string name, GameObject target)
	{
		GameObject go = Child(parent, name);
		ButtonControlGUI button = go.AddComponent<ButtonControlGUI>();
		button.renderer = go.AddComponent<SpriteRenderer>();
		button.triggerObject = target;
		return go;
	}

	T SensitivityButton<T>(GameObject parent, out GameObject go) where T : MonoBehaviour
	{
		// The object is named after the script type, so each of the four buttons gets its own
		// name.
		go = Child(parent, typeof(T).Name);
		go.AddComponent<SpriteRenderer>().sprite = normal;
		go.AddComponent<BoxCollider>();
		T script = go.AddComponent<T>();
		// The field is set by reflection because T is only known to be a MonoBehaviour.
		typeof(T).GetField("onPressTexture").SetValue(script, pressed);
		return script;
	}

	void AssertModeShown(bool buttons)
	{
		// The alphas of the chosen mode's icon and text (on) and of the other mode's (off).
		float on = 1f, off = 0.25f;
		Assert.Equal(buttons, panel.touchButtonSelected.enabled);
		Assert.Equal(!buttons, panel.gyroButtonSelected.enabled);
		Assert.Same(buttons ? active[0] : inactive, panel.touchTextures[0].sprite);
		Assert.Same(buttons ? active[1] : inactive, panel.touchTextures[1].sprite);
		Assert.Same(buttons ? inactive : active[0], panel.gyroTextures[0].sprite);
		Assert.Same(buttons ? inactive : active[1], panel.gyroTextures[1].sprite);
		Assert.Equal(buttons ? on : off, panel.touchSpriteRenderer.color.a);
		Assert.Equal(buttons ? off : on, panel.gyroSpriteRenderer.color.a);
		Assert.Equal(buttons ? on : off, panel.touchTexts[0].color.a);
		Assert.Equal(buttons ? off : on, panel.gyroTexts[0].color.a);
		// In button mode both touch scripts must be enabled and both gyro scripts disabled; in
		// tilt mode at least one touch script must be disabled and at least one gyro script
		// enabled.
		Assert.Equal(buttons, panel.touchIncScript.enabled && panel.touchDecScript.enabled);
		Assert.Equal(!buttons, panel.gyroIncScript.enabled || panel.gyroDecScript.enabled);
	}

	[Fact]
	public void ChoosingAModeSavesItAndSwitchesHighlightsAndSensitivityButtons()
	{
		BuildPanel();
		// With no saved mode the panel opens on tilt.
		AssertModeShown(buttons: false);

		Assert.True(Host.Click(buttonsButton));
		Assert.Equal(GameManager.ControlMode.cButton, GameManager.GetControlMode());
		// Button mode is saved as 1 under controlModeString, and tilt is saved as 0.
		Assert.Equal(1, PlayerPrefs.GetInt("controlModeString"));
		AssertModeShown(buttons: true);
		Assert.False(setButtonObject.activeSelf);

		Assert.True(Host.Click(tiltButton));
		Assert.Equal(0, PlayerPrefs.GetInt("controlModeString"));
		AssertModeShown(buttons: false);
	}

	[Fact]
	public void PanelOpensShowingTheSavedMode()
	{
		// The pref is written before a new PlayerManager is added, so that manager starts with the
		// saved button mode in place.
		PlayerPrefs.SetInt("controlModeString", 1);
		Fixture.Add<PlayerManager>();
		BuildPanel();

		AssertModeShown(buttons: true);
	}

	[Fact]
	public void GyroscopeButtonChoosesTiltAndSwapsTheModeIcons()
	{
		// Starting in button mode lets the test see the click's switch to tilt.
		GameManager.SetControlMode(GameManager.ControlMode.cButton);
		GameManager.SetSoundFxActive(false);
		GyroscopeController gyro = null;
		Sprite gyroPicked = new Sprite(), buttonsUnpicked = new Sprite();
		Host.Build(() => {
			var root = new GameObject("Settings");
			gyro = Child(root, "Gyroscope").AddComponent<GyroscopeController>();
			gyro.renderer = gyro.gameObject.AddComponent<SpriteRenderer>();
			gyro.normalTexture = normal;
			gyro.onPressTexture = pressed;
			gyro.gyroscopeIcon = SpriteChild(root, "GyroIcon");
			gyro.gyroscopeTexture = gyroPicked;
			gyro.buttonIcon = SpriteChild(root, "ButtonIcon");
			gyro.buttonTexture = buttonsUnpicked;
		});
		// After one frame the button still wears its normal sprite; the pressed sprite is expected
		// only once tilt has been chosen.
		Host.Frame();
		Assert.Same(normal, gyro.renderer.sprite);

		Assert.True(Host.Click(gyro.gameObject));
		Host.Frame();

		Assert.Equal(GameManager.ControlMode.cGyroscope, GameManager.GetControlMode());
		Assert.Equal(0, PlayerPrefs.GetInt("controlModeString"));
		Assert.Same(gyroPicked, gyro.gyroscopeIcon.sprite);
		Assert.Same(buttonsUnpicked, gyro.buttonIcon.sprite);
		// Its pressed look follows the control mode, whatever the sound-fx setting (off here).
		Assert.Same(pressed, gyro.renderer.sprite);
	}

	[Fact]
	public void ATapRaisesTheActiveModesSensitivitySavesItAndUpdatesTheLabel()
	{
		BuildPanel();
		// Both sensitivities start at 5, as the labels show.
		Assert.Equal("5", gyroLabel.text);

		Assert.True(Host.Click(gyroUp));
		Host.Frame();

		// 5 + 1 = 6 is held as a float by GameManager, saved as an int and shown as text; after
		// the frame the button is back to its normal sprite.
		Assert.Equal(6f, GameManager.GetGyroscopeSensitivity());
		Assert.Equal(6, PlayerPrefs.GetInt("gyroSensitivityString"));
		Assert.Equal("6", gyroLabel.text);
		Assert.Same(normal, gyroUp.GetComponent<SpriteRenderer>().sprite);

		// Switching to buttons enables the touch scripts, so the press lowers touch sensitivity: 5
		// − 1 = 4 is saved and shown.
		Host.Click(buttonsButton);
		Assert.True(Host.Click(touchDown));
		Host.Frame();
		Assert.Equal(4, PlayerPrefs.GetInt("buttonSensitivityString"));
		Assert.Equal("4", touchLabel.text);
	}

	[Fact]
	public void PressesOnTheOtherModesButtonsDoNothing()
	{
		BuildPanel();

		// Click returns true because the press reaches the button, but the touch scripts are off
		// in tilt mode and the gyro scripts are off after the switch, so every value stays at 5.
		Assert.True(Host.Click(touchUp));
		Assert.True(Host.Click(touchDown));
		Host.Click(buttonsButton);
		Host.Click(gyroUp);
		Host.Click(gyroDown);
		Host.Frame();

		Assert.Equal(5f, GameManager.GetGyroscopeSensitivity());
		Assert.Equal(5f, GameManager.GetTouchSensitivity());
		Assert.Equal("5", gyroLabel.text);
		Assert.Equal("5", touchLabel.text);
	}

	[Theory]
	[InlineData(false, 10f, true)]
	[InlineData(true, 1f, false)]
	public void SensitivityStaysWithinOneToTen(bool buttons, float start, bool raise)
	{
		BuildPanel();
		if (buttons)
		{
			Host.Click(buttonsButton);
			GameManager.SetTouchSensitivity(start);
		}
		else
			GameManager.SetGyroscopeSensitivity(start);

		Host.Click(buttons ? (raise ? touchUp : touchDown) : (raise ? gyroUp : gyroDown));

		Assert.Equal(start, buttons ? GameManager.GetTouchSensitivity() : GameManager.GetGyroscopeSensitivity());
		Assert.Equal((int)start, PlayerPrefs.GetInt(buttons ? "buttonSensitivityString" : "gyroSensitivityString"));
	}
}
