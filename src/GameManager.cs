/*
 * Holds game-wide state in static fields, so any script can reach it without a reference. This
 * covers the current selections, the run totals for distance and coin, the driving and reward
 * constants, and player settings mirrored in PlayerPrefs. The first instance to wake marks itself
 * created, survives scene loads and loads the opening counter and the app-open count. Any later
 * instance shows the starting menu, removes the splash screen and destroys itself. Each setting
 * pairs a Read method, which loads its key or writes a default, with a Set method. Until Read
 * runs, a getter returns the field's initial value, such as 0 for the sensitivities.
 */
using UnityEngine;
using System.Collections;
using System;


public class GameManager : MonoBehaviour {
	//Splash Screen GameObject is assigned and alive during Splash Screen period.
	public GameObject splashScreen;
	//Starting Menu GameObject is active when the starting menu is opened.
	public GameObject startingMenu;
	//The only instance of Game Manager
	private static bool created = false;
	//Modes of control, Gyroscope or button is selected
	public enum ControlMode{cGyroscope, cButton};
	/*Storing player select dolmus,track, turbo  and missile*/
	public static bool storeRetrieved;
	/*For loading dont destroy because GameManager this class is static*/
	public static string[] textureFiles = {"dolmus1.jpeg", "dolmus2.jpeg", "dolmus3.jpeg", "billboard.jpeg", "advertisement.jpeg"};
	/// <summary>
	/// Indexes into textureFiles: textureFiles[3] is "billboard.jpeg" and textureFiles[4] is
	/// "advertisement.jpeg", so reordering that array requires updating these two values.
	/// </summary>
	public static int billboardTextureStartingIndex = 3;
	public static int advertisementStartingIndex = 4;
	public static bool isGameSessionOpenedBefore = false;
	public static string userID = string.Empty;
	/// <summary>
	/// Only a PlayerPrefs key name; changing any of these key strings makes previously stored
	/// values unreachable under the new name.
	/// </summary>
	public static string userIDPrefString = "userIDPrefString";
	public static int stressAdProbabality;
	public static string advertisementUrl;
	//ADVERTISEMENT POP UP
	public static GameObject advertisementPopUp;
	public static bool isCustomAdEnabled;
	
	
	/*************************************SELECTION***************************************/
	private static int selectedDriver = 0;
	private static int selectedTrack = 0;
	private static int selectedVinly = 0;
	private static int selectedHorn = 0;
	private static int selectedMissile = 0;
	
	/*************************************SELECTION***************************************/
	
	/*************************************SCORE***************************************/
	
	private static int totalDistance = 0;
	private static int totalCoin = 0;
	//Record is stored in player prefs and not erased unless the game is deleted from cell phone
	private static int coinRecord = 0;
	private static int distanceRecord = 0;
	/// <summary>
	/// Keys written by SetCoinRecord and SetDistanceRecord; they are public consts so other classes
	/// can read the same entries.
	/// </summary>
	public const string coinRecordString = "coinRecordString";
	public const string distanceRecordString = "distanceRecordString";
	
	/*************************************SCORE***************************************/
	public static string selectedDriverString = "SelectedDriver";
	public static string selectedTrackString = "SelectedTrack";
	public static string selectedMissileString = "SelectedMissile";
	
	public static bool isGamePaused = false;
	//Bonus
	//Stable Speed
	public static float checkPointTime = 30.0f; 
	public static float topSpeed = 40.0f;
	public static float minSpeed = 15.0f;
	public static float maxThrottle = 0.11f;
	//Nitro

	public static float nosThrottle = 0.2f;
	public static bool isNosActive = false;

	//Passenger
	public static int minPassangerReward = 300;
	public static int maxPassangerReward = 500;
	public static int passangerRewardInterval = 20;
	
	//Near Miss
	public static bool nearMissed = false;
	public static bool nearMissedIsOtobus = false;
	
	//Purchased Item Cost
	public static int continueCost;
	/// <summary>
	/// Sized 8, 4 and 6 here but filled elsewhere; the costs are kept as strings, not numbers.
	/// </summary>
	public static string[] moneyCost = new string[8];
	public static string[] hornCost = new string[4];
	public static string[] vinlyCost = new string[6];
	
