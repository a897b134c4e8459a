/*
 * On enable, destroys this object once its share or tweet reward has been used. With isForCoin set
 * it checks the GameManager coin flags, otherwise the HornManager horn flags, and isFacebookShare
 * picks the share flag over the tweet flag.
 */
using UnityEngine;

public class CheckForFacebookShare : MonoBehaviour
{
	public bool isFacebookShare;

	public bool isForCoin;
	void OnEnable()
	{
		if (isForCoin)
		{
			if (isFacebookShare)
			{
				if (GameManager.isShared())
				{
					Destroy(gameObject);
				}
			}
			else
			{
				if (GameManager.isTwitted())
				{
					Destroy(gameObject);
				}
			}
		}
		else
		{
			if (isFacebookShare)
			{
				if (HornManager.IsSharedForHorn())
				{
					Destroy(gameObject);
				}
			}
			else
			{
				if(HornManager.IsTweetedForHorn())
				{
					Destroy(gameObject);
				}
			}
		}
	}
}
