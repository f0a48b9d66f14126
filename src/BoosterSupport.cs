/*
 * Runs the board boosters (magic wand, magic broom, free move and the wizard) by turning player
 * input into board changes. Update forwards each frame to either the desktop mouse handler or the
 * mobile touch handler, and only while the field is usable and ControlAssistant.main.useBooster is
 * set. A press finds the object under the pointer and resolves a chip, slot or block to its slot.
 * From there the broom clears one slot, the wand collects a chain of neighbouring slots and clears
 * it on release, and free move swaps the pressed chip with the neighbour in the swipe direction.
 * Each effect coroutine finishes through a Complete method that uses up one booster, posts a count
 * update, advances any tutorial and calls ClosePopUp, which switches booster input back off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


public class BoosterSupport : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts reach the instance that woke most recently.
    /// </summary>
    public static BoosterSupport main;

    Camera controlCamera;
    /// <summary>
    /// Mode flags read by the input handlers. Each is set by its Active_ method and all are cleared
    /// by ResetBooster. The wand, broom and free move coroutines clear their own flag once their
    /// checks pass, so the board ignores later presses while the effect plays.
    /// </summary>
    public bool m_MagicWizard = false;
    public bool m_MagicWand = false;
    public bool m_FreeMove = false;
    public bool m_MagicBroom = false;
    /// <summary>
    /// Cursor object for wand mode. Active_MagicWand shows it with MouseFollow disabled, and the
    /// first wand press turns following on.
    /// </summary>
    public GameObject mouseLook;
    public GameObject wizardObject;
    public GameObject broomObject;
    public GameObject freemoveObject;

    /// <summary>
    /// Selected slots keyed by GameObject name, with objectNames keeping the same names in the
    /// order they were picked. AddChip, ClearObjectSeleced and ClearChipByWand change both
    /// together. The order matters because adjacency is checked only against the last name.
    /// </summary>
    Dictionary<string, GameObject> objectSelected;
    List<string> objectNames;
    /// <summary>
    /// Last object hit during a wand drag. A move whose hit has the same position as m_lastPoint is
    /// ignored, so holding over one slot does not process it again every frame.
    /// </summary>
    Transform m_lastSelected;
    /// <summary>
    /// True from a wand-mode press until release. The release clears the chain only when this is
    /// set, so a release without a matching wand press cannot trigger the wand.
    /// </summary>
    bool m_selected;
    Vector3 m_lastPoint = Vector3.zero;

    int width;
    int height;

    /// <summary>
    /// Shared by all handlers and overwritten by every raycast.
    /// </summary>
    RaycastHit2D hit;

    /// <summary>
    /// Screen position and chip of the current press. Free move measures the swipe from
    /// pressedPoint and nulls pressedChip after starting a swap, so later frames of the same drag
    /// pass null to FreeMove, which exits at once.
    /// </summary>
    Vector2 pressedPoint;
    Chip pressedChip;

    bool mMatching = false;
    /// <summary>
    /// Mirrors this booster's share of SessionAssistant.main.matching. Only real transitions touch
    /// the counter, so setting true, true, false adds 1 and then subtracts 1, leaving the counter
    /// balanced.
    /// </summary>
    bool matching
    {
        get { return mMatching; }
        set
        {
            if (value == mMatching) return;
            mMatching = value;
            if (mMatching)
            {
                SessionAssistant.main.matching++;
            }
            else
            {
                SessionAssistant.main.matching--;
            }
        }
    }

    /// <summary>
    /// Poll counters for the two bounded waits at the end of IMagicWizard.
    /// </summary>
    int animatePolls = 0;
    int waitPolls = 0;

    void Awake()
    {
        // Assigned in Awake rather than Start so the instance exists before other scripts' Start
        // methods run.
        main = this;
    }

    void Start()
    {
        // The collections are created here, so the input handlers must not run before Start.
        objectSelected = new Dictionary<string, GameObject>();
        objectNames = new List<string>();
        m_lastSelected = null;

        controlCamera = Camera.main;

        // The tool visuals stay hidden until their Active_ method shows them.
        mouseLook.SetActive(false);
        broomObject.SetActive(false);
        freemoveObject.SetActive(false);
    }

    void Update()
    {
        // Both gates must pass; ClosePopUp clears useBooster once an effect completes, which stops
        // all booster input here.
        if (FieldData.unable)
            return;
        if (!ControlAssistant.main.useBooster)
            return;

        if (Application.isMobilePlatform)
        {
            MobileUpdate();
        }
        else
        {
            DecktopUpdate();
        }
    }

    /// <summary>
    /// The branches are an else-if chain: press, hold in wand mode, hold in free move, then
    /// release. On the frame the button goes down only the press branch runs.
    /// </summary>
    void DecktopUpdate()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Any leftover chain is unlit and dropped before a new press is handled.
            ClearObjectSeleced();
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            float ratio = 0f;
            // Intersects the camera ray with the plane z = ratio (0). For example, an origin at z
            // = -10 with direction z = 1 gives t = (0 - -10) / 1 = 10, so pos lies on z = 0.
            var pos = ray.origin + ray.direction * (ratio - ray.origin.z) / ray.direction.z;
            var pos2d = new Vector2(pos.x, pos.y);

            // A zero-direction 2D raycast returns the collider that overlaps the point itself.
            hit = Physics2D.Raycast(pos2d, Vector2.zero);
            // Pressing empty space does nothing, and pressedChip and pressedPoint keep their
            // previous values.
            if (!hit.transform) return;

            pressedChip = hit.transform.GetComponent<Chip>();
            pressedPoint = Input.mousePosition;

            // The broom resolves what was hit to a slot: a chip through its parent slot, a slot
            // directly, or a block through its slot field.
            if (m_MagicBroom)
            {
                Debug.Log("Broom3");
                if (pressedChip)
                {
                    ClearChipByBroom(pressedChip);
                }
                else
                {
                    Slot slot = hit.transform.GetComponent<Slot>();
                    if (slot)
                    {
                        StartCoroutine(ClearSlotByBroom(slot));
                    }
                    else if (hit.transform.GetComponent<Block>())
                    {
                        StartCoroutine(ClearSlotByBroom(hit.transform.GetComponent<Block>().slot));
                    }
                }
            }
            else if (m_MagicWand)
            {
                m_selected = true;

                mouseLook.GetComponent<MouseFollow>().enabled = true;

                // Recording the pressed object here makes the hold branch skip it on the following
                // frames.
                m_lastPoint = hit.transform.position;
                m_lastSelected = hit.transform;

                // A chain is capped at eight slots, and only exactly eight lets the release clear
                // it.
                if (objectSelected.Count < 8)
                {
                    pressedChip = hit.transform.GetComponent<Chip>();
                    if (pressedChip)
                    {
                        // AddChip needs a Slot component, so the chip's parent object is passed.
                        // If that parent has no Slot, nothing is added.
                        AddChip(hit.transform.parent.gameObject);
                    }
                    else
                    {
                        Slot slot = hit.transform.GetComponent<Slot>();
                        if (slot)
                        {

                            AddChip(slot.gameObject);
                        }
                        else if (hit.transform.GetComponent<Block>())
                        {
                            AddChip(hit.transform.GetComponent<Block>().slot.gameObject);
                        }

                    }
                }

            }
        }
        else if (Input.GetMouseButton(0) && m_MagicWand)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            float ratio = 0f;
            var pos = ray.origin + ray.direction * (ratio - ray.origin.z) / ray.direction.z;
            var pos2d = new Vector2(pos.x, pos.y);

            hit = Physics2D.Raycast(pos2d, Vector2.zero);
            if (!hit.transform) return;

            // The drag is still over the same object as last frame.
            if (hit.transform.position == m_lastPoint)
                return;

            // Once eight slots are collected, further dragging is ignored until release.
            if (objectSelected.Count < 8)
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
                    else if (hit.transform.GetComponent<Block>())
                    {
                        AddChip(hit.transform.GetComponent<Block>().slot.gameObject);
                    }

                }
            }
        }
        else if (Input.GetMouseButton(0) && m_FreeMove)
        {
            Vector2 dir = Input.mousePosition;
            dir = dir - pressedPoint;
            // The swipe must be longer than 5% of the screen height, for example 54 pixels on a
            // 1080-pixel screen. The larger axis picks the side, and a tie such as (60, 60) counts
            // as horizontal.
            if (dir.magnitude > Screen.height * 0.05f)
            {
                if (Mathf.Abs(dir.x) < Mathf.Abs(dir.y))
                {
                    if (dir.y > 0)
                    {
                        StartCoroutine(FreeMove(pressedChip, Side.Top));
                    }
                    else
                    {
                        StartCoroutine(FreeMove(pressedChip, Side.Bottom));
                    }
                }
                else
                {
                    if (dir.x > 0)
                    {
                        StartCoroutine(FreeMove(pressedChip, Side.Right));
                    }
                    else
                    {
                        StartCoroutine(FreeMove(pressedChip, Side.Left));
                    }
                }
                // This limits the drag to one swap; the rest of the drag calls FreeMove with null.
                pressedChip = null;
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // On release, a complete eight-slot chain started in wand mode is cleared. Anything
            // else is unlit and dropped.
            if (objectSelected.Count == 8 && m_selected && m_MagicWand)
            {
                StartCoroutine(ClearChipByWand());
            }
            else
            {
                ClearObjectSeleced();
            }
            m_selected = false;
        }
    }

    /// <summary>
    /// Only touch 0 is read. The three phase checks are separate ifs rather than an else-if chain,
    /// and unlike the desktop release, an Ended touch changes the selection only in wand mode.
    /// </summary>
    void MobileUpdate()
    {
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                ClearObjectSeleced();
                // Same z = 0 plane intersection as the desktop handler, using the touch position.
                Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                float ratio = 0f;
                var pos = ray.origin + ray.direction * (ratio - ray.origin.z) / ray.direction.z;
                var pos2d = new Vector2(pos.x, pos.y);

                hit = Physics2D.Raycast(pos2d, Vector2.zero);
                if (!hit.transform) return;

                Debug.Log(hit.transform.name);

                pressedChip = hit.transform.GetComponent<Chip>();
                pressedPoint = Input.GetTouch(0).position;
                if (m_MagicBroom)
                {
                    Debug.Log("Broom3");
                    if (pressedChip)
                    {
                        ClearChipByBroom(pressedChip);
                    }
                    else
                    {
                        Slot slot = hit.transform.GetComponent<Slot>();
                        if (slot)
                        {
                            StartCoroutine(ClearSlotByBroom(slot));
                        }
                        else if (hit.transform.GetComponent<Block>())
                        {
                            StartCoroutine(ClearSlotByBroom(hit.transform.GetComponent<Block>().slot));
                        }
                    }
                }
                else if (m_MagicWand)
                {
                    m_selected = true;

                    mouseLook.GetComponent<MouseFollow>().enabled = true;

                    m_lastPoint = hit.transform.position;
                    m_lastSelected = hit.transform;

                    if (objectSelected.Count < 8)
                    {
                        pressedChip = hit.transform.GetComponent<Chip>();
                        if (pressedChip)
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
                            else if (hit.transform.GetComponent<Block>())
                            {
                                AddChip(hit.transform.GetComponent<Block>().slot.gameObject);
                            }

                        }
                    }

                }
            }
        }

        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                if (m_MagicWand)
                {
                    Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                    float ratio = 0f;
                    var pos = ray.origin + ray.direction * (ratio - ray.origin.z) / ray.direction.z;
                    var pos2d = new Vector2(pos.x, pos.y);

                    hit = Physics2D.Raycast(pos2d, Vector2.zero);
                    if (!hit.transform) return;

                    if (hit.transform.position == m_lastPoint)
                        return;

                    if (objectSelected.Count < 8)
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
                            else if (hit.transform.GetComponent<Block>())
                            {
                                AddChip(hit.transform.GetComponent<Block>().slot.gameObject);
                            }

                        }
                    }
                }
                else if (m_FreeMove)
                {
                    // The swipe is measured from the Began position stored in pressedPoint, with
                    // the same 5% threshold and axis rule as the desktop handler.
                    var dir = Input.GetTouch(0).position;
                    dir = dir - pressedPoint;
                    if (dir.magnitude > Screen.height * 0.05f)
                    {
                        if (Mathf.Abs(dir.x) < Mathf.Abs(dir.y))
                        {
                            if (dir.y > 0)
                            {
                                StartCoroutine(FreeMove(pressedChip, Side.Top));
                            }
                            else
                            {
                                StartCoroutine(FreeMove(pressedChip, Side.Bottom));
                            }
                        }
                        else
                        {
                            if (dir.x > 0)
                            {
                                StartCoroutine(FreeMove(pressedChip, Side.Right));
                            }
                            else
                            {
                                StartCoroutine(FreeMove(pressedChip, Side.Left));
                            }
                        }
                        pressedChip = null;
                    }
                }
            }
        }

        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                if (m_MagicWand)
                {
                    // Only a full chain of exactly eight slots, started with a wand-mode touch, is
                    // cleared.
                    if (objectSelected.Count == 8 && m_selected)
                    {
                        StartCoroutine(ClearChipByWand());
                    }
                    else
                    {
                        ClearObjectSeleced();
                    }
                    m_selected = false;
                }
            }
        }
    }

    /// <summary>
    /// The cursor appears at a fixed spot and stays still until the first press enables
    /// MouseFollow.
    /// </summary>
    public void Active_MagicWand()
    {
        m_MagicWand = true;
        mouseLook.SetActive(true);
        mouseLook.GetComponent<MouseFollow>().enabled = false;
        mouseLook.transform.position = new Vector3(-2, 2, 0);
    }

    /// <summary>
    /// The hand object waits at a fixed position until FreeMove moves it onto the chip being
    /// swapped.
    /// </summary>
    public void Active_FreeMove()
    {
        m_FreeMove = true;
        freemoveObject.SetActive(true);
        freemoveObject.transform.position = new Vector3(-100, 4, 10);
    }

    /// <summary>
    /// The broom waits at a fixed position until ClearSlotByBroom moves it onto the target slot.
    /// </summary>
    public void Active_MagicBroom()
    {
        m_MagicBroom = true;
        broomObject.SetActive(true);
        broomObject.transform.position = new Vector3(-100, 4, 10);
    }

    /// <summary>
    /// Only sets the flag; the wizard effect itself runs through MagicWizardExcute.
    /// </summary>
    public void Active_MagicWizard()
    {
        m_MagicWizard = true;
    }

    /// <summary>
    /// Turns off every mode and hides the tool objects, but leaves any wand selection and its slot
    /// lights as they are.
    /// </summary>
    public void ResetBooster()
    {
        m_MagicWand = false;
        m_FreeMove = false;
        m_MagicWizard = false;
        m_MagicBroom = false;
        mouseLook.SetActive(false);
        broomObject.SetActive(false);
        freemoveObject.SetActive(false);
    }

    /// <summary>
    /// During a tutorial a slot that is not highlighted is refused before the flag is cleared, so
    /// broom mode stays on and the player can pick again. Otherwise the sequence runs about 2.5
    /// seconds: move the broom, wait 0.5 s, play the sound, wait 1 s, clear the slot, complete,
    /// wait 1 s, then re-enable the booster UI.
    /// </summary>
    IEnumerator ClearSlotByBroom(Slot slot)
    {
        if (Tutorial.main.isActive)
        {
            if (!Tutorial.main.CheckHighlightItems(slot))
                yield break;
        }

        m_MagicBroom = false;

        broomObject.transform.position = slot.transform.position;

        yield return new WaitForSeconds(0.5f);

        AudioAssistant.Shot("Broom");

        yield return new WaitForSeconds(1f);
        DeleteSlot(slot);
        if (broomObject.activeSelf)
            broomObject.SetActive(false);

        CompleteBroom();
        yield return new WaitForSeconds(1f);
        GamePlayUI.main.EnableBooster();
    }

    /// <summary>
    /// Refuses the swap when there is no neighbour chip, either slot holds a ghost, either chip has
    /// type "Enemy", or a tutorial does not highlight both chips. Every refusal happens before
    /// m_FreeMove is cleared, so another swipe can try again.
    /// </summary>
    IEnumerator FreeMove(Chip pressedChip, Side side)
    {
        if (!pressedChip)
            yield break;

        Slot slot = pressedChip.parentSlot.slot;

        // The slot indexer gives the neighbouring slot on that side, or null at the edge of the
        // board.
        Chip sideChip = slot[side] ? slot[side].GetChip() : null;

        if (!sideChip)
            yield break;

        if (slot.GetGhost() || slot[side].GetGhost())
            yield break;

        if (pressedChip.chipType == "Enemy" || sideChip.chipType == "Enemy")
            yield break;

        if (Tutorial.main.isActive)
        {
            if (!Tutorial.main.CheckHighlightItems(pressedChip, sideChip))
                yield break;
        }

        m_FreeMove = false;

        yield return new WaitForSeconds(0.3f);
        // The 0.3 s pause runs before the hand is placed on the chip and its directional clip
        // starts.
        freemoveObject.transform.position = pressedChip.transform.position;

        AudioAssistant.Shot("SwapSuccess");

        if (side == Side.Left)
        {
            freemoveObject.GetComponent<Animation>().Play("left");
        }
        else if (side == Side.Right)
        {
            freemoveObject.GetComponent<Animation>().Play("Right");
        }
        else if (side == Side.Bottom)
        {
            freemoveObject.GetComponent<Animation>().Play("Down");
        }
        else if (side == Side.Top)
        {
            freemoveObject.GetComponent<Animation>().Play("Up");
        }

        // yield return 0 waits one frame, so the swap happens only after the clip stops playing.
        while (freemoveObject.GetComponent<Animation>().isPlaying)
        {
            yield return 0;
        }

        // Each chip is set into the other's slot to complete the swap.
        slot[side].SetChip(pressedChip);
        slot.SetChip(sideChip);
        freemoveObject.SetActive(false);
        CompleteFreeMove();
        yield return new WaitForSeconds(1);
        GamePlayUI.main.EnableBooster();
    }

    void ClearObjectSeleced()
    {
        // The ContainsKey guard skips names whose entry is already gone from the dictionary.
        for (int i = 0; i < objectNames.Count; i++)
        {
            if (objectSelected.ContainsKey(objectNames[i]))
            {
                objectSelected[objectNames[i]].GetComponent<Slot>().SetActiveLight(false);
            }
        }
        objectSelected.Clear();
        objectNames.Clear();
    }

    /// <summary>
    /// A null chip is ignored; otherwise its parent slot is cleared like a pressed slot.
    /// </summary>
    void ClearChipByBroom(Chip pressedChip)
    {
        if (!pressedChip)
            return;

        StartCoroutine(ClearSlotByBroom(pressedChip.parentSlot.slot));
    }

    /// <summary>
    /// m_MagicWand is cleared first so input during the clearing is not treated as wand selection.
    /// matching stays true for the whole clearing so the session counter includes it.
    /// </summary>
    IEnumerator ClearChipByWand()
    {
        m_MagicWand = false;

        matching = true;

        for (int i = 0; i < objectNames.Count; i++)
        {
            if (objectSelected.ContainsKey(objectNames[i]))
            {
                objectSelected[objectNames[i]].GetComponent<Slot>().SetActiveLight(false);
            }
        }

        // Entries leave the dictionary during the loop while objectNames stays intact for
        // indexing. At 0.1 s per slot, eight slots take about 0.8 s.
        for (int i = 0; i < objectNames.Count; i++)
        {
            GameObject item = objectSelected[objectNames[i]];
            objectSelected.Remove(item.name);
            DeleteChipChangeEffect(item);
            yield return new WaitForSeconds(0.1f);
        }

        // Both collections and the last hit are reset only after every slot is processed, before
        // the session matching state is reset.
        objectSelected.Clear();
        objectNames.Clear();
        m_lastSelected = null;
        matching = false;

        FieldAssistant.main.ResetMatching();

        CompleteWand();
        yield return new WaitForSeconds(1f);
        GamePlayUI.main.EnableBooster();
    }

    /// <summary>
    /// A ghost absorbs the hit and nothing else in the slot is touched. Otherwise a web object is
    /// looked up by the name pattern Web_ plus x, "x", y.
    /// </summary>
    void DeleteSlot(Slot slot)
    {
        int x = slot.x;
        int y = slot.y;

        if (slot.GetGhost())
        {
            slot.GetGhost().GhostCrush();
            return;
        }

        GameObject web = GameObject.Find("Web_" + x + "x" + y);
        if (web)
        {
            web.SendMessage("WebCrush", SendMessageOptions.DontRequireReceiver);
        }

        if (slot.GetChip())
        {

            // For a chip with id >= 0, the chip above falls into this slot only when the slot
            // above exists, has gravity, holds no ghost, has a chip, and the destroyed chip's
            // powerId was 0. The falling chip gets a fresh movement ID from SessionAssistant.
            if (slot.GetChip().id >= 0)
            {
                FieldAssistant.main.EnemyCrush(x, y, true);
                int powerId = slot.GetChip().powerId;
                slot.GetChip().DestroyChip();

                if (slot[Side.Top])
                {
                    if (slot[Side.Top].gravity)
                    {
                        if (!slot[Side.Top].GetGhost())
                        {
                            if (slot[Side.Top].GetChip())
                            {
                                var c = slot[Side.Top].GetChip();
                                if (powerId == 0)
                                {
                                    c.movementID = SessionAssistant.main.GetMovementID();
                                    slot.SetChip(c);
                                }
                            }
                        }
                    }
                }


                // The block crush comes after the refill, whichever way the refill went.
                FieldAssistant.main.BlockCrush(x, y, true);
            }
            else
            {
                FieldAssistant.main.EnemyCrush(x, y, false);
                FieldAssistant.main.BlockCrush(x, y, false);

            }
            // Ice is crushed for both chip branches, but an empty slot gets only the block crush.
            FieldAssistant.main.IceCrush(x, y);
        }
        else
        {
            FieldAssistant.main.BlockCrush(x, y, false);
        }
    }

    /// <summary>
    /// Clears one wand-chain slot and first resets its sprite tint to white. A ghost returns early
    /// here too, skipping the web crush below.
    /// </summary>
    void DeleteChipChangeEffect(GameObject go)
    {
        Slot slot = go.GetComponent<Slot>();
        slot.GetComponent<SpriteRenderer>().color = Color.white;
        int x = slot.x;
        int y = slot.y;

        if (slot.GetGhost())
        {
            slot.GetGhost().GhostCrush();
            return;
        }

        if (slot.GetChip())
        {
            FieldAssistant.main.IceCrush(x, y);
            // Chips with id >= 0 pass true to the enemy and block crushes and negative ids pass
            // false. The chip is destroyed after those calls.
            if (slot.GetChip().id >= 0)
            {
                FieldAssistant.main.EnemyCrush(x, y, true);
                FieldAssistant.main.BlockCrush(x, y, true);
            }
            else
            {
                FieldAssistant.main.EnemyCrush(x, y, false);
                FieldAssistant.main.BlockCrush(x, y, false);
            }
            slot.GetChip().DestroyChip();

        }
        else
        {
            FieldAssistant.main.BlockCrush(x, y, false);
        }

        FieldAssistant.main.WebCrushOne(x, y);


    }

    /// <summary>
    /// A slot is refused when it has no Slot component, lies in row 9 or above, during a tutorial
    /// holds a chip not marked isTutorial, or is already selected.
    /// </summary>
    void AddChip(GameObject go)
    {
        Slot slot = go.GetComponent<Slot>();
        if (!slot)
            return;

        if (slot.y >= 9)
            return;

        if (Tutorial.main.isActive)
        {
            Slot slotCheck = go.GetComponent<Slot>();
            if (slotCheck)
            {
                if (slotCheck.GetChip())
                {
                    if (!slotCheck.GetChip().isTutorial)
                        return;
                }
            }

        }

        if (objectSelected.ContainsKey(go.name))
            return;

        if (objectNames.Count > 0)
        {
            // Names are read as A_BxC, with B and C parsed as grid coordinates, and int.Parse
            // throws on any other shape. A slot within one step of the last one, diagonals
            // included, is accepted: 3x4 then 4x5 is kept. A step like 3x4 then 5x4 clears the
            // whole chain.
            string lastName = objectNames[objectNames.Count - 1];
            string lastCoords = lastName.Split('_')[1];
            string currentName = go.name.Split('_')[1];
            var last = lastCoords.Split('x').Select(int.Parse).ToArray();
            var current = currentName.Split('x').Select(int.Parse).ToArray();
            if (Mathf.Abs(current[0] - last[0]) > 1 || Mathf.Abs(current[1] - last[1]) > 1)
            {
                ClearObjectSeleced();
                return;
            }
        }

        objectNames.Add(go.name);
        slot.SetActiveLight(true);
        objectSelected.Add(go.name, go);
    }

    /// <summary>
    /// A ghost takes the hit alone. Otherwise the crush flags follow the chip's id sign, then the
    /// chip is destroyed, its ice crushed, and any web found by name is crushed.
    /// </summary>
    void DeleteChip(Chip pressedChip)
    {
        Slot slot = pressedChip.parentSlot.slot;

        if (slot.GetGhost())
        {

            slot.GetGhost().GhostCrush();
            return;
        }

        int x = slot.x;
        int y = slot.y;

        FieldAssistant.main.EnemyCrush(x, y, true);
        if (pressedChip.id >= 0)
        {
            FieldAssistant.main.EnemyCrush(x, y, true);
            FieldAssistant.main.BlockCrush(x, y, true);

        }
        else
        {
            FieldAssistant.main.EnemyCrush(x, y, false);
            FieldAssistant.main.BlockCrush(x, y, false);
        }
        if (pressedChip)
        {
            pressedChip.DestroyChip();
            FieldAssistant.main.IceCrush(x, y);
        }

        GameObject web = GameObject.Find("Web_" + x + "x" + y);
        if (web)
        {
            web.SendMessage("WebCrush", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// DecreaseBooster returns the remaining count, which is posted under key "1" with
    /// "updateWand". During a tutorial the tutorial advances, and it also removes this level's
    /// tutorial booster entry when the tutorial's booster is the wand.
    /// </summary>
    void CompleteWand()
    {
        mouseLook.SetActive(false);
        int remain = FieldData.main.DecreaseBooster(new BoosterObj(ConstantObj.MagicWand, 1));

        Hashtable passParam = new Hashtable();
        passParam.Add("1", remain);

        AudioAssistant.Shot("Wand");
        SessionAssistant.main.eventCount++;
        NotificationCenter.DefaultCenter.PostNotification(this, "updateWand", passParam);
        FieldAssistant.main.DisableSlotCollider();

        if (Tutorial.main.isActive)
        {

            Tutorial.main.NextTutorial();
            if (Tutorial.main.booster == ConstantObj.MagicWand)
            {
                FieldData.main.RemoveTutorial(DataAssistant.main.levelProfile.level, new BoosterObj(ConstantObj.MagicWand, 1));
            }
        }

        ClosePopUp();
    }

    /// <summary>
    /// Same completion steps as the wand, without a sound, plus a hint reset after the popup
    /// closes.
    /// </summary>
    void CompleteBroom()
    {

        int remain = FieldData.main.DecreaseBooster(new BoosterObj(ConstantObj.MagicBroom, 1));
        SessionAssistant.main.eventCount++;

        Hashtable passParam = new Hashtable();
        passParam.Add("1", remain);

        NotificationCenter.DefaultCenter.PostNotification(new Notification(this,"updateBroom", passParam));
        FieldAssistant.main.DisableSlotCollider();

        if (Tutorial.main.isActive)
        {

            Tutorial.main.NextTutorial();
            if (Tutorial.main.booster == ConstantObj.MagicBroom)
            {
                FieldData.main.RemoveTutorial(DataAssistant.main.levelProfile.level, new BoosterObj(ConstantObj.MagicBroom, 1));
            }
        }
        ClosePopUp();
        FieldAssistant.main.ResetHint();
    }

    /// <summary>
    /// Unlike the other completions, this one does not increment SessionAssistant.main.eventCount.
    /// </summary>
    void CompleteWizard()
    {

        int remain = FieldData.main.DecreaseBooster(new BoosterObj(ConstantObj.MagicWizard, 1));

        Hashtable passParam = new Hashtable();
        passParam.Add("1", remain);

        NotificationCenter.DefaultCenter.PostNotification(this, "updateWizard", passParam);
        FieldAssistant.main.DisableSlotCollider();

        if (Tutorial.main.isActive)
        {

            Tutorial.main.NextTutorial();
            if (Tutorial.main.booster == ConstantObj.MagicWizard)
            {
                FieldData.main.RemoveTutorial(DataAssistant.main.levelProfile.level, new BoosterObj(ConstantObj.MagicWizard, 1));
            }
        }
        ClosePopUp();
    }

    /// <summary>
    /// eventCount is incremented both before the notification and after ClosePopUp, so one swap
    /// adds two. Slot colliders are left as they are.
    /// </summary>
    void CompleteFreeMove()
    {

        int remain = FieldData.main.DecreaseBooster(new BoosterObj(ConstantObj.FreeMove, 1));

        SessionAssistant.main.eventCount++;
        Hashtable passParam = new Hashtable();
        passParam.Add("1", remain);

        NotificationCenter.DefaultCenter.PostNotification(this, "updateFreeMove", passParam);

        if (Tutorial.main.isActive)
        {

            Tutorial.main.NextTutorial();
            if (Tutorial.main.booster == ConstantObj.FreeMove)
            {
                FieldData.main.RemoveTutorial(DataAssistant.main.levelProfile.level, new BoosterObj(ConstantObj.FreeMove, 1));
            }
        }
        ClosePopUp();
        SessionAssistant.main.eventCount++;
    }
    /// <summary>
    /// Public entry point; the wizard runs as a coroutine on this component.
    /// </summary>
    public void MagicWizardExcute()
    {
        StartCoroutine(IMagicWizard());
    }

    IEnumerator IMagicWizard()
    {
        // matching stays true while chips are destroyed and is set false only after CompleteWizard
        // and a 0.5 s wait.
        matching = true;
        int id = 0;
        int MAX = 6;
        iTween.MoveTo(wizardObject, iTween.Hash("position", new Vector3(-1.5f, -4, 0), "time", 0.1f, "easeType", iTween.EaseType.easeInOutCubic));
        yield return new WaitForSeconds(0.1f);
        // Runs once per chip id from 0 to 5, and skips chips whose slot is in row 9 or above or
        // holds a ghost.
        while (id < MAX)
        {
            AudioAssistant.Shot("Wizard");
            Chip[] Chips = FindObjectsOfType<Chip>().Where(c => c.id == id && c.parentSlot).ToArray();
            var allChips = Chips.Where(c => c.parentSlot.slot.y < 9 && !c.parentSlot.slot.GetGhost()).ToList<Chip>();

            if (allChips.Count > 0)
            {
                if (allChips.Count >= 4)
                {
                    // The lightning visual is drawn only for groups of four or more chips, but
                    // every group is destroyed.
                    ControlBoltLightning.main.ControlLightningBook(allChips, wizardObject.transform.GetChild(0).gameObject);
                }
                yield return new WaitForSeconds(0.1f);
                for (int i = 0; i < allChips.Count; i++)
                {
                    allChips[i].DestroyChip();

                    Slot slot;
                    // A chip with no parent slot after DestroyChip is skipped, and the slot's
                    // remaining chip is destroyed after the crushes.
                    if (allChips[i].parentSlot)
                    {
                        slot = allChips[i].parentSlot.slot;
                    }
                    else
                    {
                        slot = null;
                        continue;
                    }
                    int x = slot.x;
                    int y = slot.y;

                    if (!slot.GetGhost())
                    {
                        FieldAssistant.main.EnemyCrush(x, y, true);
                        FieldAssistant.main.BlockCrush(x, y, true);
                        FieldAssistant.main.IceCrush(x, y);
                        FieldAssistant.main.WebCrush(x, y);
                        slot.GetChip().DestroyChip();
                    }
                    else
                    {
                        slot.GetGhost().GhostCrush();
                    }
                }
                yield return new WaitForSeconds(0.3f);
                ControlBoltLightning.main.DeActiveLightningWizard();
            }

            id++;
        }

        CompleteWizard();
        yield return new WaitForSeconds(0.5f);
        matching = false;

        animatePolls = 0;
        // Waits at most 30 polls of 0.1 s, about 3 seconds, for SessionAssistant to allow
        // animation. On timeout the gravity and matching counters are forced to 0 so play can
        // continue.
        while (!SessionAssistant.main.CanIAnimate())
        {
            animatePolls++;
            if (animatePolls >= 30)
            {
                break;
            }
            yield return new WaitForSeconds(0.1f);
        }

        if (animatePolls >= 30)
        {
            print("Gravity: " + SessionAssistant.main.gravity);
            if (SessionAssistant.main.gravity != 0)
            {
                SessionAssistant.main.gravity = 0;
            }

            if (SessionAssistant.main.matching != 0)
            {
                SessionAssistant.main.matching = 0;
            }
            animatePolls = 0;
        }

        waitPolls = 0;
        // A second bounded wait of about 3 seconds for CanIWait. Its timeout resets only gravity.
        while (!SessionAssistant.main.CanIWait())
        {
            waitPolls++;
            if (waitPolls >= 30)
            {
                break;
            }
            yield return new WaitForSeconds(0.1f);
        }

        if (waitPolls >= 30)
        {
            print("Gravity: " + SessionAssistant.main.gravity);
            if (SessionAssistant.main.gravity != 0)
            {
                SessionAssistant.main.gravity = 0;
            }
            waitPolls = 0;
        }

        print("Matching: " + SessionAssistant.main.matching + ":" + SessionAssistant.main.gravity + ":" + SessionAssistant.main.animate);
        // The wizard exits over 1 s. After a 5 s wait it is placed back at local x = -10, the
        // wizard flag on GamePlayUI is cleared and the boosters are re-enabled.
        iTween.MoveTo(wizardObject, iTween.Hash("position", new Vector3(10, -4, 0), "time", 1f, "easeType", iTween.EaseType.easeInOutCubic));
        yield return new WaitForSeconds(5);
        wizardObject.transform.localPosition = new Vector3(-10, 0, 0);
        GamePlayUI.main.unableWizard = false;
        GamePlayUI.main.EnableBooster();
    }

    /// <summary>
    /// Crushes one grid cell: rows 9 and up and missing slots are ignored, and a ghost takes the
    /// hit alone. Otherwise the block and web crush, and a chip also gets enemy and ice crushes
    /// before it is destroyed.
    /// </summary>
    void Crush(int x, int y)
    {
        if (y >= 9) return;

        var slot = FieldAssistant.main.GetSlot(x, y);

        if (slot)
        {
            if (slot.GetGhost())
            {
                slot.GetGhost().GhostCrush();
                return;
            }
            FieldAssistant.main.BlockCrush(x, y, true);
            FieldAssistant.main.WebCrush(x, y);
            if (slot.GetChip())
            {
                FieldAssistant.main.EnemyCrush(x, y, false);
                FieldAssistant.main.IceCrush(x, y);
                slot.GetChip().DestroyChip();
            }
        }
    }

    /// <summary>
    /// Clearing useBooster makes Update ignore booster input until it is set again. Game data is
    /// saved last, after the booster count has been decreased.
    /// </summary>
    void ClosePopUp()
    {
        SessionAssistant.main.amountScore = 1;
        ControlAssistant.main.useBooster = false;
        GamePlayUI.main.ClosePopup();
        FieldData.main.SaveGameData();
    }
}
