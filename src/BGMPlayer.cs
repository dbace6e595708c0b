using System.Collections.Generic;
using UnityEngine;

// Sits on an AudioSource that plays the game scene's music. BGMStatus applies the BGM setting
// (Global.isBGM) to every live player, so a toggle in the pause menu takes effect at once.
public class BGMPlayer : MonoBehaviour {
	static List<BGMPlayer> players = new List<BGMPlayer>();
	AudioSource source;

	void Awake()
	{
		source = GetComponent<AudioSource>();
		players.Add(this);
	}

	void Start()
	{
		Apply();
	}

	void OnDestroy()
	{
		players.Remove(this);
	}

	void Apply()
	{
		if (source != null)
			source.enabled = Global.isBGM;
	}

	public static void BGMStatus()
	{
		foreach (BGMPlayer p in players)
			p.Apply();
	}
}
