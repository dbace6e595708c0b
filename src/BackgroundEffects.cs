using System.Collections.Generic;
using UnityEngine;

// The weather layer of a chapter background (rain and the like) with its ambient sound. While one
// is live, isWeather is set, and EnvironEffect hides the small ambient creatures in game mode.
// The ambient sound counts as music: BGMStatus applies Global.isBGM to it.
public class BackgroundEffects : MonoBehaviour {
	public static bool isWeather;
	static List<BackgroundEffects> effects = new List<BackgroundEffects>();
	AudioSource source;

	void Awake()
	{
		source = GetComponent<AudioSource>();
	}

	void OnEnable()
	{
		effects.Add(this);
		isWeather = true;
		Apply();
	}

	void OnDisable()
	{
		effects.Remove(this);
		isWeather = effects.Count > 0;
	}

	void Apply()
	{
		if (source != null)
			source.enabled = Global.isBGM;
	}

	public static void BGMStatus()
	{
		foreach (BackgroundEffects e in effects)
			e.Apply();
	}
}