	/*************************************SETTINGS***************************************/
	private static bool isMusicActive = true;
	private static string musicSettingString = "musicSettingString";
	private static bool isSoundFxActive = true;
	private static string soundFxSettingString = "soundFxSettingString";
	private static bool isVocalActive = true;
	private static string vocalSettingString = "vocalSettingString";
	
	/// <summary>
	/// Starts as the first enum member, cGyroscope, until ReadControlMode loads the stored choice.
	/// </summary>
	private static ControlMode controlMode;
	
	private static string controlModeString = "controlModeString";
	
	private static string gyroSensitivityString = "gyroSensitivityString";
	
	/// <summary>
	/// The stored key is "buttonSensitivityString" even though the field is called touch; existing
	/// saves depend on this exact string.
	/// </summary>
	private static string touchSensitivityString = "buttonSensitivityString";
	
	/// <summary>
	/// Both sensitivities are 0 until their Read method runs, which is outside the 0.9 to 10.01
	/// range the setters accept.
	/// </summary>
	private static float gyroSensitivity;
	
	private static float touchSensitivity;
	
	public static float returnFromPauseMenuTime = 0f;
	/*************************************SETTINGS***************************************/
	/*GA VARIABLES */
	public static string restartScreenEvent = "RestartScreen RestartButton Click";
	public static string continueScreenEvent = "ContinueScreen ContinueButton Click";
	public static string pressedButtonEvent = "pressedButtonEvent";
	public static string pressedButtonString = "pressedButton";
	public static string totalDistanceParameter = "Total Distance";
	public static string totalCoinString = "Total Coin";
	public static string totalMoneyString = "Total Money";
	public static string isSkippedString = "Skipped";
	public static string openningCounterString = "OpenningCounter";
	public static string isSharedString = "isShared";
	public static string isTwittedString = "isTwitted";
	
	public static DateTime firstOpenningDate;

	public static int openningCounter ;

	/* APP OPEN COUNTER */

	public static int PlayerApplicationOpenCount = 0;
	/// <summary>
	/// Set only on the instance that survives Awake, so OnDisable on a self-destroying copy does
	/// nothing.
	/// </summary>
	private bool countsOpens;
	public const string PlayerApplicationOpenCountString = "PlayerApplicationOpenCountString";

	/* Language Selection */

	private static SystemLanguage selectedSystemLanguage;

	private static string selectedSystemLanguageString = "selectedSystemLanguageString";
	void Awake(){

		// Because created is static, it stays true for the life of the process, so every later
		// copy of this component takes this branch.
		if(created){
			//We need both destroy
			//Destory only gameobject wouldnt delete splash screen before menu is loaded.
			//Same for vice versa, so we need to delete each manually and finally delete game object
			if(splashScreen){
				Destroy(splashScreen);
			}
			if(startingMenu){
				startingMenu.SetActive(true);
			}
			Destroy(gameObject);
		}
		else{
			// Marking created first means any other manager that wakes afterwards is treated as a
			// copy.
			created = true;
			countsOpens = true;
			DontDestroyOnLoad(gameObject);
			// Runs once per process, because only the first instance reaches here; each run bumps
			// the stored opening counter by one.
			FirstOpenningDateTrack();

			//Playe Preferences Values
			PlayerApplicationOpenCountTracker();
			// Cleared on each fresh start so the store data is fetched again.
			storeRetrieved = false;

		}
	}

	/// <summary>
	/// The open count goes up when the first manager is disabled, not when the app starts, so a run
	/// that never reaches OnDisable is not counted, nor is a copy that removes itself.
	/// </summary>
	void OnDisable(){
		if(!countsOpens)
			return;
		// Writes the count to PlayerPrefs and saves at once, so the increment is on disk without
		// waiting for OnApplicationQuit or OnDestroy.
		SetPlayerApplicationOpenCount(PlayerApplicationOpenCount + 1);
		PlayerPrefs.Save();
		Debug.Log("Game Closed " + PlayerApplicationOpenCount);
	}

