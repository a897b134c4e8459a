/*
 * Loads the scene at build index 1 as soon as this object wakes.
 */
using UnityEngine;

public class PreLoader : MonoBehaviour
{
	public GUITexture splashScreen;
	public Texture splashScreeniPhone5;
	
	void Awake ()
	{
		Application.LoadLevel(1);
	}
}
