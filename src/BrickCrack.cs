using UnityEngine;

// The cracked brick. Codes 79 and 80 share its prefab and differ only in the type that
// PlaceObject sets (0 or 1); nothing reads it back, so it is not kept.
public class BrickCrack : MonoBehaviour {
	public void setType(int type)
	{
	}
}
