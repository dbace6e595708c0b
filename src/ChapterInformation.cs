using UnityEngine;

// One chapter entry of the main screen: its 0-based chapter number (set in the scene) and whether
// it is locked (MainScene sets it from the player's progress). MainScene.OnClickChapter reads both.
public class ChapterInformation : MonoBehaviour {
	public int ChapterNum;
	public bool isLock;
}
