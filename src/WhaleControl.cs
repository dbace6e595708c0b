/*
 * Plays a sound on the shared SFX source and drives the whale Animator. NextAnimation waits 5 to
 * 10 seconds and sets Swim to a random 0 to 6; one second later, WhaleAnimation sets it to 999,
 * outside that range.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WhaleControl : MonoBehaviour {

	public Animator whale;
	private AudioSource audioSource;
	public AudioClip clip;

	// Use this for initialization
	void Start()
	{
		audioSource = Global.SFX;
	}

	public void Whale()
	{
		if(Global.isSFX)
		{
			audioSource.PlayOneShot(SoundManager.audioResource[9]);
		}	
	}

	public IEnumerator NextAnimation()
	{
		yield return new WaitForSeconds(Random.Range(5.0f, 10.0f));
		whale.SetInteger("Swim", Random.Range(0, 7));
		StartCoroutine(WhaleAnimation());
		yield return null;
	}

	IEnumerator WhaleAnimation()
	{
		yield return new WaitForSeconds(1);
		whale.SetInteger("Swim", 999);
	}
}
