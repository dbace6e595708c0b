// Stand-in for the Everyplay replay-recording plugin: each call is recorded by name; nothing is recorded
// on screen and no event is ever raised.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Calls and Metadata exist only in this stub: every method appends its own name to Calls, which
/// never clears, and nothing is recorded or shown.
/// </summary>
public static class Everyplay
{
	public delegate void ReadyForRecordingDelegate(bool enabled);
	public delegate void RecordingStartedDelegate();
	public delegate void RecordingStoppedDelegate();
	public delegate void ThumbnailTextureReadyDelegate(Texture2D texture, bool portrait);

	public static event ReadyForRecordingDelegate ReadyForRecording;
	public static event RecordingStartedDelegate RecordingStarted;
	public static event RecordingStoppedDelegate RecordingStopped;
	public static event ThumbnailTextureReadyDelegate ThumbnailTextureReady;

	public static readonly List<string> Calls = new List<string>();
	public static readonly Dictionary<string, object> Metadata = new Dictionary<string, object>();

	public static void SetThumbnailTargetTexture(Texture2D texture) { Calls.Add("SetThumbnailTargetTexture"); }
	public static void StartRecording() { Calls.Add("StartRecording"); }
	public static void StopRecording() { Calls.Add("StopRecording"); }
	public static void TakeThumbnail() { Calls.Add("TakeThumbnail"); }
	public static void PlayLastRecording() { Calls.Add("PlayLastRecording"); }
	public static void Show() { Calls.Add("Show"); }
	public static void ShowWithPath(string path) { Calls.Add("ShowWithPath " + path); }

	public static void SetMetadata(string key, object val)
	{
		Calls.Add("SetMetadata " + key);
		Metadata[key] = val;
	}
}
