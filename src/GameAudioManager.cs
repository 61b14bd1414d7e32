using UnityEngine;

/// <summary>
/// Plays the game's sounds by clip name.
/// </summary>
public class GameAudioManager : MonoBehaviour
{
	public static string lastClip;

	public static void PlayBGM(string clipName)
	{
		lastClip = clipName;
		Debug.Log("sound: " + clipName);
	}
}
