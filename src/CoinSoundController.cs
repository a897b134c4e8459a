using UnityEngine;

/// <summary>
/// Coin sounds while sound effects are on: a coin picked up (one of two variants, as
/// PassangerController chooses by the coin's id), the coins cashed in at a checkpoint, or lost in a
/// crash.
/// </summary>
public class CoinSoundController : MonoBehaviour {

	public AudioSource firstCoinSound;
	public AudioSource secondCoinSound;
	public AudioSource flushSound;
	public AudioSource wasteSound;

	public void AddCoinSound(bool isFirstVariant) {
		Play(isFirstVariant ? firstCoinSound : secondCoinSound);
	}

	public void FlushCoinSound() {
		Play(flushSound);
	}

	public void WasteCoins() {
		Play(wasteSound);
	}

	void Play(AudioSource source) {
		if(GameManager.IsSoundFxActive()) {
			source.PlayOneShot(source.clip);
		}
	}
}
