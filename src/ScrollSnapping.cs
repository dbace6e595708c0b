/*
 * Highlights whichever chapter entry a trigger collider touches in a chapter list. When an object
 * named Chapter_1 to Chapter_7 enters, its name sets an index from 0 to 6 into main.chapterDots.
 * Every other dot is then reset to scale 1 and half alpha. The entering chapter shows its particle
 * and grows to 1.2, and its dot grows to 1.4 while fading in. On exit the chapter shrinks back and
 * its particle is hidden, while the dot stays highlighted until another chapter enters.
 */
using UnityEngine;
using UnityEngine.UI;
using FyberPlugin;

public class ScrollSnapping : MonoBehaviour
{
    public MainScene main;
    int chapterSelect = 0;

    void OnTriggerEnter2D(Collider2D col)
    {
        // A name that matches no case leaves chapterSelect at its previous value, so the previous
        // dot is highlighted again.
        switch (col.gameObject.name)
        {
            case ("Chapter_1"):
                {
                    chapterSelect = 0;
                    break;
                }
            case ("Chapter_2"):
                {
                    chapterSelect = 1;
                    break;
                }
            case ("Chapter_3"):
                {
                    chapterSelect = 2;
                    break;
                }
            case ("Chapter_4"):
                {
                    chapterSelect = 3;
                    break;
                }
            case ("Chapter_5"):
                {
                    chapterSelect = 4;
                    break;
                }
            case ("Chapter_6"):
                {
                    chapterSelect = 5;
                    break;
                }
            case ("Chapter_7"):
                {
                    chapterSelect = 6;
                    break;
                }
        }
        // ShrinkDot must run after chapterSelect is updated, so that it skips the newly selected
        // dot.
        ShrinkDot();
        Increase(col.gameObject);
    }

    void OnTriggerExit2D(Collider2D col)
    {
        ShirnkChapter(col.gameObject);
    }

    void Increase(GameObject col)
    {
        // Each chapter object needs a child named "SelectParticle" and a TweenScale component.
        col.transform.FindChild("SelectParticle").GetComponent<ParticleSystemRenderer>().enabled = true;
        col.GetComponent<TweenScale>().from = new Vector3(1, 1, 1);
        col.GetComponent<TweenScale>().to = new Vector3(1.2f, 1.2f, 1.2f);
        col.GetComponent<TweenScale>().duration = 0.1f;
        col.GetComponent<TweenScale>().ResetToBeginning();
        col.GetComponent<TweenScale>().enabled = true;

        // chapterDots needs at least seven entries for Chapter_7. Each entry also needs a
        // TweenAlpha; its alpha goes from 0.5, the value ShrinkDot leaves, up to 1.
        main.chapterDots[chapterSelect].from = new Vector3(1, 1, 1);
        main.chapterDots[chapterSelect].to = new Vector3(1.4f, 1.4f, 1.4f);
        main.chapterDots[chapterSelect].ResetToBeginning();
        main.chapterDots[chapterSelect].enabled = true;

        main.chapterDots[chapterSelect].GetComponent<TweenAlpha>().from = 0.5f;
        main.chapterDots[chapterSelect].GetComponent<TweenAlpha>().to = 1;
        main.chapterDots[chapterSelect].GetComponent<TweenAlpha>().ResetToBeginning();
        main.chapterDots[chapterSelect].GetComponent<TweenAlpha>().enabled = true;
    }

    void ShrinkDot()
    {
        for (int i = 0; i < main.chapterDots.Length; i++)
        {
            if (i != chapterSelect)
            {
                // Both tweens are disabled before the scale and colour are set, so that a tween
                // still running cannot overwrite them.
                main.chapterDots[i].enabled = false;
                main.chapterDots[i].GetComponent<TweenAlpha>().enabled = false;
                
                main.chapterDots[i].transform.localScale = new Vector3(1, 1, 1);
                main.chapterDots[i].GetComponent<UISprite>().color = new Color(1, 1, 1, 0.5f);
            }
        }
    }

    void ShirnkChapter(GameObject col)
    {
        col.gameObject.transform.FindChild("SelectParticle").GetComponent<ParticleSystemRenderer>().enabled = false;
        // Shrinking back takes 0.5 seconds, against 0.1 seconds for growing in Increase.
        col.gameObject.GetComponent<TweenScale>().from = new Vector3(1.2f, 1.2f, 1.2f);
        col.gameObject.GetComponent<TweenScale>().to = new Vector3(1, 1, 1);
        col.gameObject.GetComponent<TweenScale>().duration = 0.5f;
        col.gameObject.GetComponent<TweenScale>().ResetToBeginning();
        col.gameObject.GetComponent<TweenScale>().enabled = true;

    }
}
