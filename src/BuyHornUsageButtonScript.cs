/*
 * Drives a horn purchase button: Awake shows the price and reward from HornManager for most
 * indexes, while indexes 0 and 1 act as share and tweet buttons that OnEnable dims and relabels
 * once already used. Presses swap sprites, and a click plays a sound and calls HornManager.BuyHorn
 * with the index. The isEnabled flag, cleared only by that relabelling, gates both press feedback
 * and purchase.
 */
using UnityEngine;

public class BuyHornUsageButtonScript : MonoBehaviour
{
	public int index;

	public TextMesh costLabel;

	public TextMesh amountLabel;

	public Sprite onPressTexture;

	public Sprite normalTexture;

	public SpriteRenderer sRenderer;

	private bool isEnabled = true;

	private void Awake()
	{
		this.sRenderer.sprite = this.normalTexture;
		// Indexes 0, 1 and 11 keep whatever labels they already have.
		if (this.index != 0 && this.index != 1 && this.index != 11)
		{
			// The "0,000" format forces at least four digits with a group separator, so 500 shows
			// as "0,500" and 12000 as "12,000".
			this.costLabel.text = HornManager.GetHornUsagePrice(this.index).ToString("0,000");
			this.amountLabel.text = "+" + HornManager.GetHornRewardAmount(this.index);
		}
	}

	private void OnEnable()
	{
		if (this.index == 0 || this.index == 1)
		{
			this._SetShareTweetButtons();
		}
	}

	private void _SetShareTweetButtons()
	{
		if (this.index == 0 && HornManager.IsSharedForHorn())
		{
			this.isEnabled = false;
			this.sRenderer.color = new Color(1f, 1f, 1f, 0.4f);
			if (GameManager.GetSelectedSystemLanguage() == SystemLanguage.Turkish)
			{
				this.costLabel.text = "PAYLASILDI";
			}
			else
			{
				this.costLabel.text = "Already Shared";
			}
		}
		if (this.index == 1 && HornManager.IsTweetedForHorn())
		{
			// Nothing shown sets isEnabled back to true, so the button stays inert while this
			// component lives.
			this.isEnabled = false;
			this.sRenderer.color = new Color(1f, 1f, 1f, 0.4f);
			if (GameManager.GetSelectedSystemLanguage() == SystemLanguage.Turkish)
			{
				this.costLabel.text = "TWEET ATILDI";
			}
			else
			{
				this.costLabel.text = "Already Tweeted";
			}
		}
	}

	private void OnClick()
	{
		this.trigger();
	}

	private void OnPress(bool isDown)
	{
		if (this.isEnabled)
		{
			if (isDown)
			{
				this.sRenderer.sprite = this.onPressTexture;
			}
			else
			{
				this.sRenderer.sprite = this.normalTexture;
			}
		}
	}

	public void trigger()
	{
		if (this.isEnabled)
		{
			if (GameManager.IsSoundFxActive())
			{
				HornSoundManager.PlayHornSound();
			}
			HornManager.BuyHorn(this.index);
		}
	}
}
