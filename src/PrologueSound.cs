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
        // Only the first instance is kept across loads; a later copy is destroyed.
        if (false == bCreated)
        {
            BGM = this.GetComponent<AudioSource>();
            DontDestroyOnLoad(this.transform.gameObject);
            bCreated = true;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
}