	/// <summary>
	/// Returning IEnumerator lets Unity run this message as a coroutine. On resume (paused false)
	/// it repeats the splash and menu handling of a copy's Awake. It saves before the yield on both
	/// pause and resume.
	/// </summary>
	IEnumerator OnApplicationPause(bool paused){
		if(!paused){
			if(splashScreen){
				Destroy(splashScreen);
			}
			if(startingMenu){
				startingMenu.SetActive(true);
			}
		}
		PlayerPrefs.Save ();
		yield return null;
	}

	void OnApplicationQuit(){
		PlayerPrefs.Save ();
	}
	
	
	
	/*METHODS*/
	
	public static bool isCreated(){
		return created;
	}
	
	//Access to Selected Dolmus
	public static int getSelectedDriver(){
		return selectedDriver;
	}
	
	public static void setSelectedDriver(int id){
		Debug.Log("Selected Driver: " + id);
		selectedDriver = id;
	}
	
	
	//Access to Selected Track
	public static int getSelectedTrack(){
		return selectedTrack;
	}
	
	
	public static void setSelectedTrack(int id){
		selectedTrack = id;
	}
	
	
	//Access to Selected VINLY
	public static int getSelectedVinly(){
		return selectedVinly;
	}
	
	
	public static void setSelectedVinly(int id){
		selectedVinly = id;
	}
	
	
	//Access to Selected Horn
	public static int getSelectedHorn(){
		return selectedHorn;
	}
	
	
	public static void setSelectedHorn(int id){
		selectedHorn = id;
	}
	
	
	//Access to Selected MISSLE
	public static int getSelectedMissile(){
		return selectedMissile;
	}
	
	
	public static void setSelectedMissile(int id){
		selectedMissile = id;
	}
	
	//Access to Total Distance
	public static int getTotalDistance(){
		return totalDistance;
	}
	
	public static void SetTotalDistance(int distance){
		totalDistance = distance;
	}
	
	//Access to Total Coin
	public static int getTotalCoin(){
		return totalCoin;
	}
	
	public static void SetTotalCoin(int coin){
		totalCoin = coin;
	}
	
	public static void AddCoin(int coin){
		totalCoin += coin;
	}
	
	/// <summary>
	/// Reading goes through PlayerManager, while SetCoinRecord writes the coinRecordString key here
	/// and saves immediately.
	/// </summary>
	public static int GetCoinRecord(){
		return PlayerManager.GetCoinRecord();
	}
	
	public static void SetCoinRecord(int coin){
		coinRecord = coin;
		PlayerPrefs.SetInt (coinRecordString, coinRecord);
		PlayerPrefs.Save ();
	}
	
	/// <summary>
	/// Same split as the coin record: read through PlayerManager, written by SetDistanceRecord
	/// under distanceRecordString.
	/// </summary>
	public static int GetDistanceRecord(){
		return PlayerManager.GetDistanceRecord();
	}
	
	public static void SetDistanceRecord(int distance){
		distanceRecord = distance;
		PlayerPrefs.SetInt (distanceRecordString, distanceRecord);
		PlayerPrefs.Save ();
	}
	
	/// <summary>
	/// Any nonzero stored value counts as on, so a stored 2 also enables music. A missing key
	/// writes 1 without calling Save, leaving it in memory until the next Save.
	/// </summary>
	public static void ReadMusicOnOff(){
		if(PlayerPrefs.HasKey (musicSettingString)){
			int storedMusicValue = PlayerPrefs.GetInt(musicSettingString);
			if(storedMusicValue == 0){
				isMusicActive = false;
			}
			else{
				isMusicActive = true;
			}
		}
		else{
			isMusicActive = true;
			PlayerPrefs.SetInt(musicSettingString, 1);
		}
	}

	/// <summary>
	/// Saves at once so the choice is kept even if the app is closed right after.
	/// </summary>
	public static void SetMusicActive(bool isActive){
		isMusicActive = isActive;
		//Prepare for game closure which might happpen
		PlayerPrefs.SetInt(musicSettingString, isActive == true ? 1 : 0);
		PlayerPrefs.Save ();
	}

