/*
 * Wraps Everyplay recording with two static flags, so start and stop calls are ignored when
 * already in that state. Stopping marks a video as recorded and starting clears that mark.
 * Playback shows the last recording only when one is marked, and otherwise shows the Everyplay
 * interface. Awake resets both flags and initializes Everyplay.
 */
using UnityEngine;

public class EveryplayHandler : MonoBehaviour
{
	static bool isVideoRecorded;
	static bool isVideoRecording;
	void Awake()
	{
		isVideoRecorded = false;
		isVideoRecording = false;
		Everyplay.Initialize();
	}

	public static void StopRecording()
	{
		if (isVideoRecording)
		{
			isVideoRecording = false;
			isVideoRecorded = true;
			Everyplay.StopRecording();
		}
	}

	public static void StartRecording()
	{
		if (!isVideoRecording)
		{
			isVideoRecording = true;
			isVideoRecorded = false;
			Everyplay.StartRecording();
		}
	}

	public static bool GetIsVideoRecording()
	{
		return isVideoRecording;
	}
	public static bool GetIsVideoRecorded()
	{
		return isVideoRecorded;
	}
	
	public static void EveryplayPlayRecordedVideo()
	{
		if (isVideoRecorded)
		{
			Debug.Log("Everyplay Playing Last Recorded Video");
			Everyplay.PlayLastRecording();
		}
		else
		{
			Debug.Log("Everyplay Showing GUI");
			Everyplay.Show();
		}
	}
}
