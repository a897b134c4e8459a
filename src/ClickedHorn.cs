/*
 * Static state shared game-wide: an index starting at -1 and a flag.
 */
using UnityEngine;
public class ClickedHorn : MonoBehaviour {
	
	public static int clickedHorn = -1;
	public static bool isClickedHornActive = false;
}
