/*
 * Runs end-of-race cleanup when the restart screen is enabled: it stops the Everyplay recording,
 * hides the continue screen, marks the end-game popup as a restart and logs analytics to Flurry.
 * It then plays the motor-stop sound and ends the music, each only when that setting is on, and
 * silences the selected vehicle.
 */
using UnityEngine;
using System.Collections.Generic;

public class RestartScreen : MonoBehaviour {
	public GameObject continueScreen;

    public EndGamePopUpScript endGame;

    public AudioSource motorStopSound;

    public MusicController musicController;

    public DolmusSelection dolmusSelector;

    private int probabaltyOfCommercial = 20;

	void OnEnable() {
        EveryplayHandler.StopRecording();

        if(continueScreen.activeSelf) {
            continueScreen.SetActive(false);
        }

        if(!endGame.isRestartRace) {
            endGame.isRestartRace = true;
        }

        FlurryStuff();

        if(GameManager.IsSoundFxActive()) {
            motorStopSound.Play();
        }

        if(GameManager.IsMusicActive()) {
            musicController.EndMusic();
        }

        // Indexing with [0] needs the selected vehicle to have at least one SoundController below
        // it; every AudioSource under the vehicle is disabled as well.
        GameObject dolmus = dolmusSelector.dolmusList[dolmusSelector.selectedDolmus];
        dolmus.GetComponentsInChildren<SoundController>()[0].enabled = false;
        AudioSource[] audios = dolmus.GetComponentsInChildren<AudioSource>();
        foreach(AudioSource aud in audios) {
            aud.enabled = false;
        }
	}
    
    void OnDisable() {
   	}
	
    /// <summary>
    /// Sends two Flurry events: the restart screen, with driver, track, missile, distance, coin
    /// total and money, and then the continue screen, with whether it was skipped.
    /// </summary>
    void FlurryStuff() {
        Dictionary<string, string> flurryParams = new Dictionary<string, string>();
        flurryParams.Add(GameManager.selectedDriverString, GameManager.getSelectedDriver().ToString());
        flurryParams.Add(GameManager.selectedTrackString, GameManager.getSelectedTrack().ToString());
        flurryParams.Add(GameManager.selectedMissileString, GameManager.getSelectedMissile().ToString());
        flurryParams.Add(GameManager.totalDistanceParameter, GameManager.getTotalDistance().ToString());
        flurryParams.Add(GameManager.totalCoinString, GameManager.getTotalCoin().ToString());
        flurryParams.Add(GameManager.totalMoneyString, PlayerManager.GetMoney().ToString());

        FlurryCaller.FlurryLogEventWithParameters(GameManager.restartScreenEvent, flurryParams, false);

        flurryParams = new Dictionary<string, string>();
        flurryParams.Add(GameManager.isSkippedString, endGame.isSkipped.ToString());

        FlurryCaller.FlurryLogEventWithParameters(GameManager.continueScreenEvent, flurryParams, false);
    }
}
