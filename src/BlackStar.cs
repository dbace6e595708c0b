using UnityEngine;

// The black star: touching it kills the fox or a clone (Player.BlackStarCollision). PlaceObject
// sets its type when it is placed (0 for every black star so far); nothing reads it back, so it is not kept.
public class BlackStar : MonoBehaviour {
	public void setType(int type)
	{
	}
}
