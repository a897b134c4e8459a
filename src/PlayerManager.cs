/*
 * Keeps the player's saved progress in static fields mirrored to PlayerPrefs: money, the lock
 * state of five drivers, three tracks, twenty vinyls, fourteen horns and six missiles, score
 * records, an open counter and a notification name. Awake loads the stored values into the statics
 * through the tracker methods, so the static getters hold stored data only after a PlayerManager
 * has woken. Each setter updates its static and writes the same key. Some setters also call
 * PlayerPrefs.Save, and the rest rely on the save in OnApplicationPause. ResetPlayer rewrites the
 * keys to their starting values, and fixed cost and reward tables share indices with the lock
 * arrays.
 */
using System.Collections;
using System.Timers;
using UnityEngine;

public class PlayerManager : MonoBehaviour
{
	/// <summary>
	/// These counts size the lock arrays and the tracker loops, and each cost or reward table below
	/// has exactly that many entries, so an index that is valid for a lock array is also valid for
	/// its table.
	/// </summary>
	const int missileCount = 6;
	const int hornCount = 14;
	const int vinlyCount = 20;
	/// <summary>
	/// Cached balance; MoneyTracker seeds the key with startingMoney (75000) when it does not exist
	/// yet.
	/// </summary>
	private static int money;
	const int startingMoney = 75000;
	const string moneyString = "Money";
	
	/// <summary>
	/// For every driver and track, 0 means locked and any other value counts as open; the starting
	/// values are written only by ResetPlayerPrefs, and a tracker reads a key that was never
	/// written as 0.
	/// </summary>
	private static int driver0LockStatus;
	const int startingDriver0Lock = 1;
	const string driver0String = "driver0Lock";
	private static int driver0Cost = 25000;

	private static int driver1LockStatus;
	const int startingDriver1Lock = 0;
	const string driver1String = "driver1Lock";
	private static int driver1Cost = 400000;

	private static int driver2LockStatus;
	const int startingDriver2Lock = 0;
	const string driver2String = "driver2Lock";
	private static int driver2Cost = 400000;

	private static int driver3LockStatus;
	const int startingDriver3Lock = 0;
	const string driver3String = "driver3Lock";
	private static int driver3Cost = 400000;

	private static int driver4LockStatus;
	const int startingDriver4Lock = 0;
	const string driver4String = "driver4Lock";
	private static int driver4Cost = 400000;

	private static int track0LockStatus;
	const int startingTrack0Lock = 1;
	const string track0String = "track0Lock";
	private static int track0Cost = 25000;

	private static int track1LockStatus;
	const int startingTrack1Lock = 0;
	const string track1String = "track1Lock";
	private static int track1Cost = 400000;

	private static int track2LockStatus;
	const int startingTrack2Lock = 0;
	const string track2String = "track2Lock";
	private static int track2Cost = 400000;

	/// <summary>
	/// Each vinyl's state is stored under vinlyString plus its index, so index 7 uses the key
	/// "vinlyLock7"; vinlyCost[i] is the price of vinyl i.
	/// </summary>
	private static int[] vinlyLockStatus = new int[vinlyCount];
	const int startingVinlyLock = 0;
	const string vinlyString = "vinlyLock";
	private static int[] vinlyCost = {1, 1250000, 300000, 50000, 30000, 1250000, 1250000, 1250000, 400000, 450000, 500000, 550000, 600000, 650000, 700000, 750000, 900000, 1250000, 1000000, 1250000};

	private static int[] hornLockStatus = new int[hornCount];
	const int startingHornLock = 0;
	const string hornString = "hornLock";
	private static int[] hornCost = {1, 100000, 200000, 2500000, 700000, 320000, 400000, 2500000, 240000, 2500000, 1000000, 1500000, 2000000, 2500000};
	/// <summary>
	/// Reward per horn index, shown by the horn popup as "+N"; for example, index 9 shows "+100".
	/// </summary>
	private static int[] hornUsageReward = {15, 15, 20, 50, 35, 25, 35, 30, 20, 100, 45, 55, 70, 200};

	private static int[] missileLockStatus = new int[missileCount];
	const int startingMissileLock = 0;
	const string missileString = "missileLock";
	private static int[] missileCost = {2500, 150000, 400000, 800000, 1500000, 2000000};
	
	private static bool isFirstLaunch = false;
	const string isFirstLaunchString = "isFirstLaunch";
	const bool startingFirstLaunch = false;
	
