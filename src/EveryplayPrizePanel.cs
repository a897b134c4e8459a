/*
 * On each enable, asks the prize handler for a fresh offer and shows the panel with the prize
 * amount and a share or watch caption in Turkish or English. The panel starts hidden and stays
 * hidden when the offer is NaN. A watch offer also hides it again when Unity Ads has no ad ready.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class EveryplayPrizePanel : MonoBehaviour
{
	public GameObject panel;
	public GUIText prizeAmountText;
	public GUIText prizeTypeText;

	EveryplayPrizeHandler.adType adType;

	int prizeAmount = 0;
	void OnEnable()
	{
		panel.SetActive(false);
		adType = EveryplayPrizeHandler.ShowPrizePanel();
		if (adType != EveryplayPrizeHandler.adType.NaN)
		{
			panel.SetActive(true);
			prizeAmount = EveryplayPrizeHandler.GetPrizeAmount();
			prizeAmountText.text = prizeAmount.ToString();
			if (adType == EveryplayPrizeHandler.adType.ShareVideo)
			{
				if ((GameManager.GetSelectedSystemLanguage() == SystemLanguage.Turkish))
				{
					prizeTypeText.text = "Paylaş Ve Kazan";
				}
				else
				{
					prizeTypeText.text = "Share & Win";
				}
			}
			else if (adType == EveryplayPrizeHandler.adType.WatchVideo)
			{
				if (Advertisement.isReady())
				{
					if ((GameManager.GetSelectedSystemLanguage() == SystemLanguage.Turkish))
					{
						prizeTypeText.text = "İzle Ve Kazan";
					}
					else
					{
						prizeTypeText.text = "Watch & Win";
					}
				}
				else
				{
					panel.SetActive(false);
				}
			}
		}
	}
}
