/*
 * Pulls stars and death stars toward this object's position. Objects that enter or stay in its
 * trigger while the game has started are recorded once each, with the time they were captured.
 * Every FixedUpdate moves each recorded object toward the magnet by a step that grows with time
 * since capture, and switches the AudioSource on or off to match Global.isSFX.
 */
using UnityEngine;
using System.Collections.Generic;

public class Magnet : MonoBehaviour {

    class MagnetizedObject
    {
        public GameObject obj;
        public float speed = 1;
        private float time;

        public MagnetizedObject(GameObject obj)
        {
            this.obj = obj;
            this.time = Time.time;
        }

        /// <summary>
        /// Step grows linearly with time held, e.g. speed 1 and 0.5 s since capture allow 0.5 units
        /// this tick; MoveTowards never overshoots the target.
        /// </summary>
        public float step()
        {
            return speed * (Time.time - time);
        }

        public void pull(Vector2 pos)
        {
            obj.transform.position = Vector2.MoveTowards(obj.transform.position, pos, step());
        }
    }
    private List<MagnetizedObject> pullObjects;
    // Use this for initialization
    void Start ()
    {
        pullObjects = new List<MagnetizedObject>();
    }
	
	void FixedUpdate ()
    {
        foreach (MagnetizedObject o in pullObjects)
        {
            // Any exception from one pull, such as from an object destroyed after capture, is
            // ignored so the remaining objects still move.
            try
            {
                o.pull(transform.position);                
            }
            catch (System.Exception)
            {
            }            
        }
        GetComponent<AudioSource>().enabled = Global.isSFX;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        PullObject(col);
    }
    void OnTriggerStay2D(Collider2D col)
    {
        PullObject(col);
    }
    private void PullObject(Collider2D col)
    {
        // Covers a trigger callback that arrives while the list is still null.
        if (this.pullObjects == null)
        {
            pullObjects = new List<MagnetizedObject>();
        }
        if (GameEngine.bGameStart)
        {
            // Only the part before the first underscore is compared, so "Star(Clone)_3" matches
            // "Star(Clone)".
            string[] names = col.gameObject.name.Split('_');
            switch (names[0])
            {
                case "Star(Clone)":
                    // The instance-id check stops stay events from adding the same object again
                    // and restarting its timer.
                    if (!pullObjects.Exists(o => o.obj.GetInstanceID() == col.gameObject.GetInstanceID()))
                    {
                        MagnetizedObject mobj = new MagnetizedObject(col.gameObject);
                        pullObjects.Add(mobj);
                    }
                    break;
                case "DeathStar(Clone)":
                    if (!pullObjects.Exists(o => o.obj.GetInstanceID() == col.gameObject.GetInstanceID()))
                    {
                        MagnetizedObject mobj = new MagnetizedObject(col.gameObject);
                        pullObjects.Add(mobj);
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
