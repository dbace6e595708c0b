/*
 * Puts the object's trail renderer at sorting order 16 when it starts.
 */
using UnityEngine;

public class InkTest : MonoBehaviour
{
    private TrailRenderer trail;

    void Start()
    {
        trail = GetComponent<TrailRenderer>();
        trail.sortingOrder = 16;
    }

    void Update()
    {
        
    }
}
