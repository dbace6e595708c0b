/*
 * Keeps one background-music AudioSource: the first instance to start stores it statically and
 * survives scene loads.
 */
using UnityEngine;

public class MainSound : MonoBehaviour {
	public static bool bCreated;
	public static bool bMusicOn;
	public static AudioSource BGM;

	public static AudioClip PrologueClip=null;

	// Use this for initialization
	void Start () {

		if(!bCreated)
		{
			BGM=GetComponent<AudioSource>();
			DontDestroyOnLoad(transform.gameObject);
			bCreated=true;
		}



	}
	
}
