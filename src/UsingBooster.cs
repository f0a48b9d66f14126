/*
 * Runs an in-game editor for the board: an IMGUI panel chooses a booster tool or an enemy type,
 * and mouse input on chips and slots applies it. OnGUI derives each toggle from the others and
 * sets ControlAssistant.main.useBooster, which Update checks before reading the mouse. A press
 * tests the point under the pointer and, by the chosen tool, clears the tile, swaps the chip for a
 * bomb or enemy through FieldAssistant, or starts a wand selection. Dragging extends the
 * selection, and release clears it once it holds MAX_WAND tiles. DFS fills a 9 by 9 grid so linked
 * cells differ, and BlackHoleBookBook plays a timed book intro.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class UsingBooster : MonoBehaviour
{
    /// <summary>
    /// Static, so other scripts can read the editor mode; Awake sets it.
    /// </summary>
    static public int Editor = 0;
    /// <summary>
    /// Exact number of tiles a wand selection must hold: adding stops at this count, and release
    /// clears only when the count equals it.
    /// </summary>
    public const int MAX_WAND = 8;

    /// <summary>
    /// Last raycast result, overwritten on every press and drag frame.
    /// </summary>
    RaycastHit2D hit;
    Camera controlCamera;

    public GUISkin skin;
    /// <summary>
    /// Tool flags are written from the booster toggles in OnGUI and read by Update on the next
    /// press or drag.
    /// </summary>
    [HideInInspector]
    public bool edit_MagicBroom;
    [HideInInspector]
    public bool edit_FreeMove;

    [HideInInspector]
    public bool edit_MagicWand;
    [HideInInspector]
    public bool edit_WizardSpell;
    [HideInInspector]
    public bool edit_MagicCombo;

    [HideInInspector]
    public bool edit_FireBall;
    [HideInInspector]
    public bool edit_CrystalBall;

    [HideInInspector]
    public bool edit_MagicBook;
    [HideInInspector]
    public bool edit_MagicBat;
    [HideInInspector]
    public bool edit_Hourglass;
    [HideInInspector]
    public bool edit_Booster;


    //////////////////////////////// Enemy 편집   true로 초기화
    [HideInInspector]
    public bool edit_Spider = true;
    [HideInInspector]
    public bool edit_Frog;
    [HideInInspector]
    public bool edit_Penguine;
    [HideInInspector]
    public bool edit_Enemy;
    [HideInInspector]
    public bool edit_None = true;




    /// <summary>
    /// Keyed by slot object name, so each slot is held once. objectNames keeps the order of adds,
    /// each name once.
    /// </summary>
    private Dictionary<string, GameObject> objectSelected;
    private List<string> objectNames;
    private Transform m_lastSelected;
    /// <summary>
    /// True from a wand press until release. The clear on release needs it, so only a selection
    /// begun with a wand press can be cleared.
    /// </summary>
    private bool m_selected = false;

    /// <summary>
    /// World position of the last tile the wand touched; drag frames compare against it to skip
    /// that tile.
    /// </summary>
    Vector3 m_lastPoint = Vector3.zero;

    int width;
    int height;

    /// <summary>
    /// Hidden by Initialize and shown again by Exit Edit.
    /// </summary>
    public GameObject Canvas;

    void Awake()
    {
        objectSelected = new Dictionary<string, GameObject>();
        objectNames = new List<string>();
        m_lastSelected = null;
        // Cached once and used to turn the mouse position into a world point.
        controlCamera = Camera.main;
        //1 = booster , 2 = enemy , 3 = none
        Editor = 1;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Mouse input is ignored unless OnGUI has switched useBooster on, which it does while
        // Booster or Enemy mode is chosen.
        if (!ControlAssistant.main.useBooster)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {

            // Each press starts a fresh selection: earlier red tints are reset and the wand list
            // is emptied, so a selection never spans two presses.
            ClearObjectSeleced();

            // The ray's origin gives the world point under the pointer. A Physics2D.Raycast with a
            // zero direction then hits only a collider that contains that point.
            Vector2 rayPos = controlCamera.ScreenPointToRay(Input.mousePosition).origin;
            hit = Physics2D.Raycast(rayPos, Vector2.zero);
            if (!hit.transform)
            {
                return;
            }


            Debug.Log(hit.transform.name);
            // chip is null when the hit object is a bare slot, and the tools below branch on that.
            Chip chip = hit.transform.GetComponent<Chip>();
            if (edit_Booster)
            {
                // The broom works on either target: a chip is deleted together with what lies on
                // its cell, and a bare slot is cleared through DeleteSlot.
                if (edit_MagicBroom)
                {
                    if (chip)
                    {
                        ClearChipByBroom(chip);
                    }
                    else
                    {
                        Slot slot = hit.transform.GetComponent<Slot>();
                        if (slot)
                        {
                            ClearSlotByBroom(slot);
                        }
                    }
                }
                if (edit_MagicWand)
                {
                    // A wand press marks the hit tile as the drag start and adds it to the
                    // selection.
                    m_selected = true;
                    m_lastPoint = hit.transform.position;
                    m_lastSelected = hit.transform;

                    if (objectSelected.Count < MAX_WAND)
                    {
                        chip = hit.transform.GetComponent<Chip>();
                        if (chip)
                        {
                            // The chip's parent is stored rather than the chip, because the clear
                            // later reads a Slot component from each stored object.
                            AddChip(hit.transform.parent.gameObject);
                        }
                        else
                        {
                            Slot slot = hit.transform.GetComponent<Slot>();
                            if (slot)
                            {
                                AddChip(slot.gameObject);
                            }
                        }
                    }
                }
                // These conversions need a chip under the pointer, so a slot without one is left as
                // it is.
                if (edit_FireBall && chip)
                {
                    ChangeChipByFireBall(chip);
                }
                if (edit_CrystalBall && chip)
                {
                    ChangeChipByCrystalBall(chip);
                }
                if (edit_MagicBook && chip)
                {
                    ChangeChipByBookBomb(chip);
                }
            }
            else if (edit_Enemy)
            {
                // In enemy mode, the chosen enemy replaces the chip under the pointer; slots
                // without a chip are ignored.
                if (edit_Spider && chip)
                {
                    ChangeChipBySpider(chip);
                }
                if (edit_Frog && chip)
                {
                    ChangeChipByFrog(chip);
                }
                if (edit_Penguine && chip)
                {
                    ChangeChipByPenguine(chip);
                }
            }
        }
        else if (Input.GetMouseButton(0) && edit_MagicWand)
        {
            // Pressing frames never reach this branch, because GetMouseButtonDown takes them
            // first. Later held frames probe the pointer again.
            Vector2 rayPos = controlCamera.ScreenPointToRay(Input.mousePosition).origin;
            hit = Physics2D.Raycast(rayPos, Vector2.zero);
            if (!hit.transform)
            {
                return;
            }

            // Staying on the same tile adds nothing. The test compares world positions, so it only
            // skips the tile added last.
            if (hit.transform.position == m_lastPoint)
            {
                return;
            }
            // Once MAX_WAND tiles are held, further tiles are ignored. A tile already selected is
            // tinted again but not counted twice.
            if (objectSelected.Count < MAX_WAND)
            {
                m_lastSelected = hit.transform;
                m_lastPoint = hit.transform.position;
                Chip chip = hit.transform.GetComponent<Chip>();
                if (chip)
                {
                    AddChip(hit.transform.parent.gameObject);
                }
                else
                {
                    Slot slot = hit.transform.GetComponent<Slot>();
                    if (slot)
                    {
                        AddChip(slot.gameObject);
                    }
                }
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // The clear runs only for a full wand selection. Releasing with 7 tiles just ends the
            // drag, and those tiles stay red until the next press resets them.
            if (objectSelected.Count == MAX_WAND && m_selected && edit_MagicWand)
            {
                StartCoroutine(ClearChipByWand());
                Debug.LogWarning(objectSelected.Count);
            }
            m_selected = false;
        }
    }





    void OnGUI()
    {
        // Initialize turns editing input on and hides the game Canvas.
        if (GUILayout.Button("Initialize", GUILayout.Width(80), GUILayout.Height(20)))
        {
            ControlAssistant.main.useBooster = true;
            Canvas.SetActive(false);
        }
        if (GUILayout.Button("Exit  Edit", GUILayout.Width(80), GUILayout.Height(20)))
        {
            ControlAssistant.main.useBooster = false;
            Canvas.SetActive(true);
            // Setting edit_None before the mode toggles below makes them show Booster and Enemy
            // off in this same pass.
            edit_None = true;
        }
        GUILayout.BeginHorizontal(GUILayout.Width(Screen.width / 2), GUILayout.Height(Screen.height / 16));
        {
            // Each toggle's shown value is derived from the others, and they are computed in row
            // order. Starting from None, clicking Booster makes edit_Booster true, and Enemy and
            // None then read false in the same pass.
            edit_Booster = GUILayout.Toggle(!edit_Enemy && !edit_None, "Edit Booster");
            edit_Enemy = GUILayout.Toggle(!edit_Booster && !edit_None, "Edit Enemy");
            edit_None = GUILayout.Toggle(!edit_Booster && !edit_Enemy, "None");
        }
        GUILayout.EndHorizontal();
        if (edit_Booster)
        {
            // In Booster or Enemy mode this sets useBooster back to true on every pass; "Exit
            // Edit" selects None, so it holds.
            ControlAssistant.main.useBooster = true;
            // Enemy choices are cleared here. On a later switch to Enemy, Spider shows ticked,
            // because its value is derived as not Frog and not Penguine.
            edit_Spider = false;
            edit_Frog = false;
            edit_Penguine = false;
            InspectorGUIBooster();
        }
        if (edit_Enemy)
        {
            // Marks AnimationAssistant as in enemy editing and clears every booster tool. A later
            // switch to Booster starts on Magic Broom, which reads true when all other tools are
            // off.
            AnimationAssistant.main.m_enemy = true;
            ControlAssistant.main.useBooster = true;
            edit_MagicBroom = false;
            edit_MagicBat = false;
            edit_MagicBook = false;
            edit_MagicCombo = false;
            edit_MagicWand = false;
            edit_FreeMove = false;
            edit_CrystalBall = false;
            edit_FireBall = false;
            edit_Hourglass = false;
            InspectorGUIEnemy();
        }
        if (edit_None)
        {
            // None stops the editor's mouse handling in Update.
            ControlAssistant.main.useBooster = false;
        }
    }

    private void InspectorGUIBooster()
    {

        // Each tool toggle shows ticked only while every other tool is off. With none chosen,
        // Magic Broom reads true, since it is computed first.
        GUILayout.BeginHorizontal(GUILayout.Width(Screen.width), GUILayout.Height(Screen.height / 10));
        {
            edit_MagicBroom = GUILayout.Toggle(!edit_MagicBook && !edit_MagicWand && !edit_MagicBat && !edit_MagicCombo
                                                    && !edit_FreeMove && !edit_CrystalBall && !edit_FireBall && !edit_Hourglass
                                                    , "Magic Broom");
            edit_MagicBook = GUILayout.Toggle(!edit_MagicBroom && !edit_MagicWand && !edit_MagicBat && !edit_MagicCombo
                                                    && !edit_FreeMove && !edit_CrystalBall && !edit_FireBall && !edit_Hourglass
                                                    , "Magic Book");
            edit_MagicWand = GUILayout.Toggle(!edit_MagicBook && !edit_MagicBroom && !edit_MagicBat && !edit_MagicCombo
                                                  && !edit_FreeMove && !edit_CrystalBall && !edit_FireBall && !edit_Hourglass
                                                   , "Magic Wand");
            edit_MagicBat = GUILayout.Toggle(!edit_MagicBook && !edit_MagicWand && !edit_MagicBroom && !edit_MagicCombo
                                                   && !edit_FreeMove && !edit_CrystalBall && !edit_FireBall && !edit_Hourglass
                                                   , "Magic Bat");
            edit_MagicCombo = GUILayout.Toggle(!edit_MagicBook && !edit_MagicWand && !edit_MagicBat && !edit_MagicBroom
                                                   && !edit_FreeMove && !edit_CrystalBall && !edit_FireBall && !edit_Hourglass
                                                   , "Magic Combo");

        }
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal(GUILayout.Width(Screen.width), GUILayout.Height(Screen.height / 10));
        {
            edit_FreeMove = GUILayout.Toggle(!edit_MagicBook && !edit_MagicWand && !edit_MagicBat && !edit_MagicCombo
                                                   && !edit_MagicBroom && !edit_CrystalBall && !edit_FireBall && !edit_Hourglass
                                                   , "Free Move");

            edit_CrystalBall = GUILayout.Toggle(!edit_MagicBook && !edit_MagicWand && !edit_MagicBat && !edit_MagicCombo
                                                    && !edit_FreeMove && !edit_MagicBroom && !edit_FireBall && !edit_Hourglass
                                                   , "Crystal Ball");
            edit_FireBall = GUILayout.Toggle(!edit_MagicBook && !edit_MagicWand && !edit_MagicBat && !edit_MagicCombo
                                                  && !edit_FreeMove && !edit_CrystalBall && !edit_MagicBroom && !edit_Hourglass
                                                  , "Fire Ball");
            edit_Hourglass = GUILayout.Toggle(!edit_MagicBook && !edit_MagicWand && !edit_MagicBat && !edit_MagicCombo
                                                  && !edit_FreeMove && !edit_CrystalBall && !edit_FireBall && !edit_MagicBroom
                                                  , "Hour glass");
        }
        GUILayout.EndHorizontal();

    }

    private void InspectorGUIEnemy()
    {

        GUILayout.BeginHorizontal(GUILayout.Width(Screen.width), GUILayout.Height(Screen.height / 8));
        {
            // Spider reads true whenever Frog and Penguine are off, so it is the default enemy.
            edit_Spider = GUILayout.Toggle(!edit_Frog && !edit_Penguine, "Spider");
            edit_Frog = GUILayout.Toggle(!edit_Spider && !edit_Penguine, "Frog");
            edit_Penguine = GUILayout.Toggle(!edit_Spider && !edit_Frog, "Penguine");
        }
        GUILayout.EndHorizontal();
    }




    private void ClearChipByBroom(Chip pressedChip)
    {
        if (!pressedChip)
        {
            return;
        }
        DeleteChip(pressedChip);
    }

    private void ClearSlotByBroom(Slot slot)
    {
        DeleteSlot(slot);
    }

    /// <summary>
    /// The cell is read from the chip's slot before DestroyChip. The fire bomb is then placed at
    /// that slot's position and given the old chip's id.
    /// </summary>
    private void ChangeChipByFireBall(Chip pressedChip)
    {
        Slot slot = pressedChip.parentSlot.slot;
        int x = slot.x;
        int y = slot.y;
        pressedChip.DestroyChip();
        FieldAssistant.main.GetNewFireBomb(x, y, FieldAssistant.main.GetSlot(x, y).transform.position, pressedChip.id);
    }

    /// <summary>
    /// Same order as the fire ball swap, spawning a crystal bomb that also takes the old chip's id.
    /// </summary>
    private void ChangeChipByCrystalBall(Chip pressedChip)
    {

        Slot slot = pressedChip.parentSlot.slot;
        int x = slot.x;
        int y = slot.y;
        pressedChip.DestroyChip();
        FieldAssistant.main.GetNewCrystalBomb(x, y, FieldAssistant.main.GetSlot(x, y).transform.position, pressedChip.id);
    }

    /// <summary>
    /// Book bomb swap; unlike the two above, it passes no id.
    /// </summary>
    private void ChangeChipByBookBomb(Chip pressedChip)
    {
        Slot slot = pressedChip.parentSlot.slot;
        int x = slot.x;
        int y = slot.y;
        pressedChip.DestroyChip();
        FieldAssistant.main.GetNewBookBomb(x, y, FieldAssistant.main.GetSlot(x, y).transform.position);
    }

    /// <summary>
    /// Enemy swaps follow the same pattern: read the cell, destroy the chip, then spawn the enemy
    /// at the slot's position.
    /// </summary>
    private void ChangeChipBySpider(Chip pressedChip)
    {
        Slot slot = pressedChip.parentSlot.slot;
        int x = slot.x;
        int y = slot.y;
        pressedChip.DestroyChip();
        FieldAssistant.main.GetNewSpider(x, y, FieldAssistant.main.GetSlot(x, y).transform.position);
    }

    private void ChangeChipByFrog(Chip pressedChip)
    {
        Slot slot = pressedChip.parentSlot.slot;
        int x = slot.x;
        int y = slot.y;
        pressedChip.DestroyChip();
        FieldAssistant.main.GetNewFrog(x, y, FieldAssistant.main.GetSlot(x, y).transform.position);
    }

    private void ChangeChipByPenguine(Chip pressedChip)
    {
        Slot slot = pressedChip.parentSlot.slot;
        int x = slot.x;
        int y = slot.y;
        pressedChip.DestroyChip();
        FieldAssistant.main.GetNewPenguine(x, y, FieldAssistant.main.GetSlot(x, y).transform.position);
    }

    /// <summary>
    /// Tiles are cleared one by one, 0.1 s apart, so eight tiles take about 0.8 s. The eight leave
    /// the selection first, so a press during the clear starts a new one and these are still crushed.
    /// </summary>
    private IEnumerator ClearChipByWand()
    {
        // objectNames keeps the order of adds, so tiles are crushed in the order the drag touched
        // them.
        List<GameObject> wand = objectNames.Select(name => objectSelected[name]).ToList();
        objectSelected.Clear();
        objectNames.Clear();
        // Indexes exactly MAX_WAND entries; Update starts this coroutine only when the selection
        // holds that many.
        for (int i = 0; i < MAX_WAND; i++)
        {
            DeleteChipChangeEffect(wand[i]);
            yield return new WaitForSeconds(0.1f);
        }
        m_lastSelected = null;
        yield return null;
    }

    /// <summary>
    /// Crushes whatever occupies the chip's cell: enemy and block first, then ice and the chip,
    /// then any web object there.
    /// </summary>
    private void DeleteChip(Chip pressedChip)
    {
        Slot slot = pressedChip.parentSlot.slot;
        int x = slot.x;
        int y = slot.y;
        FieldAssistant.main.EnemyCrush(x, y, false);
        FieldAssistant.main.BlockCrush(x, y, false);
        //웹이 있을지도 몰라!!
        if (pressedChip)
        {
            // Unity's bool test on pressedChip is false once the object is destroyed, so ice and
            // chip are handled only while the chip object still exists.
            FieldAssistant.main.IceCrush(x, y);
            pressedChip.DestroyChip();
        }
        // Webs are found by name, so cell x=3, y=5 looks up "Web_3x5". DontRequireReceiver keeps
        // SendMessage silent when the object has no WebCrush handler.
        GameObject webGo = GameObject.Find("Web_" + x + "x" + y);
        if (webGo)
        {
            webGo.SendMessage("WebCrush", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Broom on a bare slot. Steps match DeleteChip, but EnemyCrush gets true and any chip is
    /// fetched from the slot.
    /// </summary>
    private void DeleteSlot(Slot slot)
    {
        int x = slot.x;
        int y = slot.y;
        FieldAssistant.main.EnemyCrush(x, y, true);
        FieldAssistant.main.BlockCrush(x, y, false);
        if (slot.GetChip())
        {
            FieldAssistant.main.IceCrush(x, y);
            slot.GetChip().DestroyChip();
        }
        GameObject webGo = GameObject.Find("Web_" + x + "x" + y);
        if (webGo)
        {
            webGo.SendMessage("WebCrush", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Wand clear for one tile: restores the red selection tint to white, then crushes like
    /// DeleteSlot but also passes true to BlockCrush.
    /// </summary>
    private void DeleteChipChangeEffect(GameObject go)
    {
        // go must carry a Slot; AddChip stores slot objects, either a chip's parent or the slot
        // itself.
        Slot slot = go.GetComponent<Slot>();
        slot.GetComponent<SpriteRenderer>().color = Color.white;
        int x = slot.x;
        int y = slot.y;
        FieldAssistant.main.EnemyCrush(x, y, true);
        FieldAssistant.main.BlockCrush(x, y, true);
        //웹이 있을지도 몰라!!
        if (slot.GetChip())
        {
            FieldAssistant.main.IceCrush(x, y);
            slot.GetChip().DestroyChip();
        }
        GameObject webGo = GameObject.Find("Web_" + x + "x" + y);
        if (webGo)
        {
            webGo.SendMessage("WebCrush", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Same steps and arguments as DeleteSlot.
    /// </summary>
    private void ClearSlot(Slot slot)
    {
        int x = slot.x;
        int y = slot.y;
        FieldAssistant.main.EnemyCrush(x, y, true);
        FieldAssistant.main.BlockCrush(x, y, false);
        if (slot.GetChip())
        {
            FieldAssistant.main.IceCrush(x, y);
            slot.GetChip().DestroyChip();
        }
        GameObject webGo = GameObject.Find("Web_" + x + "x" + y);
        if (webGo)
        {
            webGo.SendMessage("WebCrush", SendMessageOptions.DontRequireReceiver);
        }
    }


    /// <summary>
    /// The tile is tinted red even when already selected; its name is recorded only once.
    /// </summary>
    private void AddChip(GameObject go)
    {
        go.GetComponent<SpriteRenderer>().color = Color.red;
        if (objectSelected.ContainsKey(go.name))
            return;
        objectNames.Add(go.name);
        objectSelected.Add(go.name, go);


    }

    /// <summary>
    /// Resets the tint of each selected tile through objectNames, then empties both collections so
    /// they stay in step.
    /// </summary>
    private void ClearObjectSeleced()
    {
        for (int i = 0; i < objectNames.Count; i++)
        {
            objectSelected[objectNames[i]].GetComponent<SpriteRenderer>().color = Color.white;
        }
        objectSelected.Clear();
        objectNames.Clear();
    }


}

/// <summary>
/// Fills a 9 by 9 grid so that a filled cell differs from the neighbour it was reached from. Its
/// static arrays hold the state of one SwapArray call at a time.
/// </summary>
public class DFS
{
    /// <summary>
    /// Adjacency between the 81 flattened cells, indexed row*9+column.
    /// </summary>
    private static bool[,] linked = new bool[81, 81];
    /// <summary>
    /// Working copy of the grid that DepthFirstSearch fills and SwapArray returns.
    /// </summary>
    private static int[] Res = new int[81];
    private static int[] Trace = new int[81];
    /// <summary>
    /// True for cells still to fill; cells with a non-zero input start false.
    /// </summary>
    private static bool[] Free = new bool[81];

    public DFS()
    {
    }

    /// <summary>
    /// Flattens arr, taken as 9 by 9, and marks zero cells free. It links each cell to its four
    /// neighbours and walks from the first non-zero cell. Only free cells reachable from that cell
    /// through other free cells are filled; the rest keep their input.
    /// </summary>
    public static int[,] SwapArray(int[,] arr)
    {
        int[] flat = new int[81];
        for (int i = 0; i < 9; i++)
        {
            for (int j = 0; j < 9; j++)
            {
                flat[(i * 9) + j] = arr[i, j];
            }
        }
        for (int n = 0; n < 81; n++)
        {
            Res[n] = flat[n];
        }
        for (int k = 0; k < 81; k++)
        {
            if (flat[k] == 0)
            {
                Free[k] = true;
            }
            else
            {
                Free[k] = false;
            }
        }
        for (int m = 0; m < 81; m++)
        {
            for (int n = 0; n < 81; n++)
            {
                linked[m, n] = false;
            }
        }
        for (int cell = 0; cell < 81; cell++)
        {
            int row = cell / 9;
            int column = cell % 9;
            int below = ((row + 1) * 9) + column;
            int above = ((row - 1) * 9) + column;
            // Left and right are checked only against 0..80, so column 8 links to column 0 of the
            // next row; cell 8 links to cell 9.
            int right = (row * 9) + column + 1;
            int left = (row * 9) + column - 1;
            if ((above >= 0) && (above < 81))
            {
                linked[cell, above] = true;
            }
            if ((below >= 0) && (below < 81))
            {
                linked[cell, below] = true;
            }
            if ((right >= 0) && (right < 81))
            {
                linked[cell, right] = true;
            }
            if ((left >= 0) && (left < 81))
            {
                linked[cell, left] = true;
            }
        }
        // With no non-zero cell, the walk starts at cell 0.
        int index = 0;
        for (int cell = 0; cell < 81; cell++)
        {
            if (flat[cell] > 0)
            {
                index = cell;
                break;
            }
        }
        DepthFirstSearch(index);
        int[,] result = new int[9, 9];
        for (int i = 0; i < 9; i++)
        {
            for (int j = 0; j < 9; j++)
            {
                result[i, j] = Res[(i * 9) + j];
            }
        }
        return result;
    }

    /// <summary>
    /// Marks u as visited. Each free neighbour gets a number different from u's and is walked in
    /// turn, so each filled cell differs only from the cell it was reached from.
    /// </summary>
    private static void DepthFirstSearch(int u)
    {
        Free[u] = false;
        for (int i = 0; i < 81; i++)
        {
            if (Free[i] && linked[u, i])
            {
                Res[i] = genOtherNumber(Res[u]);
                DepthFirstSearch(i);
            }
        }
    }

    /// <summary>
    /// Int Random.Range excludes its upper bound, so picks come from 0 to 4. It redraws up to 20
    /// times while the pick equals u and returns u itself if every draw matches; for u=5 the first
    /// pick always differs.
    /// </summary>
    private static int genOtherNumber(int u)
    {
        int result;
        int[] numbers = new int[] { 0, 1, 2, 3, 4, 5 };
        int index = UnityEngine.Random.Range(0, numbers.Length - 1);
        int tries = 0;
        result = numbers[index];
        for (; tries < 20; tries++)
        {
            if (numbers[index] == u)
            {
                index = UnityEngine.Random.Range(0, numbers.Length - 1);
            }
            else
            {
                result = numbers[index];
                break;
            }
        }
        return result;
    }
}

/// <summary>
/// Plays a timed intro on start: hides the book, grows the hole to upScale, waits 2.3 s, shows the
/// book playing "bookopen", then after 2 s switches it to "book".
/// </summary>
public class BlackHoleBookBook : MonoBehaviour
{
    public GameObject book;
    public GameObject hole;
    public float upScale = 0.1f;
    // Use this for initialization
    private IEnumerator Start()
    {
        book.SetActive(false);
        // iTween's "speed" sets a rate rather than a duration, so how long the growth takes
        // depends on the hole's starting scale.
        iTween.ScaleTo(hole, iTween.Hash("scale", new Vector3(upScale, upScale, upScale), "speed", 2, "easetype", "linear"));
        yield return new WaitForSeconds(2.3f);
        book.SetActive(true);
        // Setting AnimationName on the SkeletonAnimation starts that animation.
        book.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "bookopen";
        yield return new WaitForSeconds(2.0f);
        book.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "book";
    }

    // Update is called once per frame
    void Update()
    {

    }

}
