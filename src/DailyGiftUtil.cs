/*
 * Plays the daily gift reveal on a grid of nine items and grants one random reward. PlayGift
 * spends a Gift booster if one is held. MoveAllItems then spins the items, gathers them on the
 * centre cell, scatters them to shuffled spots and calls SelectRandom, which grants coins or a
 * booster by index. ShowUIReward shows the reward for a second, restores the grid and hands
 * control back to DailyGift, which either starts the wait or keeps the gift ready while boosters
 * remain. isPlaying blocks closing during the reveal, and unableGift blocks a second grant.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;

public class DailyGiftUtil : MonoBehaviour 
{
	public ShowReward showReward;
	/// <summary>
	/// MoveAllItems and onCompleteReward index entries 0 to 2, so at least three are needed.
	/// </summary>
	public GameObject[] moneyObject;
	public GameObject grid;
	
	/// <summary>
	/// The grid's first nine children; their starting positions and sprites are kept at the same
	/// index in beginPositions and sprites.
	/// </summary>
	private GameObject[] items;
	private Vector3[] positions;
    private Vector3[] beginPositions;
    private Sprite[] sprites;

    private bool isPlaying = false;
    /// <summary>
    /// True while no reward is pending. It is cleared as PlayGift or SelectItem starts so that
    /// neither can grant a second reward before the reveal ends.
    /// </summary>
    private bool unableGift = true;

    /// <summary>
    /// Coin amounts for SelectRandom's indices 0, 5 and 8.
    /// </summary>
    public const int AMOUNT_COIN1 = 50;
    public const int AMOUNT_COIN2 = 100;
    public const int AMOUNT_COIN3 = 1000;

    void Awake()
    {
    }

	 // Use this for initialization
	 void Start () 
	 {
		Initialize();
	}
	
	 //// Update is called once per frame
	 void Update () 
	 {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Close_DailyGift();
        }
    }

    void OnEnable()
    {
        // items is null until Initialize runs from Start, so the first enable skips this loop;
        // later enables clear the highlight left on the last reward item.
        if (items != null)
        {
            for (int i = 0; i < 9; i++)
            {
                items[i].GetComponent<Animation>().Stop("highlightleft");
            }
        }
    }

	private void Initialize()
	{
		// Needs at least nine children under grid. The positions recorded are wherever the items
		// are now, and onCompleteReward returns them there.
		items = new GameObject[9];
        beginPositions = new Vector3[9];
        sprites = new Sprite[9];
		for(int i = 0; i < 9; i++)
		{
			items[i] = grid.transform.GetChild(i).gameObject;
            beginPositions[i] = items[i].transform.position;
            sprites[i] = items[i].GetComponent<Image>().sprite;
             items[i].GetComponent<_2dxFX_Shiny_Reflect>().enabled = false;
		}
		// Shuffled target spots for the scatter step in MoveAllItems.
		positions = GenerateRandomArray();
	}

    public void PlayGift()
    {
        if (DailyGift.main.canGift == "yes" && unableGift)
        {
            isPlaying = true;
            unableGift = false;
            // Reads the positions again and draws a new shuffle for this play.
            Initialize();
			// A held Gift booster is spent here; ShowUIReward then checks the count that is left
			// to decide whether the cooldown starts.
			if( FieldData.main.getBooster(ConstantObj.Gift) > 0){
				FieldData.main.DecreaseBooster(new BoosterObj(ConstantObj.Gift,1));
				FieldData.main.SaveGameData();
			}
            AudioAssistant.Shot("dailyGift");
            StartCoroutine(MoveAllItems());
        }
    }

    /// <summary>
    /// Grants a reward at once, without the animation, without DailyGift's ready check and without
    /// spending a booster; the reveal and the hand-off to DailyGift are the same as in PlayGift.
    /// </summary>
    public void SelectItem()
    {
        if (unableGift)
        {
            unableGift = false;
            int rnd = SelectRandom();
            StartCoroutine(ShowUIReward(rnd));
        }
    }

    private IEnumerator ShowUIReward(int index)
    {
        showReward.SetSprite(index);
        showReward.SetActive(true);

        yield return new WaitForSeconds(1f);

        isPlaying = false;
        showReward.SetActive(false);
        // canGift is set to "no" before the calls below; ActiveDailyGift sets it back to "yes"
        // when another Gift booster remains.
        DailyGift.main.canGift = "no";
        onCompleteReward();
        if (FieldData.main.getBooster(ConstantObj.Gift) <= 0)
        {
            DailyGift.main.SetWaitDailyGift();
        }
        else 
        {
            DailyGift.main.ActiveDailyGift();
        }
        // Cleared at the start of PlayGift or SelectItem, and set again only here, after the
        // hand-off.
        unableGift = true;
        
    }

    private int SelectRandom()
    {
        // The int overload excludes the upper bound, so rnd is 0 to 8. Each outcome has a 1 in 9
        // chance, and the same value picks the grid item to highlight.
        int rnd = UnityEngine.Random.Range(0, 9);
        switch (rnd)
        {
            case 0:
                RewardCoin(AMOUNT_COIN1);
                break;
            case 5:
                RewardCoin(AMOUNT_COIN2);
                break;
            case 8:
                RewardCoin(AMOUNT_COIN3);
                break;
            case 1:
                RewardBooster(ConstantObj.MagicCombo);
                break;
            case 2:
                RewardBooster(ConstantObj.MagicWizard);
                break;
            case 3:
                RewardBooster(ConstantObj.FreeMove);
                break;
            case 4:
                RewardBooster(ConstantObj.MagicWand);
                break;
            case 6:
                RewardBooster(ConstantObj.MagicBroom);
                break;
            case 7:
                RewardBooster(ConstantObj.MagicBook);
                break;
            default:
                break;
        }
        return rnd;
    }

    private void RewardCoin(int coinNumber)
    {
		FieldData.main.coin += coinNumber;
		FieldData.main.SaveGameData();
        NotificationCenter.DefaultCenter.PostNotification(new Notification(this, "ChangeCoinValue"));
    }

    private void RewardBooster(int boosterId)
    {
		FieldData.main.AddBooster(new BoosterObj(boosterId,1));
		FieldData.main.SaveGameData();
    }

	public void Close_DailyGift()
	{
        if (!isPlaying)
        {
            UIServer.main.HideAll();
        }
	}

	public void On_ClickItem()
	{
        if (!isPlaying)
        {
            UIServer.main.ShowStorage();
        }
	}
	
	private void EmitParticleSystem()
	{
	}
	
    private IEnumerator MoveAllItems()
    {
        for (int i = 0; i < 9; i++)
        {
                // Turns each item two full turns about y over one second.
                iTween.RotateBy(items[i], iTween.Hash("y", 2f, "time", 1f,
                                                      "easeType", iTween.EaseType.linear
                                                   ));
        }

        yield return new WaitForSeconds(1f);

        for (int i = 0; i < 3; i++)
        {
            moneyObject[i].SetActive(false);
        }

        for (int i = 0; i < 9; i++)
        {
            items[i].transform.position = beginPositions[i];
            Vector3 pos = items[4].transform.position;
            // Every item moves to the position of the centre item, items[4], in 0.3 s.
            iTween.MoveTo(items[i], iTween.Hash("position", pos,
                                                     "time", 0.3f,
                                                     "easeType", iTween.EaseType.linear
                                                  ));
        }

        yield return new WaitForSeconds(0.3f);

        for (int i = 0; i < 9; i++)
        {
            Vector3 pos = positions[i];
            iTween.MoveTo(items[i], iTween.Hash("position", pos,
                                                     "time", 0.3f,
                                                     "easeType", iTween.EaseType.linear
                                                  ));
        }

        yield return new WaitForSeconds(0.3f);

        // The reward index also picks the highlighted item; after the shuffle, that item sits at a
        // shuffled spot.
        int rnd = SelectRandom();

        items[rnd].GetComponent<_2dxFX_Shiny_Reflect>().enabled = true;
        items[rnd].GetComponent<Animation>().Play("highlightleft");
         yield return StartCoroutine(ShowUIReward(rnd));
    }

    private void onCompleteReward()
    {
        for (int i = 0; i < 9; i ++)
        {
            // Undoes the scatter and any sprite change, then shows the coin objects that
            // MoveAllItems hid.
            items[i].transform.position = beginPositions[i];
            items[i].GetComponent<Image>().sprite = sprites[i];
        }
        for (int i = 0; i < 3; i++)
        {
            moneyObject[i].SetActive(true);
        }
    }


    /// <summary>
    /// Fisher–Yates shuffle of 0 to 8: step i swaps in a random index from i to 8, so every order
    /// is equally likely. Entry i then takes the current position of item rnd[i].
    /// </summary>
    private Vector3[] GenerateRandomArray()
    {
        int[] rnd = new int[9] { 0, 1, 2, 3, 4, 5, 6, 7, 8 };
        for(int i = 0; i<9; i++){
            int randomIndex = UnityEngine.Random.Range(i,9);
            int tmp = rnd[i];
            rnd[i] = rnd[randomIndex];
            rnd[randomIndex] = tmp;
        }
        
        Vector3[] randomVector = new Vector3[9];
        for(int i = 0; i < 9; i ++){
            randomVector[i] = items[rnd[i]].transform.position;
        }
        return randomVector;
    }
}
