/*
 * Picks spr_Kr when Global.Language is 1 and spr_En otherwise, once at Start.
 */
using UnityEngine;

public class UpdateNotice : MonoBehaviour {
	public UI2DSprite img;
	public Sprite spr_Kr;
	public Sprite spr_En;

	// Use this for initialization
	void Start () {
		if(Global.Language == 1) {
			img.sprite2D = spr_Kr;
		}
		else {
			img.sprite2D = spr_En;
		}
	}
}
