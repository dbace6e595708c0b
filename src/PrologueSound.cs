using UnityEngine;

/// <summary>
/// Holds the prologue music source in a static so other scenes can reach it.
/// </summary>
public class PrologueSound : MonoBehaviour {

    public static bool              bCreated    = false;
    public static bool              bMusicOn    = false;
    public static AudioClip         PrologueClip = null;
    public static AudioSource       BGM;
    // Use this for initialization
    void Start () {
        BGM = this.GetComponent<AudioSource>();
        // Only the first instance is kept across loads, yet every Start still repoints BGM to its
        // own AudioSource.
        if (false == bCreated)
        {
            DontDestroyOnLoad(this.transform.gameObject);
            bCreated = true;
        }
    }
}