	public static bool IsMusicActive(){
		return 	isMusicActive;
	}

	/// <summary>
	/// Same rules as ReadMusicOnOff: only a stored 0 means off, and a missing key defaults to on.
	/// </summary>
	public static void ReadSoundFxOnOff(){
		if(PlayerPrefs.HasKey (soundFxSettingString)){
			int storedSoundFxValue = PlayerPrefs.GetInt(soundFxSettingString);
			if(storedSoundFxValue == 0){
				isSoundFxActive = false;
			}
			else{
				isSoundFxActive = true;
			}
		}
		else{
			isSoundFxActive = true;
			PlayerPrefs.SetInt(soundFxSettingString, 1);
		}
	}
	
	public static void SetSoundFxActive(bool isActive){
		isSoundFxActive = isActive;
		//Prepare for game closure which might happpen
		PlayerPrefs.SetInt(soundFxSettingString, isActive == true ? 1 : 0);
		PlayerPrefs.Save ();
	}
	
	public static bool IsSoundFxActive(){
		return 	isSoundFxActive;
	}
	
	/// <summary>
	/// Same rules as ReadMusicOnOff, applied to the vocal setting.
	/// </summary>
	public static void ReadVocalsOnOff(){
		if(PlayerPrefs.HasKey (vocalSettingString)){
			int storedVocalValue = PlayerPrefs.GetInt(vocalSettingString);
			if(storedVocalValue == 0){
				isVocalActive = false;
			}
			else{
				isVocalActive = true;
			}
		}
		else{
			isVocalActive = true;
			PlayerPrefs.SetInt(vocalSettingString, 1);
		}
	}
	
	public static void SetVocalsActive(bool isActive){
		isVocalActive = isActive;
		//Prepare for game closure which might happpen
		PlayerPrefs.SetInt(vocalSettingString, isActive == true ? 1 : 0);
		PlayerPrefs.Save ();
	}
	
	public static bool IsVocalsActive(){
		return 	isVocalActive;
	}
	
	
	/// <summary>
	/// Unlike the audio setters this does not call Save; the value stays in memory until a later
	/// PlayerPrefs.Save.
	/// </summary>
	public static void SetControlMode(ControlMode mode){
		controlMode = mode;
		PlayerPrefs.SetInt(controlModeString, (int)mode);
	}
	
	public static ControlMode GetControlMode(){
		return controlMode;
	}
	
	public static void ReadControlMode(){
		
		if(PlayerPrefs.HasKey (controlModeString)){
			int storedControlMode = PlayerPrefs.GetInt(controlModeString);
			// The stored int is cast directly, so 0 maps to cGyroscope and 1 to cButton by
			// declaration order.
			controlMode = (ControlMode)storedControlMode;
		}
		//If key is not found set the control mode within default values.
		else{
			SetControlMode(ControlMode.cGyroscope);
		}
	}
	
	/// <summary>
	/// Values outside the open range 0.9 to 10.01 are ignored without notice. The field keeps the
	/// exact float, but the key stores it rounded: 5.6 stays 5.6 until ReadGyroscopeSensitivity,
	/// which then returns 6.
	/// </summary>
	public static void SetGyroscopeSensitivity(float sense){
		if(sense > 0.9 && sense < 10.01){
			gyroSensitivity = sense;
			PlayerPrefs.SetInt(gyroSensitivityString, Mathf.RoundToInt(gyroSensitivity));
		}
	}
	
	public static float GetGyroscopeSensitivity(){
		return gyroSensitivity;
	}
	
	public static void ReadGyroscopeSensitivity(){
		if(PlayerPrefs.HasKey(gyroSensitivityString)){
			// The stored int becomes the float field, so fractional sensitivities come back whole.
			gyroSensitivity = PlayerPrefs.GetInt(gyroSensitivityString);
		}
		else{
			// A missing key gets 5, which is both written to the field and stored.
			SetGyroscopeSensitivity(5.0f);
		}
	}
	
