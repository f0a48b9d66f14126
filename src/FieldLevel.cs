/*
 * A scene singleton keeps one LevelObj per completed level in PlayerPrefs under GameLevel as a
 * JSON array and sets level to the entry count. CompleteLevel adds or improves an entry and saves,
 * UpdateWorld turns the entry count into a world number, and a hidden button counter with a text
 * field can replace the whole list with generated entries.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;
using OnePF;
using GameSparks.Api.Responses;
using GameSparks.Core;

/// <summary>
/// Saves level progress locally: the stars and high score of each level the user has played
/// </summary>
public class FieldLevel : MonoBehaviour
{
    public static FieldLevel main;
    public int level;
    public bool isRecord;

    public GameObject hackText;
    public GameObject reporterObject;

    public List<LevelObj> levels;

    private int count = 0;
    private int hackLv = 11;

    public List<int> max_levels = new List<int>()
    {
        105, 265, 430, 701
    };

    private void Awake()
    {
        if (main)
        {
            DestroyImmediate(this.gameObject);
        }
        else
        {
            main = this;
        }
        LoadData();
    }

    private void LoadData()
    {
        string gameLevel = PlayerPrefs.GetString("GameLevel", string.Empty);
        if (gameLevel == string.Empty)
        {
            level = 1;
            levels = new List<LevelObj>();
        }
        else
        {
            JSON json = new JSON();
            json.serialized = gameLevel;
            levels = new List<LevelObj>(LevelObj.Array(json.ToArray<JSON>("levels")));
            // level is the entry count, which equals the highest level only while levels are
            // cleared in order.
            level = levels.Count;
        }

        SaveLevel();
    }

    public void CompleteLevel(LevelObj levelObj)
    {
        // A result with no stars is not recorded.
        if (levelObj.star == 0)
        {
            return;
        }
        // Contains uses LevelObj.Equals, matching by lv.
        if (!levels.Contains(levelObj))
        {
            LevelButtonMap.newFlag = true;
            levels.Add(levelObj);
            level = levels.Count;

            FieldAchievement.main.UpdateStar(levelObj.star);
            isRecord = true;
        }
        else
        {
            int index = levels.IndexOf(levelObj);
            // A replay replaces the entry only on a higher score, taking its stars with it.
            if (index >= 0 && levels[index].highScore < levelObj.highScore)
            {
                levels[index] = levelObj;
                isRecord = true;
            }
        }

        // These are the last levels of worlds 1 to 4, the counts at which UpdateWorld moves on.
        if (level == 700 || level == 430 || level == 265 || level == 105)
        {
            LevelButtonMap.completeFlag = true;
        }
        SaveLevel();
    }

    public void SaveLevel()
    {
        JSON json = new JSON();
        json["levels"] = System.Array.ConvertAll<LevelObj, JSON>(levels.ToArray(), lv => lv);
        string sLevel = json.serialized;
        PlayerPrefs.SetString("GameLevel", sLevel);
    }

    /// <summary>
    /// Returns the last stored entry, so the list must not be empty.
    /// </summary>
    public LevelObj getHeightScore()
    {
        return levels[levels.Count - 1];
    }

    public int getScore()
    {
        int highScore = 0;
        for(int i = 0; i < levels.Count; i++)
        {
            highScore += levels[i].highScore;
        }
        return highScore;
    }

    /// <summary>
    /// Yields once, then replaces all entries with n levels of 1 star and 3000 points; n = 11 gives
    /// levels 1..11, level 11 and world 1.
    /// </summary>
    private IEnumerator InitializeForCheat(int n)
    {
        yield return new WaitForSeconds(0f);
        levels.Clear();
        for (int i = 0; i < n; i++)
        {
            levels.Add(new LevelObj(i + 1, 1, 3000));
        }
        level = levels.Count;
        SaveLevel();
        UpdateWorld();
        DataAssistant.main.LoadAllMapAsset();
    }

    /// <summary>
    /// BtnCheat adds 5 and any other button subtracts 2: two BtnCheat presses then one other reach
    /// 8 and show the text field, while three of each reach 9 and post SetMoney with 10000.
    /// </summary>
    public void ClickOnCheat(GameObject go)
    {
        if(go.name == "BtnCheat")
        {
            count += 5;
        } else
        {
            count -= 2;
        }

        if (count % 10 == 8 && count < 90)
        {
            hackText.SetActive(true);
        }
        if (count % 10 == 9)
        {
            
            CC_Interface.Current.cheatIAP = true;
            Hashtable arg = new Hashtable();
            arg.Add("1", 10000);
            NotificationCenter.DefaultCenter.PostNotification(this, "SetMoney", arg); 
            FindObjectOfType<RewardLuckyUI>().OnGetCoin();
        }
    }

    public void ActiveLevel()
    {
        string s = "11";
        s = hackText.GetComponent<InputField>().text;
        // Text that is no number leaves the saved levels as they are.
        if (Int32.TryParse(s, out hackLv))
            StartCoroutine(InitializeForCheat(hackLv));
        hackText.SetActive(false);
    }

    /// <summary>
    /// Thresholds on the entry count: 300 entries give world 3, 700 or more world 5; the result is
    /// also stored under the world key.
    /// </summary>
    public void UpdateWorld()
    {
        int number = levels.Count;
        if(number >= 700)
        {
            DataAssistant.main.world = 5;
        } else if(number >= 430)
        {
            DataAssistant.main.world = 4;
        } else if (number >= 265)
        {
            DataAssistant.main.world = 3;
        } else if (number >= 105)
        {
            DataAssistant.main.world = 2;
        } else
        {
            DataAssistant.main.world = 1;
        }
        PlayerPrefs.SetInt("world", DataAssistant.main.world);
    }
}
