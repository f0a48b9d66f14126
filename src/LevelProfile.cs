/*
 * Holds one level's settings and cell layers, and turns them into and out of a JSON object with
 * one key per field, named as the field is. The two explicit casts mirror each other, so GetClone
 * can copy a profile by casting it to JSON and back. Enums travel as their integer values and come
 * back through a cast of that integer. A field added here must go into the constructor, into both
 * casts, and into the same place in the argument list, or it is lost on every save, load and
 * clone.
 */
using OnePF;

/// <summary>
/// One level's map as MapEditor saves it. Cell arrays hold width * height entries indexed
/// y * width + x; bottle holds one entry per column.
/// </summary>
[System.Serializable]
public class LevelProfile
{
    public int levelID;
    /// <summary>
    /// The number SessionAssistant reports to the level map on a win and records as the lost level
    /// for the pack offers; levelID is carried through saving beside it.
    /// </summary>
    public int level;
    public int width;
    public int height;
    public int chipCount;
    /// <summary>
    /// Copied into SessionAssistant.movesCount in Awake and used as the limit when gameMode is not
    /// Timer.
    /// </summary>
    public int moveCount;
    /// <summary>
    /// firstStarScore is the least score that wins. A win adds a star for a score strictly above
    /// secondStarScore and another strictly above thirdStarScore: with 1000, 2000 and 3000, a score
    /// of 2000 gives one star and 2500 gives two.
    /// </summary>
    public int firstStarScore;
    public int secondStarScore;
    public int thirdStarScore;
    /// <summary>
    /// SessionAssistant treats Score and EAT_5_SNAILS as goals won by score alone. Every other
    /// value is a clearing goal that GoalDone checks.
    /// </summary>
    public FieldTarget target;
    /// <summary>
    /// Seconds of a Timer level, copied into SessionAssistant.timeLeft in Awake. The spelling is
    /// also the JSON key, so renaming the field needs the key kept.
    /// </summary>
    public int duraction;
    public int[] slot;
    public int[] chip;
    public int[] web;
    public int[] block;
    public int[] Ices;
    public int[] powerup;
    public bool[] bat;
    /// <summary>
    /// Step, Move and ORDER are all 0, so a loaded 0 equals any of the three; SessionAssistant
    /// counts only Timer (1) as timed.
    /// </summary>
    public GameMode gameMode;
    public bool addBooster;
    public int bottleLv;
    public int[] bottle;
    public int[] enemy;
    public int spiderAge;
    public int frogAge;
    public int penguineAge;
    public int tombAge;
    public int narrowAge;
    public bool isTutorial;
    public string strTutorial;
    public bool[] fixedBottle;

    /// <summary>
    /// Each argument goes straight into the field of the same name, with no checks and no copying,
    /// so the arrays stay shared with the caller.
    /// </summary>
    public LevelProfile(int levelID, int level, int width, int height, int chipCount, int moveCount,
                        int firstStarScore, int secondStarScore, int thirdStarScore, FieldTarget target,
                        int duraction, int[] slot, int[] chip, int[] web, int[] block, int[] Ices,
                        int[] powerup, bool[] bat, GameMode gameMode, bool addBooster, int bottleLv,
                        int[] bottle, int[] enemy, int spiderAge, int frogAge, int penguineAge,
                        int tombAge, int narrowAge, bool isTutorial, string strTutorial, bool[] fixedBottle) {
        this.levelID = levelID;
        this.level = level;
        this.width = width;
        this.height = height;
        this.chipCount = chipCount;
        this.moveCount = moveCount;
        this.firstStarScore = firstStarScore;
        this.secondStarScore = secondStarScore;
        this.thirdStarScore = thirdStarScore;
        this.target = target;
        this.duraction = duraction;
        this.slot = slot;
        this.chip = chip;
        this.web = web;
        this.block = block;
        this.Ices = Ices;
        this.powerup = powerup;
        this.bat = bat;
        this.gameMode = gameMode;
        this.addBooster = addBooster;
        this.bottleLv = bottleLv;
        this.bottle = bottle;
        this.enemy = enemy;
        this.spiderAge = spiderAge;
        this.frogAge = frogAge;
        this.penguineAge = penguineAge;
        this.tombAge = tombAge;
        this.narrowAge = narrowAge;
        this.isTutorial = isTutorial;
        this.strTutorial = strTutorial;
        this.fixedBottle = fixedBottle;
    }