	private static int coinRecord;
	const int startingCoinRecord = 0;
	const string coinRecordString = "coinRecordString";
	private static int distanceRecord;
	const int startingDistanceRecord = 0;
	const string distanceRecordString = "distanceRecordString";
	
	private static int PlayerApplicationOpenCount;
	const int startingPlayerApplicationOpenCount = 0;
	const string PlayerApplicationOpenCountString = "PlayerApplicationOpenCountString";

	private static string PlayerNameForLocalPush;
	const string PlayerNameForLocalPushString = "PlayerNameForLocalPushString";
	const string startingPlayerNameForLocalPushEnglish = "You";
	const string startingPlayerNameForLocalPushTurkish = "Sen";
	
	private static int twitterMoneyShare;
	const string twitterMoneyShareString = "twitterMoneyShareString";
	
	private static int facebookMoneyShare;
	const string facebookMoneyShareString = "facebookMoneyShareString";

	/// <summary>
	/// Loads the money first, then every lock group, the first-launch flag, the coin record, the
	/// open count and the notification name, and then asks GameManager to read its settings; the
	/// distance record is not cached here because GetDistanceRecord reads it on each call.
	/// </summary>
	void Awake ()
	{
		MoneyTracker();
		driver0Tracker();
		driver1Tracker();
		driver2Tracker();
		driver3Tracker();
		driver4Tracker();
		track0Tracker();
		track1Tracker();
		track2Tracker();
		missileTracker();
		hornTracker();
		vinlyTracker();
		isFirstLaunchTracker();
		coinRecordTracker();
		PlayerApplicationOpenCountTracker();
		PlayerNameForLocalPushTracker();
		GameManager.ReadControlMode();
		GameManager.ReadGyroscopeSensitivity();
		GameManager.ReadTouchSensitivity();
		GameManager.ReadSelectedSystemLanguage();
		GameManager.ReadMusicOnOff();
		GameManager.ReadSoundFxOnOff();
		GameManager.ReadVocalsOnOff();
	
	}

	public void ResetPlayer()
	{
		ResetPlayerPrefs();
	}

	/// <summary>
	/// Rewrites each key to its starting value. Driver0 and track0 go back to open (1) and the
	/// others to locked (0), and the money goes back to 75000.
	/// </summary>
	void ResetPlayerPrefs()
	{
		SetMoney(startingMoney);
		setDriver0Open(startingDriver0Lock);
		setDriver1Open(startingDriver1Lock);
		setDriver2Open(startingDriver2Lock);
		setDriver3Open(startingDriver3Lock);
		setDriver4Open(startingDriver4Lock);
		setTrack0Open(startingTrack0Lock);
		setTrack1Open(startingTrack1Lock);
		setTrack2Open(startingTrack2Lock);
		setIsFirstLaunch(startingFirstLaunch);
		SetCoinRecord(startingCoinRecord);
		SetDistanceRecord(startingDistanceRecord);
		SetPlayerApplicationOpenCount(startingPlayerApplicationOpenCount);
		
		Debug.Log("Player Prefs reset");

		// Uses the same language rule as PlayerNameForLocalPushTracker, so a reset name matches
		// the fallback that a fresh install would get.
		if(GameManager.GetSelectedSystemLanguage() == SystemLanguage.Turkish) {
			SetPlayerNameForLocalPush(startingPlayerNameForLocalPushTurkish);
		}
		else {
			SetPlayerNameForLocalPush(startingPlayerNameForLocalPushEnglish);
		}

		// Each of these loops saves once per entry and then reopens index 0, so the first missile,
		// vinyl and horn stay available after a reset.
		resetMissiles();
		resetVinlys();
		resetHorns();
		
	}

	/// <summary>
	/// Flushes pending PlayerPrefs writes when the app is paused, which persists values from
	/// setters that do not call Save themselves.
	/// </summary>
	IEnumerator OnApplicationPause(bool paused)
	{
		if(paused == true)
		{
			PlayerPrefs.Save();
		}
		yield return null;
	}

	/// <summary>
	/// Creates the key with the starting balance on first run, so GetMoney never reports a missing
	/// value as 0.
	/// </summary>
	void MoneyTracker ()
	{
		if (PlayerPrefs.HasKey(moneyString) == false) {
			PlayerPrefs.SetInt(moneyString, startingMoney);
		}
		money = PlayerPrefs.GetInt(moneyString);
	}

	public static int GetMoney ()
	{
		return money;
	}

	public static void SetMoney (int newMoney)
	{
		money = newMoney;
		PlayerPrefs.SetInt(moneyString, money);
	}

