/*
 * Spins a wheel of cellCount equal cells and reports the cell where it stops. Start creates one
 * empty marker per cell under parentObject, and SpinWheel sets the start speed. Each Update turns
 * the disc toward the target marker; on arrival it ticks the pointer, plays a sound, lowers
 * velocity by acceleration and aims at the next cell. When velocity falls to acceleration or
 * below, StopWheel turns Index into a slot and sends it by SendMessage("Reward").
 */
using UnityEngine;
using System.Collections.Generic;

public class DiscScript : MonoBehaviour
{	
	public LuckyWheel luckyWheel;

    public bool isPlaying;
    public bool isReady;

	public bool rot = true;
	public float MAX_VELOCITY = 1000f;
	public float time_punch = 0.1f;
	public float amount_punch = 100f;
	public float velocity = 600;
	public Vector3 eulerAngle = Vector3.zero;
	private float acceleration = 10;
	private float velocityLimit = 80;
	private Vector3 zVector = Vector3.zero;
	public int cellCount = 8;
	private Quaternion lastRotation;
	private GameObject targetCell;
	private List<GameObject> cells;
	public GameObject ticker;
	public GameObject parentObject;
    private int Index;

    

	void Start()
	{
		cells = new List<GameObject>();
		
		for(int i = 0; i < cellCount; i++)
		{
			GameObject cell = new GameObject(i.ToString());
            cell.transform.parent = parentObject.transform;
            // Integer degrees: with 8 cells the markers sit at 0, 45, …, 315.
            cell.transform.eulerAngles = new Vector3(0, 0, 360 * i / cellCount);
			cells.Add(cell);
		}
	}
	
	float sign = 1;
	
	void Update()
	{
        if (!isPlaying)
            return;

		if ( velocity <= acceleration && isPlaying)
		{
            StopWheel();
		}
		
		eulerAngle.z = 0;
		if (targetCell && this.transform.eulerAngles != targetCell.transform.eulerAngles && velocity > 0) 
		{
            if (!rot)
                rot = true;
			
            // Only the direction of this vector matters. Normalizing makes each step velocity
            // degrees per second about z, turning the disc toward lower angles.
            eulerAngle.z = 100;
            eulerAngle = eulerAngle.normalized * velocity;

			transform.eulerAngles -= eulerAngle*Time.deltaTime;

			// Snaps to the cell angle once the remaining gap, taken the short way round so a step
			// past 0 that wraps near 360 still counts, is smaller than one frame's step, so the
			// inequality above fails and the tick branch runs.
			if (Mathf.Abs((transform.eulerAngles.z - targetCell.transform.eulerAngles.z + 540f) % 360f - 180f) < velocity*Time.deltaTime)
			{
				zVector = transform.eulerAngles;
				zVector.z = targetCell.transform.eulerAngles.z;
				transform.eulerAngles = zVector;
			}
		} 
		else if( rot )
		{
			// One decrement per cell passed: a start speed of 900 with acceleration 10 passes
			// about 89 cells before stopping.
			velocity -= acceleration;
            rot = false;
            // Sets the pointer punch strength and duration from the current speed band.
            if (velocity > 600)
            {
                amount_punch = 80f;
                time_punch = 0.1f;
            }
            else if (velocity > 200)
            {
                amount_punch = 70f;
                time_punch = 0.2f;
            }
            else if (velocity > 100)
            {
                amount_punch = 60f;
                time_punch = 0.3f;
            }
            else if (velocity > 30)
            {
                amount_punch = 80f;
                time_punch = 0.3f;
            }
            else
            {
                amount_punch = 50f;
                time_punch = 1f;
            }
			iTween.PunchRotation(ticker, iTween.Hash("z", amount_punch, "time", time_punch));
            AudioAssistant.Shot("Ka-Ching");
            Index = GetNextIndex();
			targetCell = cells[Index];
		}
	}

    /// <summary>
    /// Steps backward with wrap-around, matching the decreasing rotation, so 0 goes to cellCount-1.
    /// </summary>
    private int GetNextIndex()
    {
        if (Index == 0)
        {
            return cellCount - 1;
        }
        return Index - 1;
    }

    public void StopWheel()
    {
        velocity = 0;
        int slot = 0;
        // Example with 8 cells: Index 2 gives index 3 and slot 5; Index 7 gives index 0 and slot
        // 0.
        int index = (Index + 1) % cellCount;
        if (index != 0)
            slot = cellCount - index;
        Debug.LogWarning(Index + ": position");
        isPlaying = false;
        SendMessage("Reward",slot);
    }

    public void CloseWheel()
    {
        isPlaying = false;
        velocity = 0;
    }

    public void SpinWheel()
    {
		Debug.Log("Spin wheel");
		FieldAchievement.main.UpdateSpin();
        isPlaying = true;
        // Range(1,200) on ints returns 1 to 199, so with the defaults the start speed is 801 to
        // 999.
        int randomV = UnityEngine.Random.Range(1, 200);
        velocity = MAX_VELOCITY - randomV;
        this.transform.eulerAngles = Vector3.zero;
        // The first target is the last marker, the first one reached when turning backward from 0
        // degrees.
        targetCell = cells[cellCount - 1];
        Index = cellCount - 1;
        rot = true;
    }
}
