/*
 * Localizes labels when the scene starts. In "Main", label i gets Global.Strings[3][i+1], and in
 * "GameScene" it gets Global.Strings[4][i+1]. Both use the font for Global.Language, which is
 * 1-based, hence the minus one. Other scenes are left untouched.
 */
using UnityEngine;
using System.Text;

using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class StringManager : MonoBehaviour {
	
	private StringBuilder sb = new StringBuilder();

	public UILabel[] MainSceneString;
	public UILabel[] GameSceneString;

	public static string[,] LevelStrings;
	
	void Start()
	{
		switch (SceneManager.GetActiveScene().name)
		{
			case "Main":
			for ( int i = 0; i < MainSceneString.Length; i++ )
			{
				MainSceneString[i].text = Global.Strings[3][i+1];
				MainSceneString[i].bitmapFont = Global.Fonts[Global.Language-1];
			}
			break;
			case "GameScene":
			for ( int  i = 0; i < GameSceneString.Length; i++)
			{
				GameSceneString[i].text = Global.Strings[4][i+1];
				GameSceneString[i].bitmapFont = Global.Fonts[Global.Language-1];
			}
			break;
		}
	}
}
