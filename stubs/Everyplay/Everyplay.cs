// Stand-in for the Everyplay video plug-in: recording is supported and nothing is recorded; it
// keeps whether it is recording and whether a recording exists. Nothing is uploaded: a host or
// test reports an upload complete with CompleteUpload.
public static class Everyplay
{
	public delegate void UploadDidCompleteDelegate(int videoId);

	public static event UploadDidCompleteDelegate UploadDidComplete;

	public static bool IsRecording { get; private set; }
	public static bool HasRecording { get; private set; }

	public static void Initialize()
	{
	}

	public static bool IsRecordingSupported()
	{
		return true;
	}

	public static void StartRecording()
	{
		IsRecording = true;
	}

	/// <summary>A recording exists once a started recording stops.</summary>
	public static void StopRecording()
	{
		if (IsRecording)
			HasRecording = true;
		IsRecording = false;
	}

	public static void PlayLastRecording()
	{
	}

	public static void Show()
	{
	}

	/// <summary>Raises UploadDidComplete, as Everyplay does when a shared video has been uploaded.</summary>
	public static void CompleteUpload(int videoId)
	{
		if (UploadDidComplete != null)
			UploadDidComplete(videoId);
	}

	/// <summary>Not recording, no recording, no subscribers.</summary>
	public static void Reset()
	{
		IsRecording = false;
		HasRecording = false;
		UploadDidComplete = null;
	}
}
