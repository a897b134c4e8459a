/*
 * Static entry points for interstitial ads and initialization; every method body is empty, so
 * calls have no effect.
 */
using UnityEngine;

public class ChartboostCaller : MonoBehaviour {

    public static void ChartboostCacheInterstitial(string location)
    {
    }


    public static void ChartboostShowInterstitial(string location)
    {
    }
    
	
    public static void ChartboostInit(string appId, string appSignature)
    {
    }
}
