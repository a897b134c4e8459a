/*
 * Each time the popup is enabled, styles the tweet option by whether BuyAbi currently allows tweet
 * buying. When it is allowed, the info label shows the active message and the label and button are
 * fully opaque. Otherwise the label shows the waiting message and both fade to 0.22 alpha. A
 * Turkish system language picks the Turkish strings, and any other language picks the English
 * ones.
 */
using UnityEngine;

public class BuyAbiPopUp : MonoBehaviour
{
	public UILabel tweetLabel;
	public SpriteRenderer tweetButtonRenderer;
	public UILabel tweetInfoLabel;

	string tweetActiveInfo_Tr = "- O GÜN, BU GÜN !";
	string tweetActiveInfo_En = "- IT'S YOUR LUCKY DAY";

	string tweetDeactiveInfo_Tr = "- ŞANSLı GÜNÜ BEKLE";
	string tweetDeactiveInfo_En = "WAIT FOR THE LUCKY DAY";
	void OnEnable()
	{
		if (Singleton<BuyAbi>.Instance.GetTweetBuyActive())
		{
			if ((GameManager.GetSelectedSystemLanguage() == SystemLanguage.Turkish))
			{
				tweetInfoLabel.text = tweetActiveInfo_Tr;
			}
			else
			{
				tweetInfoLabel.text = tweetActiveInfo_En;
			}
			tweetLabel.alpha = 1;
			tweetButtonRenderer.color = new Color(1,1,1,1);
		}
		else
		{
			if ((GameManager.GetSelectedSystemLanguage() == SystemLanguage.Turkish))
			{
				tweetInfoLabel.text = tweetDeactiveInfo_Tr;
			}
			else
			{
				tweetInfoLabel.text = tweetDeactiveInfo_En;
			}

			tweetLabel.alpha = 0.22f;
			tweetButtonRenderer.color = new Color(1,1,1,0.22f);
		}
	}
}
