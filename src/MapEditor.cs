/*
 * Runs an in-scene tile editor. Each frame, Update dispatches on Global.nMode. In edit mode,
 * Update_Editor turns the pointer into grid cells and asks Global.activeLevel to record objects
 * before GameEngine spawns them. In camera mode, Update_Camera pans LevelCam sideways within the
 * level width. UI callbacks choose the active tool (ToggleEditObject sets Global.btnSelected, the
 * cursor and the preview sprite), adjust level properties and move between scenes through
 * SceneManager. State is shared through static fields and Global, so flags such as bPlayerPlaced
 * and the link endpoints outlive scene reloads, and a save can wait on an on-screen keyboard that
 * Update later completes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Assets.Scripts;

/// <summary>
/// Static members belong to the type rather than to the scene instance, so they keep their values
/// across SceneManager.LoadScene, and a reload of this scene starts from whatever they last held.
/// </summary>
public class MapEditor : MonoBehaviour
{
    /// <summary>
    /// While true, Update_Editor places nothing. ToggleEditObject sets it only for the eraser and
    /// clears it for every other tool, and PopupClose sets it again when Global.btnname names the
    /// eraser.
    /// </summary>
    public static bool bErase = false;
    /// <summary>
    /// PlaceObject_edit sets it after the level accepts a player, and ObjectDestroyed clears it
    /// when the player is removed. While it is true, the TogglePlayer choice turns the fox around
    /// instead of selecting the player tool.
    /// </summary>
    public static bool bPlayerPlaced = false; //player should be placed only once.
    /// <summary>
    /// Set by the static ObjectDestroyed when the player is removed. The fox fire is then destroyed
    /// on the next edit-mode frame in Update_Editor, which also clears this flag.
    /// </summary>
    private static bool bPlayerDestroyed = false;
    /// <summary>
    /// Drag-paint flag, set only when a block is placed. While it holds, every following
    /// Update_Editor frame places at the pointer cell, until a left-button release is seen over the
    /// grid, over UI or outside the grid.
    /// </summary>
    public static bool bDrag = false;
    /// <summary>
    /// Public request for Update_Editor to refresh the cursor on its next frame; Update_Editor
    /// resets it to false once handled.
    /// </summary>
    public static bool bCursorChanged = false;
    /// <summary>
    /// Read together with bCursorChanged: 0 restores the system cursor, and any other value
    /// re-applies the current tool cursor through ToggleEditObject.
    /// </summary>
    public static int bCursorType = 1;
    /// <summary>
    /// False only while the terrain popup is open (ToggleTerrains), so clicks on the popup never
    /// paint the grid; PopupClose, Start and ResetMap set it back to true.
    /// </summary>
    bool bDraw = true;

    /// <summary>
    /// Tracks whether GridButton is active; GridOnOff flips both together, starting from shown.
    /// </summary>
    bool bGrid = true;

    /// <summary>
    /// Pixel position inside the cursor texture that acts as the click point. Each tool case in
    /// ToggleEditObject sets it before the cursor is applied, and TogglePlayer reuses whatever
    /// value is current.
    /// </summary>
    public Vector2 hotSpot;

    /// <summary>
    /// Preview of the selected tool. Cases that change its sprite and call MakePixelPerfect resize
    /// the widget to the new sprite.
    /// </summary>
    public UISprite terrainButton;
    public GameObject terrainList;
    public GameObject GridButton;

    public UILabel txt_Gravity;
    public UILabel txt_Drag;

    /// <summary>
    /// First endpoint picked in link mode, as {x, y, id}. InitiateLink compares it by reference
    /// with null_link to tell whether a first pick is pending, so resetting it means assigning the
    /// null_link array itself, not an equal array.
    /// </summary>
    private static int[] link_1 = null_link;
    /// <summary>
    /// Second endpoint, filled just before LinkObjects is called and reset together with link_1
    /// right after.
    /// </summary>
    private static int[] link_2 = null_link;

    /// <summary>
    /// Sentinel for "no endpoint". Within this class, only its reference identity is tested, never
    /// the stored values.
    /// </summary>
    private static int[] null_link = new int[3] { -99, -99, -99 };


    public UILabel txt_Map;
    /// <summary>
    /// Index of the visible background in backGrounds, and the value written to the level's
    /// nTerrain. ModifyMap keeps it within 0 to backGrounds.Length - 1.
    /// </summary>
    static int mapNum;
    /// <summary>
    /// One object per terrain; ToggleMap keeps exactly the one at mapNum active.
    /// </summary>
    public GameObject[] backGrounds;
    AudioSource audiosource;

    float perspectiveZoomSpeed = 0.5f;
    float orthoZoomSpeed = 0.1f;

    /// <summary>
    /// Slots 0 to 5 are the ink inputs (White, Blue, Red, Yellow, Green and Orange in
    /// setValue_temp), slot 6 is the clone count and slot 7 the level width. Each slot needs a
    /// child named Text that shows its value.
    /// </summary>
    public UIButton[] buttons = new UIButton[8];

    /// <summary>
    /// Indexed by Global.btnSelected, so every tool value reachable in ToggleEditObject needs a
    /// texture at that index; TogglePlayer always applies index 0.
    /// </summary>
    public Texture2D[] cursorTexture = new Texture2D[9];

    /// <summary>
    /// Only Update_Camera moves this camera; Update_Editor converts the pointer through Camera.main
    /// instead.
    /// </summary>
    public Camera LevelCam;
    Collider2D col;
    /// <summary>
    /// Open only between Save asking for a user name and Update reading the result.
    /// </summary>
    private TouchScreenKeyboard keyboard;
    /// <summary>
    /// True only while a keyboard opened by Save is pending; Update tests it before touching
    /// keyboard, so keyboard is never read while unset.
    /// </summary>
    private bool bUserInput;

    /// <summary>
    /// True from a left-button press to its release in camera mode; while true, Update_Camera moves
    /// the camera each frame.
    /// </summary>
    bool startmove;
    /// <summary>
    /// lastpos is the pointer's world position from the previous camera frame; Campos is the camera
    /// position computed for this frame.
    /// </summary>
    Vector3 lastpos, Campos;
    /// <summary>
    /// Largest camera x allowed, width - 27, recomputed in Start and whenever the width input
    /// changes. Example: width 60 gives 33, so the camera x stays within 18 to 33.
    /// </summary>
    float x_bound;

    /// <summary>
    /// Prepares the scene. When arriving in MapEditor_New, it builds and initialises a fresh
    /// Level_EX, clears bPlayerPlaced and switches to edit mode; otherwise it edits whatever
    /// Global.activeLevel already holds. It then builds the layout through GameEngine, pushes the
    /// level's gravity, drag, terrain, ink, clone count and width into the UI, and shows the
    /// matching background.
    /// </summary>
    void Start()
    {
        bDraw = true;
        if (Global.nMode == Global.Mode.MapEditor_New)
        {
            Global.activeLevel = new Level_EX();
            Global.activeLevel.Init();

            bPlayerPlaced = false;
            // Leaving MapEditor_New here makes Update route frames to Update_Editor, and it keeps
            // a later Start from creating a second new level.
            Global.nMode = Global.Mode.MapEditor_Edit;
        }

        // The fox's Player script sets up the fox fire that GameScene otherwise makes.
        GameEngine.Fox_Fire = Instantiate(Resources.Load("Prefabs/Fox_Fire")) as GameObject;
        // Builds the scene objects for Global.activeLevel, new or existing, once Fox_Fire has been
        // instantiated.
        GameEngine.loadlayout(Global.activeLevel);

        // The preview starts on the brick sprite whatever Global.btnSelected holds.
        terrainButton.spriteName = "Brick";
        terrainButton.MakePixelPerfect();

        terrainList.SetActive(false);
        txt_Gravity.text = Global.activeLevel.fGravity.ToString();
        txt_Drag.text = Global.activeLevel.fDrag.ToString();
        // Must already be a valid backGrounds index: ToggleMap indexes backGrounds[mapNum]
        // directly, which throws IndexOutOfRangeException for a stored nTerrain outside the array.
        mapNum = Global.activeLevel.nTerrain;
        txt_Map.text = mapNum.ToString();

        ToggleMap();
        audiosource = GetComponent<AudioSource>();

        // Runs after the level exists, since it reads the level's ink amounts, clone count and
        // width.
        UpdateInk();

        // The eight value buttons are disabled as buttons while their child UIInput stays enabled,
        // so values are edited through the inputs. All eight slots must be assigned or this loop
        // throws.
        for (int i = 0; i < 8; i++)
        {
            buttons[i].isEnabled = false;
            buttons[i].GetComponentInChildren<UIInput>().enabled = true;
        }
        // Example: a level width of 45 gives x_bound 18, the same as the camera's lower bound.
        x_bound = Global.activeLevel.width - 27;
    }

    /// <summary>
    /// Edit-mode frame. It first applies flags left by static callbacks and cursor requests. Then,
    /// with at most one touch, drawing allowed and erase off, it converts the pointer to a cell and
    /// does one of three things: continues a drag, places on a fresh press, or logs a press in link
    /// mode. Returns for UI or off-grid positions still clear bDrag on release, so a drag cannot
    /// outlive the button.
    /// </summary>
    void Update_Editor()
    {
        // Deferred from ObjectDestroyed: the fox fire is destroyed here, in the first edit-mode
        // frame after the player was removed.
        if(bPlayerDestroyed)
        {
            Destroy(GameEngine.FoxFire.gameObject);
            bPlayerDestroyed = false;
        }

        if(bCursorChanged)
        {
            if (bCursorType == 0)
            {
                Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
            }
            else
            {
                // ToggleEditObject re-runs its switch on Global.btnname, so the current tool's
                // cursor and hotspot are applied again.
                ToggleEditObject();
            }
            bCursorChanged = false;
        }


        // Two or more touches skip the whole block, as do the eraser and an open terrain popup, so
        // none of them places, drags or logs a link press.
        if (Input.touchCount <= 1 && bDraw && (!bErase))
        {
            Vector2 vec = new Vector2();
            // Update_Editor converts the pointer with Camera.main, which must therefore exist
            // while editing.
            Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Casting to int truncates toward zero, so a world x of 3.7 gives 3 and -0.5 gives 0.
            int x = (int)pos.x;
            int y = (int)pos.y;
            

            // On desktop the pointer is the mouse. On touch devices the first touch's fingerId
            // must be passed for the UI hit test, when a finger is on the screen.
            if (SystemInfo.deviceType == DeviceType.Desktop)
            {
                if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
                {
                    // A release over the UI or outside the grid returns before the drag branch
                    // below, so it ends drag painting here.
                    if (Input.GetMouseButtonUp(0))
                    {
                        bDrag = false;
                    }
                    return;
                }
            }
            else
            {
                if (Input.touchCount > 0 && UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                {
                    // On touch devices the release is read through GetMouseButtonUp, relying on
                    // Unity's default simulation of mouse events from touches.
                    if (Input.GetMouseButtonUp(0))
                    {
                        bDrag = false;
                    }
                    return;
                }
            }


            // World to cell: columns sit 4 to the right of the truncated x, and rows count
            // downward from world y 2. Example: world (3.7, -5.2) truncates to (3, -5), giving
            // column 7 and row 7.
            int x_map = x + 4;
            int y_map = -y + 2;

            // The grid has 23 rows (0 to 22) and width columns (0 to width - 1); any other cell
            // returns before anything is placed.
            if (y_map < 0 || y_map >= 23 || x_map < 0 || x_map >= Global.activeLevel.width)
            {
                if (Input.GetMouseButtonUp(0))
                {
                    bDrag = false;
                }
                return;
            }



            // In link mode a press is only logged here; endpoints are recorded through the static
            // InitiateLink, which takes a world position and an object type.
            if (Global.btnSelected == (int)Global.ObjectState.LinkObjects)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    Debug.Log("Link Mode Start: " + x_map + ", " + y_map);
                }
            }
            else if (bDrag == true)
            {
                // Runs every frame while bDrag is set, pressed or not, so the pointer paints each
                // cell it rests on in successive frames.
                PlaceObject_edit(x, y, x_map, y_map);

                if (Input.GetMouseButtonUp(0))
                {
                    bDrag = false;
                }
            }
            else if (Input.GetMouseButtonDown(0))
            {
                vec.x = pos.x;
                vec.y = pos.y;

                // A raycast with zero direction returns the collider overlapping the point, if
                // any.
                RaycastHit2D hit = Physics2D.Raycast(vec, Vector2.zero);
                if (hit.collider == null)
                {
                    PlaceObject_edit(x, y, x_map, y_map);
                }
                else if (hit.collider.gameObject.layer != 5)
                {
                    PlaceObject_edit(x, y, x_map, y_map);
                }
            }
        }
    }

    /// <summary>
    /// Records the selected object in the level model first and spawns its scene object only if
    /// addObject returns something other than -1. x and y are the truncated world coordinates
    /// passed to GameEngine.PlaceObject; map_x and map_y are the cell indices the level stores.
    /// </summary>
    void PlaceObject_edit(int x, int y, int map_x, int map_y)
    {
        if (Global.btnSelected == (int)Global.ObjectState.Player)
        {
            // The player is placed at most once: while bPlayerPlaced is true, further presses with
            // the player tool do nothing.
            if (bPlayerPlaced == false)
            {
                // A -1 result leaves both the model answer and bPlayerPlaced untouched, so the
                // player can be tried again on another cell.
                if (Global.activeLevel.addObject(map_x, map_y, Global.btnSelected) == -1)
                {
                    return;
                }
                GameEngine.PlaceObject(Global.btnSelected, x, y);
                bPlayerPlaced = true;
            }
        }
        else
        {
            if (Global.activeLevel.addObject(map_x, map_y, Global.btnSelected) == -1)
            {
                return;
            }
            // Only the block tool starts drag painting; every other object is placed once per
            // press.
            if(Global.btnSelected == (int)Global.ObjectState.Block)
            {
                bDrag = true;
            }
            // Assigned before PlaceObject, so that call runs with the cell just added as
            // GameEngine.currentCell.
            GameEngine.currentCell = Global.activeLevel.GetCell(map_x, map_y);
            GameEngine.PlaceObject(Global.btnSelected, x, y);
        }
    }


    /// <summary>
    /// Static link-mode entry. It converts a world position to a cell, looks up the object of the
    /// given type there and records it as the first or second endpoint. On the second pick, both
    /// {x, y, id} triples go to LinkObjects in pick order and both endpoints reset to null_link for
    /// the next pair. When the cell has no object of that type, it returns and neither endpoint
    /// changes.
    /// </summary>
    public static void InitiateLink(Vector3 position, int type)
    {
        // Example: position (3.7, -5.2) gives y = 5 + 2 = 7 and x = (int)7.7 = 7, the same cell
        // Update_Editor picks for that point.
        int y = -(int)position.y + 2;
        int x = (int)(position.x + 4);
        
        Assets.Scripts.MapObject mapObj = Global.activeLevel.FindObject_type(x, y, type);

        if(mapObj == null)
        {
            return;
        }
        
        // Reference test: true only while link_1 holds the null_link array itself.
        if(link_1 == null_link)
        {
            link_1 = new int[] { x, y, mapObj.id };

            Debug.Log("Link 1(" + x + ", " + y + ") - Type : " + type + ", id: " + mapObj.id);
        }
        else
        {
            link_2 = new int[] { x, y, mapObj.id };

            Debug.Log("Link 2(" + x + ", " + y + ") - Type : " + type + ", id: " + mapObj.id);
            Global.activeLevel.LinkObjects(link_1, link_2);

            link_1 = null_link;
            link_2 = null_link;
        }
    }

    /// <summary>
    /// Dispatches by Global.nMode; in any other mode, such as MapEditor_Play, this component does
    /// nothing per frame.
    /// </summary>
    void Update()
    {
        if (Global.nMode == Global.Mode.MapEditor_Edit)
        {
            // Completes a save that Save deferred. Once the keyboard reports done, its text
            // becomes the user ID and Save runs again. If that text is empty, Save still finds no
            // ID and opens the keyboard anew.
            if(bUserInput && keyboard.done)
            {
                bUserInput = false;

                Global.sUserID = keyboard.text;
                PlayerPrefs.SetString("UserID", Global.sUserID);
                Debug.Log("UserID : " + Global.sUserID);
                this.Save();
            }

            Update_Editor();
        }
        else if (Global.nMode == Global.Mode.MapEditor_Edit_Camera)
        {
            Update_Camera();
        }

    }

    /// <summary>
    /// Discards the current level and reloads this scene in MapEditor_New mode, where Start creates
    /// a new Level_EX and clears bPlayerPlaced. The file name is set back to None for the new map.
    /// </summary>
    public void NewMap()
    {
        Global.activeLevel = null;
        Global.sCurrentFile = "None";
        Global.nMode = Global.Mode.MapEditor_New;
        SceneManager.LoadScene("MapEditor");
    }

    /// <summary>
    /// Static callback for a removed scene object. It maps the world position to a cell with the
    /// same rule as InitiateLink and removes the matching entry from the level. Removing the player
    /// re-enables player placement and defers destroying the fox fire to Update_Editor.
    /// </summary>
    public static void ObjectDestroyed(Vector3 position, int type)
    {
        int y = -(int)position.y + 2;
        int x = (int)(position.x + 4);
        if (type == (int)Global.ObjectState.Player)
        {
            bPlayerPlaced = false;
            bPlayerDestroyed = true;
        }
        Global.activeLevel.removeObject(x, y, type);
    }

    /// <summary>
    /// Steps the level's drag by 0.1 per press: down for the sender named MinusDrag, up for any
    /// other sender. No bounds apply, so repeated presses can take it below zero.
    /// </summary>
    public void ModifyDrag(GameObject pressed)
    {
        if(pressed.gameObject.name == "MinusDrag")
        {
            Global.activeLevel.fDrag -= 0.1f;
        }
        else
        {
            Global.activeLevel.fDrag += 0.1f;
        }
        // The label shows float.ToString of the running sum, so repeated 0.1f steps can show small
        // rounding residue.
        txt_Drag.text = Global.activeLevel.fDrag.ToString();
    }

    /// <summary>
    /// Same stepping as ModifyDrag, applied to gravity and keyed on the sender name MinusGravity.
    /// </summary>
    public void ModifyGravity(GameObject pressed)
    {
        if(pressed.gameObject.name == "MinusGravity")
        {
            Global.activeLevel.fGravity -= 0.1f;
        }
        else
        {
            Global.activeLevel.fGravity += 0.1f;
        }
        txt_Gravity.text = Global.activeLevel.fGravity.ToString();
    }

    /// <summary>
    /// Moves mapNum one step, clamped to 0 through backGrounds.Length - 1. With four backgrounds,
    /// plus at 3 or minus at 0 leaves it unchanged. The level's nTerrain, the visible background
    /// and the label are refreshed even when the value did not move.
    /// </summary>
    public void ModifyMap(GameObject pressed)
    {
        if (pressed.gameObject.name == "MinusMap")
        {
            if (mapNum > 0)
            {
                mapNum -= 1;
            }
        }
        else
        {
            if (mapNum >= 0 && mapNum < (backGrounds.Length - 1))
            {
                mapNum += 1;
            }
        }
        Global.activeLevel.nTerrain = mapNum;
        ToggleMap();
        txt_Map.text = mapNum.ToString();
    }

    /// <summary>
    /// Deactivates every background, then activates the one at mapNum, so exactly one is visible
    /// afterwards.
    /// </summary>
    void ToggleMap()
    {
        for (int i = 0; i < backGrounds.Length; i++)
        {
            backGrounds[i].SetActive(false);
        }
        backGrounds[mapNum].SetActive(true);
    }

    /// <summary>
    /// Applies the tool named by Global.btnname. Each case sets Global.btnSelected and a cursor
    /// hotspot, and many also set the preview sprite. After the switch, the cursor becomes
    /// cursorTexture[Global.btnSelected] as a software cursor at that hotspot. A name with no case
    /// keeps the previous tool and hotspot but still re-applies the cursor, and erase mode ends
    /// unless the eraser is chosen.
    /// </summary>
    public void ToggleEditObject()
    {
        bErase = false;

        switch (Global.btnname)
        {
            // Two roles: before a player exists, this selects the player tool; afterwards it only
            // turns the placed fox around and leaves the current tool and hotspot as they were.
            case "TogglePlayer":
                if (bPlayerPlaced)
                {
                    // A direction of 0 becomes 1; any other value flips sign, so 1 and -1
                    // alternate.
                    if (Global.activeLevel.nFoxDirection == 0)
                    {
                        Global.activeLevel.nFoxDirection = 1;
                    }
                    else
                    {
                        Global.activeLevel.nFoxDirection = Global.activeLevel.nFoxDirection * -1;
                    }
                    // A negative x scale mirrors the fox: direction -1 gives scale (-0.8, 0.8, 1).
                    GameEngine.Fox.transform.localScale = new Vector3(0.8f * Global.activeLevel.nFoxDirection, 0.8f, 1);
                }
                else
                {
                    Global.btnSelected = (int)Global.ObjectState.Player;
                    hotSpot = new Vector2(23.5f, 23.5f);

                }
                break;

            case "ToggleBlock":
                Global.btnSelected = (int)Global.ObjectState.Block;
                hotSpot = new Vector2(17f, 22.5f);
                
                terrainButton.spriteName = "Brick";
                terrainButton.MakePixelPerfect();
                // Only the block case resets the preview's rotation to zero.
                terrainButton.transform.eulerAngles = new Vector3(0f, 0f, 0f);
                break;
            case "ToggleBluePortal":
                Global.btnSelected = (int)Global.ObjectState.Portal;
                hotSpot = new Vector2(23.5f, 23.5f);
                break;
            case "ToggleStar":
                Global.btnSelected = (int)Global.ObjectState.Star;
                hotSpot = new Vector2(23.5f, 23.5f);
                break;
            case "ToggleEraser":
                Global.btnSelected = (int)Global.ObjectState.Eraser;
                hotSpot = new Vector2(10f, 15.5f);
                // The eraser is the only tool that turns erase mode on here, which stops
                // Update_Editor from placing anything.
                bErase = true;
                break;
            case "spike_up":
                Global.btnSelected = (int)Global.ObjectState.spike_up;
                hotSpot = new Vector2(32f, 16f);
                terrainButton.spriteName = "Cursor_spike_up";
                terrainButton.MakePixelPerfect();
                break;
            case "spike_right":
                Global.btnSelected = (int)Global.ObjectState.spike_right;
                hotSpot = new Vector2(16f, 32f);
                terrainButton.spriteName = "Cursor_spike_right";
                terrainButton.MakePixelPerfect();
                break;
            case "spike_down":
                Global.btnSelected = (int)Global.ObjectState.spike_down;
                hotSpot = new Vector2(32f, 16f);
                terrainButton.spriteName = "Cursor_spike_down";
                terrainButton.MakePixelPerfect();
                break;
            case "spike_left":
                Global.btnSelected = (int)Global.ObjectState.spike_left;
                hotSpot = new Vector2(16f, 32f);
                terrainButton.spriteName = "Cursor_spike_left";
                terrainButton.MakePixelPerfect();
                break;
            case "AngleBlock_Right":
                Global.btnSelected = (int)Global.ObjectState.angleBlock_right;
                hotSpot = new Vector2(23.5f, 23.5f);
                terrainButton.spriteName = "Cursor_AngleBlock_Right";
                terrainButton.MakePixelPerfect();
                break;
            case "AngleBlock_Left":
                Global.btnSelected = (int)Global.ObjectState.angleBlock_left;
                hotSpot = new Vector2(23.5f, 23.5f);
                terrainButton.spriteName = "Cursor_AngleBlock_Left";
                terrainButton.MakePixelPerfect();
                break;
            case "AngleBlock_DownRight":
                Global.btnSelected = (int)Global.ObjectState.angleBlock_downright;
                hotSpot = new Vector2(23.5f, 23.5f);
                terrainButton.spriteName = "Cursor_AngleBlock_DownRight";
                terrainButton.MakePixelPerfect();
                break;
            case "AngleBlock_DownLeft":
                Global.btnSelected = (int)Global.ObjectState.angleBlock_downleft;
                hotSpot = new Vector2(23.5f, 23.5f);
                terrainButton.spriteName = "Cursor_AngleBlock_DownLeft";
                terrainButton.MakePixelPerfect();
                break;
            case "ToggleSpring":
                Global.btnSelected = (int)Global.ObjectState.Spring;
                hotSpot = new Vector2(64f, 63f);
                break;
            case "ToggleWarp_Enter":
                Global.btnSelected = (int)Global.ObjectState.warp_enter;
                hotSpot = new Vector2(64f, 63f);
                break;
            case "ToggleWarp_Out":
                Global.btnSelected = (int)Global.ObjectState.warp_out;
                hotSpot = new Vector2(64f, 63f);
                break;
            case "spike_45":
                Global.btnSelected = (int)Global.ObjectState.spike_45;
                hotSpot = new Vector2(32f, 32f);
                terrainButton.spriteName = "Cursor_spike_45";
                terrainButton.MakePixelPerfect();
                break;
            case "spike_135":
                Global.btnSelected = (int)Global.ObjectState.spike_135;
                hotSpot = new Vector2(32f, 32f);
                terrainButton.spriteName = "Cursor_spike_135";
                terrainButton.MakePixelPerfect();
                break;
            case "spike_225":
                Global.btnSelected = (int)Global.ObjectState.spike_225;
                hotSpot = new Vector2(32f, 32f);
                terrainButton.spriteName = "Cursor_spike_225";
                terrainButton.MakePixelPerfect();
                break;
            case "spike_315":
                Global.btnSelected = (int)Global.ObjectState.spike_315;
                hotSpot = new Vector2(32f, 32f);
                terrainButton.spriteName = "Cursor_spike_315";
                terrainButton.MakePixelPerfect();
                break;
            case "air_spike":
                Global.btnSelected = (int)Global.ObjectState.spike_air;
                hotSpot = new Vector2(32f, 32f);
                terrainButton.spriteName = "Cursor_AirSpike";
                terrainButton.MakePixelPerfect();
                break;
            case "LinkObjects":
                Global.btnSelected = (int)Global.ObjectState.LinkObjects;
                hotSpot = new Vector2(10f, 15.5f);
                // Entering link mode drops any half-made pair by pointing both endpoints at the
                // null_link sentinel, so the next InitiateLink call records a first endpoint.
                link_1 = null_link;
                link_2 = null_link;
                break;
            case "ToggleGravity":
                Global.btnSelected = (int)Global.ObjectState.Gravity;
                hotSpot = new Vector2(64f, 63f);
                terrainButton.spriteName = "GravitySphere";
                terrainButton.MakePixelPerfect();
                break;
            case "Grass_1":
                Global.btnSelected = (int)Global.ObjectState.Grass_1;
                hotSpot = new Vector2(32f, 32f);
                terrainButton.spriteName = "Grass_1";
                terrainButton.MakePixelPerfect();
                break;
            case "Grass_2":
                Global.btnSelected = (int)Global.ObjectState.Grass_2;
                hotSpot = new Vector2(50.5f, 24.5f);
                terrainButton.spriteName = "Grass_2";
                terrainButton.MakePixelPerfect();
                break;
            case "Grass_3":
                Global.btnSelected = (int)Global.ObjectState.Grass_3;
                hotSpot = new Vector2(26f, 30.5f);
                terrainButton.spriteName = "Grass_3";
                terrainButton.MakePixelPerfect();
                break;
            case "Bush_1":
                Global.btnSelected = (int)Global.ObjectState.Bush_1;
                hotSpot = new Vector2(44.5f, 36f);
                terrainButton.spriteName = "Bush_1";
                terrainButton.MakePixelPerfect();
                break;
            case "Bush_2":
                Global.btnSelected = (int)Global.ObjectState.Bush_2;
                hotSpot = new Vector2(95f, 22f);
                terrainButton.spriteName = "Bush_2";
                terrainButton.MakePixelPerfect();
                break;
            case "Flower_1":
                Global.btnSelected = (int)Global.ObjectState.Flower_1;
                hotSpot = new Vector2(32f, 32f);
                terrainButton.spriteName = "Flower_1";
                terrainButton.MakePixelPerfect();
                break;
            case "Flower_2":
                Global.btnSelected = (int)Global.ObjectState.Flower_2;
                hotSpot = new Vector2(32f, 32f);
                terrainButton.spriteName = "Flower_2";
                terrainButton.MakePixelPerfect();
                break;
            case "Mushroom":
                Global.btnSelected = (int)Global.ObjectState.Mushroom;
                hotSpot = new Vector2(32f, 32f);
                terrainButton.spriteName = "Mushroom";
                terrainButton.MakePixelPerfect();
                break;
            case "Rock_1":
                Global.btnSelected = (int)Global.ObjectState.Rock_1;
                hotSpot = new Vector2(32f, 32f);
                terrainButton.spriteName = "Rock_1";
                terrainButton.MakePixelPerfect();
                break;
            case "Rock_2":
                Global.btnSelected = (int)Global.ObjectState.Rock_2;
                hotSpot = new Vector2(32f, 32f);
                terrainButton.spriteName = "Rock_2";
                terrainButton.MakePixelPerfect();
                break;
            case "Vine_1":
                Global.btnSelected = (int)Global.ObjectState.Vine_1;
                hotSpot = new Vector2(17f, 29.5f);
                terrainButton.spriteName = "Vine_1";
                terrainButton.MakePixelPerfect();
                break;
            case "Vine_2":
                Global.btnSelected = (int)Global.ObjectState.Vine_2;
                hotSpot = new Vector2(47.5f, 18.5f);
                terrainButton.spriteName = "Vine_2";
                terrainButton.MakePixelPerfect();
                break;
            case "Vine_3":
                Global.btnSelected = (int)Global.ObjectState.Vine_3;
                hotSpot = new Vector2(32f, 32f);
                terrainButton.spriteName = "Vine_3";
                terrainButton.MakePixelPerfect();
                break;
            // Left and right variants share one preview sprite; only Global.btnSelected tells them
            // apart.
            case "Branch_1_Left":
                Global.btnSelected = (int)Global.ObjectState.Branch_1_Left;
                hotSpot = new Vector2(32f, 32f);
                terrainButton.spriteName = "Branch_1";
                terrainButton.MakePixelPerfect();
                break;
            case "Branch_1_Right":
                Global.btnSelected = (int)Global.ObjectState.Branch_1_Right;
                hotSpot = new Vector2(32f, 32f);
                terrainButton.spriteName = "Branch_1";
                terrainButton.MakePixelPerfect();
                break;
            case "Branch_2_Left":
                Global.btnSelected = (int)Global.ObjectState.Branch_2_Left;
                hotSpot = new Vector2(32f, 32f);
                terrainButton.spriteName = "Branch_2";
                terrainButton.MakePixelPerfect();
                break;
            case "Branch_2_Right":
                Global.btnSelected = (int)Global.ObjectState.Branch_2_Right;
                hotSpot = new Vector2(32f, 32f);
                terrainButton.spriteName = "Branch_2";
                terrainButton.MakePixelPerfect();
                break;
            case "CliffRock":
                Global.btnSelected = (int)Global.ObjectState.CliffRock;
                hotSpot = new Vector2(32f, 32f);
                terrainButton.spriteName = "CliffRock";
                terrainButton.MakePixelPerfect();
                break;
            case "BlueStar":
                Global.btnSelected = (int)Global.ObjectState.BlueStar;
                hotSpot = new Vector2(23.5f, 23.5f);
                terrainButton.spriteName = "Icon_BlueKey";
                terrainButton.MakePixelPerfect();
                break;
            // The 45 and -45 variants reuse the upright preview sprite and hotspot; only
            // Global.btnSelected tells them apart.
            case "Grass_1_45":
                Global.btnSelected = (int)Global.ObjectState.Grass_1_45;
                hotSpot = new Vector2(23.5f, 23.5f);
                terrainButton.spriteName = "Grass_1";
                terrainButton.MakePixelPerfect();
                break;
            case "Grass_1_-45":
                Global.btnSelected = (int)Global.ObjectState.Grass_1_minus45;
                hotSpot = new Vector2(23.5f, 23.5f);
                terrainButton.spriteName = "Grass_1";
                terrainButton.MakePixelPerfect();
                break;
            case "Grass_2_45":
                Global.btnSelected = (int)Global.ObjectState.Grass_2_45;
                hotSpot = new Vector2(42.5f, 41.5f);
                terrainButton.spriteName = "Grass_2";
                terrainButton.MakePixelPerfect();
                break;
            case "Grass_2_-45":
                Global.btnSelected = (int)Global.ObjectState.Grass_2_minus45;
                hotSpot = new Vector2(42.5f, 41.5f);
                terrainButton.spriteName = "Grass_2";
                terrainButton.MakePixelPerfect();
                break;
            case "Grass_3_45":
                Global.btnSelected = (int)Global.ObjectState.Grass_3_45;
                hotSpot = new Vector2(26f, 27f);
                terrainButton.spriteName = "Grass_3";
                terrainButton.MakePixelPerfect();
                break;
            case "Grass_3_-45":
                Global.btnSelected = (int)Global.ObjectState.Grass_3_minus45;
                hotSpot = new Vector2(26f, 27f);
                terrainButton.spriteName = "Grass_3";
                terrainButton.MakePixelPerfect();
                break;
            case "Flower_1_45":
                Global.btnSelected = (int)Global.ObjectState.Flower_1_45;
                hotSpot = new Vector2(23.5f, 23.5f);
                terrainButton.spriteName = "Flower_1";
                terrainButton.MakePixelPerfect();
                break;
            case "Flower_1_-45":
                Global.btnSelected = (int)Global.ObjectState.Flower_1_minus45;
                hotSpot = new Vector2(23.5f, 23.5f);
                terrainButton.spriteName = "Flower_1";
                terrainButton.MakePixelPerfect();
                break;
            case "CliffRock_1":
                Global.btnSelected = (int)Global.ObjectState.CliffRock_1;
                hotSpot = new Vector2(23.5f, 23.5f);
                terrainButton.spriteName = "CliffRock_1";
                terrainButton.MakePixelPerfect();
                break;
            case "CliffGrass_Left":
                Global.btnSelected = (int)Global.ObjectState.CliffGrass_Left;
                hotSpot = new Vector2(22, 31);
                terrainButton.spriteName = "CliffGrass";
                terrainButton.MakePixelPerfect();
                break;
            case "CliffGrass_Right":
                Global.btnSelected = (int)Global.ObjectState.CliffGrass_Right;
                hotSpot = new Vector2(22, 31);
                terrainButton.spriteName = "CliffGrass";
                terrainButton.MakePixelPerfect();
                break;
            case "Birds1":
                Global.btnSelected = (int)Global.ObjectState.Birds1;
                hotSpot = new Vector2(23.5f, 23.5f);
                terrainButton.spriteName = "Bird_Idle";
                terrainButton.MakePixelPerfect();
                break;
            case "Birds2":
                Global.btnSelected = (int)Global.ObjectState.Birds2;
                hotSpot = new Vector2(23.5f, 23.5f);
                terrainButton.spriteName = "Bird_Idle";
                terrainButton.MakePixelPerfect();
                break;
            // From here on, the cases set only the sprite name without MakePixelPerfect, so the
            // preview widget is not resized to the new sprite.
            case "Magnet":
                Global.btnSelected = (int)Global.ObjectState.Magnet;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "magnetic_temp";
                break;
            case "Shield":
                Global.btnSelected = (int)Global.ObjectState.Shield;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "shield_temp";
                break;
            case "RestoreGravity":
                Global.btnSelected = (int)Global.ObjectState.RestoreGravity;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "restoregravity_temp";
                break;
            case "WaterJet_Horizontal_Right":
                Global.btnSelected = (int)Global.ObjectState.WaterJet_Horizontal_Right;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Icon_WaterJet_Right";
                break;
            case "WaterJet_Horizontal_Left":
                Global.btnSelected = (int)Global.ObjectState.WaterJet_Horizontal_Left;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Icon_WaterJet_Left";
                break;
            case "WaterJet_Vertical_Up":
                Global.btnSelected = (int)Global.ObjectState.WaterJet_Vertical_Up;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Icon_WaterJet_Up";
                break;
            case "WaterJet_Vertical_Down":
                Global.btnSelected = (int)Global.ObjectState.WaterJet_Vertical_Down;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Icon_WaterJet_Down";
                break;
            case "WaterOrb":
                Global.btnSelected = (int)Global.ObjectState.WaterOrb;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Icon_WaterOrb_1";
                break;
            case "WaterJet_Horizontal_Right_Off":
                Global.btnSelected = (int)Global.ObjectState.WaterJet_Horizontal_Right_Off;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Icon_WaterJet_Right_Off";
                break;
            case "WaterJet_Horizontal_Left_Off":
                Global.btnSelected = (int)Global.ObjectState.WaterJet_Horizontal_Left_Off;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Icon_WaterJet_Left_Off";
                break;
            case "WaterJet_Vertical_Up_Off":
                Global.btnSelected = (int)Global.ObjectState.WaterJet_Vertical_Up_Off;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Icon_WaterJet_Up_Off";
                break;
            case "WaterJet_Vertical_Down_Off":
                Global.btnSelected = (int)Global.ObjectState.WaterJet_Vertical_Down_Off;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Icon_WaterJet_Down_Off";
                break;
            case "WaterOrb2":
                Global.btnSelected = (int)Global.ObjectState.WaterOrb2;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Icon_WaterOrb_2";
                break;
            case "RedStar":
                Global.btnSelected = (int)Global.ObjectState.RedStar;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Icon_RedStar";
                break;
            case "BlackStar":
                Global.btnSelected = (int)Global.ObjectState.BlackStar;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Icon_BlackStar";
                break;
            case "WhiteBar_Vertical":
                Global.btnSelected = (int)Global.ObjectState.WhiteBar_Vertical;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Icon_Whitebar_1";
                break;
            case "WhiteBar_Horizontal":
                Global.btnSelected = (int)Global.ObjectState.WhiteBar_Horizontal;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Icon_Whitebar_3";
                break;
            case "WhiteBar_DiagLeft":
                Global.btnSelected = (int)Global.ObjectState.WhiteBar_DiagLeft;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Icon_Whitebar_4";
                break;
            case "WhiteBar_DiagRight":
                Global.btnSelected = (int)Global.ObjectState.WhiteBar_DiagRight;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Icon_Whitebar_2";
                break;
            case "YellowBar_Vertical":
                Global.btnSelected = (int)Global.ObjectState.YellowBar_Vertical;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Icon_YellowBar_1";
                break;
            case "YellowBar_Horizontal":
                Global.btnSelected = (int)Global.ObjectState.YellowBar_Horizontal;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Icon_YellowBar_3";
                break;
            case "YellowBar_DiagLeft":
                Global.btnSelected = (int)Global.ObjectState.Yellowbar_DiagLeft;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Icon_YellowBar_4";
                break;
            case "YellowBar_DiagRight":
                Global.btnSelected = (int)Global.ObjectState.Yellowbar_DiagRight;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Icon_YellowBar_2";
                break;
            case "BarOrb":
                Global.btnSelected = (int)Global.ObjectState.BarOrb;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "RotateBar";
                break;
            case "BrickCracked":
                Global.btnSelected = (int)Global.ObjectState.BrickCracked_1;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Icon_CrackBrick_1";
                break;
            case "BrickCracked2":
                Global.btnSelected = (int)Global.ObjectState.BrickCracked_2;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Icon_CrackBrick_2";
                break;
            case "ReviveStar":
                Global.btnSelected = (int)Global.ObjectState.ReviveStar;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "CleanseCircle";
                break;
            case "CeilingGrass_1":
                Global.btnSelected = (int)Global.ObjectState.CeilingGrass_1;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "CeilingGrass_1";
                break;
            case "CeilingGrass_2":
                Global.btnSelected = (int)Global.ObjectState.CeilingGrass_2;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "CeilingGrass_2";
                break;
            case "CeilingSeaWeed":
                Global.btnSelected = (int)Global.ObjectState.CeilingSeaWeed;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "CeilingSeaWeed";
                break;
            case "CliffRock_2":
                Global.btnSelected = (int)Global.ObjectState.CliffRock_2;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "CliffRock_2";
                break;
            case "Coral_1":
                Global.btnSelected = (int)Global.ObjectState.Coral_1;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Coral_1";
                break;
            case "Coral_2":
                Global.btnSelected = (int)Global.ObjectState.Coral_2;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Coral_2";
                break;
            case "Coral_3":
                Global.btnSelected = (int)Global.ObjectState.Coral_3;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Coral_3";
                break;
            case "Coral_4":
                Global.btnSelected = (int)Global.ObjectState.Coral_4;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Coral_4";
                break;
            case "Coral_5":
                Global.btnSelected = (int)Global.ObjectState.Coral_5;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Coral_5";
                break;
            case "Coral_6":
                Global.btnSelected = (int)Global.ObjectState.Coral_6;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Coral_6";
                break;
            case "Coral_7":
                Global.btnSelected = (int)Global.ObjectState.Coral_7;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Coral_7";
                break;
            case "LightFlower_1":
                Global.btnSelected = (int)Global.ObjectState.LightFlower_1;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "LightFlower_1";
                break;
            case "LightFlower_2":
                Global.btnSelected = (int)Global.ObjectState.LightFlower_2;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "LightFlower_2";
                break;
            case "LightFlower_3":
                Global.btnSelected = (int)Global.ObjectState.LightFlower_3;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "LightFlower_3";
                break;
            case "Rock_3":
                Global.btnSelected = (int)Global.ObjectState.Rock_3;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Rock_3";
                break;
            case "Rock_4":
                Global.btnSelected = (int)Global.ObjectState.Rock_4;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Rock_4";
                break;
            case "Rock_5":
                Global.btnSelected = (int)Global.ObjectState.Rock_5;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Rock_5";
                break;
            case "Root_1":
                Global.btnSelected = (int)Global.ObjectState.Root_1;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Root_1";
                break;
            case "Root_2":
                Global.btnSelected = (int)Global.ObjectState.Root_2;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Root_2";
                break;
            case "Root_Grass_1":
                Global.btnSelected = (int)Global.ObjectState.Root_Grass_1;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Root_Grass_1";
                break;
            case "Sea_Rock_1":
                Global.btnSelected = (int)Global.ObjectState.Sea_Rock_1;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Sea_Rock_1";
                break;
            case "Sea_Rock_2":
                Global.btnSelected = (int)Global.ObjectState.Sea_Rock_2;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Sea_Rock_2";
                break;
            case "Sea_Rock_3":
                Global.btnSelected = (int)Global.ObjectState.Sea_Rock_3;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Sea_Rock_3";
                break;
            case "Sea_Rock_4":
                Global.btnSelected = (int)Global.ObjectState.Sea_Rock_4;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Sea_Rock_4";
                break;
            case "SeaWeed_1":
                Global.btnSelected = (int)Global.ObjectState.SeaWeed_1;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "SeaWeed_1";
                break;
            case "SeaWeed_2":
                Global.btnSelected = (int)Global.ObjectState.SeaWeed_2;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "SeaWeed_2";
                break;
            case "SeaWeed_3":
                Global.btnSelected = (int)Global.ObjectState.SeaWeed_3;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "SeaWeed_3";
                break;
            case "SeaWeed_4":
                Global.btnSelected = (int)Global.ObjectState.SeaWeed_4;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "SeaWeed_4";
                break;
            case "SeaWeed_5":
                Global.btnSelected = (int)Global.ObjectState.SeaWeed_5;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "SeaWeed_5";
                break;
            case "SeaWeed_6":
                Global.btnSelected = (int)Global.ObjectState.SeaWeed_6;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "SeaWeed_6";
                break;
            case "Shattered_Rock_1":
                Global.btnSelected = (int)Global.ObjectState.Shattered_Rock_1;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Shattered_Rock_1";
                break;
            case "Shattered_Rock_2":
                Global.btnSelected = (int)Global.ObjectState.Shattered_Rock_2;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Shattered_Rock_2";
                break;
            case "Shattered_Rock_3":
                Global.btnSelected = (int)Global.ObjectState.Shattered_Rock_3;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Shattered_Rock_3";
                break;
            case "Shattered_Rock_4":
                Global.btnSelected = (int)Global.ObjectState.Shattered_Rock_4;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Shattered_Rock_4";
                break;
            case "ShellFish_1":
                Global.btnSelected = (int)Global.ObjectState.ShellFish_1;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "ShellFish_1";
                break;
            case "ShellFish_2":
                Global.btnSelected = (int)Global.ObjectState.ShellFish_2;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "ShellFish_2";
                break;
            case "Star_Rock":
                Global.btnSelected = (int)Global.ObjectState.Star_Rock;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Star_Rock";
                break;
            case "Diagonal_Round_DownLeft":
                Global.btnSelected = (int)Global.ObjectState.Diagonal_Round_DownLeft;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Diagonal_Round_DownLeft";
                break;
            case "Diagonal_Round_DownRight":
                Global.btnSelected = (int)Global.ObjectState.Diagonal_Round_DownRight;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Diagonal_Round_DownRight";
                break;
             case "Diagonal_Round_UpLeft":
                Global.btnSelected = (int)Global.ObjectState.Diagonal_Round_UpLeft;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Diagonal_Round_UpLeft";
                break;
            case "Diagonal_Round_UpRight":
                Global.btnSelected = (int)Global.ObjectState.Diagonal_Round_UpRight;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Diagonal_Round_UpRight";
                break;
            case "Diagonal_InRound_DownLeft":
                Global.btnSelected = (int)Global.ObjectState.Diagonal_InRound_DownLeft;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Diagonal_InRound_DownLeft";
                break;
            case "Diagonal_InRound_DownRight":
                Global.btnSelected = (int)Global.ObjectState.Diagonal_InRound_DownRight;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Diagonal_InRound_DownRight";
                break;
             case "Diagonal_InRound_UpLeft":
                Global.btnSelected = (int)Global.ObjectState.Diagonal_InRound_UpLeft;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Diagonal_InRound_UpLeft";
                break;
            case "Diagonal_InRound_UpRight":
                Global.btnSelected = (int)Global.ObjectState.Diagonal_InRound_UpRight;
                hotSpot = new Vector2(32.0f, 32.0f);
                terrainButton.spriteName = "Diagonal_InRound_UpRight";
                break;
        }
        // Global.btnSelected doubles as the index into cursorTexture, so every selectable tool
        // value must be a valid index there.
        Cursor.SetCursor(cursorTexture[Global.btnSelected], hotSpot, CursorMode.ForceSoftware);
    }

    // for UI Touch
    public void ToggleEditObject_temp(GameObject pressed)
    {
        // The sender's GameObject name becomes the tool key, so each tool button's name must match
        // a case label in ToggleEditObject exactly.
        Global.btnname = pressed.gameObject.name;
        ToggleEditObject();
    }

    /// <summary>
    /// Commits one edited value, chosen by the sender's name: the clone count, one of six ink
    /// amounts or the level width. Values go through int.Parse, which throws FormatException on
    /// text that is not an integer, leaving that field of the level unchanged. Global.btnname is
    /// overwritten too, and ToggleEditObject and PopupClose later read it as the current tool name.
    /// </summary>
    public void setValue_temp(GameObject pressed)
    {
        Debug.Log(pressed);
        Global.btnname = pressed.gameObject.name;
        switch (Global.btnname)
        {
            case "CloneInput":
                // The clone count is read from the input's value, while the ink cases read the
                // input's label text.
                Global.activeLevel.nCloneCount = int.Parse(buttons[6].gameObject.transform.FindChild("CloneInput").GetComponent<UIInput>().value);
                buttons[6].gameObject.transform.FindChild("Text").gameObject.GetComponent<UILabel>().text = Global.activeLevel.nCloneCount.ToString();
                    break;
            case "ToggleWhiteInput":
                Global.activeLevel.nInkAmount[(int)Level_Properties.eInkColor.White] = int.Parse(buttons[0].gameObject.transform.FindChild("ToggleWhiteInput").GetComponent<UIInput>().label.text);
                // An amount of -1 marks that ink as infinite and sets its bActiveInk entry to
                // false; any other value leaves bActiveInk as it was.
                if (Global.activeLevel.nInkAmount[(int)Level_Properties.eInkColor.White] == -1)  //infinite
                {
                    Global.activeLevel.bActiveInk[(int)Level_Properties.eInkColor.White] = false;
                }
                break;
            case "ToggleBlueInput":
                Global.activeLevel.nInkAmount[(int)Level_Properties.eInkColor.Blue] = int.Parse(buttons[1].gameObject.transform.FindChild("ToggleBlueInput").GetComponent<UIInput>().label.text);
                if (Global.activeLevel.nInkAmount[(int)Level_Properties.eInkColor.Blue] == -1)  //infinite
                {
                    Global.activeLevel.bActiveInk[(int)Level_Properties.eInkColor.Blue] = false;
                }
                break;
            case "ToggleRedInput":
                Global.activeLevel.nInkAmount[(int)Level_Properties.eInkColor.Red] = int.Parse(buttons[2].gameObject.transform.FindChild("ToggleRedInput").GetComponent<UIInput>().label.text);
                if (Global.activeLevel.nInkAmount[(int)Level_Properties.eInkColor.Red] == -1)  //infinite
                {
                    Global.activeLevel.bActiveInk[(int)Level_Properties.eInkColor.Red] = false;
                }
                break;
            case "ToggleYellowInput":
                Global.activeLevel.nInkAmount[(int)Level_Properties.eInkColor.Yellow] = int.Parse(buttons[3].gameObject.transform.FindChild("ToggleYellowInput").GetComponent<UIInput>().label.text);
                if (Global.activeLevel.nInkAmount[(int)Level_Properties.eInkColor.Yellow] == -1)  //infinite
                {
                    Global.activeLevel.bActiveInk[(int)Level_Properties.eInkColor.Yellow] = false;
                }
                break;
            case "ToggleGreenInput":
                Global.activeLevel.nInkAmount[(int)Level_Properties.eInkColor.Green] = int.Parse(buttons[4].gameObject.transform.FindChild("ToggleGreenInput").GetComponent<UIInput>().label.text);
                if (Global.activeLevel.nInkAmount[(int)Level_Properties.eInkColor.Green] == -1)  //infinite
                {
                    Global.activeLevel.bActiveInk[(int)Level_Properties.eInkColor.Green] = false;
                }
                break;
            case "ToggleOrangeInput":
                Global.activeLevel.nInkAmount[(int)Level_Properties.eInkColor.Orange] = int.Parse(buttons[5].gameObject.transform.FindChild("ToggleOrangeInput").GetComponent<UIInput>().label.text);
                if (Global.activeLevel.nInkAmount[(int)Level_Properties.eInkColor.Orange] == -1)  //infinite
                {
                    Global.activeLevel.bActiveInk[(int)Level_Properties.eInkColor.Orange] = false;
                }
                break;
            case "WidthInput" :
                // The label, the input and x_bound are refreshed from the width the level holds
                // after setWidth, not from the typed text. Example: width 80 gives x_bound 53.
                Global.activeLevel.setWidth(int.Parse(pressed.GetComponent<UIInput>().value));
                buttons[7].gameObject.transform.FindChild("Text").gameObject.GetComponent<UILabel>().text = Global.activeLevel.width.ToString();
                pressed.GetComponent<UIInput>().value = Global.activeLevel.width.ToString();
                x_bound = Global.activeLevel.width - 27;
                break;
        }
    }

    /// <summary>
    /// Writes the level's six ink amounts, clone count and width into the Text labels of buttons 0
    /// to 7. It indexes nInkAmount by slot number, so it agrees with setValue_temp only while
    /// eInkColor's values follow the button order.
    /// </summary>
    public void UpdateInk()
    {
        for (int i = 0; i < 6; i++)
        {
           buttons[i].gameObject.transform.FindChild("Text").gameObject.GetComponent<UILabel>().text = Global.activeLevel.nInkAmount[i].ToString();
        }
        buttons[6].gameObject.transform.FindChild("Text").gameObject.GetComponent<UILabel>().text = Global.activeLevel.nCloneCount.ToString();
        buttons[7].gameObject.transform.FindChild("Text").gameObject.GetComponent<UILabel>().text = Global.activeLevel.width.ToString();
  }

    /// <summary>
    /// Leaves the editor for GameScene in MapEditor_Play mode. The edited level travels with
    /// Global.activeLevel, which lives outside this scene.
    /// </summary>
    public void TogglePlay()
    {
        Global.activeLevel.nTerrain = mapNum;   //set current map
        
        Global.nMode = Global.Mode.MapEditor_Play;
        SceneManager.LoadScene("GameScene");
    }

    public void Restart_Fresh()
    {
    }

    public void Restart_Dirty()
    {
    }

    /// <summary>
    /// Clears the built layout: destroys every object in GameEngine.gMapObjects, empties that list
    /// and triggerMap, destroys the fox and the fox fire, and re-enables drawing. The level model
    /// in Global.activeLevel is left as it is.
    /// </summary>
    private void ResetMap()
    {
        foreach (var gameObj in GameEngine.gMapObjects)
        {
            Destroy(gameObj);
        }
        GameEngine.gMapObjects.Clear();
        GameEngine.triggerMap.Clear();
        Destroy(GameEngine.Fox.gameObject);
        Destroy(GameEngine.FoxFire);
        bDraw = true;
    }

    /// <summary>
    /// Applies cursorTexture[0] at the current hotSpot in CursorMode.Auto, not the software mode
    /// ToggleEditObject uses.
    /// </summary>
    public void TogglePlayer()
    {
        Cursor.SetCursor(cursorTexture[0], hotSpot, CursorMode.Auto);
    }


    /// <summary>
    /// Sets the main state to State.GameScene and loads the Main scene; the current level stays in
    /// Global.activeLevel without being saved here.
    /// </summary>
    public void Exit()
    {
        Global.mainState = (int)State.GameScene;
        SceneManager.LoadScene("Main");
    }
    /// <summary>
    /// Needs a user ID before writing. With an empty Global.sUserID, desktops use the machine name,
    /// while other devices open an on-screen keyboard and return, leaving Update to set the ID and
    /// call Save again. With an ID present, the level goes straight to Level_IO.SaveLevel.
    /// </summary>
    public void Save()
    {
        // Compared with string.Empty, so a null ID does not enter this branch.
        if (Global.sUserID == string.Empty)
        {
            if (SystemInfo.deviceType == DeviceType.Desktop)
            {
                Global.sUserID = System.Environment.MachineName;
            }
            else
            {
                keyboard = TouchScreenKeyboard.Open("Username", TouchScreenKeyboardType.Default);
                bUserInput = true;
                return;
            }
        }

       Level_IO.SaveLevel(Global.activeLevel);
    }

    
    /// <summary>
    /// Stores this scene's build index in Global.nPreviousScene before switching to the level list
    /// scene.
    /// </summary>
    public void LoadLevels()
    {
        Global.nPreviousScene = SceneManager.GetActiveScene().buildIndex;
        SceneManager.LoadScene("MapEditorLevel");
    }

    /// <summary>
    /// Opens the terrain popup at local x 28 and turns off drawing and erasing, so clicks inside it
    /// never reach the grid; PopupClose undoes both.
    /// </summary>
    public void ToggleTerrains()
    {
        bErase = false;
        bDraw = false;
        terrainList.SetActive(true);
        terrainList.transform.localPosition = new Vector3(28f, 0f, 0f);
    }

    /// <summary>
    /// Flips grid visibility together with the txt_GridStat label. The label is looked up with
    /// GameObject.Find on each call, which finds only active objects, so it must be active when
    /// this runs.
    /// </summary>
    public void GridOnOff()
    {
        if (bGrid)
        {
            GridButton.SetActive(false);
            GameObject.Find("txt_GridStat").GetComponent<UILabel>().text = "OFF";
            bGrid = false;
        }
        else
        {
            GridButton.SetActive(true);
            GameObject.Find("txt_GridStat").GetComponent<UILabel>().text = "ON";
            bGrid = true;
        }
    }

    /// <summary>
    /// Restores erase mode from Global.btnname, so an eraser chosen before the popup opened is
    /// still active after it closes. Because setValue_temp also writes btnname, an input edited
    /// since then counts as not the eraser.
    /// </summary>
    public void PopupClose()
    {
        if (Global.btnname == "ToggleEraser")
        {
            bErase = true;
        }
        else
        {
            bErase = false;
        }
        bDraw = true;
        terrainList.SetActive(false);
    }


    /// <summary>
    /// Switches between editing and camera panning; in any other mode nothing changes.
    /// </summary>
    public void ToggleCamera()
    {
        switch (Global.nMode)
        {
            case Global.Mode.MapEditor_Edit:
                Global.nMode = Global.Mode.MapEditor_Edit_Camera;
                break;
            case Global.Mode.MapEditor_Edit_Camera:
                Global.nMode = Global.Mode.MapEditor_Edit;
                break;
        }
    }

    /// <summary>
    /// Pans LevelCam sideways while the left button is held. Each frame moves the camera by half
    /// the pointer's world x movement in the opposite direction, then clamps x between 18 and
    /// x_bound.
    /// </summary>
    void Update_Camera()
    {
        // Two or more touches leave the camera alone.
        if (Input.touchCount <= 1)
        {
                if (Input.GetMouseButtonDown(0))
                {
                    // Start of the drag, in world space.
                    lastpos = LevelCam.ScreenToWorldPoint(Input.mousePosition);
                    startmove = true;
                }
                else if (Input.GetMouseButtonUp(0))
                {
                    startmove = false;
                }
                if (startmove)
                {
                    Vector3 dir = LevelCam.ScreenToWorldPoint(Input.mousePosition);
                    // Example: a pointer moving from world x 10 to 12 gives (10 - 12) / 2 = -1, so
                    // the camera moves 1 left and the scene seems to follow the pointer. The added
                    // vector has zero y and z, so those stay as they were.
                    Campos = LevelCam.GetComponent<Transform>().position + new Vector3(((lastpos.x - dir.x) / 2f), 0);                  
                    // The lower bound is checked first. When x_bound is below 18 (width under 45),
                    // any value of 18 or more ends on x_bound.
                    if (Campos.x < 18)
                    {
                        Campos.x = 18;
                    }
                    else if (Campos.x > x_bound)
                    {
                        Campos.x = x_bound;
                    }
                    LevelCam.GetComponent<Transform>().position = Campos;
                    // Resampled after the move because the camera shift changes the world point
                    // under the same pixel; the old value would count that shift as pointer
                    // movement in the next frame.
                    lastpos = LevelCam.ScreenToWorldPoint(Input.mousePosition);
                }
        }
    }
}
