/*
 * Static state shared game-wide: an index starting at -1 and a flag.
 */
using UnityEngine;
public class ClickedMissile : MonoBehaviour {
	
	public static int clickedMissile = -1;
	public static bool isClickedMissileActive = false;
}
