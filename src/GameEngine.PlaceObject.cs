/*
 * Turns a numeric item code and an integer cell into a spawned scene object. A switch on the code
 * picks a prefab held on Global, instantiates it at (x, y) with a fixed rotation or mirror, and
 * appends the code to the clone's name. Most results are appended to the shared static gMapObjects
 * list, but the player, its orb and the goal are kept only in their own static fields. In the
 * MapEditor_Edit and MapEditor_Play modes, codes that can be linked look up the first MapObject of
 * the same type in currentCell. They then register the instance with triggerMap, either as an orb
 * under its own id or as a target under each linked orb's id. Blue stars and yellow bars also
 * append a false flag to bBlueStar or bCloneBars and use that list's earlier count as an index in
 * the name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts;
public partial class GameEngine : MonoBehaviour {
	

	/// <summary>
	/// item selects the prefab and its orientation. x and y are whole numbers used directly as the
	/// world x and y, so every placed object sits on an integer grid. Nothing is returned: the only
	/// results are the static fields and lists this method writes, and calling it twice for one
	/// cell creates two instances.
	/// </summary>
	public static void PlaceObject( int item, int x, int y ) {

		// There is no default branch. Codes without a case, such as 4, 21 or any negative value,
		// match nothing, and the call returns having created nothing.
		switch( item ) {

		//Player
		case 0:
			// The as-cast yields null instead of throwing when the clone is not a Transform. The
			// lines below therefore depend on Global.Player being a Transform-typed prefab
			// reference.
			Fox = Instantiate (Global.Player, new Vector3 (x, y, 0), Quaternion.identity) as Transform;
			// Unity names a clone after its prefab plus "(Clone)". A prefab named P placed as code
			// 0 therefore ends up named "P(Clone)_0". Every case below repeats this suffix step.
			Fox.name = Fox.name + "_" + item ;
			// position is a shared static field reused as the orb's offset from the player. A
			// player at (3, 2) gets its orb at (2, 2.5, 0), one unit left and half a unit up.
			position = new Vector3(-1, 0.5f, 0);
			// The orb clone is cast to GameObject while the player is cast to Transform.
			// GetComponent is therefore called straight on each of them.
			FoxFire = Instantiate (Global.Orb, new Vector3(x,y,0) + position, Quaternion.identity) as GameObject;
			// ToggleParticle(false) runs immediately after the orb is created, before any frame
			// updates it.
			FoxFire.GetComponent<FoxfireParticle>().ToggleParticle(false);
			// Global.activeLevel must already be set when code 0 is placed. Its fGravity and fDrag
			// overwrite whatever gravityScale and drag the player's Rigidbody2D carried in the
			// prefab.
			Fox.GetComponent<Rigidbody2D>().gravityScale = Global.activeLevel.fGravity;
			Fox.GetComponent<Rigidbody2D>().drag = Global.activeLevel.fDrag;

			// Only the editor's edit mode records that a player has been placed. In MapEditor_Play
			// or any other mode the flag is left as it was.
			if( Global.nMode == Global.Mode.MapEditor_Edit ) MapEditor.bPlayerPlaced = true;

			// The player and orb are not added to gMapObjects. Placing a second code 0 replaces
			// Fox and FoxFire with the new instances, and nothing here removes the earlier ones.
			break;

			//Terrain
		case 1:
			// Brick_obj is declared in this case, but a switch block is one scope in C#. Every
			// later case reuses this same variable and assigns it before reading it.
			Transform Brick_obj = Instantiate (Global.Brick, new Vector3 (x, y, 0), Quaternion.identity) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			// Appending to gMapObjects is the only record kept of this brick. Placing the same
			// cell twice adds two entries.
			gMapObjects.Add(Brick_obj.gameObject);
			break;

			//Goal
		case 2:
			// The goal lives only in GoalTrigger and is not appended to gMapObjects. A second code
			// 2 overwrites the reference.
			GoalTrigger = Instantiate (Global.Goal, new Vector3 (x, y, 0), Quaternion.identity) as Transform;
			GoalTrigger.name = GoalTrigger.name + "_" + item ;

			break;

			//Star
		case 3:
			// Same pattern as terrain: instantiate, add the code suffix, append to gMapObjects.
			// Most cases that follow differ only in the prefab and the z rotation.
			Brick_obj = Instantiate (Global.Star, new Vector3 (x, y, 0), Quaternion.identity) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

			//Spike
		case 5:
			// Codes 5 to 8 all use Global.Spike and differ only by z rotation: 0, 270, 180 and 90
			// degrees, each a quarter turn from the others.
			Brick_obj = Instantiate (Global.Spike, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

		case 6:
			// Euler(0, 0, 270) turns the spike three quarter turns counter-clockwise about z,
			// which is one quarter turn clockwise from code 5.
			Brick_obj = Instantiate (Global.Spike, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 270f)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

		case 7:
			Brick_obj = Instantiate (Global.Spike, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 180f)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

		case 8:
			Brick_obj = Instantiate (Global.Spike, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 90)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;
		
			//Angled Block
		case 9:
			// Codes 9 to 12 use a separate prefab per direction instead of rotating one prefab.
			// Euler(0, 0, 0) is the identity rotation, so each is placed upright whatever rotation
			// its prefab root had.
			Brick_obj = Instantiate (Global.AngleBrick_Right, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;
		case 10:
			Brick_obj = Instantiate (Global.AngleBrick_Left, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;
		case 11:
			Brick_obj = Instantiate (Global.AngleBrick_DownRight, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;
		case 12:
			Brick_obj = Instantiate (Global.AngleBrick_DownLeft, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

			//Spring Ball
		case 13:
			// The spring ball needs no setup beyond the shared naming and list step.
			Brick_obj = Instantiate (Global.SpringBall, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

		case 14:
			// Warp entrances and exits are placed at z = -0.1 rather than 0, which separates them
			// in depth from objects on the same cell.
			Brick_obj = Instantiate (Global.Warp_In, new Vector3 (x, y, -0.1f), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);

			// The link lookup runs only in the two map editor modes. In any other mode the name
			// keeps just the code suffix.
			if( Global.nMode==Global.Mode.MapEditor_Edit || Global.nMode == Global.Mode.MapEditor_Play     ) {
				// Find returns the first type-14 MapObject in currentCell.Objects, not one matched
				// by x and y, and then that object's first link of type 15. The first lookup needs
				// a type-14 object to exist, because List.Find returns null when nothing matches.
				Link pinlk = currentCell.Objects.Find( ( MapObject r) => r.type == 14 ).linkedObjects.Find( ( Link r) => r.type == 15 );
				if( pinlk != null ) {
					// The partner's cell is appended as (x - 4) and -(y - 2). For example, a link
					// at x = 10, y = 5 adds "_6_-3", so the name ends "_14_6_-3". Without a
					// type-15 link the name is left unchanged.
					Brick_obj.name = Brick_obj.name + "_" + (pinlk.x - 4) + "_" + (-(pinlk.y - 2) );
				}

			}
			break;

		case 15:
			// Exits are also placed at z = -0.1, matching the entrances.
			Brick_obj = Instantiate (Global.Warp_Out, new Vector3 (x, y, -0.1f), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);

			if( Global.nMode==Global.Mode.MapEditor_Edit || Global.nMode == Global.Mode.MapEditor_Play ) {
				// This mirrors code 14: the exit takes the first type-15 object and searches its
				// links for an entrance of type 14.
				Link pinlk = currentCell.Objects.Find( ( MapObject r) => r.type == 15 ).linkedObjects.Find( ( Link r) => r.type == 14 );
				if( pinlk != null ) {
					// Same arithmetic as the entrance. An entrance linked at x = 5, y = 0 gives
					// "_1_2".
					Brick_obj.name = Brick_obj.name + "_" + (pinlk.x - 4) + "_" + (-(pinlk.y - 2) );
				}
			}
			break;

		case 16:
			// Codes 16 to 19 rotate Global.AngleSpike by -45, -135, -225 and -315 degrees, so each
			// step is again a quarter turn, starting from a diagonal.
			Brick_obj = Instantiate (Global.AngleSpike, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, -45f)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;
		case 17:
			Brick_obj = Instantiate (Global.AngleSpike, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, -135f)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;
		case 18:
			Brick_obj = Instantiate (Global.AngleSpike, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, -225f)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;
		case 19:
			Brick_obj = Instantiate (Global.AngleSpike, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, -315f)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

			//Air Spike
		case 20:
			// The air spike uses identity rotation; no other setup is done.
			Brick_obj = Instantiate (Global.AirSpike, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

		//Gravity Ball
		case 22:
			// The gravity ball has no per-instance setup here.
			Brick_obj = Instantiate (Global.GravityBall, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

			//Grass decorations
		case 23:
			// Decoration codes 23 to 35 each map to a single prefab with identity rotation and
			// nothing beyond the shared naming and list step.
			Brick_obj = Instantiate (Global.Grass_1, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;
		case 24:
			Brick_obj = Instantiate (Global.Grass_2, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;
		case 25:
			Brick_obj = Instantiate (Global.Grass_3, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

			//Bush decorations
		case 26:
			Brick_obj = Instantiate (Global.Bush_1, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;
		case 27:
			Brick_obj = Instantiate (Global.Bush_2, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

			//Flower decorations
		case 28:
			Brick_obj = Instantiate (Global.Flower_1, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;
		case 29:
			Brick_obj = Instantiate (Global.Flower_2, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

			//Mushroom Plant
		case 30:
			Brick_obj = Instantiate (Global.Mushroom, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

			//Rock decorations
		case 31:
			Brick_obj = Instantiate (Global.Rock_1, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;
		case 32:
			Brick_obj = Instantiate (Global.Rock_2, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

			//Vine decorations
		case 33:
			Brick_obj = Instantiate (Global.Vine_1, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;
		case 34:
			Brick_obj = Instantiate (Global.Vine_2, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;
		case 35:
			Brick_obj = Instantiate (Global.Vine_3, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

			//Branch
		case 36:
			// Branch codes come in pairs: 36 and 37 share Branch_1, 38 and 39 share Branch_2, and
			// the odd code in each pair is mirrored.
			Brick_obj = Instantiate (Global.Branch_1, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;
		case 37:
			Brick_obj = Instantiate (Global.Branch_1, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			// A localScale of (-1, 1, 1) flips the branch left to right. It replaces the prefab
			// root's scale outright, so any scale other than 1 on that root is lost.
			Brick_obj.transform.localScale = new Vector3 (-1,1,1);
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;
		case 38:
			Brick_obj = Instantiate (Global.Branch_2, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;
		case 39:
			Brick_obj = Instantiate (Global.Branch_2, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			// Same horizontal flip as code 37, applied to Branch_2.
			Brick_obj.transform.localScale = new Vector3 (-1,1,1);
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

			//Natural Terrain
		case 40:
			// CliffRock is placed with identity rotation and no further setup.
			Brick_obj = Instantiate (Global.CliffRock, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

			//Blue Star
		case 41:
			Brick_obj = Instantiate (Global.BlueStar, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			// The index is bBlueStar.Count read before the append below, so each blue star is
			// named after the slot its own flag will occupy. The first becomes "..._41_0" and the
			// second "..._41_1".
			Brick_obj.name = Brick_obj.name + "_" + item + "_" + bBlueStar.Count ;
			// A false flag is appended for each blue star. Naming first and appending second keeps
			// list slot n paired with the star named with index n.
			bBlueStar.Add(false);
			gMapObjects.Add(Brick_obj.gameObject);
			break;

			//Angled Terrain
		case 42:
			// Codes 42 to 49 pair up per prefab. The even code rotates by -315 degrees, which
			// equals +45, and the odd code by -45, so each pair gives opposite slopes.
			Brick_obj = Instantiate (Global.AngleGrass_1, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, -315f)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;
		case 43:
			Brick_obj = Instantiate (Global.AngleGrass_1, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, -45f)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;
		case 44:
			Brick_obj = Instantiate (Global.AngleGrass_2, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, -315f)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;
		case 45:
			Brick_obj = Instantiate (Global.AngleGrass_2, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, -45f)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;
		case 46:
			Brick_obj = Instantiate (Global.AngleGrass_3, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, -315f)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;
		case 47:
			Brick_obj = Instantiate (Global.AngleGrass_3, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, -45f)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;
		case 48:
			Brick_obj = Instantiate (Global.AngleFlower_1, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, -315f)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;
		case 49:
			Brick_obj = Instantiate (Global.AngleFlower_1, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, -45f)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;
		case 50:
			// Codes 50 to 52 are cliff pieces. Code 52 reuses CliffGrass with a horizontal flip.
			Brick_obj = Instantiate (Global.CliffRock_1, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;
		case 51:
			Brick_obj = Instantiate (Global.CliffGrass, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;
		case 52:
			Brick_obj = Instantiate (Global.CliffGrass, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			// Flipping via localScale (-1, 1, 1) makes code 52 the mirror of 51 without a separate
			// prefab.
			Brick_obj.transform.localScale = new Vector3 (-1,1,1);
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

		case 53:
			Brick_obj = Instantiate (Global.Birds1, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			// The scale is set explicitly to (1, 1, 1), overriding any other root scale the bird
			// prefab carries. Code 54 does the same.
			Brick_obj.transform.localScale = new Vector3 (1,1,1);
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;
		case 54:
			Brick_obj = Instantiate (Global.Birds2, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.transform.localScale = new Vector3 (1,1,1);
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

		case 55:
			// Codes 55 to 57 are single prefabs with no setup beyond the shared naming and list
			// step.
			Brick_obj = Instantiate (Global.Magnet, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;
		case 56:
			Brick_obj = Instantiate (Global.Shield, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

		case 57:
			Brick_obj = Instantiate (Global.RestoreGravity, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

		case 58:
			// Codes 58 to 61 place the four water jet prefabs, one per direction, all unrotated.
			Brick_obj = Instantiate (Global.WaterJet_Horizontal_Right, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			// Linking to orbs happens only in the two map editor modes. In other modes the jet is
			// placed without any triggerMap registration.
			if( Global.nMode==Global.Mode.MapEditor_Edit || Global.nMode == Global.Mode.MapEditor_Play     ) {
				// The lambda compares against item, which is 58 in this branch. As with warps, the
				// first MapObject of that type in currentCell supplies the links, and it must
				// exist or the chained .linkedObjects access fails on null.
				List< Link > links = currentCell.Objects.Find( ( MapObject r) => r.type == item ).linkedObjects;
				foreach( Link l in links ) {
					// Only links to orb codes 62 or 67 are registered, once per such link under
					// that orb's id. A jet linked to two orbs is therefore added twice, and links
					// of other types are skipped.
					if( l.type == 62 || l.type == 67 ) triggerMap.add( Brick_obj.gameObject, l.id );
				}

			}


			// Unlike codes 63 to 66, these jets are appended to gMapObjects in every mode.
			gMapObjects.Add(Brick_obj.gameObject);
			break;
		case 59:
			Brick_obj = Instantiate (Global.WaterJet_Horizontal_Left, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			if( Global.nMode==Global.Mode.MapEditor_Edit || Global.nMode == Global.Mode.MapEditor_Play     ) {
				List< Link > links  = currentCell.Objects.Find( ( MapObject r) => r.type == item ).linkedObjects;
				foreach( Link l in links ) {
					if( l.type == 62 || l.type == 67 ) triggerMap.add( Brick_obj.gameObject, l.id );
				}

			}


			gMapObjects.Add(Brick_obj.gameObject);
			break;
		case 60:
			Brick_obj = Instantiate (Global.WaterJet_Vertical_Up, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			if( Global.nMode==Global.Mode.MapEditor_Edit || Global.nMode == Global.Mode.MapEditor_Play     ) {
				List< Link > links  = currentCell.Objects.Find( ( MapObject r) => r.type == item ).linkedObjects;
				foreach( Link l in links ) {
					if( l.type == 62 || l.type == 67 ) triggerMap.add( Brick_obj.gameObject, l.id );
				}

			}


			gMapObjects.Add(Brick_obj.gameObject);
			break;
		case 61:
			Brick_obj = Instantiate (Global.WaterJet_Vertical_Down, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			if( Global.nMode==Global.Mode.MapEditor_Edit || Global.nMode == Global.Mode.MapEditor_Play     ) {
				List< Link > links  = currentCell.Objects.Find( ( MapObject r) => r.type == item ).linkedObjects;
				foreach( Link l in links ) {
					if( l.type == 62 || l.type == 67 ) triggerMap.add( Brick_obj.gameObject, l.id );
				}

			}

			gMapObjects.Add(Brick_obj.gameObject);
			break;

		case 62:
			// Water orbs are placed at z = -1, further off the z = 0 plane than the warps.
			Brick_obj = Instantiate (Global.WaterOrb, new Vector3 (x, y, -1f), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			if( Global.nMode==Global.Mode.MapEditor_Edit || Global.nMode == Global.Mode.MapEditor_Play     ) {
				// The orb's id comes from the first type-62 MapObject in the cell. It is the same
				// value a jet passes as l.id when it links to this orb.
				int id = currentCell.Objects.Find( ( MapObject o ) => o.type == item ).id;
				// The orb registers with an extra true argument, unlike the two-argument calls
				// made for the jets and bars linked to it.
				triggerMap.add( Brick_obj.gameObject, id, true );
				// Appending the id keeps orb names distinct when several share a code. For
				// example, id 7 gives "..._62_7".
				Brick_obj.name = Brick_obj.name + "_" + id;
			}
			gMapObjects.Add(Brick_obj.gameObject);
			break;

		case 63:
			// Codes 63 to 66 reuse the jet prefabs of 58 to 61 but reconfigure them after
			// creation. Their orb linking is the same as for 58 to 61.
			Brick_obj = Instantiate (Global.WaterJet_Horizontal_Right, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			if( Global.nMode==Global.Mode.MapEditor_Edit || Global.nMode == Global.Mode.MapEditor_Play     ) {
				List< Link > links  = currentCell.Objects.Find( ( MapObject r) => r.type == item ).linkedObjects;
				foreach( Link l in links ) {
					if( l.type == 62 || l.type == 67 ) triggerMap.add( Brick_obj.gameObject, l.id );
				}

				// In editor modes the root BoxCollider2D is disabled, so only the child colliders
				// set below are active.
				Brick_obj.GetComponent<BoxCollider2D>().enabled = false;
				// Random.Range with float bounds returns a value from 1.6 to 2.6 inclusive. It is
				// drawn anew for each jet, so two placements of the same code can differ in
				// particle start size.
				Brick_obj.GetComponent<ParticleSystem>().startSize = UnityEngine.Random.Range(1.6f,2.6f);


				//JetTrigger
				Brick_obj.transform.FindChild("JetTrigger").GetComponent<BoxCollider2D>().enabled = false;
				// The JetTrigger child's collider is switched off and JetTriggerOff's is switched
				// on. FindChild looks only at direct children by name and returns null when none
				// matches, so the prefab needs both children.
				Brick_obj.transform.FindChild("JetTriggerOff").GetComponent<BoxCollider2D>().enabled = true;

				// A zero emission rate stops NearBubble, JetBubble and ForceDirection from
				// spawning new particles. Particles already alive are not removed.
				Brick_obj.transform.FindChild("NearBubble").GetComponent<ParticleSystem>().emissionRate = 0f;
				Brick_obj.transform.FindChild("JetBubble").GetComponent<ParticleSystem>().emissionRate = 0f;
				Brick_obj.transform.FindChild("ForceDirection").GetComponent<ParticleSystem>().emissionRate = 0f;

				// This append sits inside the mode check. Outside the editor modes, codes 63 to 66
				// are never added to gMapObjects.
				gMapObjects.Add(Brick_obj.gameObject);
			}
			// The WaterJet child's emission is zeroed in every mode, after any editor-only setup.
			Brick_obj.transform.FindChild("WaterJet").GetComponent<ParticleSystem>().emissionRate = 0f;



			break;
		case 64:
			// Same configuration as code 63, applied to the left-facing jet prefab.
			Brick_obj = Instantiate (Global.WaterJet_Horizontal_Left, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			if( Global.nMode==Global.Mode.MapEditor_Edit || Global.nMode == Global.Mode.MapEditor_Play     ) {
				List< Link > links  = currentCell.Objects.Find( ( MapObject r) => r.type == item ).linkedObjects;
				foreach( Link l in links ) {
					if( l.type == 62 || l.type == 67 ) triggerMap.add( Brick_obj.gameObject, l.id );
				}

				Brick_obj.GetComponent<BoxCollider2D>().enabled = false;
				Brick_obj.GetComponent<ParticleSystem>().startSize = UnityEngine.Random.Range(1.6f,2.6f);


				//JetTrigger
				Brick_obj.transform.FindChild("JetTrigger").GetComponent<BoxCollider2D>().enabled = false;
				Brick_obj.transform.FindChild("JetTriggerOff").GetComponent<BoxCollider2D>().enabled = true;

				Brick_obj.transform.FindChild("NearBubble").GetComponent<ParticleSystem>().emissionRate = 0f;
				Brick_obj.transform.FindChild("JetBubble").GetComponent<ParticleSystem>().emissionRate = 0f;
				Brick_obj.transform.FindChild("ForceDirection").GetComponent<ParticleSystem>().emissionRate = 0f;

				gMapObjects.Add(Brick_obj.gameObject);
			}
			Brick_obj.transform.FindChild("WaterJet").GetComponent<ParticleSystem>().emissionRate = 0f;
			break;
		case 65:
			// Same configuration as code 63, applied to the upward jet prefab.
			Brick_obj = Instantiate (Global.WaterJet_Vertical_Up, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			if( Global.nMode==Global.Mode.MapEditor_Edit || Global.nMode == Global.Mode.MapEditor_Play     ) {
				List< Link > links  = currentCell.Objects.Find( ( MapObject r) => r.type == item ).linkedObjects;
				foreach( Link l in links ) {
					if( l.type == 62 || l.type == 67 ) triggerMap.add( Brick_obj.gameObject, l.id );
				}

				Brick_obj.GetComponent<BoxCollider2D>().enabled = false;
				Brick_obj.GetComponent<ParticleSystem>().startSize = UnityEngine.Random.Range(1.6f,2.6f);

				//JetTrigger
				Brick_obj.transform.FindChild("JetTrigger").GetComponent<BoxCollider2D>().enabled = false;
				Brick_obj.transform.FindChild("JetTriggerOff").GetComponent<BoxCollider2D>().enabled = true;

				Brick_obj.transform.FindChild("NearBubble").GetComponent<ParticleSystem>().emissionRate = 0f;
				Brick_obj.transform.FindChild("JetBubble").GetComponent<ParticleSystem>().emissionRate = 0f;
				Brick_obj.transform.FindChild("ForceDirection").GetComponent<ParticleSystem>().emissionRate = 0f;

				gMapObjects.Add(Brick_obj.gameObject);
			}
			Brick_obj.transform.FindChild("WaterJet").GetComponent<ParticleSystem>().emissionRate = 0f;
			break;
		case 66:
			// Same configuration as code 63, applied to the downward jet prefab.
			Brick_obj = Instantiate (Global.WaterJet_Vertical_Down, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			if( Global.nMode==Global.Mode.MapEditor_Edit || Global.nMode == Global.Mode.MapEditor_Play     ) {
				List< Link > links  = currentCell.Objects.Find( ( MapObject r) => r.type == item ).linkedObjects;
				foreach( Link l in links ) {
					if( l.type == 62 || l.type == 67 ) triggerMap.add( Brick_obj.gameObject, l.id );
				}

				Brick_obj.GetComponent<BoxCollider2D>().enabled = false;
				Brick_obj.GetComponent<ParticleSystem>().startSize = UnityEngine.Random.Range(1.6f,2.6f);

				//JetTrigger
				Brick_obj.transform.FindChild("JetTrigger").GetComponent<BoxCollider2D>().enabled = false;
				Brick_obj.transform.FindChild("JetTriggerOff").GetComponent<BoxCollider2D>().enabled = true;

				Brick_obj.transform.FindChild("NearBubble").GetComponent<ParticleSystem>().emissionRate = 0f;
				Brick_obj.transform.FindChild("JetBubble").GetComponent<ParticleSystem>().emissionRate = 0f;
				Brick_obj.transform.FindChild("ForceDirection").GetComponent<ParticleSystem>().emissionRate = 0f;

				gMapObjects.Add(Brick_obj.gameObject);
			}
			Brick_obj.transform.FindChild("WaterJet").GetComponent<ParticleSystem>().emissionRate = 0f;
			break;

		case 67:
			// The second orb kind is handled exactly like code 62, with its own prefab and the
			// same z of -1.
			Brick_obj = Instantiate (Global.WaterOrb2, new Vector3 (x, y, -1f), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			if( Global.nMode==Global.Mode.MapEditor_Edit || Global.nMode == Global.Mode.MapEditor_Play     ) {
				// Like code 62, this takes the id of the first type-67 MapObject, so jets linking
				// with type 67 pass this id.
				int id = currentCell.Objects.Find( ( MapObject o ) => o.type == item ).id;
				triggerMap.add( Brick_obj.gameObject, id, true );
				Brick_obj.name = Brick_obj.name + "_" + id;

			}
			gMapObjects.Add(Brick_obj.gameObject);
			break;

		case 68:
			// The red star needs no setup beyond the shared naming and list step.
			Brick_obj = Instantiate (Global.RedStar, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

		case 69:
			Brick_obj = Instantiate (Global.BlackStar, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			// The prefab must have direct children named BlackStar and Star.
			// GetComponent<Transform> on a child Transform returns that same Transform.
			Transform ParentBrickTransform = Brick_obj.FindChild("BlackStar").GetComponent<Transform>();
			ParentBrickTransform.name = ParentBrickTransform.name + "_" + item ;
			Transform ChildBrickTransform = Brick_obj.FindChild("Star").GetComponent<Transform>();
			// Instantiate adds "(Clone)" only to the root's name, so the child Star is given
			// "(Clone)_69" by hand, matching the form of root clone names. The BlackStar child
			// gets only "_69".
			ChildBrickTransform.name = ChildBrickTransform.name + "(Clone)_" + item ;

			// setType(0) is applied on the root's BlackStar component before any triggerMap
			// registration.
			Brick_obj.GetComponent<BlackStar>().setType(0);

			if( Global.nMode==Global.Mode.MapEditor_Edit || Global.nMode == Global.Mode.MapEditor_Play ) {
				// This four-argument triggerMap.add passes -1, 81 and false and needs no lookup in
				// currentCell, unlike the linked jets and bars.
				triggerMap.add( Brick_obj.gameObject, -1, 81, false );
			}

			gMapObjects.Add(Brick_obj.gameObject);
			break;

		case 70:
			// Codes 70 to 73 share Global.WhiteBar at 0, 90, 45 and 135 degrees.
			Brick_obj = Instantiate (Global.WhiteBar, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			if( Global.nMode==Global.Mode.MapEditor_Edit || Global.nMode == Global.Mode.MapEditor_Play     ) {
				List< Link > links  = currentCell.Objects.Find( ( MapObject r) => r.type == item ).linkedObjects;
				foreach( Link l in links ) {
					// Bars register only for links to code 78. Jets register only for 62 or 67, so
					// each kind of target answers to its own orb type.
					if( l.type == 78 ) triggerMap.add( Brick_obj.gameObject, l.id );
				}
			}
			gMapObjects.Add(Brick_obj.gameObject);
			break;

		case 71:
			// A 90-degree turn gives the perpendicular version of code 70's bar.
			Brick_obj = Instantiate (Global.WhiteBar, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 90f)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			if( Global.nMode==Global.Mode.MapEditor_Edit || Global.nMode == Global.Mode.MapEditor_Play     ) {
				List< Link > links  = currentCell.Objects.Find( ( MapObject r) => r.type == item ).linkedObjects;
				foreach( Link l in links ) {
					if( l.type == 78 ) triggerMap.add( Brick_obj.gameObject, l.id );
				}
			}
			gMapObjects.Add(Brick_obj.gameObject);
			break;

		case 72:
			// The 45- and 135-degree variants give the two diagonals.
			Brick_obj = Instantiate (Global.WhiteBar, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 45f)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			if( Global.nMode==Global.Mode.MapEditor_Edit || Global.nMode == Global.Mode.MapEditor_Play     ) {
				List< Link > links  = currentCell.Objects.Find( ( MapObject r) => r.type == item ).linkedObjects;
				foreach( Link l in links ) {
					if( l.type == 78 ) triggerMap.add( Brick_obj.gameObject, l.id );
				}
			}
			gMapObjects.Add(Brick_obj.gameObject);
			break;
		case 73:
			Brick_obj = Instantiate (Global.WhiteBar, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 135f)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			if( Global.nMode==Global.Mode.MapEditor_Edit || Global.nMode == Global.Mode.MapEditor_Play     ) {
				List< Link > links  = currentCell.Objects.Find( ( MapObject r) => r.type == item ).linkedObjects;
				foreach( Link l in links ) {
					if( l.type == 78 ) triggerMap.add( Brick_obj.gameObject, l.id );
				}
			}
			gMapObjects.Add(Brick_obj.gameObject);
			break;

			//YellowBar
		case 74:
			Brick_obj = Instantiate (Global.YellowBar, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			// Codes 74 to 77 share one running index through bCloneBars regardless of rotation.
			// Placing 74 and then 76 names them "..._74_0" and "..._76_1".
			Brick_obj.name = Brick_obj.name + "_" + item + "_" + bCloneBars.Count;
			// A false flag is appended after naming, so the flag at slot n belongs to the bar
			// whose name ends in n.
			bCloneBars.Add(false);
			if( Global.nMode==Global.Mode.MapEditor_Edit || Global.nMode == Global.Mode.MapEditor_Play     ) {
				List< Link > links  = currentCell.Objects.Find( ( MapObject r) => r.type == item ).linkedObjects;
				foreach( Link l in links ) {
					if( l.type == 78 ) triggerMap.add( Brick_obj.gameObject, l.id );
				}
			}
			gMapObjects.Add(Brick_obj.gameObject);
			break;

		case 75:
			Brick_obj = Instantiate (Global.YellowBar, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 90f)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item + "_" + bCloneBars.Count;
			bCloneBars.Add(false);
			if( Global.nMode==Global.Mode.MapEditor_Edit || Global.nMode == Global.Mode.MapEditor_Play     ) {
				List< Link > links  = currentCell.Objects.Find( ( MapObject r) => r.type == item ).linkedObjects;
				foreach( Link l in links ) {
					if( l.type == 78 ) triggerMap.add( Brick_obj.gameObject, l.id );
				}
			}
			gMapObjects.Add(Brick_obj.gameObject);
			break;

		case 76:
			Brick_obj = Instantiate (Global.YellowBar, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 45f)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item + "_" + bCloneBars.Count;
			bCloneBars.Add(false);
			if( Global.nMode==Global.Mode.MapEditor_Edit || Global.nMode == Global.Mode.MapEditor_Play     ) {
				List< Link > links  = currentCell.Objects.Find( ( MapObject r) => r.type == item ).linkedObjects;
				foreach( Link l in links ) {
					if( l.type == 78 ) triggerMap.add( Brick_obj.gameObject, l.id );
				}
			}
			gMapObjects.Add(Brick_obj.gameObject);
			break;
		case 77:
			Brick_obj = Instantiate (Global.YellowBar, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 135f)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item  + "_" + bCloneBars.Count;
			bCloneBars.Add(false);
			if( Global.nMode==Global.Mode.MapEditor_Edit || Global.nMode == Global.Mode.MapEditor_Play     ) {
				List< Link > links  = currentCell.Objects.Find( ( MapObject r) => r.type == item ).linkedObjects;
				foreach( Link l in links ) {
					if( l.type == 78 ) triggerMap.add( Brick_obj.gameObject, l.id );
				}
			}
			gMapObjects.Add(Brick_obj.gameObject);
			break;
		case 78:
			// The bar orb is placed at z = -1 like the water orbs. Its id is the one bars pass as
			// l.id when they link with type 78.
			Brick_obj = Instantiate (Global.BarOrb, new Vector3 (x, y, -1f), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			if( Global.nMode==Global.Mode.MapEditor_Edit || Global.nMode == Global.Mode.MapEditor_Play     ) {
				int id = currentCell.Objects.Find( ( MapObject o ) => o.type == item ).id;
				triggerMap.add( Brick_obj.gameObject, id, true );
				Brick_obj.name = Brick_obj.name + "_" + id;

			}
			gMapObjects.Add(Brick_obj.gameObject);
			break;

		case 79:
			Brick_obj = Instantiate (Global.BrickCracked, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			// setType is called right after instantiation. Codes 79 and 80 share the BrickCracked
			// prefab and differ only in the value passed, 0 or 1.
			Brick_obj.GetComponent<BrickCrack>().setType(0);
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

		case 80:
			Brick_obj = Instantiate (Global.BrickCracked, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.GetComponent<BrickCrack>().setType(1);
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

		case 81:
			// The revive star has no per-instance setup here.
			Brick_obj = Instantiate (Global.ReviveStar, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;
		

		case 82:
			// Codes 82 to 84 are ceiling decorations with identity rotation.
			Brick_obj = Instantiate (Global.CeilingGrass_1, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

		case 83:
			Brick_obj = Instantiate (Global.CeilingGrass_2, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

		case 84:
			Brick_obj = Instantiate (Global.CeilingSeaWeed, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

		//Natural Terrain
		case 85:
			// CliffRock_2 is handled like CliffRock and CliffRock_1.
			Brick_obj = Instantiate (Global.CliffRock_2, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

			//Corals
		case 86:
			// Codes 86 to 92 map one to one onto Coral_1 through Coral_7.
			Brick_obj = Instantiate (Global.Coral_1, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;
		case 87:
			Brick_obj = Instantiate (Global.Coral_2, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;
		case 88:
			Brick_obj = Instantiate (Global.Coral_3, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;
		case 89:
			Brick_obj = Instantiate (Global.Coral_4, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;
		case 90:
			Brick_obj = Instantiate (Global.Coral_5, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;
		case 91:
			Brick_obj = Instantiate (Global.Coral_6, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;
		case 92:
			Brick_obj = Instantiate (Global.Coral_7, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

			//Light Stones
		case 93:
			// Codes 93 to 95 map onto LightFlower_1 through LightFlower_3.
			Brick_obj = Instantiate (Global.LightFlower_1, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;
		case 94:
			Brick_obj = Instantiate (Global.LightFlower_2, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;
		case 95:
			Brick_obj = Instantiate (Global.LightFlower_3, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

			//Rock Plant
		case 96:
			// Codes 96 to 98 map onto Rock_3 through Rock_5.
			Brick_obj = Instantiate (Global.Rock_3, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

			//Rock Plant
		case 97:
			Brick_obj = Instantiate (Global.Rock_4, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

			//Rock Plant with Coral
		case 98:
			Brick_obj = Instantiate (Global.Rock_5, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

			//Root Plant
		case 99:
			// Codes 99 to 101 map onto Root_1, Root_2 and Root_Grass_1.
			Brick_obj = Instantiate (Global.Root_1, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

			//Root Plant with Grass
		case 100:
			Brick_obj = Instantiate (Global.Root_2, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

			//Root Plant with only Grass
		case 101:
			Brick_obj = Instantiate (Global.Root_Grass_1, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

			//Sea Rock Plant
		case 102:
			// Codes 102 to 105 map onto Sea_Rock_1 through Sea_Rock_4.
			Brick_obj = Instantiate (Global.Sea_Rock_1, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

			//Sea Rock Plant
		case 103:
			Brick_obj = Instantiate (Global.Sea_Rock_2, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

			//Sea Rock Plant
		case 104:
			Brick_obj = Instantiate (Global.Sea_Rock_3, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

			//Sea Rock Plant
		case 105:
			Brick_obj = Instantiate (Global.Sea_Rock_4, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

			//Sea Weed
		case 106:
			// Codes 106 to 111 map onto SeaWeed_1 through SeaWeed_6.
			Brick_obj = Instantiate (Global.SeaWeed_1, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

			//Sea Weed
		case 107:
			Brick_obj = Instantiate (Global.SeaWeed_2, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

			//Sea Weed
		case 108:
			Brick_obj = Instantiate (Global.SeaWeed_3, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

			//Sea Weed
		case 109:
			Brick_obj = Instantiate (Global.SeaWeed_4, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

			//Sea Weed
		case 110:
			Brick_obj = Instantiate (Global.SeaWeed_5, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

			//Sea Weed
		case 111:
			Brick_obj = Instantiate (Global.SeaWeed_6, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

			//Shattered Rock Plants
		case 112:
			// Codes 112 to 115 map onto Shattered_Rock_1 through Shattered_Rock_4.
			Brick_obj = Instantiate (Global.Shattered_Rock_1, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

			//Shattered Rock Plants
		case 113:
			Brick_obj = Instantiate (Global.Shattered_Rock_2, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

			//Shattered Rock Plants
		case 114:
			Brick_obj = Instantiate (Global.Shattered_Rock_3, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

			//Shattered Rock Plants
		case 115:
			Brick_obj = Instantiate (Global.Shattered_Rock_4, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

			//ShellFish
		case 116:
			// Codes 116 and 117 map onto ShellFish_1 and ShellFish_2.
			Brick_obj = Instantiate (Global.ShellFish_1, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

			//ShellFish
		case 117:
			Brick_obj = Instantiate (Global.ShellFish_2, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

			//Star Rock
		case 118:
			// Star_Rock is placed with identity rotation and no further setup.
			Brick_obj = Instantiate (Global.Star_Rock, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

		case 119:
			// Codes 119 to 126 use eight separate corner prefabs: Diagonal_Round_* for 119 to 122
			// and Diagonal_InRound_* for 123 to 126, all unrotated.
			Brick_obj = Instantiate (Global.Diagonal_Round_DownLeft, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

		case 120:
			Brick_obj = Instantiate (Global.Diagonal_Round_DownRight, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

		case 121:
			Brick_obj = Instantiate (Global.Diagonal_Round_UpLeft, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

		case 122:
			Brick_obj = Instantiate (Global.Diagonal_Round_UpRight, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

		case 123:
			Brick_obj = Instantiate (Global.Diagonal_InRound_DownLeft, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

		case 124:
			Brick_obj = Instantiate (Global.Diagonal_InRound_DownRight, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

		case 125:
			Brick_obj = Instantiate (Global.Diagonal_InRound_UpLeft, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;

		case 126:
			// The last handled code. Any value above 126 falls through the switch and creates
			// nothing.
			Brick_obj = Instantiate (Global.Diagonal_InRound_UpRight, new Vector3 (x, y, 0), Quaternion.Euler(0, 0, 0)) as Transform;
			Brick_obj.name = Brick_obj.name + "_" + item ;
			gMapObjects.Add(Brick_obj.gameObject);
			break;
		}



	} //PlaceObject





	//End of File
}
