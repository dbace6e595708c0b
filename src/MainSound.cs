using UnityEngine;

/// <summary>
/// Static flag, so only the first instance persists across scene loads.
/// </summary>
public class MainSound : MonoBehaviour {
	public static bool bCreated;
	public static bool bMusicOn;
	public static AudioSource BGM;

	public static AudioClip PrologueClip=null;

	// Use this for initialization
	void Start () {
		BGM=GetComponent<AudioSource>();

		if(!bCreated)
		{
			DontDestroyOnLoad(transform.gameObject);
			bCreated=true;
		}



	}
	
}
