using UnityEngine;

// The black star: touching it kills the fox or a clone (Player.BlackStarCollision). PlaceObject
// sets its type when it is placed (0 for every black star so far); nothing reads it back.
public class BlackStar : MonoBehaviour {
	int type;

	public void setType(int type)
	{
		this.type = type;
	}
}