	/// <summary>
	/// Same range check and rounding as SetGyroscopeSensitivity, under the touch key.
	/// </summary>
	public static void SetTouchSensitivity(float sense){
		if(sense > 0.9 && sense < 10.01){
			touchSensitivity = sense;
			PlayerPrefs.SetInt(touchSensitivityString, Mathf.RoundToInt(touchSensitivity));
		}
	}
	
	public static float GetTouchSensitivity(){
		return touchSensitivity;
	}
	
	public static void ReadTouchSensitivity(){
		if(PlayerPrefs.HasKey(touchSensitivityString)){
			touchSensitivity = PlayerPrefs.GetInt(touchSensitivityString);
		}
		else{
			SetTouchSensitivity(5.0f);
		}
	}
	
	
	/// <summary>
	/// GetInt returns 0 for a missing key, so only the very first launch sees 0 and records the
	/// current time. firstOpenningDate is kept only in memory, so on later launches it holds the
	/// default DateTime. The counter goes 0 to 1, then 1 to 2.
	/// </summary>
	public static void FirstOpenningDateTrack(){
		openningCounter = PlayerPrefs.GetInt (openningCounterString);
		if(openningCounter == 0){
			firstOpenningDate = DateTime.Now;
		}
		openningCounter ++;
		PlayerPrefs.SetInt(openningCounterString, openningCounter);
	}
	
	/// <summary>
	/// A missing key reads as 0, so a player who never shared gets false.
	/// </summary>
	public static bool isShared(){
		int storedIsSharedValue = PlayerPrefs.GetInt(isSharedString);
		if(storedIsSharedValue == 0){
			return false;
		}
		else{
			return true;
		}
	}
	
	/// <summary>
	/// Writes 1 without Save; it reaches disk on a later save.
	/// </summary>
	public static void setShared(){
		PlayerPrefs.SetInt (isSharedString, 1);
	}
	
	public static bool isTwitted(){
		int storedIsTwittedValue = PlayerPrefs.GetInt(isTwittedString);
		if(storedIsTwittedValue == 0){
			return false;
		}
		else{
			return true;
		}
	}
	
	public static void setTwitted(){
		PlayerPrefs.SetInt (isTwittedString, 1);
	}

	/*USER INFO*/

	public static void PlayerApplicationOpenCountTracker(){
		// Loads the stored count, or 0 when the key is absent; OnDisable adds one to this value.
		PlayerApplicationOpenCount = PlayerPrefs.GetInt (PlayerApplicationOpenCountString);
	}

	public static void SetPlayerApplicationOpenCount(int openCount){
		PlayerApplicationOpenCount = openCount;
		PlayerPrefs.SetInt (PlayerApplicationOpenCountString, openCount);
	}

	public static int GetPlayerApplicationOpenCount(){
		return PlayerApplicationOpenCount;
	}

	/// <summary>
	/// Runs for copies destroyed in Awake as well as for the surviving instance.
	/// </summary>
	void OnDestroy(){
		PlayerPrefs.Save ();
	}

	/*LANGUAGE*/

	public static void ReadSelectedSystemLanguage(){

		// The stored int is cast straight back to SystemLanguage, with no check.
		if(PlayerPrefs.HasKey (selectedSystemLanguageString)){
			selectedSystemLanguage = (SystemLanguage)PlayerPrefs.GetInt(selectedSystemLanguageString);
		}
		//If key is not found take the system language, falling back to English.
		else{

			// With no stored choice, any system language other than Turkish becomes English. The
			// result is stored and saved so later launches skip this branch.
			selectedSystemLanguage = Application.systemLanguage;
			
			if (!(selectedSystemLanguage == SystemLanguage.Turkish)) {
				selectedSystemLanguage = SystemLanguage.English;
			}
			SetSelectedSystemLanguage(selectedSystemLanguage);
		}
	}

	/// <summary>
	/// Saves at once so the language survives an immediate close.
	/// </summary>
	public static void SetSelectedSystemLanguage(SystemLanguage lang){

		selectedSystemLanguage = lang;
		PlayerPrefs.SetInt(selectedSystemLanguageString, (int)lang);
		PlayerPrefs.Save ();
	}

	public static SystemLanguage GetSelectedSystemLanguage(){
		return selectedSystemLanguage;
	}


}
