/*
 * Plays an environment effect's fly animation once a player object touches it during a running
 * game. In game mode, it turns itself off while weather effects are active.
 */
using UnityEngine;

public class EnvironEffect : MonoBehaviour
{
    Animator anim;
    BackgroundEffects background;

    void Start ()
    {
        anim = GetComponent<Animator>();
        if(BackgroundEffects.isWeather == true && Global.nMode == Global.Mode.Game)
        {
            gameObject.SetActive (false);
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // Only the part of the name before the first underscore is compared, so "PlayerClone_2"
        // counts as "PlayerClone".
        string[] splitString = col.gameObject.name.Split('_');
        if(GameEngine.bGameStart == true && Global.nMode == Global.Mode.Game)
        {
            if(splitString[0] == "Player(Clone)" || splitString[0] == "PlayerClone")
            {
                anim.SetTrigger("isFly");
                // The collider is disabled after the first hit, so the trigger fires only once.
                transform.GetComponent<BoxCollider2D>().enabled = false;
            }
        }
    }
}
