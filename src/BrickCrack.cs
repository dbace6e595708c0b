using UnityEngine;

// The cracked brick. Codes 79 and 80 share its prefab and differ only in the type that
// PlaceObject sets (0 or 1); nothing reads it back.
public class BrickCrack : MonoBehaviour {
	int type;

	public void setType(int type)
	{
		this.type = type;
	}
}
