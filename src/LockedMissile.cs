/*
 * Keeps a lock state for each missile slot and updates that slot's label, frames, material changer
 * and jetpack effect. OnEnable builds a Missile for each container from PlayerManager and applies
 * every slot with isStarting true. activateMissile clears a slot's lock; the next Update sees the
 * difference from previousMissileStatus, saves the missile as open and applies the slot again,
 * this time triggering its frame. missileContainer, materialChangers and jetPackEffects are
 * indexed in parallel.
 */
using UnityEngine;

public class Missile{
	public bool isLocked;
	public GameObject lockLabel;
	public GameObject frame;
	public GameObject frameActive;
	public bool previousMissileStatus;
	/// <summary>
	/// Children are matched by name: a "Locked" prefix for the label, a "Frame " prefix with a
	/// trailing space for the frame (so "FrameActive" doesn't match it), and exactly "FrameActive";
	/// if several match, the last one found wins, and missing ones stay null.
	/// </summary>
	public Missile(GameObject missile, bool isLocked){
		Transform[] allTransforms = missile.GetComponentsInChildren<Transform>(true);
		foreach(Transform t in allTransforms){
			if( t.name.StartsWith("Locked") )
				lockLabel = t.gameObject;
			if( t.name.StartsWith("Frame ") )
				frame = t.gameObject;
			if( t.name.Equals("FrameActive") )
				frameActive = t.gameObject;
		}

		this.isLocked = isLocked;
		previousMissileStatus = isLocked;
	}
}

public class LockedMissile : MonoBehaviour {
	public GameObject[] missileContainer;
	public Missile[] missile;
	public GameObject[] materialChangers;
	public GameObject[] jetPackEffects;

	void OnEnable()
	{
		missile = new Missile[missileContainer.Length];
		for(int i = 0; i < missile.Length; i++){
			missile[i] = new Missile(missileContainer[i], !PlayerManager.isMissileOpen(i));
		}
		setMissiles();
	}
	
	void Update()
	{
		for(int i = 0; i < missile.Length; i++){
			if(missile[i].isLocked != missile[i].previousMissileStatus){
				missile[i].previousMissileStatus = missile[i].isLocked;
				PlayerManager.setMissileOpen(i, true);
				setMissile(i, false);
			}
		}

	}
	
	void setMissiles()
	{
		for(int i = 0; i < missile.Length; i++){
			setMissile(i, true);
		}
	}

	void setMissile(int index, bool isStarting){
		if(missile[index].isLocked){
			// A locked slot that is the currently selected missile is left as it is.
			if(GameManager.getSelectedMissile()!=index)
			{
				if(missile[index].lockLabel)
					missile[index].lockLabel.SetActive(true);
				if(missile[index].frame)
					missile[index].frame.SetActive(false);
				if(missile[index].frameActive)
					missile[index].frameActive.SetActive(false);

				jetPackEffects[index].SetActive(false);
			}
		}
		else
		{
			
			// The label is destroyed, not hidden, because an unlocked slot stays unlocked.
			if(missile[index].lockLabel)
				Destroy(missile[index].lockLabel);
			if(missile[index].frame)
				missile[index].frame.SetActive(true);
			if(missile[index].frameActive)
				missile[index].frameActive.SetActive(false);
			
			// Only a runtime unlock triggers the first MissileFrame under the frame, which makes
			// this missile the selected one.
			if(!isStarting)
			{
				MissileFrame frame = missile[index].frame.GetComponentsInChildren<MissileFrame>(true)[0];
				frame.trigger();
			}

			materialChangers[index].SetActive(true);
			jetPackEffects[index].SetActive(true);
		}
	}
	
	public void activateMissile(int index)
    {
		missile[index].isLocked = false;
	}
}
