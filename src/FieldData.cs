/*
 * Keeps the player's profile in a scene singleton: coins, lives, spin, owned boosters, the
 * level-to-booster rewards still open and the levels that show a tutorial. Awake reads it through
 * LoadData, which builds defaults when nothing is stored or parses the JSON string under the
 * GameData key, then writes it back at once. Methods changing coins, lives, spins or rewards call
 * SaveGameData themselves, while AddBooster, DecreaseBooster and RemoveTutorial only change
 * memory. The three small classes at the end convert to and from JSON and compare by one key,
 * which the list lookups here depend on.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Collections;
using OnePF;

public class FieldData : MonoBehaviour
{
    public static FieldData main = null;

    /// <summary>
    /// Starting coins for a new profile.
    /// </summary>
    public const int MAX_COIN=200;

    public int coin;
    public int live;
    public List<BoosterObj> boosters;
    public string id;
    public string username;
    public int TotalDay;
    public int spin;

    /// <summary>
    /// Loss tracking written by AddTimeLose and cleared by ResetAdsDetect: Level_Flag holds the
    /// level, Number_Flag the losses counted on it, and Limit_Flag is reset to 0 when the level
    /// changes.
    /// </summary>
    public static int Level_Flag;
    public static int Number_Flag;
    public static int Limit_Flag;
    public static int L_TIME;


    public List<RewardObj> rewards;
    public List<int> tutorials;
    
    public static bool unable;

    private void Awake()
    {
        // The first instance becomes main; later copies destroy their own GameObject.
        if (main)
        {
            DestroyImmediate(this.gameObject);
        }
        else
        {
            main = this;
        }
        // LoadData below overwrites live again with the stored or default value.
        live = PlayerPrefs.GetInt("LifeCounter", 5);
        LoadData();
        unable = false;
    }

	// Use this for initialization
	void Start ()
	{
        DataAssistant.main.Initialize();
	}

	// Update is called once per frame
	void Update ()
	{

	}

    public void LoadData()
    {
        TotalDay = PlayerPrefs.GetInt("TotalDay", 0);
        string gameDataUser = PlayerPrefs.GetString("GameData", string.Empty);

        if (gameDataUser == string.Empty)
        {
            // New profile: random id 0..999 with a name built from it, MAX_COIN coins, 5 lives and
            // 1 spin.
            id = UnityEngine.Random.Range(0, 1000).ToString();
            username = "User" + id;
            coin = MAX_COIN;
            live = 5;
            spin = 1;
            boosters = new List<BoosterObj>();
            // Each entry pairs a level with the booster id granted there; enableReward and
            // RemoveReward look entries up by level.
            rewards = new List<RewardObj>()
            {
                new RewardObj(6, ConstantObj.MagicBroom),
                new RewardObj(7, ConstantObj.FreeMove),
                new RewardObj(8, ConstantObj.MagicWand),
                new RewardObj(9, ConstantObj.MagicBat),
                new RewardObj(44, ConstantObj.MagicBook),
                new RewardObj(47, ConstantObj.LuckyWheel),
                new RewardObj(54, ConstantObj.MagicBook),
                new RewardObj(68, ConstantObj.MagicWand),
                new RewardObj(86, ConstantObj.MagicWizard)
            };
            tutorials = new List<int> { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 15, 26 };
        }
        else
        {
            JSON json = new JSON();
            json.serialized = gameDataUser;
            id = json.ToString("id");
            username = json.ToString("username");
            coin = json.ToInt("coin");
            live = json.ToInt("live");
            spin = json.ToInt("spin");
            boosters = new List<BoosterObj>(BoosterObj.Array(json.ToArray<JSON>("boosters")));
            rewards = new List<RewardObj>(RewardObj.Array(json.ToArray<JSON>("rewards")));
            tutorials = new List<int>(json.ToArray<int>("tutorials"));
        }

        // Saving right after loading stores the defaults on first run, so the next LoadData takes
        // the parse branch.
        SaveGameData();
    }

    public void SaveGameData()
    {
        JSON json = new JSON();
        json["id"] = id;
        json["username"] = username;
        json["coin"] = coin;
        // Lives are written from LivesUtil.LifeCounter, not from the live field.
        json["live"] = LivesUtil.LifeCounter;
        json["spin"] = spin;
        // The lambdas rely on the implicit JSON conversions of BoosterObj and RewardObj.
        json["boosters"] = System.Array.ConvertAll<BoosterObj, JSON>(boosters.ToArray(), b => b);
        json["rewards"] = System.Array.ConvertAll<RewardObj, JSON>(rewards.ToArray(), rw => rw);
        json["tutorials"] = tutorials.ToArray();
        string sData = json.serialized;
        PlayerPrefs.SetString("GameData", sData);
    }

    /// <summary>
    /// Because BoosterObj.Equals compares only id, an owned booster with the same id is replaced by
    /// one holding the sum: owning 3 and adding 2 leaves 5. Nothing is saved here.
    /// </summary>
    public void AddBooster(BoosterObj booster)
    {
        int index = -1;
        index = boosters.IndexOf(booster);
        if(index != -1)
        {
            int number = boosters[index].number + booster.number;
            boosters[index] = new BoosterObj(booster.id, number);
        }
        else
        {
            boosters.Add(booster);
        }

        // Only these three ids post UpdateInfo, with the id under key "0".
        if(booster.id == ConstantObj.MagicBook || booster.id == ConstantObj.MagicCombo || booster.id == ConstantObj.MagicBat)
        {
            Hashtable arg = new Hashtable();
            arg.Add("0", booster.id);
            NotificationCenter.DefaultCenter.PostNotification(this, "UpdateInfo", arg);
        }
    }


    /// <summary>
    /// The id only gates negative values; RewardObj.Equals compares lv, so the entry removed is the
    /// one for the current level whatever booster it holds.
    /// </summary>
    public void RemoveReward(int id)
    {
        if (id < 0)
        {
            return;
        }
        Debug.Log("Remove: " + id);
        int level = DataAssistant.main.levelProfile.level;
        rewards.Remove(new RewardObj(level, id));
        SaveGameData();
    }

    public void BuyRewardDaily()
    {
        // New total: the pack's total minus the day reached plus 30, so 30 - 10 + 30 = 50; the
        // value goes to SupportDailyPack, the field and PlayerPrefs, and the start time is stored
        // as a string.
        TotalDay = SupportDailyPack.main.TotalDay - SupportDailyPack.main.currentDay + 30;
        SupportDailyPack.main.TotalDay = TotalDay;
        PlayerPrefs.SetInt("TotalDay", TotalDay);
        PlayerPrefs.SetString("Time_StartRewardDaily", UnbiasedTime.Instance.Now().ToString());
        NotificationCenter.DefaultCenter.PostNotification(this, "BuyRewardDaily", null);
    }

    /// <summary>
    /// Returns -1 when the booster is not owned, apart from any owned count.
    /// </summary>
    public int getBooster(int id)
    {
        int index = boosters.FindIndex(b => b.id == id);
        if (index == -1)
        {
            return -1;
        }
        return boosters[index].number;
    }

    public void AddCoin(int _coin)
    {
        coin += _coin;
        SaveGameData();
    }

    /// <summary>
    /// Assigns the given count rather than adding it, mirrors it to FreeCoinLuckyUtils only while
    /// the Menu scene is current, and sets the separate spin key to 1.
    /// </summary>
    public void AddSpin(int spin)
    {
        this.spin = spin;
        if(LoadingScene.CURRENT_SCENE == "Menu")
        {
            FreeCoinLuckyUtils.main.spin = spin;
        }
        PlayerPrefs.SetInt("spin", 1);
        SaveGameData();
    }

    /// <summary>
    /// The argument is not used; spins drop to 0.
    /// </summary>
    public void SubSpin(int spin)
    {
        this.spin = 0;
        SaveGameData();
    }

    /// <summary>
    /// Returns -1 when the id is not owned or fewer are owned than requested, otherwise the count
    /// left; at 0 the entry is removed by id. Owning 3 and using 1 returns 2. Nothing is saved.
    /// </summary>
    public int DecreaseBooster(BoosterObj booster)
    {
        int index = -1;

        index = boosters.IndexOf(booster);
        if(index == -1)
        {
            return -1; // if not exist booster
        }
        if (boosters[index].number < booster.number)
        {
            return -1; // if number < booster
        }
        int number = boosters[index].number - booster.number;
        if(number != 0)
        {
            boosters[index].number = number;
            return number;
        }
        else
        {
            boosters.Remove(booster);
            return 0;
        }
    }

    /// <summary>
    /// Drops the level from the tutorial list only when no booster with boosterObj's id is owned
    /// and level is the one being played; not saved here.
    /// </summary>
    public void RemoveTutorial(int level, BoosterObj boosterObj)
    {
        if (tutorials.Contains(level) && !boosters.Contains(boosterObj) && level == DataAssistant.main.levelProfile.level)
        {
            tutorials.Remove(level);
        }
    }

    /// <summary>
    /// With the FreeLive key set to 1 no life is taken.
    /// </summary>
    public void SubtractLive()
    {
        if (PlayerPrefs.GetInt("FreeLive", 0) == 1)
        {
            return;
        }
        LivesUtil.LifeCounter -= 1;
        AddTimeLose();
        UpdateLive(LivesUtil.LifeCounter);
    }

    /// <summary>
    /// Does nothing unless both ClassifyAssistant values are nonzero. Losing level 12 twice in a
    /// row gives Number_Flag 2; a loss on another level restarts the count at 1 for that level.
    /// </summary>
    private static void AddTimeLose()
    {
        print("addtimelose:" + ClassifyAssistant.main.LOSE_VIDEO + ":" + ClassifyAssistant.main.LoseTimesToWatchVideo);
        if (ClassifyAssistant.main.LOSE_VIDEO == 0 || ClassifyAssistant.main.LoseTimesToWatchVideo == 0)
        {
            return;
        }
        print("add time lose success");
        if (Level_Flag == DataAssistant.main.levelProfile.level)
        {
            Number_Flag++;
        }
        else
        {
            Level_Flag = DataAssistant.main.levelProfile.level;
            Number_Flag = 1;
            Limit_Flag = 0;
        }
    }

    private static void ResetAdsDetect()
    {
        Limit_Flag = 0;
        Number_Flag = 0;
        Level_Flag = 0;
    }

    /// <summary>
    /// Besides storing the count, stamps the current unbiased time and zeroes RunningGameTimeToAdd,
    /// then saves the profile.
    /// </summary>
    public void UpdateLive(int number)
    {
        live = number;
        LivesUtil.LifeCounter = number;
        PlayerPrefs.SetInt("LifeCounter", live);
        PlayerPrefs.SetString("TimeSpent_OnApplicationPause", UnbiasedTime.Instance.Now().ToString());
        PlayerPrefs.SetInt("RunningGameTimeToAdd", 0);
        SaveGameData();
    }

    /// <summary>
    /// Booster id of the first reward for the current level, or -1 when none is left.
    /// </summary>
    public int enableReward()
    {
        foreach(RewardObj r in rewards)
        {
            if (r.lv == DataAssistant.main.levelProfile.level)
            {
                return r.booster;
            }
        }
        return -1;
    }

    public bool isTutorial()
    {
        if (!tutorials.Contains(DataAssistant.main.levelProfile.level))
        {
            return false;
        }
        return true;
    }
}

public class BoosterObj
{
    public int id;
    public int number;

    public BoosterObj(int id, int number)
    {
        this.id = id;
        this.number = number;
    }

    public BoosterObj()
    {
        this.id = 0;
        this.number = 0;
    }

    public static implicit operator JSON(BoosterObj value)
    {
        return new JSON() { ["id"] = value.id, ["number"] = value.number};
    }
    public static explicit operator BoosterObj(JSON value)
    {
        return new BoosterObj(value.ToInt("id"), value.ToInt("number"));
    }

    public static BoosterObj[] Array(JSON[] array)
    {
        List<BoosterObj> result = new List<BoosterObj>();
        for (int i = 0; i < array.Length; i++)
        {
            result.Add((BoosterObj)array[i]);
        }
        return result.ToArray();
    }

    /// <summary>
    /// Equality uses id alone, so List.IndexOf, Contains and Remove match any BoosterObj with the
    /// same id regardless of number.
    /// </summary>
    public override bool Equals(object obj)
    {
        if(obj == null)
        {
            return false;
        } else
        {
            BoosterObj compareObj = (BoosterObj)obj;
            if(id == compareObj.id)
            {
                return true;
            } else
            {
                return false;
            }
            
        }
    }
}

public class LevelObj
{
    public int lv;
    public int star;
    public int highScore;

    public LevelObj(int lv, int star, int highScore)
    {
        this.lv = lv;
        this.star = star;
        this.highScore = highScore;
    }

    public static implicit operator JSON(LevelObj value)
    {
        return new JSON() { ["lv"] = value.lv, ["star"] = value.star, ["highScore"] = value.highScore };
    }

    public static explicit operator LevelObj(JSON value)
    {
        return new LevelObj(value.ToInt("lv"), value.ToInt("star"), value.ToInt("highScore"));
    }

    public static LevelObj[] Array(JSON[] array)
    {
        List<LevelObj> result = new List<LevelObj>();
        for (int i = 0; i < array.Length; i++)
        {
            result.Add((LevelObj)array[i]);
        }
        return result.ToArray();
    }

    /// <summary>
    /// Matches on lv alone, which lets FieldLevel find a stored level by its number.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        else
        {
            LevelObj compareObj = (LevelObj)obj;
            if (lv == compareObj.lv)
            {
                return true;
            }
            else
            {
                return false;
            }

        }
    }
}

public class RewardObj
{
    public int lv;
    public int booster;

    public RewardObj(int lv, int booster)
    {
        this.lv = lv;
        this.booster = booster;
    }

    public static implicit operator JSON(RewardObj value)
    {
        return new JSON() { ["lv"] = value.lv, ["booster"] = value.booster };
    }

    public static explicit operator RewardObj(JSON value)
    {
        return new RewardObj(value.ToInt("lv"), value.ToInt("booster"));
    }

    public static RewardObj[] Array(JSON[] array)
    {
        List<RewardObj> result = new List<RewardObj>();
        for (int i = 0; i < array.Length; i++)
        {
            result.Add((RewardObj)array[i]);
        }
        return result.ToArray();
    }

    /// <summary>
    /// Matches on lv alone, so List.Remove takes the first entry of that level.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        else
        {
            RewardObj compareObj = (RewardObj)obj;
            if (lv == compareObj.lv)
            {
                return true;
            }
            else
            {
                return false;
            }

        }
    }
}
