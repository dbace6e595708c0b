/*
 * Destroys the object 5 seconds after each time it is enabled.
 */
using UnityEngine;

public class EffectDestroyNoneInGame : MonoBehaviour {

    void OnEnable()
    {
        Destroy(gameObject, 5.0f);
    }
}
