/*
 * Handles clicks on placed objects and drawn ink strokes, reading the object's name as a prefix
 * and a numeric id. In the map editor a click either erases the object and reports its position
 * and id to MapEditor, or starts a link from it. In play, while GameEngine.bStrokeErase is set, it
 * spawns an erase effect tinted for the ink, plays the erase sound if SFX is on and removes the
 * stroke through GameEngine.RemoveStroke.
 */
using UnityEngine;

public class Destroy : MonoBehaviour {
	
	public GameObject eraseEffect;
	public AudioClip eraseSound;
	private GameObject effect;
	private AudioSource audiosource;

	// Use this for initialization
	void Start () {
		// The audio source is looked up on a different scene object in editor mode than in play.
		if(Global.nMode == Global.Mode.MapEditor_Edit){
			audiosource = GameObject.Find ("GameEngine").GetComponent<AudioSource> ();
		}
		else{
			audiosource = GameObject.Find ("GameObject").GetComponent<AudioSource> ();
		}
	}

	void OnMouseDown() {
		// Name[0] is the prefab name, such as BlueInk(Clone), and Name[1] is the id; int.Parse
		// throws if the name has no second part or it is not a number.
		string[] Name = this.gameObject.name.Split('_');
		
		if(Global.nMode == Global.Mode.MapEditor_Edit){
			if(MapEditor.bErase){
				MapEditor.ObjectDestroyed(this.gameObject.transform.position, int.Parse(Name[1]));
				Destroy(this.gameObject);
			}
			else if(Global.btnSelected == (int)Global.ObjectState.LinkObjects){
				MapEditor.InitiateLink(this.gameObject.transform.position, int.Parse(Name[1]));
			}
		}
		else{
			if(GameEngine.bStrokeErase){
				
				Vector3 worldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				// Clicks at or below world y -20.5 leave the stroke in place.
				if(worldPos.y > -20.5f){
					// The cases differ only in particle and ring tint; orange uses a different
					// color for each.
					switch(Name[0]){
					case "BlackInk(Clone)":
						effect = (GameObject) Instantiate (eraseEffect, new Vector3 (worldPos.x, worldPos.y, -10.0f), Quaternion.identity);
						effect.GetComponent<ParticleSystem> ().startColor = new Color (1.0f, 1.0f, 1.0f);
						effect.transform.FindChild ("Ring_Effect_2").GetComponent<SpriteRenderer> ().color = new Color (1.0f, 1.0f, 1.0f);
						if (Global.isSFX) {
							Global.SFX.PlayOneShot (SoundManager.audioResource[25]);
						}
						// Only black ink advances the tutorial, and only while its erase phase is
						// 2.
						if(GameEngine.bTutorial &&
							GameObject.Find("TutorialManager").GetComponent<Tutorial>().selectErasePhase == 2){
							GameObject.Find("TutorialManager").GetComponent<Tutorial>().OnEventTutorial(3);
						}
						break;
					case "BlueInk(Clone)":
						effect = (GameObject) Instantiate (eraseEffect, new Vector3 (worldPos.x, worldPos.y, -10.0f), Quaternion.identity);
						effect.GetComponent<ParticleSystem> ().startColor = new Color (0.0f, 1.0f, 1.0f, 1.0f);
						effect.transform.FindChild ("Ring_Effect_2").GetComponent<SpriteRenderer> ().color = new Color (0.0f, 0.5f, 1.0f);
						if (Global.isSFX) {
							Global.SFX.PlayOneShot (SoundManager.audioResource[25]);
						}
						break;
					case "RedInk(Clone)":
						effect = (GameObject) Instantiate (eraseEffect, new Vector3 (worldPos.x, worldPos.y, -10.0f), Quaternion.identity);
						effect.GetComponent<ParticleSystem> ().startColor = new Color (1.0f, 0.0f, 0.0f);
						effect.transform.FindChild ("Ring_Effect_2").GetComponent<SpriteRenderer> ().color = new Color (1.0f, 0.0f, 0.0f);
						if (Global.isSFX) {
							Global.SFX.PlayOneShot (SoundManager.audioResource[25]);
						}
						break;
					case "YellowInk(Clone)":
						effect = (GameObject) Instantiate (eraseEffect, new Vector3 (worldPos.x, worldPos.y, -10.0f), Quaternion.identity);
						effect.GetComponent<ParticleSystem> ().startColor = new Color (1.0f, 1.0f, 0.0f);
						effect.transform.FindChild ("Ring_Effect_2").GetComponent<SpriteRenderer> ().color = new Color (1.0f, 1.0f, 0.0f);
						if (Global.isSFX) {
							Global.SFX.PlayOneShot (SoundManager.audioResource[25]);
						}
						break;
					case "GreenInk(Clone)":
						effect = (GameObject) Instantiate (eraseEffect, new Vector3 (worldPos.x, worldPos.y, -10.0f), Quaternion.identity);
						effect.GetComponent<ParticleSystem> ().startColor = new Color (0.0f, 1.0f, 0.0f);
						effect.transform.FindChild ("Ring_Effect_2").GetComponent<SpriteRenderer> ().color = new Color (0.0f, 1.0f, 0.0f);
						if (Global.isSFX) {
							Global.SFX.PlayOneShot (SoundManager.audioResource[25]);
						}
						break;
					case "OrangeInk(Clone)":
						effect = (GameObject) Instantiate (eraseEffect, new Vector3 (worldPos.x, worldPos.y, -10.0f), Quaternion.identity);
						effect.GetComponent<ParticleSystem> ().startColor = new Color (1.0f, 0.68f, 0.22f);
						effect.transform.FindChild ("Ring_Effect_2").GetComponent<SpriteRenderer> ().color = new Color (1.0f, 0.50f, 0.0f);
						if (Global.isSFX) {
							Global.SFX.PlayOneShot (SoundManager.audioResource[25]);
						}
						break;
					}
					// Runs for any name, so a stroke matching no case is removed without an effect
					// or sound.
					GameEngine.RemoveStroke (Name [0], int.Parse (Name [1]));
				}
			}
		}
	}
}
