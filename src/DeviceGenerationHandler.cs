/*
 * In Awake, flags the screen as iPad-like from the main camera's aspect ratio and saves that flag;
 * IsIPAD reads it through the static instance.
 */
using UnityEngine;

public class DeviceGenerationHandler : MonoBehaviour
{
	public static DeviceGenerationHandler instance;
	bool isIPAD = false;
	void Awake()
	{
		if (PlayerPrefs.GetInt("isipad",0) == 0)
		{
			isIPAD = false;
		}
		else
		{
			isIPAD = true;
		}
		instance = this;

		// For example, a 4:3 screen gives 133, which is inside 130 to 138; a 16:9 screen gives
		// 177, which is outside it.
		int aspect = (int)(Camera.main.aspect*100);
		if (aspect >= 130 && aspect <= 138)
		{
			isIPAD = true;
		}
		else
		{
			isIPAD = false;
		}

		if (isIPAD)
		{
			PlayerPrefs.SetInt("isipad", 1);
		}
		else
		{
			PlayerPrefs.SetInt("isipad", 0);
		}
	}

	public static bool IsIPAD()
	{
		return instance.isIPAD;
	}
}
