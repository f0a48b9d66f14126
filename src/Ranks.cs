/*
 * Shows a friends leaderboard panel backed by GameSparks and Facebook. When the component is
 * enabled, it loads at once if FB_Controller reports a GameSparks login. Otherwise it polls
 * FB_Controller until its login flags change, then loads. Loading fetches up to 20 leaderboard
 * rows, builds one prefab row per entry through CreateOBJRank and LoadInfo, and separately fills
 * myObject with the player's own entry; avatars arrive later through asynchronous Facebook picture
 * calls. The load callback and the ShowLoading coroutine share the entries list and the num_entry
 * counter, and ShowLoading hides the spinner once a row exists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Facebook.Unity;
using GameSparks.Core;
using GameSparks.Api.Responses;
using GameSparks.Api.Requests;
using SimpleJSON;


public class Ranks : MonoBehaviour {
    /// <summary>
    /// Counts GameSparkslogin attempts for this component; it is not reset in this class, so the
    /// cap of 5 applies across all calls, not per call.
    /// </summary>
    int numReconect=0;
    public Transform parent;
    /// <summary>
    /// Holds the rows made by LoadInfo; GetLeaderboard destroys and clears them before a reload,
    /// and ShowLoading watches the count.
    /// </summary>
    public List<GameObject> entries = new List<GameObject>();
    public GameObject loading, loginObj, paneObj;
    /// <summary>
    /// frameAvatars, frameOrders and bgs use indexes 0 to 2 for ranks 1 to 3 and index 3 for every
    /// other rank, so each array needs at least four sprites.
    /// </summary>
    public Sprite[] frameAvatars;
    public Sprite[] frameOrders;
    public Sprite[] bgs;
    public GameObject prefFriends;
    public GameObject myObject;
    Sprite ProfilePic;
    /// <summary>
    /// Counts the entries received from the last leaderboard response; while it is above zero,
    /// GetLeaderboard skips reloading.
    /// </summary>
    int num_entry=0;

    /// <summary>
    /// Links the current Facebook token to GameSparks and resends on error while numReconect is
    /// below 5; the first call sets it to 1, so at most five requests go out. It does nothing when
    /// Facebook is not logged in.
    /// </summary>
    public void GameSparkslogin()
    {
        numReconect++;
        if (FB.IsLoggedIn)
        {
            var request = new FacebookConnectRequest();
            request.SetAccessToken(AccessToken.CurrentAccessToken.TokenString);
            request.Send(response =>
            {
                if (response.HasErrors)
                {
                    Debug.Log("Something failed with connecting with Facebook");
                    if (numReconect < 5) { GameSparkslogin(); }
                }
                else
                {
                    Debug.Log("Connecting GameSparks successful "+numReconect);
                }
            });
        }
    }
 /// <summary>
 /// Chooses the visible panel from the GameSparks login state: with a login the list loads at once,
 /// otherwise the login panel stays up while ILoadFB waits on FB_Controller.
 /// </summary>
 void OnEnable() {
        if (FB_Controller.isGSPLoggedIn)
        {
            loginObj.SetActive(false);
            paneObj.SetActive(true);
            OnGetListFriends();
        }
        else
        {
            loginObj.SetActive(true);
            paneObj.SetActive(false);
            StartCoroutine(ILoadFB());
        }
        // Started by name so that OnDisable can stop it with StopCoroutine(string), which only
        // matches coroutines started by name.
        StartCoroutine("ShowLoading");
    }
    /// <summary>
    /// Keeps the loading indicator shown and checks every 0.1 s until entries holds a row. If
    /// num_entry is already above 0, the loop is skipped and the indicator hides at once; if no
    /// response arrives, the loop runs until the component is disabled.
    /// </summary>
    IEnumerator ShowLoading()
    {
        loading.SetActive(true);
        while (num_entry==0)
        {
            yield return new WaitForSeconds(0.1f);
            
            if (entries.Count != 0)
            {                
                loading.SetActive(false);
                yield break;
            }
        }
        loading.SetActive(false);
        yield return 0;
    }
    void OnDisable()
    {
        StopCoroutine("ShowLoading");
    }
    /// <summary>
    /// Polls FB_Controller.main every 0.1 s until ibegin or ifailed leaves -1; the leaderboard
    /// loads only if ibegin then reads 0, and in any other case the login panel stays shown.
    /// </summary>
    IEnumerator ILoadFB()
    {
        int iBegin = -1, iFailed = -1;
        while (iBegin == -1 && iFailed == -1)
        {
            yield return new WaitForSeconds(0.1f);
            iBegin = FB_Controller.main.ibegin;
            iFailed = FB_Controller.main.ifailed;
        }
        if (iBegin == 0)
        {
            loginObj.SetActive(false);
            paneObj.SetActive(true);
            OnGetListFriends();
        }
    }
    /// <summary>
    /// Instantiates one prefab row under parent, names it after the player and hands it to LoadInfo
    /// to fill.
    /// </summary>
    public void CreateOBJRank(long rank, string name, long score, long level, string ID)
    {
        GameObject row = Instantiate(prefFriends, parent.position, Quaternion.identity, parent);
        row.name = name;
        LoadInfo(rank, row, name, score, level, ID);
    }
    /// <summary>
    /// Sends the top-list request and the own-entry request together; their responses may arrive in
    /// either order.
    /// </summary>
    void OnGetListFriends()
    {
        GetLeaderboard();
        GetUserInfo();
    }
    /// <summary>
    /// Fetches the player's entry in LEADERBOARD and copies its name, rank, MAX-SCORE and MAX-LEVEL
    /// into myObject as raw strings with no formatting; the Facebook picture callback fills the
    /// avatar later.
    /// </summary>
    void GetUserInfo()
    {        
        new GetLeaderboardEntriesRequest()
            .SetLeaderboards(new List<string>() {"LEADERBOARD"})
            .Send(delegate (GetLeaderboardEntriesResponse response)
            {
                if (!response.HasErrors)
                {
                    JSONNode jn = SimpleJSON.JSON.Parse(response.JSONString);
                    // Reads the Facebook ID from the entry's external IDs and uses it to request a
                    // 50x50 profile picture.
                    string ID = (string)jn["LEADERBOARD"]["externalIds"]["FB"];
                    myObject.SetActive(true);
                    FB.API(Util.GetPictureURL(ID, 50, 50, null), HttpMethod.GET, delegate (IGraphResult pictureResult)
                    {                        
                        if (pictureResult.Error == null)
                        {
                            myObject.transform.Find("Avatar").GetChild(0).GetComponent<Image>().sprite = Sprite.Create(pictureResult.Texture, new Rect(0, 0, pictureResult.Texture.width, pictureResult.Texture.height), new Vector2(0.5f, 0.5f));
                        }
                    });
                    myObject.transform.Find("Name").GetComponent<Text>().text = (string)jn["LEADERBOARD"]["userName"];
                    myObject.transform.Find("Order").GetComponent<Text>().text = (string)jn["LEADERBOARD"]["rank"];
                    myObject.transform.Find("Text").GetComponent<Text>().text = (string)jn["LEADERBOARD"]["MAX-SCORE"];
                    myObject.transform.Find("Level").GetComponent<Text>().text = (string)jn["LEADERBOARD"]["MAX-LEVEL"];
                }
            });
    }
    /// <summary>
    /// Fills one row: the avatar loads asynchronously, while the level, the name (through
    /// Utils.NameToFormat with 12) and the score (through Utils.PointToFormat) are set at once.
    /// </summary>
    void LoadInfo(long rank, GameObject go, string name, long score, long level, string ID)
    {
        FB.API(Util.GetPictureURL(ID,50,50,null), HttpMethod.GET, delegate (IGraphResult pictureResult)
        {
            if (pictureResult.Error == null)
            {
                go.transform.Find("Avatar").GetChild(0).GetComponent<Image>().sprite = Sprite.Create(pictureResult.Texture, new Rect(0, 0, pictureResult.Texture.width, pictureResult.Texture.height), new Vector2(0.5f, 0.5f));
            }
        });
        go.transform.Find("Level").GetComponent<Text>().text = level.ToString();
        go.transform.Find("Name").GetComponent<Text>().text = Utils.NameToFormat(name, 12);
        go.transform.Find("Text").GetComponent<Text>().text = Utils.PointToFormat(score);
        // Ranks 1, 2 and 3 show the Order badge and use sprite index rank minus 1; for example,
        // rank 2 uses frameOrders[1], frameAvatars[1] and bgs[1].
        if (rank==1)
        {
            go.transform.Find("OrderNormal").gameObject.SetActive(false);
            go.transform.Find("Order").GetComponent<Image>().sprite = frameOrders[0];
            go.transform.Find("Order").GetChild(0).GetComponent<Text>().text = rank.ToString();
            go.transform.Find("Frame").GetComponent<Image>().sprite = frameAvatars[0];
            go.transform.Find("bg").GetComponent<Image>().sprite = bgs[0];
        }
        else if (rank == 2)
        {
            go.transform.Find("OrderNormal").gameObject.SetActive(false);
            go.transform.Find("Order").GetComponent<Image>().sprite = frameOrders[1];
            go.transform.Find("Order").GetChild(0).GetComponent<Text>().text = rank.ToString();
            go.transform.Find("Frame").GetComponent<Image>().sprite = frameAvatars[1];
            go.transform.Find("bg").GetComponent<Image>().sprite = bgs[1];
        }
        else if (rank == 3)
        {
            go.transform.Find("OrderNormal").gameObject.SetActive(false);
            go.transform.Find("Order").GetComponent<Image>().sprite = frameOrders[2];
            go.transform.Find("Order").GetChild(0).GetComponent<Text>().text = rank.ToString();
            go.transform.Find("Frame").GetComponent<Image>().sprite = frameAvatars[2];
            go.transform.Find("bg").GetComponent<Image>().sprite = bgs[2];
        }
        else
        {
            // Every other rank, for example 7, hides Order, shows OrderNormal with the index 3
            // sprites and writes the rank number into its child text.
            go.transform.Find("Order").gameObject.SetActive(false);
            go.transform.Find("OrderNormal").GetComponent<Image>().sprite=frameOrders[3];
            go.transform.Find("OrderNormal").GetChild(0).GetComponent<Text>().text = rank.ToString();
            go.transform.Find("Frame").GetComponent<Image>().sprite = frameAvatars[3];
            go.transform.Find("bg").GetComponent<Image>().sprite = bgs[3];

        }
        // Adds the row right away, before the avatar callback runs, so ShowLoading can hide the
        // spinner as soon as the first row exists.
        entries.Add(go);
    }
    /// <summary>
    /// Sends SUBMIT_SCORE and SUBMIT_LEVEL as two independent requests; either can fail on its own,
    /// and each outcome is only logged.
    /// </summary>
    public void PostScores(int score,int level)
    {
        new GameSparks.Api.Requests.LogEventRequest().SetEventKey("SUBMIT_SCORE").SetEventAttribute("SCORE", score).Send((response) => {
            if (!response.HasErrors)
            {
                Debug.Log("Successful");
            }
            else
            {
                Debug.Log("Failed");
            }
        });
        new GameSparks.Api.Requests.LogEventRequest().SetEventKey("SUBMIT_LEVEL").SetEventAttribute("LEVEL", level).Send((response) => {
            if (!response.HasErrors)
            {
                Debug.Log("Successful");
            }
            else
            {
                Debug.Log("Failed");
            }
        });
    }
    /// <summary>
    /// Reloads only while num_entry is 0 or less; this class never sets it back to 0 after a
    /// successful load, so later calls leave the existing rows in place.
    /// </summary>
    public void GetLeaderboard()
    {
        if (num_entry <= 0)
        {
            for (int i = 0; i < entries.Count; i++)
            {
                Destroy(entries[i]);
            }
            entries.Clear();
            num_entry = 0;
            // Asks for 20 rows of LEADERBOARD; each returned entry raises num_entry and creates a
            // row, so an empty response leaves num_entry at 0 and allows another reload.
            new GameSparks.Api.Requests.LeaderboardDataRequest()
            .SetEntryCount(20)
            .SetLeaderboardShortCode("LEADERBOARD")
            .Send((response) =>
            {
                if (!response.HasErrors)
                {
                    Debug.Log("Found Leaderboard Data...");
                    foreach (GameSparks.Api.Responses.LeaderboardDataResponse._LeaderboardData entry in response.Data)
                    {
                        num_entry++;
                        // Reads Rank, MAX-SCORE and MAX-LEVEL through .Value, which throws if an
                        // entry lacks one of them.
                        CreateOBJRank(entry.Rank.Value, entry.GetStringValue("userName"), entry.GetNumberValue("MAX-SCORE").Value, entry.GetNumberValue("MAX-LEVEL").Value, (entry.ExternalIds.GetString("FB")));
                        Debug.Log(entry.Rank.ToString());
                        Debug.Log(entry.GetStringValue("userName"));
                        Debug.Log(entry.GetNumberValue("MAX-SCORE").ToString());
                        Debug.Log(entry.GetNumberValue("MAX-LEVEL").ToString());
                        Debug.Log(entry.ExternalIds.GetString("FB"));
                    }
                }
                else
                {
                    Debug.Log("Error Retrieving Leaderboard Data...");
                }
            });
        }
    }
    /// <summary>
    /// Requests a 50x50 Facebook picture for ID; FuntionGetProfilePic receives the result.
    /// </summary>
    void getavt(string ID)
    {
        FB.API(Util.GetPictureURL(ID, 50, 50, null), HttpMethod.GET, FuntionGetProfilePic);
    }
    /// <summary>
    /// Stores the downloaded texture in ProfilePic as a sprite with a centered pivot, or logs a
    /// message when the Graph call returns an error.
    /// </summary>
    void FuntionGetProfilePic(IGraphResult result)
    {
        if (result.Error == null)
        {
            ProfilePic = Sprite.Create(result.Texture, new Rect(0, 0, result.Texture.width, result.Texture.height), new Vector2(0.5f, 0.5f));
        }
        else
        {
            Debug.Log("error load img");
        }
    }
}
