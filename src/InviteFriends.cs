/*
 * Builds a selectable list of Facebook friends and sends invites to the chosen ones. Start creates
 * one button per entry in FB_Preference.Friends, named by the friend's id, and loads each avatar
 * in a coroutine. Every id starts selected. The check, uncheck and select-all handlers edit
 * selectList, and OnClick_Sent passes it to FB_Controller.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class InviteFriends : MonoBehaviour
{
    public GameObject prefFriends;
    public Sprite[] sprites;
    public Transform parent;

	[HideInInspector] public List<string> selectList = new List<string>();
	[HideInInspector] public List<string> originalList = new List<string>();

    // Use this for initialization
    void Start()
    {
        OnGetListFriends();
    }

    public void CreateOBJ(string url, string name, string id, int index)
    {
        GameObject friendBtn = Instantiate(prefFriends, parent.position, Quaternion.identity, parent);
        friendBtn.name = id;
        StartCoroutine(LoadInfo(url, friendBtn, name, index));
    }

	void OnGetListFriends()
	{
        GetListFriends();
	}

    void GetListFriends()
	{
		int index = 0;

		foreach (object item in FB_Preference.Friends)
		{
			// Each friend must be a dictionary with "id", "name" and a "picture" dictionary
			// holding "data" with "url"; the casts throw on any other shape.
			Dictionary<string, object> friend = (Dictionary<string, object>)item;
			Dictionary<string, object> picture = (Dictionary<string, object>)friend["picture"];
            
            Dictionary<string, object> pictureData = (Dictionary<string, object>)picture["data"];
			originalList.Add(friend["id"].ToString());

            CreateOBJ(pictureData["url"].ToString(), friend["name"].ToString(), friend["id"].ToString(), index);
            index++;
		}

		// selectList is a copy, so removing ids from it leaves originalList whole for select-all.
		selectList = new List<string>(originalList);
    }

    /// <summary>
    /// The button is filled only after the download finishes, so the name also appears only then.
    /// </summary>
    IEnumerator LoadInfo(string url, GameObject go, string name, int index)
	{
		WWW www = new WWW(url);
		yield return www;
		Texture2D texture = www.texture;
		Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
		go.transform.Find("Avatar").GetComponent<Image>().sprite = sprite;
        go.transform.Find("Name").GetComponent<Text>().text = name;
        // index%4/2 gives 0, 0, 1, 1 for indexes 0 to 3, so backgrounds alternate in pairs;
        // sprites needs at least two entries.
        go.transform.Find("Background").GetComponent<Image>().sprite = sprites[index%4/2];
	}

    // Update is called once per frame
    void Update()
    {

    }

	public void OnClick_Check(string id)
	{
		// No duplicate check is made, so each call adds one more entry.
		selectList.Add(id);
	}

	public void OnClick_Uncheck(string id)
	{
		selectList.Remove(id);
	}

    public void OnClick_SelectAll(GameObject go)
    {
        if (go.GetComponent<Toggle>().isOn)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                parent.GetChild(i).GetComponent<Toggle>().isOn = true;
            }
            // selectList is reassigned after the loop, so it ends holding every id or none,
            // whatever the toggles do when switched.
            selectList = new List<string>(originalList);
        }
        else
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                parent.GetChild(i).GetComponent<Toggle>().isOn = false;
            }
            selectList.Clear();
        }

    }

    public void OnClick_Sent()
	{
		if(selectList.Count > 0)
		{
			FB_Controller.main.Sentquestest(selectList);
		}else
		{
			// Passes UIServer a notice table keyed "1" to "3".
			Hashtable table = new Hashtable();
            table.Add("1", "Facebook");
            table.Add("2", "You don't select any friends!");
            table.Add("3", false);
            UIServer.main.ShowNotify(table);
        }
	}
}