    /// <summary>
    /// A copy through the JSON form, with new arrays, so boosters placed on the clone leave the
    /// loaded level untouched.
    /// </summary>
    public LevelProfile GetClone() {
        // The copy is only as complete as the two casts: a field written but not read, or read but
        // not written, comes back from GetClone as its default.
        return (LevelProfile)(JSON)this;
    }

    // Convert LevelProfile to JSON
    public static explicit operator JSON(LevelProfile value) {
        // Key names must match those the reverse cast reads, spelling included ("duraction",
        // "Ices"). A key renamed on one side only stops that value from being read back.
        JSON js = new JSON();
        js["levelID"] = value.levelID;
        js["level"] = value.level;
        js["width"] = value.width;
        js["height"] = value.height;
        js["chipCount"] = value.chipCount;
        js["moveCount"] = value.moveCount;
        js["firstStarScore"] = value.firstStarScore;
        js["secondStarScore"] = value.secondStarScore;
        js["thirdStarScore"] = value.thirdStarScore;
        // Written as an int so that the reverse cast can turn the number back into the enum; for
        // example, 6 comes back as EAT_5_SNAILS.
        js["target"] = (int)value.target;
        js["duraction"] = value.duraction;
        js["slot"] = value.slot;
        js["chip"] = value.chip;
        js["web"] = value.web;
        js["block"] = value.block;
        js["Ices"] = value.Ices;
        js["powerup"] = value.powerup;
        js["bat"] = value.bat;
        js["gameMode"] = (int)value.gameMode;
        js["addBooster"] = value.addBooster;
        js["bottleLv"] = value.bottleLv;
        js["bottle"] = value.bottle;
        js["enemy"] = value.enemy;
        js["spiderAge"] = value.spiderAge;
        js["frogAge"] = value.frogAge;
        js["penguineAge"] = value.penguineAge;
        js["tombAge"] = value.tombAge;
        js["narrowAge"] = value.narrowAge;
        js["isTutorial"] = value.isTutorial;
        js["strTutorial"] = value.strTutorial;
        js["fixedBottle"] = value.fixedBottle;
        return js;
    }

    // Convert JSON to LevelProfile
    public static explicit operator LevelProfile(JSON value) {
        // Arguments must follow the constructor's parameter order exactly. Most of them are ints,
        // so two swapped lines would still compile and quietly exchange the values of two fields.
        return new LevelProfile(
            value.ToInt("levelID"),
            value.ToInt("level"),
            value.ToInt("width"),
            value.ToInt("height"),
            value.ToInt("chipCount"),
            value.ToInt("moveCount"),
            value.ToInt("firstStarScore"),
            value.ToInt("secondStarScore"),
            value.ToInt("thirdStarScore"),
            (FieldTarget)value.ToInt("target"),
            value.ToInt("duraction"),
            value.ToArray<int>("slot"),
            value.ToArray<int>("chip"),
            value.ToArray<int>("web"),
            value.ToArray<int>("block"),
            value.ToArray<int>("Ices"),
            value.ToArray<int>("powerup"),
            value.ToArray<bool>("bat"),
            (GameMode)value.ToInt("gameMode"),
            value.ToBoolean("addBooster"),
            value.ToInt("bottleLv"),
            value.ToArray<int>("bottle"),
            value.ToArray<int>("enemy"),
            value.ToInt("spiderAge"),
            value.ToInt("frogAge"),
            value.ToInt("penguineAge"),
            value.ToInt("tombAge"),
            value.ToInt("narrowAge"),
            value.ToBoolean("isTutorial"),
            value.ToString("strTutorial"),
            value.ToArray<bool>("fixedBottle")
        );
    }
}