	/// <summary>
	/// No lower bound is applied, so callers must check GetMoney first; for example, 75000 minus
	/// 400000 would store -325000.
	/// </summary>
	public static void ReduceMoney (int amount)
	{
		money = money - amount;
		PlayerPrefs.SetInt(moneyString, money);
	}

	public static void GainMoney (int amount)
	{
		money = money + amount;
		PlayerPrefs.SetInt(moneyString, money);
	}

	/// <summary>
	/// PlayerPrefs.GetInt returns 0 for a missing key, so driver0 reads as locked until something
	/// writes its key.
	/// </summary>
	void driver0Tracker ()
	{
		driver0LockStatus = PlayerPrefs.GetInt(driver0String);
	}

	public static bool isDriver0Open ()
	{
		if (driver0LockStatus == 0) {
			return false;
		} else {
			return true;
		}
	}

	/// <summary>
	/// The bool overload stores 1 or 0, while the int overload stores its value unchanged; for
	/// example, 2 also reads as open. Neither driver0 overload calls Save.
	/// </summary>
	public static void setDriver0Open (bool lockValue)
	{
		if (lockValue == true) {
			driver0LockStatus = 1;
			PlayerPrefs.SetInt(driver0String, driver0LockStatus);
		} else {
			driver0LockStatus = 0;
			PlayerPrefs.SetInt(driver0String, driver0LockStatus);
		}
	}

	public static void setDriver0Open (int lockValueInt)
	{
		driver0LockStatus = lockValueInt;
		PlayerPrefs.SetInt(driver0String, driver0LockStatus);
	}

	public static int GetDriver0Cost ()
	{
		return driver0Cost;
	}

	void driver1Tracker ()
	{
		driver1LockStatus = PlayerPrefs.GetInt(driver1String);
	}

	public static bool isDriver1Open ()
	{
		if (driver1LockStatus == 0) {
			return false;
		} else {
			return true;
		}
	}

	/// <summary>
	/// Unlike driver0, the driver1 through driver4 setters call PlayerPrefs.Save right away, so a
	/// purchase persists even if the app is killed without a pause.
	/// </summary>
	public static void setDriver1Open (bool lockValue)
	{
		if (lockValue == true) {
			driver1LockStatus = 1;
			PlayerPrefs.SetInt(driver1String, driver1LockStatus);
			PlayerPrefs.Save();
		} else {
			driver1LockStatus = 0;
			PlayerPrefs.SetInt(driver1String, driver1LockStatus);
			PlayerPrefs.Save();
		}
	}

	public static void setDriver1Open (int lockValueInt)
	{
		driver1LockStatus = lockValueInt;
		PlayerPrefs.SetInt(driver1String, driver1LockStatus);
		PlayerPrefs.Save();
	}

	public static int GetDriver1Cost ()
	{
		return driver1Cost;
	}

	void driver2Tracker ()
	{
		driver2LockStatus = PlayerPrefs.GetInt(driver2String);
	}

	public static bool isDriver2Open ()
	{
		if (driver2LockStatus == 0) {
			return false;
		} else {
			return true;
		}
	}

	public static void setDriver2Open (bool lockValue)
	{
		if (lockValue == true) {
			driver2LockStatus = 1;
			PlayerPrefs.SetInt(driver2String, driver2LockStatus);
			PlayerPrefs.Save();
		} else {
			driver2LockStatus = 0;
			PlayerPrefs.SetInt(driver2String, driver2LockStatus);
			PlayerPrefs.Save();
		}
	}

	public static void setDriver2Open (int lockValueInt)
	{
		driver2LockStatus = lockValueInt;
		PlayerPrefs.SetInt(driver2String, driver2LockStatus);
		PlayerPrefs.Save();
	}

	public static int GetDriver2Cost ()
	{
		return driver2Cost;
	}

	void driver3Tracker ()
	{
		driver3LockStatus = PlayerPrefs.GetInt(driver3String);
	}

	public static bool isDriver3Open ()
	{
		if (driver3LockStatus == 0) {
			return false;
		} else {
			return true;
		}
	}

	public static void setDriver3Open (bool lockValue)
	{
		if (lockValue == true) {
			driver3LockStatus = 1;
			PlayerPrefs.SetInt(driver3String, driver3LockStatus);
			PlayerPrefs.Save();
		} else {
			driver3LockStatus = 0;
			PlayerPrefs.SetInt(driver3String, driver3LockStatus);
			PlayerPrefs.Save();
		}
	}

