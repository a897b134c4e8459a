/*
 * Static state shared game-wide: an index starting at -1 and a flag.
 */
using UnityEngine;
public class ClickedVinly : MonoBehaviour {
	
	public static int clickedVinly = -1;
	public static bool isClickedVinlyActive = false;
}
