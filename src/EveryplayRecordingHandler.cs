/*
 * When enabled, starts recording if shouldRecord is set and otherwise stops it; disabling always
 * stops recording.
 */
using UnityEngine;

public class EveryplayRecordingHandler : MonoBehaviour
{
	public bool shouldRecord = true;
	void OnEnable()
	{
		if (shouldRecord)
		{
			EveryplayHandler.StartRecording();
		}
		else
		{
			EveryplayHandler.StopRecording();
		}
	}

	void OnDisable()
	{
		EveryplayHandler.StopRecording();
	}
}
