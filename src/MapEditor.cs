/*
 * Runs an in-game editor for a 9 by 9 tile board. Start builds one slot object per cell, and OnGUI
 * draws controls whose toggles and text fields hold the active tool and the level settings.
 * OnClick writes the chosen tile or item for a clicked slot into parallel per-cell arrays and adds
 * a matching child object under that slot. Load All parses JSON text assets into two lists in a
 * coroutine; Load then copies one level from those lists into the arrays and rebuilds the children
 * through GenerateItem. Save packs the arrays and the parsed fields into level objects and writes
 * each one as a JSON file.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using OnePF;
using UnityEngine.UI;
using System.IO;
using System.Text;

/// <summary>
/// Holds all editor state in one component. The per-cell arrays below are indexed by cell number,
/// row * 9 + column, which is the number each slot object carries as its name.
/// </summary>
public class MapEditor : MonoBehaviour
{
    /// <summary>
    /// Points to this component once Start has run; before that it is null.
    /// </summary>
    public static MapEditor main;
    /// <summary>
    /// Board size in cells; each per-cell array holds MAX_WIDTH * MAX_HEIGHT = 81 entries.
    /// </summary>
    public const int MAX_WIDTH = 9;
    public const int MAX_HEIGHT = 9;
    /// <summary>
    /// Mirrors the Level text field and is re-parsed on every GUI pass; SaveMap uses it as the
    /// LevelInfo level number.
    /// </summary>
    private int level = 1;

    public Transform parentItems;

    /// <summary>
    /// Slot background sprites indexed by tile type, as OnClick and GetNewSlot use them: 0 normal,
    /// 1 block, 2 through.
    /// </summary>
    public Sprite[] sprites;

    public Texture m_boxTexture;
    public GameObject slotPref;
    public Transform itemPref;
    public Transform beginPos;
    /// <summary>
    /// Indexed by chip colour id 0 to 5, in chipNames order.
    /// </summary>
    public Sprite[] chipSprites;

    /// <summary>
    /// fireSprites and crystalSprites are also indexed by chip colour id, so a power-up takes the
    /// colour selected under Chip.
    /// </summary>
    public Sprite[] fireSprites;
    public Sprite[] crystalSprites;
    public Sprite bookSprite;
    public Sprite batSprite;

    /// <summary>
    /// Indexed by the level typed in the Block, Web, Ice and Enemy fields, which is the stored cell
    /// value minus one.
    /// </summary>
    public Sprite[] blockSprites;
    public Sprite[] webSprites;
    public Sprite[] iceSprites;
    public Sprite[] enemySprites;
    public Sprite bottleSprite;

    bool[,] grid = new bool[MAX_WIDTH, MAX_HEIGHT];

    private bool m_normal=true;
    private bool m_block = false;
    private bool m_through = false;

    /// <summary>
    /// Tile type per cell, 0, 1 or 2, matching the sprites array.
    /// </summary>
    private int[] slots = new int[MAX_WIDTH * MAX_HEIGHT];    
    /// <summary>
    /// Chip colour id per cell; it also supplies the colour of fire and crystal power-ups.
    /// </summary>
    private int[] chips = new int[MAX_WIDTH * MAX_HEIGHT];
    /// <summary>
    /// webs, blocks, ices and enemys store level + 1, so 0 means the cell has none; a level 0 block
    /// is stored as 1 and drawn with blockSprites[0].
    /// </summary>
    private int[] webs = new int[MAX_WIDTH * MAX_HEIGHT];
    private int[] blocks = new int[MAX_WIDTH * MAX_HEIGHT];
    /// <summary>
    /// Power-up kind per cell: 0 none, 1 fire, 2 crystal, 3 book, that is power_id + 1.
    /// </summary>
    private int[] _powerup = new int[MAX_WIDTH * MAX_HEIGHT];
    private int[] ices = new int[MAX_WIDTH * MAX_HEIGHT];
    private bool[] bats = new bool[MAX_WIDTH * MAX_HEIGHT];
    private int[] enemys = new int[MAX_WIDTH * MAX_HEIGHT];
    /// <summary>
    /// One entry per column rather than per cell; each entry holds the running bottle count at the
    /// moment a bottle was placed in that column.
    /// </summary>
    private int[] bottles = new int[MAX_HEIGHT];
    /// <summary>
    /// Cell indices that hold a ghost or a blast; OnClick adds each index at most once.
    /// </summary>
    private List<int> ghost = new System.Collections.Generic.List<int>();
    private List<int> blast = new System.Collections.Generic.List<int>();
    /// <summary>
    /// Text field contents stay as strings and are converted with int.Parse only at click or save
    /// time, which throws FormatException on empty or non-numeric text.
    /// </summary>
    private string strprobabilityBlast = "0";
    private string strNarrowLimit = "0";
    private string strEggTurn = "0";
    private string strmin = "0";
    private string strmax = "0";
    private bool[] fixedBottles = new bool[MAX_WIDTH * MAX_HEIGHT];

    private bool edit_Move=true;
    private bool edit_Timer = false;
    private string strMove = "0";
    private string strTimer = "0";
    private int move;
    private int timer;
    private bool edit_MissionGoal;
    private bool edit_FixedBottle;
    /// <summary>
    /// Counts bottles placed since the last Reset or bottle Clear; OnClick raises it before storing
    /// it, and SaveMap passes it into the LevelProfile.
    /// </summary>
    private int bottleLv = 0;
    private int numberBottle = 0;
    private string strEnemy = "0";
    private bool edit_EnemyGoal;
    private bool edit_Chip;
    private bool edit_Powerup;
    private bool edit_Block;
    private bool edit_ghost;
    private bool edit_blast;
    private bool edit_Web;
    private bool edit_Ice;
    private bool edit_Bat;
    private string strChipCount = "0";

    private string strBlockLv = "0";
    private string strSpiderLv = "0";
    private string strFrogLv = "0";
    private string strPenguineLv = "0";
    private string strTombLv = "0";
    private string strNarrowLv = "0";
    private string strWebLv = "0";
    private string strIceLv = "0";
    private string strBat = "0";

    /// <summary>
    /// Radio-group state for the chip colour buttons; OnGUI sets chip_id from the first entry that
    /// is set.
    /// </summary>
    private bool[] chipTypes = new bool[6] { false, false, false, false, false, false };
    private string[] chipNames = new string[6] { "Red", "Green", "Blue", "Yellow", "Purple", "Gray" };
    /// <summary>
    /// Radio-group state for the three power-up buttons; OnGUI sets power_id from the first entry
    /// that is set.
    /// </summary>
    private bool[] PowerupTypes = new bool[3] { false, false, false };
    private string[] PowerupNames = new string[3] { "FireBall", "Crystal", "Book" };
    private int chip_id = 0;
    private int power_id = 0;
    private string strRed = "0";
    private string strGreen = "0";
    private string strGray = "0";
    private string strYellow = "0";
    private string strHat = "0";
    private string strBlue = "0";
    private string strCrystal = "0";
    private string strFire = "0";
    private string strBook = "0";

    private Transform currentObject;

    /// <summary>
    /// Star thresholds as typed; SaveMap parses them as int, so a value above int.MaxValue throws.
    /// </summary>
    private string first = "000000";
    private string second = "000000";
    private string third = "000000";
    private string stringLevel = "1";
    /// <summary>
    /// World number as text; it selects the Map/M_ and Level/L_ folders for loading and for saving.
    /// </summary>
    private string world = "1";

    private bool edit_AddBooster;
    private bool edit_Tutorial;
    private string str_Tutorial = string.Empty;
    private bool edit_scoreTarget=true;
    private bool edit_webTarget;
    private bool edit_iceTarget;
    private bool edit_EnemyTarget;
    private bool edit_missionTarget;
    private bool edit_collectionTarget;

    public Camera controlCamera;
    private Vector2 pressPoint;

    private bool edit_Clear;
    /// <summary>
    /// Distance between neighbouring slots, in the local units of parentItems.
    /// </summary>
    private float slotoffset = 0.8f;

    //Prepare
    List<LevelProfile> LevelProfileMaps;
    /// <summary>
    /// The Load All coroutine fills both lists and no method here clears them, so a second Load All
    /// appends repeats and lookups return the earliest match.
    /// </summary>
    List<LevelInfo> LevelInfoMaps;
    /// <summary>
    /// Slot objects keyed by their name, which is the cell index as text, for example "21".
    /// </summary>
    Dictionary<string, GameObject> SlotList;

    /// <summary>
    /// Needs ContainItemMap.main to exist already, because GenerateSlot takes every slot object
    /// from it.
    /// </summary>
    void Start()
    {
        MapEditor.main = this;
        LevelProfileMaps = new List<LevelProfile>();
        LevelInfoMaps = new List<LevelInfo>();
        SlotList = new Dictionary<string, GameObject>();

        for (int i = 0; i < (MAX_WIDTH * MAX_HEIGHT); i++)
        {
            this.slots[i] = 0;
            this.blocks[i] = 0;
            this.webs[i] = 0;
            this.bats[i] = false;
            this.fixedBottles[i] = false;
            this.chips[i] = 0;
            this._powerup[i] = 0;
            this.enemys[i] = 0;
        }
        for (int i = 0; i < MAX_WIDTH; i++)
        {
            bottles[i] = 0;
        }

        GenerateSlot();
    }

    void Update()
    {          
    }

    /// <summary>
    /// Unity calls OnGUI once per GUI event, several times a frame, so every field here is read
    /// back from its widget on each pass; the text fields keep whatever is typed, and parsing
    /// happens elsewhere.
    /// </summary>
    void OnGUI()
    {
        GUILayout.BeginHorizontal(GUILayout.Width(Screen.width), GUILayout.Height(Screen.height/4));
        GUILayout.BeginVertical(GUILayout.Width(Screen.width*7/24), GUILayout.Height(Screen.height/6));
        GUILayout.BeginHorizontal(GUILayout.Width(Screen.width/4), GUILayout.Height(20));
        // Normal, Block and Through act as one radio group, since each toggle is passed as set
        // only when neither of the others is. Clicking Block while Normal is set makes m_block
        // true and m_through false; on the next pass m_normal is computed as false and m_block
        // stays true.
        m_normal = GUILayout.Toggle(!(m_block || m_through),  "Normal");
        m_block = GUILayout.Toggle(!(m_normal || m_through),"Block");
        m_through = GUILayout.Toggle(!(m_block || m_normal), "Through");
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal(GUILayout.Width(Screen.width / 4), GUILayout.Height(20));
        if (GUILayout.Button("Load", GUILayout.Width(60)))
        {
            // int.Parse throws on a non-numeric level. LoadMap finds nothing until Load All has
            // filled LevelProfileMaps.
            LoadMap(int.Parse(stringLevel));
            Debug.LogWarning("Count map: " + LevelProfileMaps.Count);
        }
        if (GUILayout.Button("Load All", GUILayout.Width(60)))
        {
            // The paths are relative to a Resources folder; world "2", for example, reads Map/M_2
            // and Level/L_2.
            LoadAllMapAsset("Map/M_"+world, "Level/L_"+world);            
        }
        GUILayout.Label("Level: ");
        stringLevel = GUILayout.TextField(stringLevel);
        // The level field is parsed on every GUI pass; while it is empty or non-numeric, level is 0.
        int.TryParse(stringLevel, out level);
        GUILayout.Label("World:");
        world = GUILayout.TextField(world);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal(GUILayout.Height(20));

        if (GUILayout.Button("Save", GUILayout.Width(60)))
        {
            SaveMap();
        }
        if (GUILayout.Button("Reset ", GUILayout.Width(60)))
        {
            Reset();
        }
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal(GUILayout.Height(20));
        // Move and Timer form a two-way switch in which each shows as set only while the other is
        // not, so after a click the choice settles on one of them on the next GUI pass.
        edit_Move = GUILayout.Toggle(!edit_Timer, "Move");
        if (edit_Move)
        {
            strMove = GUILayout.TextField(strMove, GUILayout.Width(30));
        }
        
        edit_Timer = GUILayout.Toggle(!edit_Move, "Timer");
        if (edit_Timer)
        {
            strTimer = GUILayout.TextField(strTimer, GUILayout.Width(40));
        }
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal(GUILayout.Width(200), GUILayout.Height(30));
        edit_ghost = GUILayout.Toggle(edit_ghost, "Ghost");
        edit_blast = GUILayout.Toggle(edit_blast, "Blast");
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal(GUILayout.Width(300), GUILayout.Height(30));
        GUILayout.Label("Narrow Limit:");
        strNarrowLimit = GUILayout.TextField(strNarrowLimit, GUILayout.Width(30));
        GUILayout.Label("Turn out Egg:");
        strEggTurn = GUILayout.TextField(strEggTurn);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label("red: ");
        strRed = GUILayout.TextField(strRed, GUILayout.Width(30));
        GUILayout.Label("blue: ");
        strBlue = GUILayout.TextField(strBlue, GUILayout.Width(30));
        GUILayout.Label("yellow: ");
        strYellow = GUILayout.TextField(strYellow, GUILayout.Width(30));
        GUILayout.Label("fire: ");
        strFire = GUILayout.TextField(strFire, GUILayout.Width(20));
        GUILayout.Label("book: ");
        strBook = GUILayout.TextField(strBook, GUILayout.Width(20));
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal(GUILayout.Width(Screen.width / 4));
        GUILayout.Label("green: ");
        strGreen = GUILayout.TextField(strGreen, GUILayout.Width(30));
        GUILayout.Label("gray: ");
        strGray = GUILayout.TextField(strGray, GUILayout.Width(30));
        GUILayout.Label("hat: ");
        strHat = GUILayout.TextField(strHat, GUILayout.Width(30));
        GUILayout.Label("crystal: ");
        strCrystal = GUILayout.TextField(strCrystal, GUILayout.Width(20));
        GUILayout.EndHorizontal();

        GUILayout.EndVertical();
        GUILayout.Space(30);	
        GUILayout.BeginVertical(GUILayout.Width(Screen.width*3/4), GUILayout.Height(Screen.height/4));
	GUILayout.BeginHorizontal(GUILayout.Height(20));

        GUILayout.EndHorizontal();
        edit_Chip = GUILayout.Toggle(edit_Chip, "Chip", GUILayout.Height(20));
        if (edit_Chip)
        {
            GUILayout.BeginHorizontal(GUILayout.Height(20));
            for (int i = 0; i < 6; i++)
            {
                // j, k, x, y and p are the other five colours in cyclic order, so each colour
                // button shows as set only if none of the other five is. On the first pass all six
                // are false, so Red becomes true and then holds the other five off, which makes
                // Red the starting colour.
                int j = (i + 1) % 6;
                int k = (i + 2) % 6;
                int x = (i + 3) % 6;
                int y = (i + 4) % 6;
                int p = (i + 5) % 6;
                chipTypes[i] = GUILayout.Toggle(!(chipTypes[j] || chipTypes[k] || chipTypes[x] || chipTypes[y] || chipTypes[p]), chipNames[i]);
            }
            // chip_id takes the first colour that is set; if none is set, it keeps its last value.
            for (int i = 0; i < 6; i++)
            {
                if (chipTypes[i])
                {
                    chip_id = i;
                    break;
                }
            }
            GUILayout.EndHorizontal();
        }
        edit_Powerup = GUILayout.Toggle(edit_Powerup, "Powerup");
        if (edit_Powerup)
        {
            GUILayout.BeginHorizontal(GUILayout.Height(20));
            for (int i = 0; i < 3; i++)
            {
                // Same radio pattern over three power-ups, so FireBall is set on the first pass
                // and power_id keeps its last value when none is set.
                int j = (i + 1) % 3;
                int k = (i + 2) % 3;
                PowerupTypes[i] = GUILayout.Toggle(!(PowerupTypes[j] || PowerupTypes[k]), PowerupNames[i]);
            }
            for (int i = 0; i < 3; i++)
            {
                if (PowerupTypes[i])
                {
                    power_id = i;
                    break;
                }
            }
            GUILayout.EndHorizontal();
        }
        GUILayout.BeginHorizontal(GUILayout.Height(20));
        // Six-way radio group for the level target, built the same way. SaveMap reads the flags in
        // the order web, ice, enemy, mission, collection and falls back to Score.
        edit_scoreTarget = GUILayout.Toggle(!(edit_webTarget || edit_iceTarget || edit_EnemyTarget || edit_missionTarget||edit_collectionTarget), "Score Target");
        edit_webTarget =GUILayout.Toggle(!(edit_scoreTarget || edit_iceTarget || edit_EnemyTarget || edit_missionTarget || edit_collectionTarget), "Web Target");
        edit_iceTarget =GUILayout.Toggle(!(edit_webTarget || edit_scoreTarget || edit_EnemyTarget || edit_missionTarget || edit_collectionTarget), "Ice Target");
        edit_EnemyTarget = GUILayout.Toggle(!(edit_webTarget || edit_iceTarget || edit_scoreTarget || edit_missionTarget || edit_collectionTarget), "Enemy Target");
        edit_missionTarget = GUILayout.Toggle(!(edit_webTarget || edit_iceTarget || edit_EnemyTarget || edit_scoreTarget || edit_collectionTarget), "Mission Target");
        edit_collectionTarget = GUILayout.Toggle(!(edit_webTarget || edit_iceTarget || edit_EnemyTarget || edit_missionTarget || edit_scoreTarget), "Collection Target");
        GUILayout.EndHorizontal();

        GUILayout.EndVertical();
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal(GUILayout.Width(200), GUILayout.Height(20));
        GUILayout.Label("Chip Count: ");
        strChipCount = GUILayout.TextField(strChipCount, GUILayout.Width(30));
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal(GUILayout.Width(300), GUILayout.Height(20));
        GUILayout.Label("First Star Score: ");        
        first = GUILayout.TextField(first, GUILayout.Width(100));
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal(GUILayout.Width(300), GUILayout.Height(20));
        GUILayout.Label("Second Star Score: ");      
        second = GUILayout.TextField(second, GUILayout.Width(100));
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal(GUILayout.Width(300), GUILayout.Height(20));
        GUILayout.Label("Third Star Score: ");        
        third = GUILayout.TextField(third, GUILayout.Width(100));
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal(GUILayout.Width(100), GUILayout.Height(20));
        // These level fields are parsed on every Normal-mode click in OnClick, whether or not the
        // matching tool is on.
        edit_Block = GUILayout.Toggle(edit_Block, "Block");
        if (edit_Block)
        {
            strBlockLv = GUILayout.TextField(strBlockLv, GUILayout.Width(20));
        }
        edit_Web = GUILayout.Toggle(edit_Web, "Web");
        if (edit_Web)
        {
            strWebLv = GUILayout.TextField(strWebLv, GUILayout.Width(20));
        }
        edit_Ice = GUILayout.Toggle(edit_Ice, "Ice");
        if (edit_Ice)
        {
            strIceLv = GUILayout.TextField(strIceLv, GUILayout.Width(20));
        }
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal(GUILayout.Width(80), GUILayout.Height(20));
        // strEnemy is the enemy level used for placement, and its field is shown even when the
        // Enemy toggle is off.
        edit_EnemyGoal = GUILayout.Toggle(edit_EnemyGoal, "Enemy", GUILayout.Width(50));
        strEnemy = GUILayout.TextField(strEnemy, GUILayout.Width(30));
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal(GUILayout.Width(80), GUILayout.Height(20));
        GUILayout.Label("Spider Age: ", GUILayout.Width(100));
        strSpiderLv = GUILayout.TextField(strSpiderLv, GUILayout.Width(30));
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal(GUILayout.Width(200), GUILayout.Height(20));
        GUILayout.Label("Frog Age: ", GUILayout.Width(100));
        strFrogLv = GUILayout.TextField(strFrogLv, GUILayout.Width(30));
        GUILayout.Label("Penguine Age: ", GUILayout.Width(100));
        strPenguineLv = GUILayout.TextField(strPenguineLv, GUILayout.Width(30));
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal(GUILayout.Width(200), GUILayout.Height(20));
        GUILayout.Label("Tomb Age: ", GUILayout.Width(100));
        strTombLv = GUILayout.TextField(strTombLv, GUILayout.Width(30));
        GUILayout.Label("Narrow Age: ", GUILayout.Width(100));
        strNarrowLv = GUILayout.TextField(strNarrowLv, GUILayout.Width(30));
        GUILayout.EndHorizontal();
	GUILayout.BeginHorizontal(GUILayout.Width(80), GUILayout.Height(20));
        edit_MissionGoal = GUILayout.Toggle(edit_MissionGoal, "Bottle", GUILayout.Width(80));
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal(GUILayout.Width(80), GUILayout.Height(20));
        edit_FixedBottle = GUILayout.Toggle(edit_FixedBottle, "Fixed Bottle", GUILayout.Width(100));
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal(GUILayout.Width(80), GUILayout.Height(20)); 
        edit_Bat = GUILayout.Toggle(edit_Bat, "Bat", GUILayout.Width(80));
        strBat = GUILayout.TextField(strBat, GUILayout.Width(20));
        GUILayout.EndHorizontal();
        // Min, max and probability go only into the LevelInfo, which is written only for levels
        // above 105.
        GUILayout.BeginHorizontal(GUILayout.Width(300), GUILayout.Height(20));
        GUILayout.Label("Min Blast: ");
        strmin = GUILayout.TextField(strmin, GUILayout.Width(20));
        GUILayout.Label("Max Blast: ");
        strmax = GUILayout.TextField(strmax, GUILayout.Width(20));
        GUILayout.Label("Probability: ");
        strprobabilityBlast = GUILayout.TextField(strprobabilityBlast, GUILayout.Width(20));
        GUILayout.EndHorizontal();
        edit_AddBooster = GUILayout.Toggle(edit_AddBooster, "Add booster", GUILayout.Width(80), GUILayout.Height(20));
        // While Clear is on, a click empties the cell whatever else is selected.
        edit_Clear = GUILayout.Toggle(edit_Clear, "Clear", GUILayout.Width(100), GUILayout.Height(20));
        // The tutorial flag also decides whether GenerateItem draws chips when a level is loaded.
        edit_Tutorial = GUILayout.Toggle(edit_Tutorial, "Tutorial", GUILayout.Width(80), GUILayout.Height(20));
        if (edit_Tutorial)
        {
            GUILayout.BeginHorizontal(GUILayout.Width(400), GUILayout.Height(30));
            GUILayout.Label("Tutorial:");
            str_Tutorial = GUILayout.TextField(str_Tutorial, GUILayout.Width(300));
            GUILayout.EndHorizontal();
        }
    }

    #region Events
    /// <summary>
    /// Expects go to be one of the slots from GenerateSlot, whose name is its cell index; a name
    /// that is not a number makes int.Parse throw.
    /// </summary>
    public void OnClick(GameObject go)
    {
        int index = int.Parse(go.name);
        // With both sizes at 9, index 21 gives column 3 and row 2.
        int column = index % MAX_WIDTH;
        int row = index / MAX_HEIGHT;
        if (edit_Clear)
        {
            Clear(index);
            return;
        }
        // Normal resets the tile to type 0 and then falls through to item placement. Block and
        // Through set the tile and return, so items are placed only in Normal mode.
        if (m_normal)
        {
            this.slots[index] = 0;
            go.GetComponent<SpriteRenderer>().sprite = sprites[0];
        }
        if (m_block)
        {
            slots[index] = 1;
            go.GetComponent<SpriteRenderer>().sprite = sprites[1];
            return;		
        }
        else if (m_through)
        {
            this.slots[index] = 2;
            go.GetComponent<SpriteRenderer>().sprite = sprites[2];
            return;		
        }
        // All four level fields are parsed before any tool is checked, so non-numeric text in any
        // of them stops a click from placing anything.
        int blockLv = int.Parse(strBlockLv);
        int webLv = int.Parse(strWebLv);
        int iceLv = int.Parse(strIceLv);
        int enemyLv = int.Parse(strEnemy);
        // Only the first enabled tool in this chain acts on a click, in the order chip, power-up,
        // web, ice, bat, ghost, blast, fixed bottle, block, enemy, bottle, even when several
        // toggles are on.
        if (edit_Chip && m_normal)
        {
            GetNewChip(index, chip_id);
            chips[index] = chip_id;
        }
        else if (edit_Powerup && m_normal)
        {
            switch (power_id)
            {
                case 0:
                    // Fire and crystal are coloured with the current chip colour, and chips[index]
                    // keeps that colour so that GenerateItem can redraw them; book does not use
                    // it.
                    GetNewFire(index, chip_id);
                    break;
                case 1:
                    GetNewCrystal(index, chip_id);
                    break;
                case 2:
                    GetNewBook(index);
                    break;
                default:
                    break;
            }
            chips[index] = chip_id;
            // Stored as 1 for fire, 2 for crystal and 3 for book, so 0 keeps meaning none.
            _powerup[index] = power_id + 1;
        }
        else if (edit_Web && m_normal)
        {
            GetNewWeb(index, webLv);
            webs[index] = webLv + 1;
        }
        else if (edit_Ice && m_normal)
        {
            GetNewIce(index, iceLv);
            ices[index] = iceLv + 1;
        }
        else if (edit_Bat && m_normal)
        {
            GetNewBat(index);
            bats[index] = true;
        }
        else if (edit_ghost && m_normal)
        {
            // The Contains check keeps each cell in ghost and blast at most once; Clear removes a
            // single occurrence, so repeats would otherwise survive a Clear.
            if(!ghost.Contains(index))
            {
                GetNewGhost(index);
                ghost.Add(index);
            }
        }
        else if (edit_blast && m_normal)
        {
            if(!blast.Contains(index))
            {
                GetNewBlast(index);
                blast.Add(index);
            }
        }
        else if (edit_FixedBottle && m_normal)
        {
            GetNewFixedBottle(index);
            fixedBottles[index]=true;
        }
        else if (edit_Block && m_normal)
        {
            GetNewBlock(index, blockLv);
            blocks[index] = blockLv + 1;
        }
        else if (edit_EnemyGoal && m_normal)
        {
            enemys[index] = enemyLv+1;
            GetNewEnemy(index, enemyLv);
        }
        else if (edit_MissionGoal && m_normal)
        {
            // bottleLv goes up on every bottle click, even in a column that already holds a
            // bottle, and that column's entry is overwritten. Bottles in column 4 and then column
            // 7 give bottles[4] = 1 and bottles[7] = 2, and another click in column 4 sets it to
            // 3.
            GetNewMission(index);
            bottleLv++;
            bottles[index % MAX_WIDTH] = bottleLv;
        }
    }
    #endregion 

    #region Load
    /// <summary>
    /// LoadMap reads from LevelProfileMaps, which only Load All fills. LoadMapAsset returns null
    /// when no profile has this level number, and then nothing is loaded.
    /// </summary>
    private void LoadMap(int level)
    {
        LevelProfile lv = LoadMapAsset(level);
        if (lv == null)
        {
            return;
        }
        // The editor works on copies, so edits and Reset leave the loaded profile as it was read.
        this.slots = (int[])lv.slot.Clone();
        this.chips = (int[])lv.chip.Clone();
        this.blocks = (int[])lv.block.Clone();
        this.webs = (int[])lv.web.Clone();
        this.ices = (int[])lv.Ices.Clone();
        this._powerup = (int[])lv.powerup.Clone();
        this.bats = (bool[])lv.bat.Clone();
        this.fixedBottles = (bool[])lv.fixedBottle.Clone();
        this.enemys = (int[])lv.enemy.Clone();
        this.bottles = (int[])lv.bottle.Clone();

        // bottleLv is not taken from the profile, so after a load it still holds the count from
        // before.
        this.edit_Move = lv.gameMode == GameMode.Move ? true : false;
        this.edit_Timer = lv.gameMode == GameMode.Timer ? true : false;

        // The previous level's target is cleared first, so only the loaded one stays set.
        edit_scoreTarget = edit_webTarget = edit_iceTarget = edit_EnemyTarget = edit_missionTarget = edit_collectionTarget = false;
        switch (lv.target)
        {
            case FieldTarget.Score:
                edit_scoreTarget = true;
                break;            
            case FieldTarget.Enemy:
                edit_EnemyTarget = true;
                break;
            case FieldTarget.Mission:
                edit_missionTarget = true;
                break;
            case FieldTarget.Web:
                edit_webTarget = true;
                break;
            case FieldTarget.Ice:
                edit_iceTarget = true;
                break;
            case FieldTarget.Collection:
                edit_collectionTarget = true;
                break;
        }
        // The loaded numbers are written back into the text fields, so a later Save parses them
        // again.
        this.stringLevel = lv.level.ToString();
        this.strMove = lv.moveCount.ToString();
        this.strTimer = lv.duraction.ToString();
        this.first = lv.firstStarScore.ToString();
        this.second = lv.secondStarScore.ToString();
        this.third = lv.thirdStarScore.ToString();
        this.strChipCount = lv.chipCount.ToString();
        this.edit_AddBooster = lv.addBooster;
        this.edit_Tutorial = lv.isTutorial;
        this.str_Tutorial = lv.strTutorial;

        strSpiderLv = lv.spiderAge.ToString();
        strFrogLv = lv.frogAge.ToString();
        strPenguineLv = lv.penguineAge.ToString();
        strTombLv = lv.tombAge.ToString();
        strNarrowLv = lv.narrowAge.ToString();

        // Only levels above 105 read a LevelInfo; for lower levels the colour counts, the ghost
        // and blast lists and the blast settings keep their earlier values. The lookup result is
        // used without a check, so such a level needs its info in LevelInfoMaps, which Load All
        // fills only for worlds other than "1".
        if (level > 105)
        {
            LevelInfo l = LoadInfoAsset(level);
            this.strRed = l.red.ToString();
            this.strGreen = l.green.ToString();
            this.strGray = l.gray.ToString();
            this.strYellow = l.yellow.ToString();
            this.strHat = l.hat.ToString();
            this.strBlue = l.blue.ToString();
            this.strCrystal = l.crystalball.ToString();
            this.strFire = l.fireball.ToString();
            this.strBook = l.book.ToString();
            // These are new lists, so later ghost and blast edits change the editor's lists rather
            // than the loaded LevelInfo.
            this.ghost = new List<int>(l.ghost);    
            this.blast = new List<int>(l.blast);
            
            strmin = l.min.ToString();
            strmax = l.max.ToString();
            strprobabilityBlast = l.probabilityBlast.ToString();
            strNarrowLimit = l.narrowLimit.ToString();
            strEggTurn = l.eggturn.ToString();
        }

        // The previous level's items go at once: Destroy waits for the frame's end, and
        // GenerateItem would reuse them until then.
        foreach (GameObject go in SlotList.Values)
        {
            while (go.transform.childCount > 0)
            {
                DestroyImmediate(go.transform.GetChild(0).gameObject);
            }
        }
        GenerateItem();
    }
    #endregion

    #region Save
    /// <summary>
    /// Builds both level objects from the current arrays and text fields and writes them. Each
    /// field goes through int.Parse, so one non-numeric field throws; because the profile file is
    /// written before the LevelInfo fields are parsed, a bad colour or blast field leaves the map
    /// saved and the info unsaved.
    /// </summary>
    private void SaveMap()
    {
        // Move wins if both mode flags are set in the same pass.
        GameMode gameMode = (edit_Move == true) ? GameMode.Move : GameMode.Timer;
        FieldTarget target = FieldTarget.Score;
        if (edit_webTarget)
        {
            target = FieldTarget.Web;
        }
        else if (edit_iceTarget)
        {
            target = FieldTarget.Ice;
        }
        else if (edit_EnemyTarget)
        {
            target = FieldTarget.Enemy;
        }
        else if (edit_missionTarget)
        {
            target = FieldTarget.Mission;
        }
        else if (edit_collectionTarget)
        {
            target = FieldTarget.Collection;
        }
        LevelProfile lvProfile = new LevelProfile(int.Parse(stringLevel),int.Parse(stringLevel), 9, 9, int.Parse(strChipCount), int.Parse(strMove), int.Parse(first), int.Parse(second), int.Parse(third), target, int.Parse(strTimer), slots, chips, webs, blocks,ices, _powerup, bats, gameMode,edit_AddBooster,bottleLv, bottles, enemys, int.Parse(strSpiderLv), int.Parse(strFrogLv), int.Parse(strPenguineLv), int.Parse(strTombLv), int.Parse(strNarrowLv), edit_Tutorial, str_Tutorial, fixedBottles);
        SaveMap(lvProfile);
        // LevelInfo uses the level field that OnGUI parses, which holds the same text as
        // stringLevel.
        LevelInfo lvInfo = new LevelInfo(level,int.Parse(strRed), int.Parse(strBlue), int.Parse(strGreen), int.Parse(strYellow), int.Parse(strGray), int.Parse(strHat), int.Parse(strCrystal), int.Parse(strFire), int.Parse(strBook), ghost, blast, int.Parse(strmin), int.Parse(strmax), int.Parse(strprobabilityBlast), int.Parse(strNarrowLimit), int.Parse(strEggTurn));
        // The LevelInfo is built on every save but written only above level 105, the same levels
        // for which LoadMap reads info.
        if (level > 105)
        {
            SaveInfoMap(lvInfo);
        }
    }

    /// <summary>
    /// Empties one cell in data and on screen. If a cell in any row of that column holds a bottle
    /// count, that column and the running bottleLv both return to 0, so the next bottle placed
    /// anywhere is numbered 1 even if other columns still hold counts.
    /// </summary>
    private void Clear(int index)
    {
        this.slots[index] = 0;
        this.blocks[index] = 0;
        this.webs[index] = 0;
        this.bats[index] = false;
        this.fixedBottles[index] = false;
        this.chips[index] = 0;
        this._powerup[index] = 0;
        this.enemys[index] = 0;
        this.ices[index] = 0;
        // List.Remove drops only the first match and does nothing when the index is absent.
        this.ghost.Remove(index);
        this.blast.Remove(index);
        if (bottles[index % MAX_WIDTH]>0)
        {
            bottles[index % MAX_WIDTH] = 0;
            bottleLv = 0;
        }
        GameObject go = SlotList[index.ToString()];
        go.GetComponent<SpriteRenderer>().sprite = sprites[0];

        // Destroy waits until the end of the frame, so childCount stays the same during the loop
        // and each child index stays valid.
        for (int i = 0; i < go.transform.childCount; i++)
        {
            Destroy(go.transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Empties every cell along with the ghost, blast and bottle data, and returns every slot to
    /// the normal sprite; the text fields, toggles and loaded level lists are left as they are.
    /// </summary>
    private void Reset()
    {
        for (int i = 0; i < (MAX_WIDTH * MAX_HEIGHT); i++)
        {
            this.slots[i] = 0;
            this.blocks[i] = 0;
            this.webs[i] = 0;
            this.bats[i] = false;
            this.fixedBottles[i] = false;
            this.chips[i] = 0;
            this._powerup[i] = 0;
            this.enemys[i] = 0;
            this.ices[i] = 0;
        }
        ghost.Clear();
        blast.Clear();
        for (int i = 0; i < MAX_WIDTH; i++)
        {
            bottles[i] = 0;
        }
        bottleLv = 0;
        foreach (KeyValuePair<string, GameObject> item in SlotList)
        {
            GameObject go = item.Value;
            go.GetComponent<SpriteRenderer>().sprite = sprites[0];

            for (int i = 0; i < go.transform.childCount; i++)
            {
                Destroy(go.transform.GetChild(i).gameObject);
            }
        }
    }

    /// <summary>
    /// Wraps the profile under the key "Map" and writes it as &lt;levelID&gt;.txt in
    /// Resources/Map/M_&lt;world&gt;. In the Unity editor, Application.dataPath is the Assets
    /// folder, so the file lands where Resources.LoadAll in LoadFiles looks; on Android it goes
    /// under persistentDataPath. The folder must already exist, or FileStream throws
    /// DirectoryNotFoundException.
    /// </summary>
    private void SaveMap(LevelProfile _levelProfile)
    {
        JSON js = new JSON();
        js["Map"] = _levelProfile;
        string jsonString = js.serialized;
        string level = _levelProfile.levelID.ToString();
        string path = string.Empty;
        
        if (Application.platform == RuntimePlatform.Android)
        {
            path = Application.persistentDataPath + "/Resources/Map/M_"+world+"/" + level + ".txt";
        }
        else
        {
            path = Application.dataPath + "/Resources/Map/M_" + world + "/" + level + ".txt";
        }
        // FileMode.Create replaces any existing file of the same name. GetBytes does not emit the
        // byte order mark that UTF8Encoding(true) enables, since only GetPreamble returns it, so
        // the file has none.
        using(FileStream fs = new FileStream(path,FileMode.Create,FileAccess.Write))
        {
            byte[] data = new UTF8Encoding(true).GetBytes(jsonString);
            fs.Write(data,0,data.Length);
        }      
    }
    /// <summary>
    /// Same as SaveMap(LevelProfile), but with the key "Info", the LevelInfo level number as the
    /// file name, and the Level/L_&lt;world&gt; folder.
    /// </summary>
    private void SaveInfoMap(LevelInfo _levelInfo)
    {
        JSON js = new JSON();
        js["Info"] = _levelInfo;
        string jsonString = js.serialized;
        string level = _levelInfo.level.ToString();
        string path = string.Empty;

        if (Application.platform == RuntimePlatform.Android)
        {
            path = Application.persistentDataPath + "/Resources/Level/L_" + world + "/" + level + ".txt";
        }
        else
        {
            path = Application.dataPath + "/Resources/Level/L_" + world + "/" + level + ".txt";
        }
        using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
        {
            byte[] data = new UTF8Encoding(true).GetBytes(jsonString);
            fs.Write(data, 0, data.Length);
        }      
    }
    #endregion

    #region Load&Get
    /// <summary>
    /// Returns at once while the lists fill over later frames, so pressing Load too soon may not
    /// find the level yet.
    /// </summary>
    private void LoadAllMapAsset(string mapPath, string infoPath)
    {
        StartCoroutine(LoadFiles(mapPath, infoPath));        
    }
    private IEnumerator LoadFiles(string mapPath, string infoPath)
    {
        TextAsset[] files = Resources.LoadAll<TextAsset>(mapPath);
        List<TextAsset> assetList = new List<TextAsset>(files);
        // Asset names must be integers. Sorting by value gives 1, 2, 10 rather than 1, 10, 2, and
        // a name that is not a number makes int.Parse throw inside the coroutine.
        assetList = assetList.OrderBy(asset => int.Parse(asset.name)).ToList();
        for (int i = 0; i < assetList.Count; i++)
        {
            string jsonString = assetList[i].text;
            JSON js = new JSON();
            js.serialized = jsonString;
            LevelProfile lv = (LevelProfile)js.ToJSON("Map");
            LevelProfileMaps.Add(lv);
            // Yields once per file, so a world of 100 maps takes about 100 frames to load.
            yield return null;
        }
        // No info files are read for world "1", so only other worlds can supply the LevelInfo that
        // LoadMap reads above level 105.
        if (world == "1")
        {
            yield break;
        }
        TextAsset[] infoFiles = Resources.LoadAll<TextAsset>(infoPath);
        List<TextAsset> infoAssetList = new List<TextAsset>(infoFiles);
        infoAssetList = infoAssetList.OrderBy(asset => int.Parse(asset.name)).ToList();
        for (int i = 0; i < infoAssetList.Count; i++)
        {
            string jsonString = infoAssetList[i].text;
            JSON js = new JSON();
            js.serialized = jsonString;
            LevelInfo info = (LevelInfo)js.ToJSON("Info");
            LevelInfoMaps.Add(info);
            yield return null;
        }
        yield return new WaitForSeconds(0.2f);
    }
    
    /// <summary>
    /// FirstOrDefault returns the earliest matching profile, or null when none has this level.
    /// </summary>
    private LevelProfile LoadMapAsset(int level)
    {
        return LevelProfileMaps.Where(lv => lv.level == level).FirstOrDefault();
    }

    /// <summary>
    /// Same lookup in the info list, returning null when no info has this level.
    /// </summary>
    private LevelInfo LoadInfoAsset(int level)
    {
        return LevelInfoMaps.Where(lv => lv.level == level).FirstOrDefault();
    }

    /// <summary>
    /// Each GetNew helper follows one pattern. It reuses the slot's child with the given name if
    /// there is one, otherwise takes a new object from ContainItemMap.main, then parents it under
    /// the slot at its centre and renames it so the next Find reuses it. This keeps at most one
    /// child of each kind per slot. Here id picks the chip colour sprite.
    /// </summary>
    private void GetNewChip(int Index, int id)
    {
        GameObject GOSlot = SlotList[Index.ToString()];
        GameObject chip;
        if (!GOSlot.transform.Find("Chip"))
        {
            chip = ContainItemMap.main.GetItem("SimpleChip");
        }
        else
        {
            chip = GOSlot.transform.Find("Chip").gameObject;
        }
        // worldPositionStays is true, so it is the next line that centres the object on the slot.
        chip.transform.SetParent(GOSlot.transform, true);
        chip.transform.localPosition = Vector3.zero;
        chip.GetComponent<SpriteRenderer>().sprite = chipSprites[id];
        chip.name = "Chip";
    }
    /// <summary>
    /// A power-up replaces the chip, so any Chip child is destroyed; Destroy takes effect only at
    /// the end of the frame.
    /// </summary>
    private void GetNewBook(int Index)
    {
        GameObject GOSlot = SlotList[Index.ToString()];

        if (GOSlot.transform.Find("Chip"))
        {
            GameObject chip = GOSlot.transform.Find("Chip").gameObject;
            Destroy(chip);
        }
        GameObject bomb;
        if (!GOSlot.transform.Find("BookBomb"))
        {
            bomb = ContainItemMap.main.GetItem("BookBomb");
        }
        else
        {
            bomb = GOSlot.transform.Find("BookBomb").gameObject;
        }
        bomb.transform.SetParent(GOSlot.transform, true);
        bomb.transform.localPosition = Vector3.zero;
        bomb.name = "BookBomb";
    }
    /// <summary>
    /// id indexes crystalSprites by chip colour, 0 to 5, the same as the chip it replaces.
    /// </summary>
    private GameObject GetNewCrystal(int Index, int id)
    {
        GameObject GOSlot = SlotList[Index.ToString()];

        if (GOSlot.transform.Find("Chip"))
        {
            GameObject chip = GOSlot.transform.Find("Chip").gameObject;
            Destroy(chip);
        }
        GameObject bomb;
        if (!GOSlot.transform.Find("CrystalBomb"))
        {
            bomb = ContainItemMap.main.GetItem("CrystalBomb");
        }
        else
        {
            bomb = GOSlot.transform.Find("CrystalBomb").gameObject;
        }
        bomb.transform.SetParent(GOSlot.transform,true);
        bomb.transform.localPosition = Vector3.zero;
        bomb.GetComponent<SpriteRenderer>().sprite = crystalSprites[id];
        bomb.name = "CrystalBomb";
        return bomb;
    }
    private void GetNewFire(int Index, int id)
    {
        GameObject GOSlot = SlotList[Index.ToString()];
        
        if (GOSlot.transform.Find("Chip"))
        {
            GameObject chip = GOSlot.transform.Find("Chip").gameObject;
            Destroy(chip);
        }
        GameObject bomb;
        if (!GOSlot.transform.Find("FireBomb"))
        { 
            bomb = ContainItemMap.main.GetItem("FireBomb");
        }
        else
        {
            bomb = GOSlot.transform.Find("FireBomb").gameObject;
        }
        bomb.transform.SetParent(GOSlot.transform, true);
        bomb.GetComponent<SpriteRenderer>().sprite = fireSprites[id];
        bomb.transform.localPosition = Vector3.zero;
        bomb.name = "FireBomb";
    }
    /// <summary>
    /// lv is the stored enemy value minus one and must fall within enemySprites.
    /// </summary>
    private GameObject GetNewEnemy(int Index, int lv)
    {
        GameObject GOSlot = SlotList[Index.ToString()];
        GameObject enemy;
        if (!GOSlot.transform.Find("Enemy"))
        {
            enemy = ContainItemMap.main.GetItem("Enemy");
        }
        else
        {
            enemy = GOSlot.transform.Find("Enemy").gameObject;
        }
        enemy.GetComponent<SpriteRenderer>().sprite = enemySprites[lv];
        enemy.transform.SetParent(GOSlot.transform, true);
        enemy.transform.localPosition = Vector3.zero;
        enemy.name = "Enemy";
        return enemy;
    }
    private void GetNewBat(int Index)
    {
        GameObject GOSlot = SlotList[Index.ToString()];
        GameObject bat;
        if (!GOSlot.transform.Find("Bat"))
        {
            bat = ContainItemMap.main.GetItem("Bat");
        }
        else
        {
            bat = GOSlot.transform.Find("Bat").gameObject;
        }
        bat.transform.SetParent(GOSlot.transform, true);
        bat.transform.localPosition = Vector3.zero;
        bat.name = "Bat";
    }

    private void GetNewGhost(int Index)
    {
        GameObject GOSlot = SlotList[Index.ToString()];
        GameObject ghost;
        if (!GOSlot.transform.Find("Ghost"))
        {
            ghost = ContainItemMap.main.GetItem("Ghost");
        }
        else
        {
            ghost = GOSlot.transform.Find("Ghost").gameObject;
        }
        ghost.transform.SetParent(GOSlot.transform, true);
        ghost.transform.localPosition = Vector3.zero;
        ghost.name = "Ghost";
    }
    
    private void GetNewBlast(int Index)
    {
        GameObject GOSlot = SlotList[Index.ToString()];
        GameObject blastObj;
        if (!GOSlot.transform.Find("Blast"))
        {
            blastObj = ContainItemMap.main.GetItem("Blast");
        }
        else
        {
            blastObj = GOSlot.transform.Find("Blast").gameObject;
        }
        blastObj.transform.SetParent(GOSlot.transform, true);
        blastObj.transform.localPosition = Vector3.zero;
        blastObj.name = "Blast";
    }

    /// <summary>
    /// lv is the stored block value minus one; a value outside blockSprites throws
    /// IndexOutOfRangeException before the object is parented.
    /// </summary>
    private void GetNewBlock(int Index, int lv)
    {
        GameObject GOSlot = SlotList[Index.ToString()];
        GameObject block;
        if (!GOSlot.transform.Find("Block"))
        {
            block = ContainItemMap.main.GetItem("Block");
        }
        else
        {
            block = GOSlot.transform.Find("Block").gameObject;
        }
        block.GetComponent<SpriteRenderer>().sprite = blockSprites[lv];
        block.transform.SetParent(GOSlot.transform, true);
        block.transform.localPosition = Vector3.zero;
        block.name = "Block";
    }
    private void GetNewWeb(int Index, int lv)
    {
        GameObject GOSlot = SlotList[Index.ToString()];
        GameObject web;
        if (!GOSlot.transform.Find("Web"))
        {
            web = ContainItemMap.main.GetItem("Web");
        }
        else
        {
            web = GOSlot.transform.Find("Web").gameObject;
        }
        web.GetComponent<SpriteRenderer>().sprite = webSprites[lv];
        web.transform.SetParent(GOSlot.transform, true);
        web.transform.localPosition = Vector3.zero;
        web.name = "Web";
    }
    private void GetNewIce(int Index, int lv)
    {
        GameObject GOSlot = SlotList[Index.ToString()];
        GameObject ice;
        if (!GOSlot.transform.Find("Ice"))
        {
            ice = ContainItemMap.main.GetItem("Ice");
        }
        else
        {
            ice = GOSlot.transform.Find("Ice").gameObject;
        }
        ice.GetComponent<SpriteRenderer>().sprite = iceSprites[lv];
        ice.transform.SetParent(GOSlot.transform, true);
        ice.transform.localPosition = Vector3.zero;
        ice.name = "Ice";
    }
    private void GetNewFixedBottle(int Index)
    {
        GameObject GOSlot = SlotList[Index.ToString()];
        GameObject fixedBottle;
        if (!GOSlot.transform.Find("Fixed"))
        {
            fixedBottle = ContainItemMap.main.GetItem("Fixed");
        }
        else
        {
            fixedBottle = GOSlot.transform.Find("Fixed").gameObject;
        }
        
        fixedBottle.transform.SetParent(GOSlot.transform, true);
        fixedBottle.transform.localPosition = Vector3.zero;
        fixedBottle.name = "Fixed";
    }
    /// <summary>
    /// Unlike the other helpers, this one returns early and leaves an existing Bottle child as it
    /// is.
    /// </summary>
    private void GetNewMission(int Index)
    {
        GameObject GOSlot = SlotList[Index.ToString()];

        if (GOSlot.transform.Find("Bottle")) { return; }

        GameObject bottle = ContainItemMap.main.GetItem("Bottle");
        bottle.transform.SetParent(GOSlot.transform, true);
        bottle.transform.localPosition = Vector3.zero;
        bottle.name = "Bottle";
    }
    
    /// <summary>
    /// slots[Index] must be 0, 1 or 2, the range of the sprites array.
    /// </summary>
    private void GetNewSlot(int Index)
    {
        GameObject GOSlot = SlotList[Index.ToString()];
        GOSlot.GetComponent<SpriteRenderer>().sprite = sprites[slots[Index]];
    }
    #endregion
    #region Generate
    /// <summary>
    /// Redraws every cell's tile, then adds children layer by layer from the arrays. Stored levels
    /// are reduced by one to get sprite indices, and power-ups take their colour from chips. Ghost
    /// and blast cells are not drawn here.
    /// </summary>
    private void GenerateItem()
    {
        for (int i = 0; i < MAX_WIDTH * MAX_HEIGHT; i++)
        {
            GetNewSlot(i);
        }
        // Chips are drawn only while the Tutorial toggle is on.
        if (edit_Tutorial)
        {
            for (int i = 0; i < MAX_WIDTH * MAX_HEIGHT; i++)
            {
                if (chips[i] > 0)
                {
                    GetNewChip(i, chips[i]);
                }
            }
        }
        for (int i = 0; i < MAX_WIDTH * MAX_HEIGHT; i++)
        {
            if (blocks[i] > 0)
            {
                GetNewBlock(i, blocks[i] - 1);
            }
        }
        for (int i = 0; i < MAX_WIDTH * MAX_HEIGHT; i++)
        {
            if (webs[i] > 0)
            {
                GetNewWeb(i, webs[i] - 1);
            }
        }
        for (int i = 0; i < MAX_WIDTH * MAX_HEIGHT; i++)
        {
            if (ices[i] > 0)
            {
                GetNewIce(i, ices[i] - 1);
            }
        }
        for (int i = 0; i < MAX_WIDTH * MAX_HEIGHT; i++)
        {
            if (bats[i])
            {
                GetNewBat(i);
            }
        }
        for (int i = 0; i < MAX_WIDTH * MAX_HEIGHT; i++)
        {
            if (enemys[i] > 0)
            {
                GetNewEnemy(i, enemys[i] - 1);
            }
        }

        for (int i = 0; i < MAX_WIDTH * MAX_HEIGHT; i++)
        {
            if (fixedBottles[i])
            {
                GetNewFixedBottle(i);
            }
        }
        // Fire, crystal and book each destroy a Chip child drawn earlier, so a power-up cell ends
        // up showing only the power-up.
        for (int i = 0; i < MAX_WIDTH * MAX_HEIGHT; i++)
        {
            if (_powerup[i] > 0)
            {
                switch (_powerup[i])
                {
                    case 1:
                        GetNewFire(i, chips[i]);
                        break;
                    case 2:
                        GetNewCrystal(i, chips[i]);
                        break;
                    case 3:
                        GetNewBook(i);
                        break;
                }
            }
        }
        // bottles has one entry per column, and its index i is passed as a cell index, so each
        // bottle is drawn in the top row: bottles[4] > 0 puts it in cell 4.
        for (int i = 0; i < MAX_HEIGHT; i++)
        {
            if (bottles[i] > 0)
            {
                GetNewMission(i);
            }
        }        
    }

    /// <summary>
    /// Lays out the board with i as the row and j as the column. Cell i * 9 + j sits at x = 0.8 *
    /// j, y = -0.8 * i, so cell 21 (row 2, column 3) is at (2.4, -1.6), below and to the right of
    /// the parentItems origin.
    /// </summary>
    private void GenerateSlot()
    {
        for (int i = 0; i < MAX_WIDTH; i++)
        {
            for (int j = 0; j < MAX_HEIGHT; j++)
            {
                Vector3 tilePos = new Vector3();
                tilePos.y = -slotoffset * i;
                tilePos.x = slotoffset * j;
                GameObject go = ContainItemMap.main.GetItem("Slot");
                // With worldPositionStays false, the pooled object keeps its local values, and the
                // next line then overrides its position.
                go.transform.SetParent(parentItems, false);
                go.transform.localPosition = tilePos;
                go.name = ((MAX_WIDTH * i) + j).ToString();
                // Dictionary.Add throws on a duplicate name, so GenerateSlot can run only once per
                // component.
                SlotList.Add(go.name, go);
            }
        }
    }
    #endregion
}
