/*
 * Destroys an effect after 5 seconds, or at once when no game is running unless it is the erase
 * effect.
 */
using UnityEngine;

public class EffectDestroy : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
		Destroy(gameObject, 5.0f);
	}

    void Update()
    {
        if(gameObject.name != "EraseEffect(Clone)" && GameEngine.bGameStart == false)
        {
            Destroy(gameObject);
        }
    }
}
