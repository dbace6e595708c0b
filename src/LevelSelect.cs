/*
 * Builds a level menu in code: a back button placed under the parent that returns to Main, and one
 * button per level reported by LevelLoader, each given the sprite "level"+i and spaced 1100 units
 * apart in Panel. A click stores the level index in Global.currentLevel and loads GameScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using Assets.Scripts;

public class LevelSelect : MonoBehaviour
{
	public GameObject LevelButton;
	public RectTransform Panel;
	
	// Use this for initialization
	void Start()
	{
		var go = new GameObject();
		go.name = "Back Button";
		go.transform.parent = transform.parent;
		go.AddComponent<RectTransform>();
		var rt = go.GetComponent<RectTransform>();
		rt.anchoredPosition3D = new Vector3(0, 0, 0);
		rt.sizeDelta = new Vector2(50, 50);
		rt.localPosition = new Vector3(-800, 475, 0);
		rt.localScale = new Vector3(1, 1, 1);

		go.AddComponent<Button>();
		Button bb = go.GetComponent<Button>();
		bb.transition = Selectable.Transition.None;
		bb.onClick.AddListener(() => { Back(); });

		Image img = go.AddComponent<Image>();
		img.sprite = Resources.Load<Sprite>("back");

		for (int i = 0; i < LevelLoader.GetTotalLevels(); i++)
		{
			GameObject go2 = Instantiate(LevelButton) as GameObject;
			go2.transform.SetParent(Panel,false);
			go2.transform.localScale = new Vector3(1, 1, 1);
			go2.transform.localPosition = new Vector3(1100 * i, 0, 1);
			// The width is reset on every pass, so it ends at 1300 times the last index.
			Panel.sizeDelta = new Vector2(1300 * i, 900);

			Button b = go2.GetComponent<Button>();
			b.image.sprite = Resources.Load<Sprite>("level" + i);

			Text t = go2.GetComponentInChildren<Text>();
			t.text = "Level " + i;

			// Each iteration copies the index because a for-loop variable is shared by every
			// lambda; without the copy, every button would report the final value.
			int levelnum = i;
			b.onClick.AddListener(() =>
			{
				ButtonClicked(levelnum);
			});
		}
	}
	
	private void Back()
	{
        SceneManager.LoadScene("Main");
	}
	
	private void ButtonClicked(int level)
	{
		Global.currentLevel = level;
        SceneManager.LoadScene("GameScene");
	}

	// Update is called once per frame
	void Update()
	{
			
	}
}
