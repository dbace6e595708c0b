/*
 * Drives one fox, either the main player or a clone spawned from it, by reacting to the physics
 * contacts Unity reports. The trigger and collision callbacks sort each contact into a per-kind
 * queue, keyed by the part of the touched object's name before the first underscore. Each
 * FixedUpdate merges those queues in a fixed priority order and dispatches them: ink lines spin
 * the fox, pickups and hazards are destroyed, portals teleport it, and jets, gravity spheres and
 * red stars push or pull it. Gravity-sphere and red-star forces are applied after dispatch; then
 * the play-area bounds are checked and the idle, sit and skin-swap animations are advanced.
 * Game-wide state such as stars, keys, clone counts, the shield and the clear or death flags lives
 * in static fields of GameEngine and Global, which clones and the main fox share.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;

/// <summary>
/// Layer 10 marks the main fox and layer 8 a clone, which CreateClone assigns; most handlers branch
/// on this to choose between ending the stage and simply removing the clone.
/// </summary>
public class Player : MonoBehaviour {

    private GameEngine gameEngine;		//GameEngine Class
    /// <summary>
    /// Spine renderer on the child named Player; Sit and the transform methods swap its skins and
    /// animations.
    /// </summary>
    private SkeletonAnimation spineAnim;

    /// <summary>
    /// Prefab that CreateClone instantiates at the fox's current position.
    /// </summary>
    public GameObject Clone;


    //Effect Prefabs
    public static GameObject FoxFire = null;
    public GameObject DeathEffect;
	public GameObject CloneDeathEffect;
	public GameObject StarGetEffect;
	public GameObject BlackStarGetEffect;
	public GameObject RedStarGetEffect;
	public GameObject KeyGetEffect;
	public GameObject GoalEffect;
	public GameObject PortalEffect;
    public Animator SpikeBreak;
    public GameObject shieldBreak;
    public GameObject gravityGetEffect;
    public GameObject shieldEffect;
    public GameObject magnetEffect;
    public GameObject bounceBarEffect;
    public GameObject bubbleParticle;

    private Rigidbody2D rg;							//Fox (Player) rigidbody2d
    private ParticleSystem ringEffect;              //Fox (Clone) Particle Effect
    public TrailRenderer trail;						//Trail Effect

    private AudioSource audiosource;
    private AudioSource effectSound;

    public AudioClip deathSound;
    public AudioClip goalInSound;
    public AudioClip getStarSound;
    public AudioClip spikeBreakSound;
    public AudioClip cloneCreateSound;
    public AudioClip cloneDeathSound;
    public AudioClip springballSound;
    public AudioClip gravitySound;
    public AudioClip getKeySound;
    public AudioClip portalSound;
    public AudioClip goalOpenSound;

    //Interactable Objects
    private List<InteractObject> interactingObjects = new List<InteractObject>();
    /// <summary>
    /// Unlike the per-kind queues, this list persists across steps: TriggerGravity adds a sphere on
    /// enter and removes it on exit, and ApplyGravity pulls toward each sphere still listed.
    /// </summary>
    private List<Transform> gravitySpheres = new List<Transform>();
    /// <summary>
    /// Per-kind queues filled by the physics callbacks. Each holds at most one entry per object
    /// instance, and the order in which SortInteractionsByPriority drains them becomes the handling
    /// order.
    /// </summary>
    private List<InteractObject> int_LineAction = new List<InteractObject>();
    private List<InteractObject> int_CloneTrigger = new List<InteractObject>();
    private List<InteractObject> int_Items = new List<InteractObject>();
    private List<InteractObject> int_RedStarInnerRing = new List<InteractObject>();
    private List<InteractObject> int_RedStarOuterRing = new List<InteractObject>();
    private List<InteractObject> int_RedStar = new List<InteractObject>();
    private List<InteractObject> int_BlackHole = new List<InteractObject>();
    private List<InteractObject> int_WaterJet = new List<InteractObject>();
    private List<InteractObject> int_Marimo = new List<InteractObject>();
    private List<InteractObject> int_WhiteBar = new List<InteractObject>();
    private List<InteractObject> int_YellowBar = new List<InteractObject>();
    private List<InteractObject> int_Star = new List<InteractObject>();
    private List<InteractObject> int_DeathStar = new List<InteractObject>();
    private List<InteractObject> int_Spike = new List<InteractObject>();
    private List<InteractObject> int_StarKey = new List<InteractObject>();
    private List<InteractObject> int_Warp = new List<InteractObject>();
    private List<InteractObject> int_Goal = new List<InteractObject>();
    /// <summary>
    /// Sum of red-star ring pulls gathered during dispatch; ApplyGravity adds it as one force and
    /// resets it to zero, so it does not carry over to the next step.
    /// </summary>
    private Vector2 redStarForce = Vector2.zero;

    /// <summary>
    /// One queued contact: type is 1 for enter, 0 for stay and -1 for exit, and col is set only for
    /// collisions, which is where the bar handlers read their contact point from.
    /// </summary>
    class InteractObject {
        public int type;
        public Transform obj;
        public Collision2D col;
        public InteractObject() { }
        public InteractObject(Transform col, int type) {
            this.obj = col;
            this.type = type;
        }

        public InteractObject(Transform col, int type, Collision2D col2d) {
            this.obj = col;
            this.type = type;
            this.col = col2d;
        }
    }

    //Bool
    //Player's State
    private float shieldTime;
	/// <summary>
	/// Set by BurnOut while the spin lockout lasts; AddTorque ignores ink while it is true.
	/// </summary>
	private bool burnOut;
	private bool cloned;
	private bool bWarped;							//Careful! This bool is supposed to do something with "TriggerName"
    private bool bInterstellar;
    /// <summary>
    /// bStop means the body came to rest after the game started, bSit that the sit animation
    /// already played for this rest, bTransform blocks a second skin swap until the fox moves
    /// again, and bStartPose records that the first rolling pose was played.
    /// </summary>
    private bool bStop;
    private bool bStartPose;
    private bool bTransform;
    private bool bSit;
    //Private Values
    private string TriggerName;						//Warping Object Name Variable
    private float getStar;
    /// <summary>
    /// Right edge of the play area, computed in Start from the level width.
    /// </summary>
    private float fBoundOffset;
    private int timesincewarp;
    /// <summary>
    /// Seconds the fox must stay at rest before Sit runs; reset to 3 whenever it moves.
    /// </summary>
    private float sitTimer = 3.0f;

    //Public Values
    public static bool bCrush;
    public static bool bShieldAlive;

    // Use this for initialization
    void Start () {
		// gameEngine stays null in MapEditor_Edit mode; EnterGoal and KillFox call through it.
		if(Global.nMode != Global.Mode.MapEditor_Edit) {
			gameEngine = GameObject.Find ("GameEngine").GetComponent<GameEngine> ();
		}
		// Direction 0 means facing is chosen from the screen side: a fox right of centre is
		// mirrored to face left, with its fire placed one unit to its right, and the reverse holds
		// on the left half.
		if(Global.activeLevel.nFoxDirection == 0) {
			Vector3 camPos = Camera.main.WorldToScreenPoint (transform.position);

			if (camPos.x > Screen.width * 0.5f) {
				transform.localScale = new Vector3 (-0.8f, 0.8f, 1f);
				GameEngine.Fox_Fire.transform.localScale = new Vector3 (-0.15f, 0.15f, 0.15f);
				if (Global.nMode != Global.Mode.MapEditor_Edit) {
					GameEngine.Fox_Fire.transform.position = new Vector3 (this.transform.position.x + 1f, this.transform.position.y + 1f, 0f);
				}
			} else if (camPos.x <= Screen.width * 0.5f) {
				transform.localScale = new Vector3 (0.8f, 0.8f, 1f);
				GameEngine.Fox_Fire.transform.localScale = new Vector3 (0.15f, 0.15f, 0.15f);
				if (Global.nMode != Global.Mode.MapEditor_Edit) {
					GameEngine.Fox_Fire.transform.position = new Vector3 (this.transform.position.x - 1f, this.transform.position.y + 1f, 0f);
				}
			} 
        } 
		else {
			// Otherwise the direction is the sign of the x scale; for example -1 gives scale -0.8
			// and puts the fire at x + 1, matching the automatic right-half case, while 1 gives
			// 0.8 with the fire at x - 1.
			transform.localScale = new Vector3 (0.8f * Global.activeLevel.nFoxDirection, 0.8f, 1f);
			GameEngine.Fox_Fire.transform.localScale = new Vector3 (0.15f * Global.activeLevel.nFoxDirection, 0.15f, 0.15f);
			if (Global.nMode != Global.Mode.MapEditor_Edit) {
				GameEngine.Fox_Fire.transform.position = new Vector3 (this.transform.position.x + Global.activeLevel.nFoxDirection * -1, this.transform.position.y + 1f,0f);
			}
		}
			// Only an object whose name starts with Player(Clone) before any underscore gets its
			// RingEffect child; PlayerStatus later switches this particle emission on and off.
			String[] words = gameObject.name.Split ('_');

			if (words [0] == "Player(Clone)") {
				ringEffect = transform.FindChild ("RingEffect").GetComponent<ParticleSystem> ();				
			} 

			trail.sortingOrder = 7;		//Trail sorting order
			trail.enabled = true;


        // Cached for MaxSpeed, StartMoving and PlayerStatus; the other methods fetch the
        // Rigidbody2D again on each call.
        rg = GetComponent<Rigidbody2D>();		//Fox's RigidBody Local Transform	

		if(Global.nMode == Global.Mode.Game) {
			audiosource = GameObject.Find ("GameEngine").GetComponent<AudioSource>();
		} else {
			audiosource = GameObject.Find ("GameObject").GetComponent<AudioSource>();
		}

        // For example, a level width of 40 puts the right kill bound at x = 36.5, which CheckAlive
        // tests against.
        fBoundOffset = Global.activeLevel.width - 3.5f;

        // Terrain values 3, 4, 8 and 9 are treated alike throughout this class: bubbles here and
        // the swimming animations in Start, FoxTransformPose and Sit.
        if(Global.activeLevel.nTerrain == 3 | Global.activeLevel.nTerrain == 4 | Global.activeLevel.nTerrain == 8 | Global.activeLevel.nTerrain == 9) {
            bubbleParticle.SetActive(true);
        }

        spineAnim = transform.gameObject.transform.FindChild("Player").GetComponent<SkeletonAnimation>();

		// Only the main fox starts an idle loop here.
		if(gameObject.layer == 10) {				//Fox's Idle Animation
			if(Global.activeLevel.nTerrain == 3 | Global.activeLevel.nTerrain == 4 | Global.activeLevel.nTerrain == 8 | Global.activeLevel.nTerrain == 9) {
                spineAnim.AnimationState.SetAnimation(0, "Swim", true);				
			} else {
                spineAnim.AnimationState.SetAnimation(0, "Flying", true);
			}
		}
	}

	/// <summary>
	/// Order matters: the speed clamp runs before dispatch, dispatch fills redStarForce before
	/// ApplyGravity spends it, and the bounds and rest checks run last.
	/// </summary>
	void FixedUpdate () {
		MaxSpeed ();
		HandleInteractions();
        ApplyGravity();
        CheckAlive ();
		PlayerStatus ();
        SitTimer();
	}

    //Attemnpt to sort all triggers like this
    void OnTriggerEnter2D(Collider2D col) {
        // Unity runs these callbacks after FixedUpdate in each physics step, so contacts queued
        // here are handled by the next FixedUpdate; the integer passed is the InteractObject type.
        queueObjectsByType(new InteractObject(col.transform, 1));
    }

    void OnTriggerStay2D(Collider2D col) {
        queueObjectsByType(new InteractObject(col.transform, 0));
    }

    void OnTriggerExit2D(Collider2D col) {
        queueObjectsByType(new InteractObject(col.transform, -1));
    }

    void OnCollisionEnter2D(Collision2D col) {
        queueObjectsByType(new InteractObject(col.transform, 1, col));
    }

    void OnCollisionStay2D(Collision2D col) {
        queueObjectsByType(new InteractObject(col.transform, 0, col));
    }

    /// <summary>
    /// Routes a contact to its kind's queue by the name text before the first underscore. The rest
    /// of the name carries parameters such as warp targets or ids, which is why names are split
    /// rather than compared whole. Only the first event for an object in a step is kept, so its
    /// type is whichever of enter, stay or exit arrived first. Names matching no case are ignored.
    /// </summary>
    private void queueObjectsByType(InteractObject obj){    
        String[] words = obj.obj.gameObject.name.Split('_');
        switch (words[0]) {
            // The four ink colours share one queue because they share one handling priority.
            case "BlueInk(Clone)":
                if (!int_LineAction.Exists(o => o.obj.GetInstanceID() == obj.obj.GetInstanceID())) {
                    int_LineAction.Add(obj);
                }
                break;
            case "RedInk(Clone)":
                if (!int_LineAction.Exists(o => o.obj.GetInstanceID() == obj.obj.GetInstanceID())) {
                    int_LineAction.Add(obj);
                }
                break;
            case "OrangeInk(Clone)":
                if (!int_LineAction.Exists(o => o.obj.GetInstanceID() == obj.obj.GetInstanceID())) {
                    int_LineAction.Add(obj);
                }
                break;
            case "GreenInk(Clone)":
                if (!int_LineAction.Exists(o => o.obj.GetInstanceID() == obj.obj.GetInstanceID())) {
                    int_LineAction.Add(obj);
                }
                break;
            case "YellowTrigger":
                if (!int_CloneTrigger.Exists(o => o.obj.GetInstanceID() == obj.obj.GetInstanceID())) {
                    int_CloneTrigger.Add(obj);
                }
                break;
            case "Star(Clone)":
                if (!int_Star.Exists(o => o.obj.GetInstanceID() == obj.obj.GetInstanceID())) {
                    int_Star.Add(obj);
                }
                break;
            case "Goal(Clone)":
                if (!int_Goal.Exists(o => o.obj.GetInstanceID() == obj.obj.GetInstanceID())) {
                    int_Goal.Add(obj);
                }
                break;
            case "WarpEnter(Clone)":
                if (!int_Warp.Exists(o => o.obj.GetInstanceID() == obj.obj.GetInstanceID())) {
                    int_Warp.Add(obj);
                }
                break;
            case "WarpOut(Clone)":
                if (!int_Warp.Exists(o => o.obj.GetInstanceID() == obj.obj.GetInstanceID())) {
                    int_Warp.Add(obj);
                }
                break;
            // Gravity spheres queue all three event types, but TriggerGravity acts only on enter
            // and exit.
            case "GravitySphere(Clone)":
                if (!int_BlackHole.Exists(o => o.obj.GetInstanceID() == obj.obj.GetInstanceID())) {
                    int_BlackHole.Add(obj);
                }
                break;
            case "Spikes(Clone)":
                if (!int_Spike.Exists(o => o.obj.GetInstanceID() == obj.obj.GetInstanceID())) {
                    int_Spike.Add(obj);
                }
                break;
            case "AirSpikes(Clone)":
                if (!int_Spike.Exists(o => o.obj.GetInstanceID() == obj.obj.GetInstanceID())) {
                    int_Spike.Add(obj);
                }
                break;
            case "AngleSpikes(Clone)":
                if (!int_Spike.Exists(o => o.obj.GetInstanceID() == obj.obj.GetInstanceID())) {
                    int_Spike.Add(obj);
                }
                break;
            case "Star2(Clone)":
                if (!int_StarKey.Exists(o => o.obj.GetInstanceID() == obj.obj.GetInstanceID())) {
                    int_StarKey.Add(obj);
                }
                break;
            case "Magnet(Clone)":
                if (!int_Items.Exists(o => o.obj.GetInstanceID() == obj.obj.GetInstanceID())) {
                    int_Items.Add(obj);
                }
                break;
            case "Shield(Clone)":
                if (!int_Items.Exists(o => o.obj.GetInstanceID() == obj.obj.GetInstanceID())) {
                    int_Items.Add(obj);
                }
                break;
            case "RestoreGravity(Clone)":
                if (!int_Items.Exists(o => o.obj.GetInstanceID() == obj.obj.GetInstanceID())) {
                    int_Items.Add(obj);
                }
                break;
            case "SpringBall(Clone)":
                if (!int_Marimo.Exists(o => o.obj.GetInstanceID() == obj.obj.GetInstanceID())) {
                    int_Marimo.Add(obj);
                }
                break;
            case "JetTrigger":
                if (!int_WaterJet.Exists(o => o.obj.GetInstanceID() == obj.obj.GetInstanceID())) {
                    int_WaterJet.Add (obj);
                }
                break;
            case "JetTriggerOff":
                if (!int_WaterJet.Exists(o => o.obj.GetInstanceID() == obj.obj.GetInstanceID())) {
                    int_WaterJet.Add (obj);
                }
                break;
            case "RedStarRing":
                if (!int_RedStarInnerRing.Exists(o => o.obj.GetInstanceID() == obj.obj.GetInstanceID())) {
                    int_RedStarInnerRing.Add(obj);
                }
                break;
            case "RedStarOuterRing":
                if (!int_RedStarOuterRing.Exists(o => o.obj.GetInstanceID() == obj.obj.GetInstanceID())) {
                    int_RedStarOuterRing.Add(obj);
                }
                break;
            case "RedStar(Clone)":
                if (!int_RedStar.Exists(o => o.obj.GetInstanceID() == obj.obj.GetInstanceID())) {
                    int_RedStar.Add(obj);
                }
                break;
            case "BlackStar":
                if (!int_DeathStar.Exists(o => o.obj.GetInstanceID() == obj.obj.GetInstanceID())) {
                    int_DeathStar.Add(obj);
                }
                break;
            case "WhiteBar(Clone)":
                // A bar bounces once per contact, so only its enter is queued, not its stay events.
                if (obj.type == 1 && !int_WhiteBar.Exists(o => o.obj.GetInstanceID() == obj.obj.GetInstanceID())) {
                    int_WhiteBar.Add(obj);
                }
                break;
            case "YellowBar(Clone)":
                if (obj.type == 1 && !int_YellowBar.Exists(o => o.obj.GetInstanceID() == obj.obj.GetInstanceID())) {
                    int_YellowBar.Add(obj);
                }
                break;
        }
        
    }

    private void queueObjects(InteractObject obj) {
        if(!interactingObjects.Exists(o => o.obj.GetInstanceID() == obj.obj.GetInstanceID())) {
            interactingObjects.Add(obj);
        } else {
            
        }
    }

    /*
	 * Ordering Functions
	 *
	 */
    private void SortInteractionsByPriority() {
        // Appends each queue to the merged list and clears it, in a fixed order that becomes the
        // handling order: ink lines first, then clone triggers, items, red-star rings and red
        // stars, gravity spheres, jets, spring balls, bars, stars, hazards, keys, warps and the
        // goal last. A spike touched in the same step as the goal is therefore handled before the
        // goal.
        interactingObjects.AddRange(int_LineAction);
        int_LineAction.Clear();
        interactingObjects.AddRange(int_CloneTrigger);
        int_CloneTrigger.Clear();        
        interactingObjects.AddRange(int_Items);
        int_Items.Clear();        
        interactingObjects.AddRange(int_RedStarInnerRing);
        int_RedStarInnerRing.Clear();
        interactingObjects.AddRange(int_RedStarOuterRing);
        int_RedStarOuterRing.Clear();        
        interactingObjects.AddRange(int_RedStar);
        int_RedStar.Clear();
        interactingObjects.AddRange(int_BlackHole);
        int_BlackHole.Clear();        
        interactingObjects.AddRange(int_WaterJet);
        int_WaterJet.Clear();        
        interactingObjects.AddRange(int_Marimo);
        int_Marimo.Clear();        
        interactingObjects.AddRange(int_WhiteBar);
        int_WhiteBar.Clear();
        interactingObjects.AddRange(int_YellowBar);
        int_YellowBar.Clear();        
        interactingObjects.AddRange(int_Star);
        int_Star.Clear();        
        interactingObjects.AddRange(int_DeathStar);
        int_DeathStar.Clear();        
        interactingObjects.AddRange(int_Spike);
        int_Spike.Clear();        
        interactingObjects.AddRange(int_StarKey);
        int_StarKey.Clear();        
        interactingObjects.AddRange(int_Warp);
        int_Warp.Clear();        
        interactingObjects.AddRange(int_Goal);
        int_Goal.Clear();
    }

    /// <summary>
    /// Drains the step's contacts in priority order and empties the list afterwards, so each queued
    /// contact is handled once.
    /// </summary>
    private void HandleInteractions() {
        SortInteractionsByPriority();
        foreach(InteractObject obj in interactingObjects) {
            // An entry whose object has already been destroyed compares equal to null in Unity and
            // is skipped.
            if (obj.obj != null) {
                String[] words = obj.obj.gameObject.name.Split('_');
                switch (words[0]) {
                    // Blue and green ink spin the fox with torque -26, red and orange with +26;
                    // AddTorque also draws it toward the ink object.
                    case "BlueInk(Clone)":
                        AddTorque(obj.obj, -26);
                        break;
                    case "RedInk(Clone)":
                        AddTorque(obj.obj, 26);
                        break;
                    case "OrangeInk(Clone)":
                        AddTorque(obj.obj, 26);
                        break;
                    case "GreenInk(Clone)":
                        AddTorque(obj.obj, -26);
                        break;
                    case "YellowTrigger":
                        CloneTrigger(obj.obj);
                        break;
                    case "Star(Clone)":
                        AcquireStar(obj.obj);
                        break;
                    case "Goal(Clone)":
                        // Goal and warp handlers receive the event type because the goal acts only
                        // on enter, and warps act on enter and on exit.
                        EnterGoal(obj.type);
                        break;
                    case "WarpEnter(Clone)":
                        Warp(obj.obj, words, obj.type);
                        break;
                    case "WarpOut(Clone)":
                        Warp(obj.obj, words, obj.type);
                        break;
                    case "GravitySphere(Clone)":
                        TriggerGravity(obj.obj, obj.type);
                        break;
                    case "Spikes(Clone)":
                        SpikeCollision(obj.obj);
                        break;
                    case "AirSpikes(Clone)":
                        SpikeCollision(obj.obj);
                        break;
                    case "AngleSpikes(Clone)":
                        SpikeCollision(obj.obj);
                        break;
                    case "Star2(Clone)":
                        AqcuireStarKey(obj.obj, words);
                        break;
                    case "Magnet(Clone)":
                        ToggleObject(obj.obj, 0);
                        break;
                    case "Shield(Clone)":
                        ToggleObject(obj.obj, 1);
                        break;
                    case "RestoreGravity(Clone)":
                        ToggleObject(obj.obj, 2);
                        break;
                    case "SpringBall(Clone)":
                        // Only the entering contact triggers the spring animation; stay events for
                        // the same ball do nothing.
                        if (obj.type == 1) {
                            obj.obj.gameObject.GetComponentInChildren<Animator>().SetTrigger("isSpring");
                        }
                        break;
                    case "JetTrigger":
                        // The trigger is a child of the jet, so the parent's name decides the axis
                        // and the parent's position is the source of the push.
                        Transform parent = obj.obj.parent.transform;
                        JetAction_Parent(parent, obj.type);
                        break;
                    case "JetTriggerOff":
                        // Any contact with this trigger restores the level gravity that JetAction
                        // sets to zero.
                        GetComponent<Rigidbody2D>().gravityScale = Global.activeLevel.fGravity;
                        break;
                    case "RedStarRing":
                        // Inner-ring contacts add a strong pull toward the red star and outer-ring
                        // contacts a weak one; both are only summed into redStarForce here and
                        // applied later by ApplyGravity.
                        Transform parent2 = obj.obj.parent.transform;
                        RedStarAcceleration(parent2, obj.type);
                        break;
                    case "RedStarOuterRing":
                        Transform parent3 = obj.obj.parent.transform;
                        RedStarPull(parent3, obj.type);
                        break;
                    case "RedStar(Clone)":
                        RedStarCollision(obj.obj);
                        break;
                    case "BlackStar":
                        BlackStarCollision(obj.obj);
                        break;
                    case "WhiteBar(Clone)":
                        // The fade effect appears at the first contact point, which needs the
                        // Collision2D stored by OnCollisionEnter2D.
                        GameObject fade = Instantiate(bounceBarEffect, obj.col.contacts[0].point, Quaternion.identity);
                        fade.GetComponent<Animator>().SetTrigger("White");
                        BounceBar();
                        break;
                    case "YellowBar(Clone)":
                        GameObject fade2 = Instantiate(bounceBarEffect, obj.col.contacts[0].point, Quaternion.identity);
                        fade2.GetComponent<Animator>().SetTrigger("Yellow");
                        BounceBar();
                        break;
                }
            }
        }

        interactingObjects.Clear();
    }

    private void BounceBar() {
        // Multiplying by 10 and then clamping means a slow fox gains a lot while a fast one is
        // capped: 5 units per second becomes 50, while 9 becomes 90 and is cut back to 70.
        GetComponent<Rigidbody2D>().velocity = GetComponent<Rigidbody2D>().velocity * 10;
        MaxSpeed();
    }

    /// <summary>
    /// The black star is destroyed on any contact. A clone dies outright and leaves
    /// GameEngine.gMapObjects; the main fox survives only if the shield is both enabled and alive,
    /// in which case the first hit starts ShieldTimer and later hits during that second only replay
    /// the damage animation.
    /// </summary>
    private void BlackStarCollision(Transform col) {
        Instantiate (BlackStarGetEffect, col.gameObject.transform.position, Quaternion.identity);
		Destroy (col.gameObject);
        if (transform.gameObject.layer == 8) {
            Instantiate(CloneDeathEffect, transform.gameObject.transform.position, Quaternion.identity);
            if (Global.isSFX) {
                Global.SFX.PlayOneShot(SoundManager.audioResource[22]);
            }
            GameEngine.gMapObjects.Remove(transform.gameObject);
            Destroy(transform.gameObject);
        } else {
            if (GameEngine.bShield && bShieldAlive) {
                shieldEffect.GetComponent<Animator>().SetTrigger("Damage");
                if (!bCrush) {
                    bCrush = true;
                    StartCoroutine(ShieldTimer());
                }
            } else {
                KillFox();
            }
        }
	}

    private void RedStarCollision(Transform col) {
        Instantiate(RedStarGetEffect, col.gameObject.transform.position, Quaternion.identity);
        Destroy(col.gameObject);
    }

    /// <summary>
    /// Adds 500 units of force toward the red star's centre for each step the fox touches the inner
    /// ring.
    /// </summary>
    private void RedStarAcceleration(Transform col, int type) {
        Vector2 playerLoc = this.transform.position;
        Vector2 sphereLoc = col.transform.position;
        Vector2 dif = sphereLoc - playerLoc;
        redStarForce += dif.normalized * 500;
    }

    /// <summary>
    /// Same direction rule as RedStarAcceleration, but only 10 units per step, for the outer ring.
    /// </summary>
    private void RedStarPull(Transform col, int type) {
        Vector2 playerLoc = this.transform.position;
        Vector2 sphereLoc = col.transform.position;
        Vector2 dif = sphereLoc - playerLoc;
        redStarForce += dif.normalized * 10;
    }

    /// <summary>
    /// Horizontal jets push along x and vertical jets along y; a parent with any other name
    /// produces no push and leaves gravity unchanged.
    /// </summary>
    private void JetAction_Parent(Transform col, int type) {
        String[] words = col.gameObject.name.Split('_');
        switch (words[0]) {
            case ("WaterJetHorizontalRight(Clone)"):
                JetAction(col, 0, type);
                break;
            case ("WaterJetHorizontalLeft(Clone)"):
                JetAction(col, 0, type);
                break;
            case ("WaterJetVerticalUp(Clone)"):
                JetAction(col, 1, type);
                break;
            case ("WaterJetVerticalDown(Clone)"):
                JetAction(col, 1, type);
                break;
        }
    }

    /// <summary>
    /// Projects both positions onto the jet's axis and pushes the fox away from the jet with
    /// strength 300 / (1 + distance), halved for vertical jets. For example, a horizontal jet 2
    /// units left of the fox gives 1/3 * 300 = 100 units along +x. Gravity is off while the fox is
    /// inside and restored on exit, but the push is still applied on the exit step. At zero
    /// distance normalized returns a zero vector, so there is no push.
    /// </summary>
    private void JetAction(Transform col, int direction, int type) {
        Vector2 playerLoc = this.transform.position;
        Vector2 sphereLoc = col.transform.position;
        float mul = 1;
        if (direction == 0) {
            playerLoc.y = 0;
            sphereLoc.y = 0;
        } else {
            mul = 0.5f;
            playerLoc.x = 0;
            sphereLoc.x = 0;
        }
        Vector2 dif = playerLoc - sphereLoc;
        float forceMagSet = (1 / (1 + dif.magnitude));
        if (type == -1) {
            GetComponent<Rigidbody2D>().gravityScale = Global.activeLevel.fGravity;
        } else {
            GetComponent<Rigidbody2D>().gravityScale = 0f;
            
        }
        GetComponent<Rigidbody2D>().AddForce(forceMagSet * 300 * dif.normalized * mul);
    }

    /// <summary>
    /// Ink is ignored during a burnout. Each contact adds the given torque and a 10-unit pull
    /// toward the ink object's position; once the spin passes 15000 degrees per second in either
    /// direction, BurnOut stops it.
    /// </summary>
    private void AddTorque(Transform col, int torque) {
        if(!burnOut) {
			GetComponent<Rigidbody2D>().AddTorque (torque);
			Vector2 wheelLoc = transform.position;
			Vector2 sphereLoc = col.position;
			Vector2 dif = sphereLoc - wheelLoc;
			GetComponent<Rigidbody2D>().AddForce(10 * dif.normalized);
			if (GetComponent<Rigidbody2D>().angularVelocity < -15000 || GetComponent<Rigidbody2D>().angularVelocity > 15000) {
				BurnOut();
			}
		}
	}

	/// <summary>
	/// Zeroes the spin and blocks ink for two seconds through BurnOutTimer.
	/// </summary>
	private void BurnOut() {
		burnOut = true;
		GetComponent<Rigidbody2D>().angularVelocity = 0;
		StartCoroutine(BurnOutTimer ());
	}

	private IEnumerator BurnOutTimer() {
		yield return new WaitForSeconds (2);
		burnOut = false;
		yield return null;
	}

	/// <summary>
	/// The trigger's parent name holds its id: for a yellow bar parent the third token indexes
	/// GameEngine.bCloneBars, otherwise the second token indexes GameEngine.bCloneCount. The stored
	/// flag turns true once a clone has spawned from that trigger, so each trigger spawns at most
	/// one clone; int.Parse throws if the token is not a number.
	/// </summary>
	private void CloneTrigger(Transform col) {
        String[] words = col.gameObject.transform.parent.name.Split('_');
		if(words [0].Equals("YellowBar(Clone)")) {
			int barId = int.Parse(words[2]);
			GameEngine.bCloneBars[barId] = CreateClone(GameEngine.bCloneBars[barId]);
        } else {
            int id = int.Parse(words[1]);
            GameEngine.bCloneCount[id] = CreateClone(GameEngine.bCloneCount[id]);
        }
	}

	/// <summary>
	/// Returns true when a clone already spawned for this flag or one spawns now, and false when
	/// none may spawn because no clones are left or the game has not started. For example, with
	/// nCloneMax at 2 an unused trigger spawns a clone, its flag turns true and nCloneMax drops to
	/// 1; later touches return true without spawning.
	/// </summary>
	private bool CreateClone(bool bValid) {
        if (bValid) {
            return true;
        } if(!bValid && GameEngine.nCloneMax > 0 && GameEngine.bGameStart) {
            GameObject fox = Instantiate(Clone, new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, 0), Quaternion.identity) as GameObject;
            if (Global.isSFX) {
                Global.SFX.PlayOneShot(SoundManager.audioResource[23]);
            }
            fox.layer = 8;
            // The clone inherits the fox's spin, velocity, gravity scale and drag, so it carries
            // on with the same motion from the same point.
            fox.GetComponent<Rigidbody2D>().angularVelocity = GetComponent<Rigidbody2D>().angularVelocity;
            fox.GetComponent<Rigidbody2D>().velocity = GetComponent<Rigidbody2D>().velocity;
            fox.GetComponent<Rigidbody2D>().gravityScale = GetComponent<Rigidbody2D>().gravityScale;
            fox.GetComponent<Rigidbody2D>().drag = GetComponent<Rigidbody2D>().drag;
            fox.name = "PlayerClone";
            // Registered in GameEngine.gMapObjects so the hazard handlers can remove it when it
            // dies.
            GameEngine.gMapObjects.Add(fox);
            GameEngine.nCloneMax--;
            Data.SaveData("ClonesCreated");
            return true;
        }
        return false;
	}

	/// <summary>
	/// Each distinct star is counted once, by instance id, in GameEngine.nStars. The sound depends
	/// on the count after adding: the first, second and third star each have their own sound, and
	/// counts above three play none.
	/// </summary>
	private void AcquireStar(Transform col) {
		Instantiate (StarGetEffect, col.gameObject.transform.position, Quaternion.identity);
        Data.SaveData("StarsCollected");
        if (col.gameObject != null) {
            if (!GameEngine.nStars.Contains(col.gameObject.GetInstanceID())) {
                GameEngine.nStars.Add(col.gameObject.GetInstanceID());
            }
            switch (GameEngine.nStars.Count) {
                case 1:
                    if (Global.isSFX) {
                        Global.SFX.PlayOneShot(SoundManager.audioResource[38]);
                    }
                    break;
                case 2:
                    if (Global.isSFX) {
                        Global.SFX.PlayOneShot(SoundManager.audioResource[39]);
                    }
                    break;
                case 3:
                    if (Global.isSFX) {
                        Global.SFX.PlayOneShot(SoundManager.audioResource[40]);
                    }
                    break;
            }
            Destroy(col.gameObject);
        }
    }

	private void EnterGoal (int type){
		// Only the main fox clears the stage, and only on the entering contact; clones and stay
		// events pass through.
		if (transform.gameObject.layer == 10 && type == 1) {
            gameEngine.playPhaseRetry.enabled = false;
            GameEngine.audiosource.loop = false;
            Instantiate(GoalEffect, transform.gameObject.transform.position, Quaternion.identity);
            if (Global.isSFX) {
                Global.SFX.PlayOneShot(SoundManager.audioResource[34]);
            }
            gameObject.SetActive(false);
			GameEngine.Fox_Fire.SetActive (false);
			// stageClear also makes active clones deactivate themselves in their next CheckAlive.
			GameEngine.stageClear = true;
			gameEngine.ClearResult ();
			gameEngine.StageClear ();			
		}
	}

	/// <summary>
	/// The portal's name carries the destination: its third and fourth underscore tokens are the x
	/// and y, parsed as floats. After a teleport bWarped stays set, so entering the destination
	/// portal does not send the fox back. Leaving the destination, or any portal whose name differs
	/// from TriggerName, clears the flag, while leaving the source portal does not.
	/// </summary>
	private void Warp(Transform col, String[] name, int type) {
		if(type == 1 && name.Length > 2 && !bWarped) {
			Instantiate (PortalEffect, transform.gameObject.transform.position, Quaternion.identity);
			transform.position = new Vector3 (float.Parse (name[2]), float.Parse (name[3]), 0f);
            timesincewarp = Time.frameCount;
            TriggerName = col.gameObject.name;
            Instantiate(PortalEffect, transform.gameObject.transform.position, Quaternion.identity);
            bWarped = true;
        } else if (type == -1 && TriggerName != col.gameObject.name) {
            bWarped = false;
        } else if (type == 1) {
        }
    }

    /// <summary>
    /// Hands the pickup to GameEngine.ToggleObject with 0 for a magnet, 1 for a shield and 2 for
    /// restore-gravity, then destroys it.
    /// </summary>
    private void ToggleObject(Transform col, int type) {
        GameEngine.ToggleObject(type, col);
        Destroy(col.gameObject);
    }

    /// <summary>
    /// Stay events are ignored. Leaving a sphere restores level gravity, but while another sphere
    /// is still listed ApplyGravity sets the scale back to zero in the same step.
    /// </summary>
    private void TriggerGravity(Transform col, int type) {
        if (type == -1) {
            GetComponent<Rigidbody2D>().gravityScale = Global.activeLevel.fGravity;
            gravitySpheres.Remove(col.transform);
        } else if (type == 1) {
            if (!gravitySpheres.Exists(o => o.GetInstanceID() == col.transform.GetInstanceID()))
                gravitySpheres.Add(col.transform);
        }
    }

    private void ApplyGravity() {        
        // Each listed sphere adds 100 / (1 + distance) units toward its centre; for example, a
        // sphere 4 units away adds 20. With no spheres listed, gravityScale is left as it is.
        foreach (var i in gravitySpheres) {
            GetComponent<Rigidbody2D>().gravityScale = 0;
            Vector2 playerLoc = this.transform.position;
            Vector2 sphereLoc = i.transform.position;
            Vector2 dif = sphereLoc - playerLoc;
            float forceMagSet = (1 / (1 + dif.magnitude));
            GetComponent<Rigidbody2D>().AddForce(forceMagSet * 100 * dif.normalized);
        }
        // Red-star pulls are applied even when no sphere is listed, then cleared so the next step
        // starts from zero.
        GetComponent<Rigidbody2D>().AddForce(redStarForce);
        redStarForce = Vector2.zero;
    }

    /// <summary>
    /// Same outcome as BlackStarCollision, except that the spike is also removed from
    /// GameEngine.gMapObjects before it is destroyed.
    /// </summary>
    private void SpikeCollision(Transform col) {
        Instantiate (SpikeBreak, col.gameObject.transform.position, Quaternion.identity);
        GameEngine.gMapObjects.Remove(col.gameObject);
        Destroy (col.gameObject);
        if (transform.gameObject.layer == 8) {
            Instantiate(CloneDeathEffect, transform.gameObject.transform.position, Quaternion.identity);
            if (Global.isSFX) {
                Global.SFX.PlayOneShot(SoundManager.audioResource[22]);
            }
            GameEngine.gMapObjects.Remove(transform.gameObject);
            Destroy(transform.gameObject);
        } else {
            if (GameEngine.bShield && bShieldAlive) {
                shieldEffect.GetComponent<Animator>().SetTrigger("Damage");
                if (!bCrush) {
                    bCrush = true;
                    StartCoroutine(ShieldTimer());
                }
            } else {
                KillFox();
            }
        }
    }
    
    private void KillFox () {
        // A second deadly contact in the same physics step finds the fox already dead and inactive.
        if (!gameObject.activeSelf) {
            return;
        }
        // playerDeath is read by each active clone's CheckAlive, which then deactivates it; the
        // fox itself is deactivated rather than destroyed before FailStage runs.
        GameEngine.audiosource.loop = false;
        Data.SaveData("TotalDeaths");
        GameEngine.playerDeath = true;
        GameEngine.Fox_Fire.SetActive(false);
        Instantiate(DeathEffect, transform.gameObject.transform.position, Quaternion.identity);
        if (Global.isSFX) {
            Global.SFX.PlayOneShot(SoundManager.audioResource[24]);
        }
        gameObject.SetActive(false);
        gameEngine.FailStage();
    }

    /// <summary>
    /// After one second the shield is removed if bCrush is still set: both static flags are
    /// cleared, the Shield child is hidden and a break effect spawns.
    /// </summary>
    private IEnumerator ShieldTimer() {
        yield return new WaitForSeconds(1.0f);
        if (bCrush) {
            bShieldAlive = false;
            GameEngine.bShield = false;
            this.transform.FindChild("Shield").gameObject.SetActive(GameEngine.bShield);
            Instantiate(shieldBreak, this.transform.localPosition, Quaternion.identity);
            yield return null;
        }
    }

	/// <summary>
	/// The third name token indexes GameEngine.bBlueStar. Once all flags in that array are true,
	/// the goal plays its Transform animation and its collider is enabled; with three keys, the
	/// third pickup does this. An empty array also counts as complete.
	/// </summary>
	private void AqcuireStarKey(Transform col, String[] name)
	{
		Instantiate(KeyGetEffect, col.gameObject.transform.position, Quaternion.identity);
		GameEngine.bBlueStar[int.Parse(name[2])] = true;
		bool activate = true;
		foreach (bool b in GameEngine.bBlueStar)
			activate &= b;
		if(activate)
        {
            if (Global.isSFX) {
                Global.SFX.PlayOneShot(SoundManager.audioResource[35]);
            }
            GameEngine.GoalTrigger.GetComponent<Animator>().SetTrigger("Transform");
            GameEngine.GoalTrigger.GetComponent<CircleCollider2D>().enabled = true;
        }
		Destroy(col.gameObject);
    }
	
	/// <summary>
	/// Caps speed at 70 units per second while keeping the direction; for example (60, 80), a speed
	/// of 100, becomes (42, 56).
	/// </summary>
	void MaxSpeed () {					//Foxe's MaxSpeed
		rg.velocity = Vector3.ClampMagnitude(rg.velocity, 70);
	}

	/// <summary>
	/// The play area runs from x -5.5 to fBoundOffset and from y -21.5 to 20. The main fox dies
	/// through KillFox when outside it. A clone is instead deactivated, neither destroyed nor
	/// removed from GameEngine.gMapObjects, when it is outside the area or once the stage is
	/// cleared or the player has died.
	/// </summary>
	void CheckAlive () {
		if (gameObject.layer == 10) {				
			if (gameObject.transform.position.x < -5.5f || gameObject.transform.position.x > fBoundOffset || gameObject.transform.position.y < -21.5f || gameObject.transform.position.y > 20f) {
				KillFox ();
			}
		} else {
			if (gameObject.transform.position.x < -5.5f || gameObject.transform.position.x > fBoundOffset || gameObject.transform.position.y < -21.5f || gameObject.transform.position.y > 20f) {
                Instantiate(CloneDeathEffect, transform.gameObject.transform.position, Quaternion.identity);
                if (Global.isSFX) {
                    Global.SFX.PlayOneShot(SoundManager.audioResource[22]);
                }
                gameObject.SetActive(false);
			} else if (GameEngine.stageClear) {
                Instantiate(CloneDeathEffect, transform.gameObject.transform.position, Quaternion.identity);
                if (Global.isSFX) {
                    Global.SFX.PlayOneShot(SoundManager.audioResource[22]);
                }
                gameObject.SetActive(false);
			} else if (GameEngine.playerDeath) {
                Instantiate(CloneDeathEffect, transform.gameObject.transform.position, Quaternion.identity);
                if (Global.isSFX) {
                    Global.SFX.PlayOneShot(SoundManager.audioResource[22]);
                }
                gameObject.SetActive(false);
			}
		}
	}	

	/// <summary>
	/// Waits for the end of the frame, then makes the body kinematic and turns the ring particles
	/// on.
	/// </summary>
	IEnumerator StartMoving() {
		yield return new WaitForEndOfFrame ();
		rg.isKinematic = true;
		ringEffect.enableEmission = true;
	}

	/// <summary>
	/// Before the game starts, the main fox is held still and shows its ring. In the play modes its
	/// body sleeps and its collider is off; in the editor modes the body is made kinematic and the
	/// collider is left as it is.
	/// </summary>
	void PlayerStatus () {		
		if (gameObject.layer == 10) {
			if (Global.nMode == Global.Mode.Game || Global.nMode == Global.Mode.MapEditor_Play) {
				if (!GameEngine.bGameStart) {			
					rg.Sleep ();
					transform.GetComponent<CircleCollider2D> ().enabled = false;
					ringEffect.enableEmission = true;
				} else {
					transform.GetComponent<CircleCollider2D> ().enabled = true;
					ringEffect.enableEmission = false;
				}
			} else if (Global.nMode == Global.Mode.MapEditor_New || Global.nMode == Global.Mode.MapEditor_Edit) {
				if (!GameEngine.bGameStart) {
					rg.isKinematic = true;
					ringEffect.enableEmission = true;
				} else {
					ringEffect.enableEmission = false;
				}
			}
		}

        // Rest means a spin within ±1 degree per second and zero velocity by Unity's approximate
        // vector equality, after the game has started; this applies to clones too. Any movement
        // ends the rest: if the fox had sat, FoxTransformPose plays the rolling pose, and the sit
        // flags and the 3-second timer reset.
        if(gameObject.GetComponent<Rigidbody2D>().angularVelocity >= -1.0f && gameObject.GetComponent<Rigidbody2D>().angularVelocity <= 1.0f && gameObject.GetComponent<Rigidbody2D>().velocity == Vector2.zero && GameEngine.bGameStart) {
            bStop = true;
        }
        else {
            if(bSit && bStop) {
                FoxTransformPose();
            }
            bTransform = false;
            bStop = false;
            bSit = false;
            sitTimer = 3.0f;
        }
    }

    /// <summary>
    /// The first call for the main fox plays a one-shot rolling animation, using the swim variant
    /// on terrains 3, 4, 8 and 9, and listens for its events. Later calls pick the rolling variant
    /// from the current animation: SitRolling after a sit, SwimRolling after swimming.
    /// FoxTransformSkin does the actual skin swap when the animation fires its event.
    /// </summary>
    public void FoxTransformPose() {
        if (!bStartPose && gameObject.layer == 10) {
            if (Global.activeLevel.nTerrain == 3 | Global.activeLevel.nTerrain == 4 | Global.activeLevel.nTerrain == 8 | Global.activeLevel.nTerrain == 9) {
                spineAnim.state.SetAnimation(0, "SwimRolling", false);
            } else {
                spineAnim.state.SetAnimation(0, "Rolling", false);
            }
            // Each call adds another handler to the Event list; the bTransform check in
            // FoxTransformSkin keeps several handlers from swapping the skin more than once per
            // move.
            spineAnim.AnimationState.Event += FoxTransformSkin;
            bStartPose = true;
        } else if (bStartPose) {
            if (spineAnim.AnimationName == "SitIdle" | spineAnim.AnimationName == "Sit") {
                spineAnim.state.SetAnimation(0, "SitRolling", false);
                spineAnim.AnimationState.Event += FoxTransformSkin;
            } else if (spineAnim.AnimationName == "Swim" | spineAnim.AnimationName == "RollingSwim") {
                spineAnim.state.SetAnimation(0, "SwimRolling", false);
                spineAnim.AnimationState.Event += FoxTransformSkin;
            }
        }
    }

    /// <summary>
    /// Acts only on the TransformSkin event, and only once until PlayerStatus clears bTransform on
    /// the next movement. It reloads the skeleton data, then swaps FoxParts with RollingFox on the
    /// main fox and Clone with RollingClone on a clone, leaving any other skin unchanged.
    /// </summary>
    void FoxTransformSkin(Spine.TrackEntry trackEntry, Spine.Event e) {
        if (e.Data.Name == "TransformSkin" && !bTransform) {

            spineAnim.skeletonDataAsset.Clear();
            spineAnim.Initialize(true);

            if (gameObject.layer == 10) {
                if (spineAnim.skeleton.Skin.Name == "FoxParts") {
                    spineAnim.skeleton.SetSkin("RollingFox");
                    spineAnim.skeleton.SetSlotsToSetupPose();
                    bTransform = true;
                } else if (spineAnim.skeleton.Skin.Name == "RollingFox") {
                    spineAnim.skeleton.SetSkin("FoxParts");
                    spineAnim.skeleton.SetSlotsToSetupPose();
                    bTransform = true;
                }
            } else if (spineAnim.skeleton.Skin.Name == "Clone") {
                spineAnim.skeleton.SetSkin("RollingClone");
                spineAnim.skeleton.SetSlotsToSetupPose();
                bTransform = true;
            } else if (spineAnim.skeleton.Skin.Name == "RollingClone") {
                spineAnim.skeleton.SetSkin("Clone");
                spineAnim.skeleton.SetSlotsToSetupPose();
                bTransform = true;
            }
        }
    }

    /// <summary>
    /// Counts down only while at rest and not yet sitting. Inside FixedUpdate, Time.deltaTime is
    /// the fixed step, so with a 0.02 s step the sit starts after 150 steps; the timer is then
    /// reset for the next rest.
    /// </summary>
    private void SitTimer() {
        if (bStop && !bSit) {
            sitTimer -= Time.deltaTime;
            if (sitTimer <= 0.0f) {
                Sit();
                bSit = true;
                sitTimer = 3.0f;
            }
        }
    }

    /// <summary>
    /// Sets the unrolled skin, FoxParts for the main fox after reloading its skeleton and Clone
    /// otherwise, then plays a one-shot sit or rolling-swim animation with a looping idle queued
    /// right after it.
    /// </summary>
    private void Sit() {
        if (gameObject.layer == 10) {
            spineAnim.skeletonDataAsset.Clear();
            spineAnim.Initialize(true);
            spineAnim.skeleton.SetSkin("FoxParts");
            spineAnim.skeleton.SetSlotsToSetupPose();                        


            if (Global.activeLevel.nTerrain == 3 | Global.activeLevel.nTerrain == 4 | Global.activeLevel.nTerrain == 8 | Global.activeLevel.nTerrain == 9) {
                spineAnim.state.SetAnimation(0, "RollingSwim", false);
                spineAnim.state.AddAnimation(0, "Swim", true, 0.0f);
            } else {
                spineAnim.state.SetAnimation(0, "Sit", false);
                spineAnim.state.AddAnimation(0, "SitIdle", true, 0.0f);
            }
        } else {
            spineAnim.skeleton.SetSkin("Clone");
            spineAnim.skeleton.SetSlotsToSetupPose();

            if (Global.activeLevel.nTerrain == 3 | Global.activeLevel.nTerrain == 4 | Global.activeLevel.nTerrain == 8 | Global.activeLevel.nTerrain == 9) {
                spineAnim.state.SetAnimation(0, "RollingSwim", false);
                spineAnim.state.AddAnimation(0, "Swim", true, 0.0f);
            } else {
                spineAnim.state.SetAnimation(0, "Sit", false);
                spineAnim.state.AddAnimation(0, "SitIdle", true, 0.0f);
            }
        }

        // Sets the Spine child's local angle to cancel the body's rotation so the sitting fox
        // looks upright. It uses the negated body angle when facing normally and the plain angle
        // when mirrored, because a negative x scale reverses the direction of the child's
        // rotation.
        if(transform.localScale.x < 0) {
            spineAnim.transform.localEulerAngles = new Vector3(0, 0, gameObject.transform.eulerAngles.z);
        }else if(transform.localScale.x >= 0) {
            spineAnim.transform.localEulerAngles = new Vector3(0, 0, gameObject.transform.eulerAngles.z * (-1));
        }

    }

}