	public static void setDriver3Open (int lockValueInt)
	{
		driver3LockStatus = lockValueInt;
		PlayerPrefs.SetInt(driver3String, driver3LockStatus);
		PlayerPrefs.Save();
	}

	public static int GetDriver3Cost ()
	{
		return driver3Cost;
	}

	void driver4Tracker ()
	{
		driver4LockStatus = PlayerPrefs.GetInt(driver4String);
	}

	public static bool isDriver4Open ()
	{
		if (driver4LockStatus == 0) {
			return false;
		} else {
			return true;
		}
	}

	public static void setDriver4Open (bool lockValue)
	{
		if (lockValue == true) {
			driver4LockStatus = 1;
			PlayerPrefs.SetInt(driver4String, driver4LockStatus);
			PlayerPrefs.Save();
		} else {
			driver4LockStatus = 0;
			PlayerPrefs.SetInt(driver4String, driver4LockStatus);
			PlayerPrefs.Save();
		}
	}

	public static void setDriver4Open (int lockValueInt)
	{
		driver4LockStatus = lockValueInt;
		PlayerPrefs.SetInt(driver4String, driver4LockStatus);
		PlayerPrefs.Save();
	}

	public static int GetDriver4Cost ()
	{
		return driver4Cost;
	}

	void track0Tracker ()
	{
		track0LockStatus = PlayerPrefs.GetInt(track0String);
	}

	public static bool isTrack0Open ()
	{
		if (track0LockStatus == 0) {
			return false;
		} else {
			return true;
		}
	}

	/// <summary>
	/// Like driver0, track0 writes its key without calling Save; track1 and track2 save
	/// immediately.
	/// </summary>
	public static void setTrack0Open (bool lockValue)
	{
		if (lockValue == true) {
			track0LockStatus = 1;
			PlayerPrefs.SetInt(track0String, track0LockStatus);

		} else {
			track0LockStatus = 0;
			PlayerPrefs.SetInt(track0String, track0LockStatus);

		}
	}

	public static void setTrack0Open (int lockValueInt)
	{
		track0LockStatus = lockValueInt;
		PlayerPrefs.SetInt(track0String, track0LockStatus);
	}

	public static int GetTrack0Cost ()
	{
		return track0Cost;
	}

	void track1Tracker ()
	{
		track1LockStatus = PlayerPrefs.GetInt(track1String);
	}

	public static bool isTrack1Open ()
	{
		if (track1LockStatus == 0) {
			return false;
		} else {
			return true;
		}
	}

	public static void setTrack1Open (bool lockValue)
	{
		if (lockValue == true) {
			track1LockStatus = 1;
			PlayerPrefs.SetInt(track1String, track1LockStatus);
			PlayerPrefs.Save();
		} else {
			track1LockStatus = 0;
			PlayerPrefs.SetInt(track1String, track1LockStatus);
			PlayerPrefs.Save();
		}
	}

	public static void setTrack1Open (int lockValueInt)
	{
		track1LockStatus = lockValueInt;
		PlayerPrefs.SetInt(track1String, track1LockStatus);
		PlayerPrefs.Save();
	}

	public static int GetTrack1Cost ()
	{
		return track1Cost;
	}

	void track2Tracker ()
	{
		track2LockStatus = PlayerPrefs.GetInt(track2String);
	}

	public static bool isTrack2Open ()
	{
		if (track2LockStatus == 0) {
			return false;
		} else {
			return true;
		}
	}

	public static void setTrack2Open (bool lockValue)
	{
		if (lockValue == true) {
			track2LockStatus = 1;
			PlayerPrefs.SetInt(track2String, track2LockStatus);
			PlayerPrefs.Save();
		} else {
			track2LockStatus = 0;
			PlayerPrefs.SetInt(track2String, track2LockStatus);
			PlayerPrefs.Save();
		}
	}

	public static void setTrack2Open (int lockValueInt)
	{
		track2LockStatus = lockValueInt;
		PlayerPrefs.SetInt(track2String, track2LockStatus);
		PlayerPrefs.Save();
	}

	public static int GetTrack2Cost ()
	{
		return track2Cost;
	}
	
	
	
	
	/// <summary>
	/// Index 0 is forced open in memory only and its key is not written, so the first vinyl is
	/// always available after load whatever is stored.
	/// </summary>
	void vinlyTracker ()
	{
		for (int a = 0; a < vinlyCount; a++) {
			vinlyLockStatus[a] = PlayerPrefs.GetInt(vinlyString + a.ToString());
		}
		vinlyLockStatus[0] = 1;
	}
	
