/*
 * Button handlers: one advances the Prologue on "PrologueManager", the other deactivates this
 * object.
 */
using UnityEngine;

public class ToggleNext : MonoBehaviour
{
	public TweenAlpha next;


	public void UnHideToggle()
	{
		GameObject.Find("PrologueManager").GetComponent<Prologue>().NextScene();
	}
    
    public void InActive()
    {
        gameObject.SetActive(false);
    }
}
