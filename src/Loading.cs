/*
 * Shows the loading screen for the selected stage and then loads the next scene asynchronously.
 * Start raises the background loading priority and fills in the stage number, title, difficulty,
 * background and earned stars. Normal stages (LevelType 0) and challenge stages (LevelType 1) each
 * use their own tables and sprites. Map-editor mode shows only a label. Load then waits half a
 * second, starts loading GameScene or MapEditor, and updates a percentage label and bar each frame
 * until the load completes.
 */
using UnityEngine;
using System.Collections;
using System.Text;

public class Loading : MonoBehaviour
{
    AsyncOperation async = null;

    public UILabel stageNum;
    public UILabel title;
    public UISprite[] stars;
    public UILabel progressLabel;
    public UIProgressBar progressBar;

    public GameObject[] Backgrounds;
    public GameObject[] ChallengeBackgrounds;
    StringBuilder sb = new StringBuilder();

    public UILabel txt_Difficulties;
    public UISprite img_Difficulties;

    void Start()
    {
        Application.backgroundLoadingPriority = UnityEngine.ThreadPriority.High;
        LoadInformation();
        StartCoroutine(Load());
    }

    void LoadInformation()
    {
        stageNum.bitmapFont = Global.Fonts[Global.Language - 1];
        title.bitmapFont = Global.Fonts[Global.Language - 1];
        txt_Difficulties.bitmapFont = Global.Fonts[Global.Language - 1];

        if (Global.nMode == Global.Mode.Game)
        {
            if(Global.LevelType == 0)
            {
                //add for difficulty label
                switch(Global.levelDifficulties[Global.selectedChapter - 1][Global.selectedLevel - 1])
                {
                    case 1:
                        img_Difficulties.spriteName = "Img_Diff_Indicator_Easy";
                        txt_Difficulties.text = Global.Strings[0][73];
                        break;
                    case 2:
                        img_Difficulties.spriteName = "Img_Diff_Indicator_Medium";
                        txt_Difficulties.text = Global.Strings[0][74];
                        break;
                    case 3:
                        img_Difficulties.spriteName = "Img_Diff_Indicator_Hard";
                        txt_Difficulties.text = Global.Strings[0][75];
                        break;
                }
                img_Difficulties.MakePixelPerfect();

                // Titles are stored 18 per chapter. Example: chapter 3, level 5 reads
                // Strings[1][36 + 5] = Strings[1][41]. A chapter above 5 sets no title.
                switch (Global.selectedChapter)
                {
                    case 1  :
                        title.text = Global.Strings[1][Global.selectedLevel];
                        break;
                    case 2  :
                        title.text = Global.Strings[1][18 + Global.selectedLevel];
                        break;
                    case 3  :
                        title.text = Global.Strings[1][36 + Global.selectedLevel];
                        break;
                    case 4  :
                        title.text = Global.Strings[1][54 + Global.selectedLevel];
                        break;
                    case 5:
                        title.text = Global.Strings[1][72 + Global.selectedLevel];
                        break;
                }


                // The chapter's background prefab is placed under StageInformation at local origin
                // and unit scale.
                GameObject newBackground = (GameObject)Instantiate(Backgrounds[Global.selectedChapter - 1]);
                newBackground.transform.SetParent (GameObject.Find ("StageInformation").transform);
                newBackground.transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
                newBackground.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);

                // A positive rating lights that many stars with their glow, starting from the
                // first; any stars after those are left unchanged. A rating of 0 or less greys out
                // every star.
                if(Data.pData.GetLevelRating(Global.selectedChapter - 1, Global.selectedLevel - 1, Global.LevelType) > 0)
                {
                    for(int i=0;i<Data.pData.GetLevelRating(Global.selectedChapter - 1, Global.selectedLevel - 1, Global.LevelType);i++)
                    {
                        stars[i].spriteName = "Img_Star";
                        stars[i].transform.FindChild("Glow").gameObject.SetActive (true);
                    }
                }
                else
                {
                    for(int i=0;i<stars.Length;i++)
                    {
                        stars[i].spriteName = "Img_Star_Gray";
                        stars[i].transform.FindChild("Glow").gameObject.SetActive (false);
                    }
                }

                sb.Remove(0, sb.Length);
                // Shows "chapter - level", e.g. "3 - 5".
                stageNum.text = "" + sb.AppendFormat("{0} - {1}", Global.selectedChapter, Global.selectedLevel);
            }
            else if(Global.LevelType == 1)
            {
                // Challenge stages always use the first challenge background, whatever the
                // chapter.
                GameObject newBackground = (GameObject)Instantiate(ChallengeBackgrounds[0]);
                newBackground.transform.SetParent(GameObject.Find ("StageInformation").transform);
                newBackground.transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
                newBackground.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);


                //add for difficulty label
                switch(Global.levelDifficulties_Challenge[Global.selectedChapter - 1][Global.selectedLevel - 1])
                {
                    case 1:
                        img_Difficulties.spriteName = "Img_Diff_Indicator_Easy";
                        txt_Difficulties.text = Global.Strings[0][73];
                        break;
                    case 2:
                        img_Difficulties.spriteName = "Img_Diff_Indicator_Medium";
                        txt_Difficulties.text = Global.Strings[0][74];
                        break;
                    case 3:
                        img_Difficulties.spriteName = "Img_Diff_Indicator_Hard";
                        txt_Difficulties.text = Global.Strings[0][75];
                        break;
                }
                img_Difficulties.MakePixelPerfect();


                // Challenge titles come from table 14 and exist only for chapters 1 and 2, again
                // 18 per chapter.
                switch (Global.selectedChapter)
                {
                    case 1  :
                        title.text = Global.Strings[14][Global.selectedLevel];
                        break;
                    case 2  :
                        title.text = Global.Strings[14][18 + Global.selectedLevel];
                        break;
                }

                if(Data.pData.GetLevelRating(Global.selectedChapter - 1, Global.selectedLevel - 1, Global.LevelType) > 0)
                {
                    // Challenge stars use their own star and glow sprites.
                    for(int i=0;i<Data.pData.GetLevelRating(Global.selectedChapter - 1, Global.selectedLevel - 1, Global.LevelType);i++)
                    {
                        stars[i].spriteName = "Img_Star_Challenge";
                        stars[i].transform.FindChild("Glow").gameObject.SetActive (true);
                        stars[i].transform.FindChild("Glow").GetComponent<UISprite>().spriteName = "Img_StarGlow_Challenge";
                    }
                }
                else
                {
                    for(int i=0;i<stars.Length;i++)
                    {
                        stars[i].spriteName = "Img_Star_Gray";
                        stars[i].transform.FindChild("Glow").gameObject.SetActive (false);
                    }
                }

                sb.Remove(0, sb.Length);
                stageNum.text = "" + sb.AppendFormat("{0} - {1}", Global.selectedChapter, Global.selectedLevel);
            }
        }
        else
        {
            sb.Remove(0, sb.Length);
            stageNum.text = "MapEditor";
            title.text = string.Empty;
        }
    }

    IEnumerator Load()
    {
        progressLabel.text = "0%";
        progressBar.value = 0.0f;

        // The load starts only after at least half a second, while the stage information is on
        // screen.
        yield return new WaitForSeconds(0.5f);

        if(Global.nMode == Global.Mode.Game)
        {
            // GameScene is loaded in Game mode and MapEditor in any other mode.
            async = Application.LoadLevelAsync("GameScene");
            async.priority = 0;
        }
        else
        {
            async = Application.LoadLevelAsync("MapEditor");
            async.priority = 0;
        }

        while(!async.isDone)
        {
            // progress is scaled from 0–1 to a percentage, e.g. 0.456 becomes 45.6 and displays as
            // "46%".
            float progress = async.progress * 100;
            int pRounded = Mathf.RoundToInt(progress);            
            sb.Remove(0, sb.Length);
            progressLabel.text = "" + sb.Append(pRounded + "%");

            // At 100% the bar and its thumb are hidden, and the label moves down and shows string
            // 34 of table 0.
            if(progress >= 100.0f)
            {
                progressBar.gameObject.SetActive(false);
                progressBar.thumb.gameObject.SetActive(false);
                progressLabel.transform.localPosition = new Vector3(0.0f, -260.0f, 0.0f);
                progressLabel.text = Global.Strings[0][34];
            }
            progressBar.value = progress / 100.0f;

            // Yielding a plain value waits one frame before the next progress update.
            yield return true;
        }
        
    }
}
