/*
 * Plays near-miss sounds using the AudioSources among this object's children. OnEnable sorts them
 * into two static arrays of two slots each: sources whose name starts with "Car" and all others.
 * It also sets every pitch to low. Play picks a random slot of the requested kind and sets it to
 * high pitch for inverse, low otherwise, only when the slot's remembered state differs, then plays
 * its clip once. Because the state is static, Play uses the most recently enabled instance's
 * sources.
 */
using UnityEngine;

public class NearMissSoundController : MonoBehaviour {

	private static AudioSource[] carNearMiss;
	private static AudioSource[] otobusNearMiss;
	private static bool[] isInverseOtobus;
	private static bool[] isInverseCar;
	private static float highPitch = 1.2f;
	private static float lowPitch = 0.8f;


	void Awake(){
		if(!GameManager.IsSoundFxActive()){
			Destroy(gameObject);
		}
		isInverseOtobus = new bool[2];
		isInverseCar = new bool[2];
	}

	// Use this for initialization
	void OnEnable () 
	{
		AudioSource[] sounds = GetComponentsInChildren<AudioSource> ();
		// With two slots each, the children may hold at most two Car sources and two others.
		carNearMiss = new AudioSource[2];
		otobusNearMiss = new AudioSource[2];
		isInverseCar [0] = false;
		isInverseCar [1] = false;
		isInverseOtobus [0] = false;
		isInverseOtobus [1] = false;
		int carIndex = 0;
		int otobusIndex = 0;
		for(int i = 0; i < sounds.Length; i ++){
			// Every slot starts normal, so its pitch starts low.
			ChangePitch(sounds[i], false);
			if(sounds[i].name.StartsWith("Car")){
				carNearMiss[carIndex ++] = sounds[i];
			}
			else{
				otobusNearMiss[otobusIndex ++] = sounds[i];
			}
		}
	}


	public static void Play(bool isOtobus, bool isInverse){
		if(GameManager.IsSoundFxActive()){
		if(isOtobus){
			int index = Random.Range (0, otobusNearMiss.Length);
			// The flag mirrors the slot's current pitch, so the pitch is set only when the
			// requested direction changes.
			if(isInverseOtobus[index] != isInverse){
				isInverseOtobus[index] = isInverse;
				ChangePitch(otobusNearMiss[index], isInverse);
			}
			otobusNearMiss[index].PlayOneShot(otobusNearMiss[index].clip);
		}
		else{
			int index = Random.Range (0, carNearMiss.Length);
			if(isInverseCar[index] != isInverse){
				isInverseCar[index] = isInverse;
				ChangePitch(carNearMiss[index], isInverse);
			}
			carNearMiss[index].PlayOneShot(carNearMiss[index].clip);
		}
		}
	}
	
	private static void ChangePitch(AudioSource src, bool isHigh){
		if(isHigh){
			src.pitch = highPitch;
		}
		else{
			src.pitch = lowPitch;
		}
	}
}
