/*
 * Each frame, shifts the object vertically to match the screen's aspect ratio.
 */
using UnityEngine;

public class LevelSelectBackPos : MonoBehaviour {
    private float DefaultAspect;
    private float CompareAspect;
    private float calcPos;
    private float pos;

	// Use this for initialization
	void Start ()
	{
        calcPos = -0.775f;
	    DefaultAspect = 16.0f / 9.0f;
        CompareAspect = (float)Screen.width / (float)Screen.height;

        // A 16:9 screen gives y = 0. A 4:3 screen gives (1.778 - 1.333) / 0.11 * -0.775 ≈ -3.13,
        // and 2:1 gives about +1.57.
        pos = (DefaultAspect - CompareAspect) / 0.11f * calcPos;
        transform.position = new Vector3(0.0f, pos, 0.0f);
    }

    /// <summary>
    /// The calculation is repeated every frame, so a resize or rotation moves the object to match.
    /// </summary>
    void Update()
    {
        calcPos = -0.775f;
        DefaultAspect = 16.0f / 9.0f;
        CompareAspect = (float)Screen.width / (float)Screen.height;

        pos = (DefaultAspect - CompareAspect) / 0.11f * calcPos;
        transform.position = new Vector3(0.0f, pos, 0.0f);
    }
}
