/*
 * Tests PlayerManager's money and three labels built from it: a grouped label on a GUIText, the
 * same label falling back to a TextMesh, and a counting label that walks toward the saved value
 * each frame. The constructor restarts the fixture and adds a PlayerManager before every test.
 * Each test therefore sets money first and then builds its labels inside Host.Build.
 */
using UnityEngine;
using Xunit;

// Job 47: money in PlayerManager and the labels that show it.
public class MoneyTests
{
	public MoneyTests()
	{
		Fixture.Restart();
		Fixture.Add<PlayerManager>();
	}

	[Fact]
	public void GainAndReduceKeepMoneyAndItsKeyEqual()
	{
		PlayerManager.SetMoney(1000);
		PlayerManager.GainMoney(250);
		PlayerManager.ReduceMoney(2000);

		// 1000 + 250 − 2000 gives −750: reducing does not stop at zero, and the Money pref
		// follows.
		Assert.Equal(-750, PlayerManager.GetMoney());
		Assert.Equal(-750, PlayerPrefs.GetInt("Money"));
	}

	[Theory]
	[InlineData(1000, "1,000")]
	[InlineData(999, "999")]
	public void MoneyLabelGroupsThousandsFromOneThousand(int money, string shown)
	{
		PlayerManager.SetMoney(money);
		GetMoney label = null;
		Host.Build(() => {
			var go = new GameObject("Money");
			go.AddComponent<GUIText>();
			label = go.AddComponent<GetMoney>();
		});

		Assert.Equal(shown, label.guiText.text);
	}

	[Fact]
	public void MoneyLabelFallsBackToItsTextMesh()
	{
		PlayerManager.SetMoney(2500);
		GetMoney label = null;
		Host.Build(() => {
			label = new GameObject("Money").AddComponent<GetMoney>();
			label.moneyLabel = label.gameObject.AddComponent<TextMesh>();
		});

		Assert.Equal("2,500", label.moneyLabel.text);
	}

	static ReadMoneyFromPlayerPrefs CountingLabel()
	{
		ReadMoneyFromPlayerPrefs label = null;
		Host.Build(() => {
			var go = new GameObject("MoneyCounter");
			go.AddComponent<GUIText>();
			label = go.AddComponent<ReadMoneyFromPlayerPrefs>();
		});
		// One frame lets the label read its starting money, so tests see that value before any
		// change.
		Host.Frame();
		return label;
	}

	[Fact]
	public void CountingLabelCountsUpSeventyOneAFrame()
	{
		PlayerManager.SetMoney(1000);
		ReadMoneyFromPlayerPrefs label = CountingLabel();
		Assert.Equal("1000", label.guiText.text);

		PlayerManager.GainMoney(150);
		Host.Frame();
		Assert.Equal("1071", label.guiText.text);
		Host.Frame();
		Assert.Equal("1142", label.guiText.text);
		Host.Frame();
		// From 1000 toward 1150 the label adds 71 per frame, giving 1071 and then 1142. The next
		// step would pass 1150, so it stops there.
		Assert.Equal("1150", label.guiText.text);
	}

	[Fact]
	public void CountingLabelStepsDownSmallLossesAndJumpsLargeOnes()
	{
		PlayerManager.SetMoney(20000);
		ReadMoneyFromPlayerPrefs label = CountingLabel();

		PlayerManager.ReduceMoney(5);
		Host.Frame();
		Assert.Equal("19998", label.guiText.text);
		Host.Frames(2);
		Assert.Equal("19995", label.guiText.text);

		// A 15000 loss is not stepped: one frame already shows 4995.
		PlayerManager.ReduceMoney(15000);
		Host.Frame();
		Assert.Equal("4995", label.guiText.text);
	}

	[Fact]
	public void CountingLabelHoldsWhileTimeIsStopped()
	{
		PlayerManager.SetMoney(1000);
		ReadMoneyFromPlayerPrefs label = CountingLabel();
		Time.timeScale = 0f;

		PlayerManager.GainMoney(500);
		Host.Frames(3);
		Assert.Equal("1000", label.guiText.text);

		Time.timeScale = 1f;
		Host.Frame();
		Assert.Equal("1071", label.guiText.text);
	}

	[Fact]
	public void CountingLabelSavesItsMoneyOnPause()
	{
		PlayerManager.SetMoney(1000);
		ReadMoneyFromPlayerPrefs label = CountingLabel();
		label.AddMoney(300);
		// Zeroing the pref shows that the pause writes the label's own 1300, not a value left
		// stored.
		PlayerPrefs.SetInt("Money", 0);

		Host.Pause(true);

		Assert.Equal(1300, PlayerPrefs.GetInt("Money"));
		Assert.Equal(1300, PlayerManager.GetMoney());
	}
}