	/// <summary>
	/// Only a value of exactly 1 counts as unlocked here, unlike the driver checks where any
	/// non-zero value is open. An index outside 0 to 19 throws IndexOutOfRangeException.
	/// </summary>
	public static bool isVinlyUnlocked (int index)
	{
		if (vinlyLockStatus[index] != 1) {
			return false;
		} else {
			return true;
		}
	}
	
	public static void setVinlyUnlock (int index, bool lockValue)
	{
		if (lockValue == true) {
			vinlyLockStatus[index] = 1;
			PlayerPrefs.SetInt(vinlyString + index.ToString(), vinlyLockStatus[index]);
			PlayerPrefs.Save();
		} else {
			vinlyLockStatus[index] = 0;
			PlayerPrefs.SetInt(vinlyString + index.ToString(), vinlyLockStatus[index]);
			PlayerPrefs.Save();
		}
	}
	
	public static void setVinlyUnlock (int index, int lockValueInt)
	{
		vinlyLockStatus[index] = lockValueInt;
		PlayerPrefs.SetInt(vinlyString + index.ToString(), vinlyLockStatus[index]);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Locks every entry, saving on each call, and then unlocks and saves index 0, so the stored
	/// state matches what vinlyTracker forces on the next load.
	/// </summary>
	void resetVinlys ()
	{
		for (int i =0; i < vinlyLockStatus.Length; i++) {
			setVinlyUnlock(i, false);
		}
		
		setVinlyUnlock(0, true);
	}
	
	/// <summary>
	/// Reads straight from the fixed table; for example, GetVinlyCost(1) returns 1250000.
	/// </summary>
	public static int GetVinlyCost (int index)
	{
		return vinlyCost[index];
	}
	
	
	
	
	
	
	/// <summary>
	/// Same pattern as the vinyls: 14 keys from "hornLock0" to "hornLock13", with horn 0 forced
	/// open in memory.
	/// </summary>
	void hornTracker ()
	{
		for (int a = 0; a < hornCount; a++) {
			hornLockStatus[a] = PlayerPrefs.GetInt(hornString + a.ToString());
		}
		hornLockStatus[0] = 1;
	}
	
	public static bool isHornUnlocked (int index)
	{
		if (hornLockStatus[index] != 1) {
			return false;
		} else {
			return true;
		}
	}
	
	public static void setHornUnlock (int index, bool lockValue)
	{
		if (lockValue == true) {
			hornLockStatus[index] = 1;
			PlayerPrefs.SetInt(hornString + index.ToString(), hornLockStatus[index]);
			PlayerPrefs.Save();
		} else {
			hornLockStatus[index] = 0;
			PlayerPrefs.SetInt(hornString + index.ToString(), hornLockStatus[index]);
			PlayerPrefs.Save();
		}
	}
	
	public static void setHornUnlock (int index, int lockValueInt)
	{
		hornLockStatus[index] = lockValueInt;
		PlayerPrefs.SetInt(hornString + index.ToString(), hornLockStatus[index]);
		PlayerPrefs.Save();
	}
	
	void resetHorns ()
	{
		for (int i =0; i < hornLockStatus.Length; i++) {
			setHornUnlock(i, false);
		}
		
		setHornUnlock(0, true);
	}
	
	public static int GetHornCost (int index)
	{
		return hornCost[index];
	}
	
	public static int GetHornUsageReward (int index)
	{
		return hornUsageReward[index];
	}
	
	
	
	
	
	
	/// <summary>
	/// Same pattern for the six missiles, with missile 0 forced open in memory;
	/// SelfScriptController checks missile 0 to decide whether track controls may run.
	/// </summary>
	void missileTracker ()
	{
		for (int a = 0; a < missileCount; a++) {
			missileLockStatus[a] = PlayerPrefs.GetInt(missileString + a.ToString());
		}
		missileLockStatus[0] = 1;
	}
	
	
	public static bool isMissileOpen (int index)
	{
		if (missileLockStatus[index] != 1) {
			return false;
		} else {
			return true;
		}
	}
	
	public static void setMissileOpen (int index, bool lockValue)
	{
		if (lockValue == true) {
			missileLockStatus[index] = 1;
			PlayerPrefs.SetInt(missileString + index.ToString(), missileLockStatus[index]);
			PlayerPrefs.Save();
		} else {
			missileLockStatus[index] = 0;
			PlayerPrefs.SetInt(missileString + index.ToString(), missileLockStatus[index]);
			PlayerPrefs.Save();
		}
	}

	public static void setMissileOpen (int index, int lockValueInt)
	{
		missileLockStatus[index] = lockValueInt;
		PlayerPrefs.SetInt(missileString + index.ToString(), missileLockStatus[index]);
		PlayerPrefs.Save();
	}

	void resetMissiles ()
	{
		for (int i =0; i < missileLockStatus.Length; i++) {
			setMissileOpen(i, false);
		}

		setMissileOpen(0, true);
	}

	public static int GetMissileCost (int index)
	{
		return missileCost[index];
	}

	public static void isFirstLaunchTracker ()
	{
		int value = PlayerPrefs.GetInt(isFirstLaunchString);

		if (value == 0) {
			isFirstLaunch = true;
		} else {
			isFirstLaunch = false;
		}
		isFirstLaunch = false;

	}

	public static bool isGameFirstLaunched ()
	{
		return isFirstLaunch;
	}
	
	/// <summary>
	/// The stored flag is inverted: true writes 0 and false writes 1. A missing key reads as 0, the
	/// same as a stored true.
	/// </summary>
	public static void setIsFirstLaunch (bool isFirstLaunchValue)
	{
		if (isFirstLaunchValue == true) {
			PlayerPrefs.SetInt(isFirstLaunchString, 0);
		} else {
			PlayerPrefs.SetInt(isFirstLaunchString, 1);
		}
	}

	public static void coinRecordTracker ()
	{
		coinRecord = PlayerPrefs.GetInt(coinRecordString);
	}

	/// <summary>
	/// Re-reads PlayerPrefs on every call, so the result reflects any write to the key, not only
	/// the cached field.
	/// </summary>
	public static int GetCoinRecord ()
	{
		coinRecordTracker();
		return coinRecord;
	}

	public static void SetCoinRecord (int newRecord)
	{
		coinRecord = newRecord;
		PlayerPrefs.SetInt(coinRecordString, coinRecord);
	}

	public static void distanceRecordTracker ()
	{
		distanceRecord = PlayerPrefs.GetInt(distanceRecordString);
	}


	public static int GetDistanceRecord ()
	{
		distanceRecordTracker();
		return distanceRecord;
	}
	
	public static void SetDistanceRecord (int newRecord)
	{
		distanceRecord = newRecord;
		PlayerPrefs.SetInt(distanceRecordString, distanceRecord);
	}


	public static void PlayerApplicationOpenCountTracker ()
	{
		PlayerApplicationOpenCount = PlayerPrefs.GetInt(PlayerApplicationOpenCountString);
	}

	/// <summary>
	/// Stores the count exactly as given; the counter is not incremented anywhere in this class.
	/// </summary>
	public static void SetPlayerApplicationOpenCount (int openCount)
	{
		PlayerApplicationOpenCount = openCount;
		PlayerPrefs.SetInt(PlayerApplicationOpenCountString, PlayerApplicationOpenCount);
	}

	public static int GetPlayerApplicationOpenCount ()
	{
		return PlayerApplicationOpenCount;
	}

	
	
	
	/// <summary>
	/// An empty or missing stored name falls back to the default for the selected language, but
	/// that fallback is not written back to PlayerPrefs.
	/// </summary>
	public static void PlayerNameForLocalPushTracker ()
	{
		PlayerNameForLocalPush = PlayerPrefs.GetString(PlayerNameForLocalPushString);
		if (string.IsNullOrEmpty(PlayerNameForLocalPush)) {
			if(GameManager.GetSelectedSystemLanguage() == SystemLanguage.Turkish) {
				PlayerNameForLocalPush = startingPlayerNameForLocalPushTurkish;}
			else {
				PlayerNameForLocalPush = startingPlayerNameForLocalPushEnglish;}
		}
	}
	
	public static void SetPlayerNameForLocalPush (string playerName)
	{
		PlayerNameForLocalPush = playerName;
		PlayerPrefs.SetString(PlayerNameForLocalPushString, PlayerNameForLocalPush);
	}
	
	public static string GetPlayerNameForLocalPush ()
	{
		return PlayerNameForLocalPush;
	}
	
	
	
	
	
	
	public static void TwitterMoneyShareTracker ()
	{
		twitterMoneyShare = PlayerPrefs.GetInt(twitterMoneyShareString);
	}
	
	
	
	
	public static void FacebookMoneyShareTracker ()
	{
		facebookMoneyShare = PlayerPrefs.GetInt(facebookMoneyShareString);
	}
}
