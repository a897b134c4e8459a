/*
 * Starts the game scene. With sound effects on, it plays the engine sound and loads after 0.4
 * seconds; otherwise it loads at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoaderScreenLoader : MonoBehaviour {
	
	public AudioSource engine;
	int levelId = 2;
	
	void Start () {
		
		if(GameManager.IsSoundFxActive()){
			engine.Play();
			Invoke("LoadLevel", 0.4f);
		}
		else
			LoadLevel();
		
	}
	
	void LoadLevel() {
        // Two Flurry events are sent first: one naming the missile, and one with driver, track,
        // missile and money as parameters. Then the scene at build index levelId loads
        // asynchronously.
        FlurryCaller.FlurryLogEvent("GameStarted With Missile : " + (GameManager.getSelectedMissile()), false);
        Dictionary<string, string> parameter = new Dictionary<string, string>();
        parameter.Add(GameManager.selectedDriverString, GameManager.getSelectedDriver().ToString());
        parameter.Add(GameManager.selectedTrackString, GameManager.getSelectedTrack().ToString());
        parameter.Add(GameManager.selectedMissileString, GameManager.getSelectedMissile().ToString());
        parameter.Add(GameManager.totalMoneyString, PlayerManager.GetMoney().ToString());
        FlurryCaller.FlurryLogEventWithParameters("Game Started with : ", parameter, false);
		Application.LoadLevelAsync(levelId);
	}
}
