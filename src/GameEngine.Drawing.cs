/*
 * Runs the draw phase of a level: it keeps the ink buttons up to date, turns a single-pointer
 * press, drag and release into ink strokes, toggles eraser mode, and moves the game into play or
 * back through a restart. Update sends each frame to Update_Game until bGameStart is set. In
 * Update_Game a press inside the drawing band opens a stroke (AddStroke plus Stack_DrawDots mode
 * 0), each held frame feeds curve points through checkTouch into DrawDot, and the release (mode 1)
 * finishes the stroke. gStrokes, StrokeRenderers and bCloneCount are kept index-aligned per
 * stroke, and currentSlot names the stroke being drawn. ToggleInk reads its choice from
 * Global.btnname, so callers must set that name before calling it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.SceneManagement;

public partial class GameEngine : MonoBehaviour
{
	/// <summary>
	/// Runs every frame from Update_Game. Buttons 0 to 5 map to the same indices of ink_cnt. An
	/// empty ink, or a selected rainbow, disables the button and clears its particle, shine and
	/// pulse. The enabled branch only restores colours, because the highlight effects belong to
	/// InkSelectEffect.
	/// </summary>
	public void UpdateInkStatus()
	{
		for (int i = 0; i < 6; i++) {

			buttons[i].gameObject.transform.FindChild("Text").gameObject.GetComponent <UILabel>().text = ink_cnt[i].ToString();

			//Outline status of starting ink and rainbow ink
			if(ink_cnt[i] == 0 || bSelectedRainbow)
			{
				buttons[i].isEnabled = false;
				buttons[i].transform.FindChild("Text").GetComponent<UILabel>().color = buttons[i].disabledColor;
				buttons[i].transform.FindChild("Img_Cap").GetComponent<UISprite>().color = buttons[i].disabledColor;
				buttons[i].transform.FindChild("Particle").gameObject.SetActive(false);
				buttons[i].transform.FindChild("Shine").gameObject.SetActive(false);
				buttons[i].GetComponent<TweenScale>().enabled = false;
				buttons[i].transform.localScale = new Vector3(1f, 1f, 1f);
			}
			else if(ink_cnt[i] !=0 && !bSelectedRainbow)
			{
				buttons[i].isEnabled = true;
				buttons[i].transform.FindChild("Text").GetComponent<UILabel>().color = buttons[i].defaultColor;
				buttons[i].transform.FindChild("Img_Cap").GetComponent<UISprite>().color = buttons[i].defaultColor;
			}
		}
	}

	/// <summary>
	/// Shows nCloneMax on the seventh button. FixedUpdate calls this every physics step, so a
	/// change to nCloneMax appears without any other call.
	/// </summary>
	public void CloneRemain()
	{
		buttons[6].gameObject.transform.FindChild("Text").gameObject.GetComponent<UILabel>().text = nCloneMax.ToString();
	}

	/// <summary>
	/// Returns how many strokes of the selected ink are left, not the per-stroke dot budget held in
	/// remaining_ink.
	/// </summary>
	int GetRemainingInk()
	{
		return ink_cnt[nCurrentInk];
	}

	public void Update_Game()
	{
		UpdateInkStatus();

		



		// Drawing runs only with zero or one touch. Two or more touches skip the whole drawing
		// path for that frame.
		if (Input.touchCount <= 1) {
			if (!bGameStart) {
				if (bDraw) {

					// Both the empty-ink warning and the stroke-start test use the same
					// world-space band, y between -19.5 and 2.5, as the drawable area.
					Vector3 screenPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);


					// Fires on the press frame when the selected ink is empty but totalInk says
					// other inks remain. The warning flag stops it from retriggering until the
					// button is released.
					if(!warning && !bStrokeErase && ink_cnt[nCurrentInk] <= 0 && totalInk > 0 && Input.GetMouseButtonDown(0) && screenPos.y < 2.5f && screenPos.y > -19.5f)
					{
						warning = true;
						notEnoughStroke.SetActive (true);
						notEnoughStroke.GetComponent<TweenAlpha>().ResetToBeginning();
						notEnoughStroke.GetComponent<TweenAlpha>().enabled = true;
						notEnoughStroke.GetComponent<TweenPosition>().ResetToBeginning();
						notEnoughStroke.GetComponent<TweenPosition>().enabled = true;
					}

					if(Input.GetMouseButtonUp(0))
					{
						warning= false;
					}

					// startdraw is true from the press that opened a stroke until its release.
					if (startdraw) {

						if (Input.GetMouseButtonUp (0)) {
							screenPos.z = 0;
							startdraw = false;

							// Mode 1 closes the curve. When it returns true, each row of Curve
							// holds x, y, scale and opacity, and bEnd is true so checkTouch skips
							// its spacing filter for these points.
							if(cCurve.Stack_DrawDots (screenPos, 1))
							{
								for(int i=0; i<cCurve.Curve.GetLength(0); i++)
									checkTouch (new Vector3((float)cCurve.Curve[i,0], (float)cCurve.Curve[i,1], 0), (float)cCurve.Curve[i,2], (float)cCurve.Curve[i,3], true);

							}
							FoxFire.GetComponent<FoxfireParticle>().ToggleParticle(false);
							gStrokes[currentSlot][gStrokes[currentSlot].Count - 1].GetComponent<SpriteRenderer>().enabled = true;
							Global.SFX.loop = false;
							bLineDraw = false;

							if(bTutorial && !tutorialManager.bDrawDone)
							{
								tutorialManager.OnEventTutorial(1);
							}							


							// Runs after every stroke while rainbow ink is unavailable, including
							// normal strokes. It puts nCurrentInk back to nPrevInk and resets the
							// fox-fire colour to the same per-ink colours that ToggleInk uses.
							if(!bRainbowAvailable)
							{
								nCurrentInk = nPrevInk;
								switch(nCurrentInk)
								{
								case 0:
									FoxFire.GetComponent<ParticleSystem>().startColor = new Color(1.0f, 1.0f, 1.0f);
									break;
								case 1:
									FoxFire.GetComponent<ParticleSystem>().startColor = new Color(0f, 1f, 1f, 1);
									break;
								case 2:
									FoxFire.GetComponent<ParticleSystem>().startColor = new Color(1.0f, 0f, 0f);
									break;
								case 3:
									FoxFire.GetComponent<ParticleSystem>().startColor = new Color(1.0f, 1f, 0f);
									break;
								case 4:
									FoxFire.GetComponent<ParticleSystem>().startColor = new Color(0f, 1f, 0f);
									break;
								case 5:
									FoxFire.GetComponent<ParticleSystem>().startColor = new Color(1f, 0.68f, 0.22f);
									break;
								}
							}

							//Record total strokes
							Data.SaveData("TotalStrokes");

						} else if (remaining_ink > 0) {
							screenPos.z = 0;
							if(cCurve.Stack_DrawDots (screenPos, 2))
							{
								for(int i=0; i<cCurve.Curve.GetLength(0); i++)
									checkTouch (new Vector3((float)cCurve.Curve[i,0], (float)cCurve.Curve[i,1], 0), (float)cCurve.Curve[i,2], (float)cCurve.Curve[i,3], false);
							}
						}
					}else if (Input.GetMouseButtonDown(0) && screenPos.y<2.5f && screenPos.y>-19.5f)
					{
						// A rainbow stroke does not call RemoveInk, so no ink count is spent. It
						// is one-shot because bRainbowAvailable is cleared. nRainbowID records the
						// index of the new stroke in gStrokes.
						if(bRainbow && bRainbowAvailable)
						{
							if(!bLineDraw)
							{
								bLineDraw=true;
							}

							AddStroke();
							remaining_ink = allowed_ink;	
							startdraw = true;
							screenPos.z = 0;
							cCurve.Stack_DrawDots (screenPos, 0);

							bRainbowAvailable = false;
							bSelectedRainbow = false;

							nRainbowID = gStrokes.Count - 1;
							eraser.isEnabled =true;
							play.isEnabled=true;
							selectEffect_1.SetActive(true);

						}else if (GetRemainingInk ()>0 && !bStrokeErase)
						{
							if(!bLineDraw)
							{
								bLineDraw=true;
								if (Global.isSFX)
								{
									Global.SFX.loop = true;
									Global.SFX.clip = SoundManager.audioResource [26];
									Global.SFX.Play ();
								}
							}


							RemoveInk ();
							remaining_ink = allowed_ink;	
							startdraw = true;
							
							screenPos.z = 0;
							cCurve.Stack_DrawDots (screenPos, 0);

							AddStroke();
								

						} 
					}

				}
			}
		}
	}

	/// <summary>
	/// Appends an empty stroke slot. currentSlot is read before the Add, so it becomes the new
	/// index: with 3 strokes, the new slot is 3. bStrokeStart makes the next DrawDot set up the
	/// line renderer, and bNewStroke tells it to append to StrokeRenderers.
	/// </summary>
	void AddStroke()
	{
		bStrokeStart = true;
		currentSlot = gStrokes.Count;
		bCloneCount.Add(false);
		gStrokes.Add(new List<GameObject>());
		bNewStroke = true;
	}

	// Update is called once per frame
	void Update ()
	{
		// Before play starts, the fade overlay is cleared every frame and the mode picks drawing
		// or camera control. After bGameStart, only camera control runs.
		if (!bGameStart) {
			fade.color = new Color (0f, 0f, 0f, 0f);
			if (Global.nMode == Global.Mode.Game || Global.nMode == Global.Mode.MapEditor_Play) {
				Update_Game ();
			} else if (Global.nMode == Global.Mode.Game_Camera || Global.nMode == Global.Mode.MapEditor_Play_Camera) {
				Update_Camera ();
			}
		} else {
			Update_Camera ();
		}

		Backbutton ();
		StaminaIndicator ();
		BannerHandler ();
	}

	/// <summary>
	/// These run once per physics step. Time.deltaTime read inside StartTimer is therefore the
	/// fixed timestep.
	/// </summary>
	void FixedUpdate ()
	{
		Start_CamMove ();
		RemainInk_Bar ();
		GetStar();
		StartTimer();
		FollowFoxFire ();
		CloneRemain ();
	}

	/// <summary>
	/// Type 0 turns on the magnet, type 1 turns on the shield, and type 2 flips the sign of 2D
	/// gravity. Any other type does nothing.
	/// </summary>
	public static void ToggleObject(int type, Transform col)
	{


		switch (type) {
		case 0:
			bMagnet = true;
			Fox.GetComponent<Player>().magnetEffect.SetActive(bMagnet);
			Instantiate (Fox.GetComponent<Player> ().StarGetEffect, col.transform.position, Quaternion.identity);

			break;
		case 1:
			bShield = true;
			Player.bCrush = false;
			Player.bShieldAlive = true;
			Fox.GetComponent<Player>().shieldEffect.SetActive(bShield);
			Instantiate(Fox.GetComponent<Player>().KeyGetEffect, col.transform.position, Quaternion.identity);
			break;
		case 2:
			// Each pickup negates y, so two pickups restore the original direction. For example,
			// -9.81 becomes 9.81 and then -9.81 again.
			Physics2D.gravity = new Vector2 (0, -Physics2D.gravity.y);
			Instantiate (Fox.GetComponent<Player> ().gravityGetEffect, col.transform.position, Quaternion.identity);
			ReverseGravityEffect ();

			break;
		}


	}

	/// <summary>
	/// Called after the flip, so negative y means gravity now points down and the animator gets
	/// "Down".
	/// </summary>
	static void ReverseGravityEffect()
	{
		GameObject reverse = Instantiate (Resources.Load ("Prefabs/GravityReverse"))as GameObject;
		if (Physics2D.gravity.y < 0) {
			reverse.GetComponent<Animator> ().SetTrigger ("Down");
		}else {
			reverse.GetComponent<Animator> ().SetTrigger ("Up");
		}
	}

	/// <summary>
	/// Spends one stroke of the selected ink. When that ink reaches zero, the selection marker is
	/// hidden, because the button will be disabled by UpdateInkStatus.
	/// </summary>
	void RemoveInk()
	{
		switch(nCurrentInk)
		{
		case 0:
			ink_cnt[0] -= 1;
			break;
		case 1:
			ink_cnt[1] -= 1;
			break;
		case 2:
			ink_cnt[2] -= 1;
			break;
		case 3:
			ink_cnt[3] -= 1;
			break;
		case 4:
			ink_cnt[4] -= 1;
			break;
		case 5:
			ink_cnt[5] -= 1;
			break;
		}

		if(ink_cnt[nCurrentInk] <= 0)
		{
			selectEffect_1.SetActive(false);
		}
	}

	/// <summary>
	/// &amp;&amp; binds tighter than ||, so the test reads (budget left and moved more than 0.125)
	/// or (budget left and end point). Each accepted point costs one unit of remaining_ink, so
	/// allowed_ink caps the number of dots per stroke.
	/// </summary>
	void checkTouch(Vector3 pos, float scale, float opacity, bool bEnd)
	{
		if (remaining_ink>0 && (prevPos - pos).magnitude > 0.125f || remaining_ink>0 && bEnd) {

			FoxFire.transform.position = pos;

			FoxFire.GetComponent<FoxfireParticle>().ToggleParticle(true);
			remaining_ink--;
			prevPos = pos;

			DrawDot(pos, bEnd);
		}
	}

	/// <summary>
	/// Places one dot of the selected ink and extends the stroke's line. The instance name gets the
	/// slot suffix. Inks 0 to 2 go on layer 10 and inks 3 to 5 on layer 8. The stroke's first dot
	/// supplies the LineRenderer for the whole stroke.
	/// </summary>
	void DrawDot(Vector3 pos, bool bEnd)
	{
		Transform temp;

		temp = Instantiate (ink [nCurrentInk], pos, Quaternion.identity)as Transform;
		temp.name = temp.name + "_" + currentSlot;

		if(nCurrentInk < 3)
		{
			temp.gameObject.layer = 10;
		}else
		{
			temp.gameObject.layer = 8;
		}

		gStrokes[currentSlot].Add(temp.gameObject);

		if (bStrokeStart) {
			gStrokes [currentSlot] [0].GetComponent<SpriteRenderer>().enabled = true;
			bStrokeStart = false;
			temp.GetComponent<LineRenderer> ().enabled = true;

			// StrokeRenderers must stay index-aligned with gStrokes: a new stroke appends its
			// renderer, otherwise the renderer at currentSlot is replaced.
			if(!bNewStroke)
			StrokeRenderers[currentSlot] = temp.GetComponent<LineRenderer>();
			else
			StrokeRenderers.Add(temp.GetComponent<LineRenderer>());

			StrokeRenderers [currentSlot].sortingOrder = 16;
			// On the first dot the slot holds one object, so this sets one vertex at index 0, and
			// drawCount starts at 1.
			StrokeRenderers[currentSlot].SetVertexCount (gStrokes [currentSlot].Count);
			StrokeRenderers[currentSlot].SetPosition (gStrokes [currentSlot].Count-1, pos);
			drawPos = pos;
			drawCount = 1;
		} 

		// Adds a vertex only 0.25 or more from the last one, or at the end point. For example, a
		// dot 0.3 away from drawPos makes drawCount 2 and writes vertex 1. On a stroke's first dot
		// the distance is 0, so only bEnd adds a duplicate vertex.
		if ((drawPos - pos).magnitude > 0.25f || bEnd) {
			drawCount ++;
			StrokeRenderers[currentSlot].SetVertexCount (drawCount);
			StrokeRenderers[currentSlot].SetPosition (drawCount-1, pos);
			drawPos = pos;
		} 
	}

	/// <summary>
	/// Applies the button named in Global.btnname. It first leaves camera mode and resets all six
	/// ink buttons and the eraser to their idle look, then highlights the chosen one. An
	/// unrecognised name leaves nCurrentInk unchanged, but the idle reset and FoxFireColor still
	/// run.
	/// </summary>
	public void ToggleInk ()
	{
		if(Global.nMode == Global.Mode.Game_Camera || Global.nMode == Global.Mode.MapEditor_Play_Camera)
		{
			ToggleCamera();
		}
		// With a clone just added while rainbow is available, this spends one from nCloneMax and
		// clears the flag so it counts once.
		if(bCloneAdded && bRainbowAvailable )
		{
			bCloneAdded = false;
			nCloneMax -= 1;
		}

		// Picking anything but the eraser while erasing leaves erase mode: the overlay animates
		// back, the label fades out and dot colliders shrink.
		if (bStrokeErase && Global.btnname != "ToggleGameEraser") {
			bStrokeErase = false;
			deleteBlack.GetComponent<Animator>().SetTrigger("Undelete");
			txt_Delete.from = .75f;
			txt_Delete.to = 0f;
			txt_Delete.ResetToBeginning();
			txt_Delete.enabled = true;
			ShrinkStrokeSize();
		} 

		for (int i = 0; i < 6; i++) {
			buttons[i].GetComponent<TweenScale> ().enabled = false;
			buttons[i].transform.localScale = new Vector3 (1f, 1f, 1f);
			buttons[i].transform.FindChild("Img_Cap").gameObject.SetActive(true);
			buttons[i].transform.FindChild("Particle").gameObject.SetActive(false);
			buttons[i].transform.FindChild("Shine").gameObject.SetActive(false);
			buttons[i].transform.FindChild("Shine").GetComponent<UISprite>().alpha = 0;
		}
		eraser.GetComponent<TweenScale> ().enabled = false;
		eraser.transform.localScale = new Vector3 (1f, 1f, 1f);

		switch(Global.btnname)
		{
		case "ToggleWhite":
			nCurrentInk = 0;
			bDraw = true;
			InkSelectEffect();
			selectEffect_1.GetComponent<UISprite>().color = new Color (1f, 1f, 1f, 1f);
			FoxFire.GetComponent<ParticleSystem>().startColor = new Color(1.0f, 1.0f, 1.0f);
			if(bTutorial && tutorialManager.selectInkPhase == 1)
			{
				tutorialManager.OnEventTutorial(0);
			}
			break;
		case "ToggleBlue":
			nCurrentInk = 1;
			bDraw = true;
			InkSelectEffect();
			selectEffect_1.GetComponent<UISprite>().color = new Color (0f, 1f, 1f, 1f);
			FoxFire.GetComponent<ParticleSystem>().startColor = new Color(0f, 1f, 1f);
			break;
		case "ToggleRed":
			nCurrentInk = 2;
			bDraw = true;
			InkSelectEffect();
			selectEffect_1.GetComponent<UISprite>().color = new Color (1f, 0f, 0f, 1f);
			FoxFire.GetComponent<ParticleSystem>().startColor = new Color(1.0f, 0f, 0f);
			break;
		case "ToggleYellow":
			nCurrentInk = 3;
			bDraw = true;
			InkSelectEffect();
			selectEffect_1.GetComponent<UISprite>().color = new Color (1f, 1f, 0f, 1f);
			FoxFire.GetComponent<ParticleSystem>().startColor = new Color(1.0f, 1f, 0f);
			break;
		case "ToggleGreen":
			nCurrentInk = 4;
			bDraw = true;
			InkSelectEffect();
			selectEffect_1.GetComponent<UISprite>().color = new Color (0f, 1f, 0f, 1f);
			FoxFire.GetComponent<ParticleSystem>().startColor = new Color(0f, 1f, 0f);
			break;
		case "ToggleOrange":
			nCurrentInk = 5;
			bDraw = true;
			InkSelectEffect();
			selectEffect_1.GetComponent<UISprite>().color = new Color (1f, 0.68f, 0.22f, 1f);
			FoxFire.GetComponent<ParticleSystem>().startColor = new Color(1f, 0.68f, 0.22f);
			break;
		// The eraser toggles. Entering erase mode grows every dot's collider to radius 2 and moves
		// the selection marker onto the eraser button.
		case "ToggleGameEraser":
			if(!bStrokeErase)
			{
				deleteBlack.SetActive(true);
				deleteBlack.GetComponent<Animator>().SetTrigger("Delete");
				bStrokeErase = true;

				txt_Delete.from = 0f;
				txt_Delete.to = .75f;
				txt_Delete.GetComponent<TweenAlpha>().ResetToBeginning();
				txt_Delete.GetComponent<TweenAlpha>().enabled = true;

				IncreaseStrokeSize();
				eraser.GetComponent<TweenScale> ().enabled = true;
				selectEffect_1.SetActive(true);
				selectEffect_1.transform.SetParent(eraser.transform);
				selectEffect_1.GetComponent<UISprite>().color = new Color (1f, 1f, 1f, 1f);
				selectEffect_1.transform.localPosition = new Vector3 (0f, 0f, -1f);

				if(bTutorial && tutorialManager.selectErasePhase == 1)
				{
					tutorialManager.OnEventTutorial(2);
				}

			}else
			{
				bStrokeErase = false;
				deleteBlack.GetComponent<Animator>().SetTrigger("Undelete");

				txt_Delete.from = .75f;
				txt_Delete.to = 0f;
				txt_Delete.ResetToBeginning();
				txt_Delete.enabled = true;
				
				
				ShrinkStrokeSize();

				// ToggleInk reselects the current ink by its button's name. The recursive call runs
				// with bStrokeErase already false, so it does not come back here.
				if(ink_cnt[nCurrentInk] > 0)
				{
					Global.btnname = buttons[nCurrentInk].name;
					ToggleInk();
				}else
				{
					selectEffect_1.SetActive(false);
				}

				if(bTutorial && tutorialManager.selectErasePhase == 2)
				{
					tutorialManager.OnEventTutorial(4);
				}
			}
			break;
		default:

			break;
		}

		FoxFireColor ();
	}


	/// <summary>
	/// Highlights the button at nCurrentInk and reparents selectEffect_1 under it, at local z -1 so
	/// it sits in front.
	/// </summary>
	void InkSelectEffect()
	{
		buttons [nCurrentInk].GetComponent<TweenScale> ().enabled = true;
		buttons [nCurrentInk].transform.FindChild("Img_Cap").gameObject.SetActive(false);
		buttons [nCurrentInk].transform.FindChild("Particle").gameObject.SetActive(true);
		buttons [nCurrentInk].transform.FindChild("Shine").gameObject.SetActive(true);
		buttons [nCurrentInk].transform.FindChild("Shine").GetComponent<TweenAlpha>().ResetToBeginning();
		buttons [nCurrentInk].transform.FindChild("Shine").GetComponent<TweenAlpha>().enabled = true;
		selectEffect_1.SetActive(true);
		selectEffect_1.transform.SetParent(buttons[nCurrentInk].transform);
		selectEffect_1.transform.localPosition = new Vector3 (0f, 0f, -1f);
	}

	/// <summary>
	/// Leaves erase mode the same way the eraser toggle does, but without a tutorial event.
	/// TogglePlay and both restarts call it so erase mode never carries over.
	/// </summary>
	void EraseClose()
	{
		if (bStrokeErase) {
			bStrokeErase = false;
			deleteBlack.GetComponent<Animator>().SetTrigger("Undelete");
			txt_Delete.from = .75f;
			txt_Delete.to = 0f;
			txt_Delete.ResetToBeginning();
			txt_Delete.enabled = true;
			ShrinkStrokeSize();

			if(ink_cnt[nCurrentInk] > 0)
			{
				Global.btnname = buttons[nCurrentInk].name;
				ToggleInk();
			}else
			{
				selectEffect_1.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Entry point for ink buttons: it stores the pressed object's name for ToggleInk, then closes
	/// the rainbow panel if it is open.
	/// </summary>
	public void ToggleInk_temp (GameObject pressed)
	{
		Global.btnname = pressed.gameObject.name;
		ToggleInk ();

		if (rainbowOpen) {
			bRainbow = false;
			rainbowOpen = false;
			bDraw = true;
			rainbowButtons.GetComponent<Animator>().SetTrigger("close");
		}
	}

	/// <summary>
	/// Moves the camera, waits one second, then marks the game started once. The guard keeps a
	/// second running copy from repeating the fox pose.
	/// </summary>
	IEnumerator Play ()
	{
		CameraMove (false);
		yield return new WaitForSeconds (1f);

		if (!bGameStart) {
			bGameStart = true;
			Fox.GetComponent<Player> ().FoxTransformPose ();
		}
	}

	/// <summary>
	/// Only before play starts: it switches the UI from the draw phase to the play phase, disables
	/// the menu buttons and hides hints and selection markers. In game modes, a purchased hint
	/// turns menu button 2 to its off sprite. bGameStart is only set by Play a second later.
	/// </summary>
	public void TogglePlay ()
	{
		EraseClose ();

		Scene currentScene = SceneManager.GetActiveScene ();
		if (!bGameStart) {
			play.GetComponent<ButtonSFX> ().OnClick ();
			
			if (Global.isRecording) {
				GetComponent<ReplayVideo>().RecordingStarted ();
			
			}
			if (bTutorial) {
				tutorialManager.TutorialPlay ();
			}

			playPhase.SetActive (true);
			ShrinkStrokeSize();
			drawPhase.GetComponent<TweenAlpha>().from = 1f;
			drawPhase.GetComponent<TweenAlpha>().to = 0f;
			drawPhase.GetComponent<TweenAlpha>().ResetToBeginning();
			drawPhase.GetComponent<TweenAlpha>().enabled = true;

			playPhase.GetComponent<TweenAlpha>().from = 0f;
			playPhase.GetComponent<TweenAlpha>().to = 1f;
			playPhase.GetComponent<TweenAlpha>().duration = 0.5f;
			playPhase.GetComponent<TweenAlpha>().ResetToBeginning();
			playPhase.GetComponent<TweenAlpha>().enabled = true;

			for(int i = 0; i < menuButtons.Length; i++)
			{
				menuButtons[i].GetComponent<UIButton>().enabled = false;
			}

			for (int i = 0; i < 6; i++) {
				buttons [i].transform.FindChild("Particle").gameObject.SetActive(false);
			}

			selectEffect_1.SetActive (false);
			selectEffect_2.SetActive (false);
			selectEffect_3.SetActive (false);
			selectEffect_4.SetActive (false);
			hintImage.gameObject.SetActive (false);
			hintBlack.gameObject.SetActive (false);
			GuideImage.gameObject.SetActive (false);
			
			if (Global.nMode == Global.Mode.Game || Global.nMode == Global.Mode.Game_Camera) {

				if(Data.pData.CheckHintPurchace(Global.selectedChapter-1, Global.selectedLevel-1, Global.LevelType))
				{
					menuButtons[2].GetComponent<UIButton>().normalSprite = "Btn_LVS_Off";
					menuButtons[2].GetComponent<UIButton>().disabledSprite = "Btn_LVS_Off";
					menuButtons[2].GetComponent<UIButton>().hoverSprite = "Btn_LVS_Off";
					menuButtons[2].GetComponent<UIButton>().pressedSprite = "Btn_LVS_Off";
					menuButtons[2].GetComponent<UISprite>().spriteName = "Btn_LVS_Off";
					bHintOn = false;
				}
			}
			StartCoroutine (Play ());

		}
	}

	public void DrawUIHide()
	{
		drawPhase.SetActive(false);
	}

	/// <summary>
	/// Counts `time` down only after start and in GameScene. When it reaches zero, the fox body is
	/// woken and the timer is reset to 0.1. For example, with 0.5 the first wake comes after about
	/// 0.5 s, then roughly every 0.1 s.
	/// </summary>
	void StartTimer ()
	{
		Scene currentScene = SceneManager.GetActiveScene ();
		if (bGameStart && currentScene.name == "GameScene" && time >= 0f) {
			time -= Time.deltaTime;

			if (time <= 0f) {
				Fox.GetComponent<Rigidbody2D>().WakeUp();
				time = 0.1f;
			}
		}
	}

	/// <summary>
	/// Locks the buttons, fades to black over fadeDuration and freezes the fox. Only after the fade
	/// does it reset the map, and it also removes all strokes.
	/// </summary>
	IEnumerator StartRestart_Fresh ()
	{
		for(int i = 0; i < menuButtons.Length; i++)
		{
			menuButtons[i].GetComponent<UIButton>().enabled = false;
		}

		for(int i = 0; i < playButtons.Length; i++)
		{
			playButtons[i].GetComponent<UIButton>().enabled = false;
		}
		Data.SaveData("TotalFreshRetries");
		TweenAlpha.Begin (fade.gameObject, fadeDuration, 1f);
		Fox.GetComponent<Rigidbody2D> ().isKinematic = true;
		Fox.GetComponent<Rigidbody2D> ().velocity = new Vector2 (0f, 0f);
		yield return new WaitForSeconds (fadeDuration);

		black.ResetToBeginning ();
		ResetMap();

		ClearStrokes ();
	}

	/// <summary>
	/// Runs the same fade and freeze as the fresh restart, but keeps the drawn strokes and only
	/// clears every clone flag before resetting the map.
	/// </summary>
	IEnumerator StartRestart_Dirty ()
	{
		for(int i = 0; i < menuButtons.Length; i++)
		{
			menuButtons[i].GetComponent<UIButton>().enabled = false;
		}

		for(int i = 0; i < playButtons.Length; i++)
		{
			playButtons[i].GetComponent<UIButton>().enabled = false;
		}
		Data.SaveData("TotalDirtyRetries");

		TweenAlpha.Begin (fade.gameObject, fadeDuration, 1f);
		Fox.GetComponent<Rigidbody2D> ().isKinematic = true;
		Fox.GetComponent<Rigidbody2D> ().velocity = new Vector2 (0f, 0f);
		yield return new WaitForSeconds (fadeDuration);

		black.ResetToBeginning ();

		for(int i = 0; i < bCloneCount.Count; i++)
		{
			bCloneCount[i] = false;
		}

		ResetMap();
	}

	/// <summary>
	/// timeScale is set back to 1 so the scaled WaitForSeconds in the coroutine can finish. Stamina
	/// gates the restart, but MapEditor_Play bypasses the check here, which Restart_Dirty does not.
	/// </summary>
	public void Restart_Fresh ()
	{
		Time.timeScale = 1;
		EraseClose ();
		if (bCheckedRetry) {
			bRestartFresh = true;
			selectRetry = false;
			retryModeCheck_Clear.transform.parent.gameObject.SetActive (true);
			retryModeCheck_Fail.transform.parent.gameObject.SetActive (true);
			retryModeCheck_Menu.transform.parent.gameObject.SetActive (true);
		}
		if (Data.pData.IsInfStamina () || Data.pData.GetStamina () > 0 || Global.nMode == Global.Mode.MapEditor_Play) {
			StartCoroutine (StartRestart_Fresh ());
		} else {
			popupManager.LackStaminaPopup ();
		}
	}

	public void Restart_Dirty ()
	{
		Time.timeScale = 1;
		EraseClose ();
		if (bCheckedRetry) {
			bRestartDirty = true;
			selectRetry = false;
			retryModeCheck_Clear.transform.parent.gameObject.SetActive (true);
			retryModeCheck_Fail.transform.parent.gameObject.SetActive (true);
			retryModeCheck_Menu.transform.parent.gameObject.SetActive (true);
		}
		if (Data.pData.IsInfStamina () || Data.pData.GetStamina () > 0) {
			StartCoroutine (StartRestart_Dirty ());
		} else {
			popupManager.LackStaminaPopup ();
		}
	}

	/// <summary>
	/// Radius 2 makes dots easy to hit while erasing. ShrinkStrokeSize returns them to 0.25 for
	/// play.
	/// </summary>
	public void IncreaseStrokeSize()
	{
		foreach(List<GameObject> inkSlot in gStrokes)
		{
			foreach(GameObject stroke in inkSlot)
			{
				stroke.transform.GetComponent<CircleCollider2D>().radius = 2f;
			}
		}
	}

	public void ShrinkStrokeSize()
	{
		foreach(List<GameObject> inkSlot in gStrokes)
		{
			foreach(GameObject stroke in inkSlot)
			{
				stroke.transform.GetComponent<CircleCollider2D>().radius = 0.25f;
			}
		}
	}

	/// <summary>
	/// Left-pads chapter and level with zeros to four digits: chapter 3, level 12 gives
	/// "0003/Level: 0012". Values already four or more digits long are left unchanged.
	/// </summary>
	public static string getStageString(){
		string s_num = Global.selectedLevel.ToString ();
		for (int i=s_num.Length; i<4; i++) {
			s_num = "0" + s_num;
		}
		string w_num = Global.selectedChapter.ToString ();
		for (int i=w_num.Length; i<4; i++) {
			w_num = "0" + w_num;
		}
		return w_num + "/Level: " + s_num; 
	}

}
