/*
 * Shows the story dialogue from string table 15. Start picks the chapter's first line and fades it
 * in after 2 seconds. Each Change call fades the current line out, moves to the next index and
 * shows it, either in the text box or, at set points, as centered text. End hands off to
 * StoryScene.Skip on the object named "StoryScene".
 */
using UnityEngine;
using System.Collections;

public class StoryStringManager : MonoBehaviour 
{
	public GameObject fade;
	public UILabel Dialogue;
	public GameObject textBox;
	public GameObject DarkGlow;
	public UILabel txt_CenterDialouge;
	
	/// <summary>
	/// Index into Global.Strings[15]. Each chapter starts at its own value and DialogueChange
	/// raises it by one per call.
	/// </summary>
	private int DialogueNum;
	
	
	void Start()
	{
		Dialogue.bitmapFont = Global.Fonts[Global.Language-1];
		
		// Chapter 0 starts at 1, 1 at 6, 2 at 10, 3 at 16 and 4 at 21; any other index leaves it
		// at 0.
		switch(Global.nViewStoryChapter)
		{
		    case 0:
			DialogueNum = 1;
			break;
			case 1:
			DialogueNum = 6;
			break;
			case 2:
			DialogueNum = 10;
			break;
			case 3:
			DialogueNum = 16;
			break;
			case 4:
			DialogueNum = 21;
			break;
		}
		Dialogue.text = Global.Strings[15][DialogueNum];
		StartCoroutine(StartDialogue());
	}
	
	IEnumerator StartDialogue()
	{
		yield return new WaitForSeconds (2.0f);
		
		TweenAlpha.Begin(Dialogue.gameObject, 1.0f, 1.0f);
		TweenAlpha.Begin(textBox, 1.0f, 0.65f);
	}
	
	public void Change()
	{
		StartCoroutine(DialogueChange());
	}
	
	IEnumerator DialogueChange()
	{
		TweenAlpha.Begin(Dialogue.gameObject, 0.5f,0.0f);
		// The text box also fades before a centered line appears; for chapter 3 at 19, the next
		// line (20) is shown centered.
		if(Global.nViewStoryChapter == 1 && DialogueNum == 8 || Global.nViewStoryChapter == 3 && DialogueNum == 19 || Global.nViewStoryChapter == 4 && DialogueNum == 25)
		{
			TweenAlpha.Begin(textBox.gameObject, 0.5f,0.0f);
		}
		// The 0.6 second wait outlasts the 0.5 second fade, so the text is swapped while hidden.
		yield return new WaitForSeconds (0.6f);
		DialogueNum++;
		
		if(Global.nViewStoryChapter == 1 && DialogueNum == 9 || Global.nViewStoryChapter == 3 && DialogueNum == 20)
		{
			DarkGlow.SetActive(true);
			
			txt_CenterDialouge.gameObject.SetActive(true);
			txt_CenterDialouge.bitmapFont = Global.Fonts[Global.Language-1];
			txt_CenterDialouge.text = Global.Strings[15][DialogueNum];
			
			if(Global.nViewStoryChapter == 1)
			{
				fade.GetComponent<UISprite>().color = new Color(1.0f,1.0f,1.0f,0.0f);
			}
		}
		else if(Global.nViewStoryChapter == 4 && DialogueNum == 26)
		{
			// This centered label starts fully transparent, and this method does not fade it in.
			txt_CenterDialouge.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
			txt_CenterDialouge.gameObject.SetActive(true);
			
			txt_CenterDialouge.bitmapFont = Global.Fonts[Global.Language-1];
			txt_CenterDialouge.text = Global.Strings[15][DialogueNum];
		}
		else
		{
			Dialogue.text = Global.Strings[15][DialogueNum];
			
			yield return new WaitForSeconds (0.1f);
			
			TweenAlpha.Begin(Dialogue.gameObject, 0.5f,1.0f);
		}
	}

	public void End()
	{
		GameObject.Find("StoryScene").GetComponent<StoryScene> ().Skip();
	}
}
