/*
 * Plays its clip through the shared Global.SFX source when a player clone or a layer-8 object
 * touches it, but only while Global.isSFX and canSound are both true.
 */
using UnityEngine;

public class ObjectSound : MonoBehaviour {
	AudioSource audioSource;
	public AudioClip clip;
	public bool canSound = true;

	// Use this for initialization
	void Start () {

		audioSource=Global.SFX;
	}

	void OnCollisionEnter2D(Collision2D col)
	{
		if(Global.isSFX && canSound)
		{
			// Only the text before the first underscore is compared, so "Player(Clone)" with or
			// without a suffix matches.
			string[] str=col.gameObject.name.Split ('_');
			if(str[0]=="Player(Clone)"||col.gameObject.layer==8)
			{	
				audioSource.PlayOneShot(clip);
			}
		}



	}

	void OnTriggerEnter2D(Collider2D col)
	{
		if(Global.isSFX && canSound)
		{
			string[] str=col.gameObject.name.Split ('_');
			if(str[0]=="Player(Clone)"||col.gameObject.layer==8)
			{		
			audioSource.PlayOneShot(clip);
			}
		}
	}
}
