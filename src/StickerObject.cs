using UnityEngine;

public class StickerObject : MonoBehaviour {
	public float xPos, yPos, zPos;
	private bool enableRun;
	private float offsetX, offsetY;
	private float circleSpeed = 1.2f;         // Rotation speed around the circle.
	private float forwardSpeed = -0.1f;        // Forward speed.
	private float circleSize = 4f;            // Size of circle.
	/// <summary>
	/// This shrinks the radius by 0.5 per second. For example, SetSpiral(8) gives
	/// a radius of 4, and motion stops after 8 s.
	/// </summary>
	private float circleShrinkSpeed = .5f;      // Amount to shrink per second.

	void Awake(){
		xPos = circleSize;
		yPos = circleSize;
		zPos = forwardSpeed;
		enableRun = false;
	}

	void Move(){
		// Update position with circular motion.
		xPos = Mathf.Sin( Time.time * circleSpeed ) * circleSize;
		yPos = Mathf.Cos( Time.time * circleSpeed ) * circleSize;
		
		// forwardSpeed is negative, so z falls by 0.1 per second.
		zPos += forwardSpeed * Time.deltaTime;
		
		// Shrink circle
		circleSize -= circleShrinkSpeed * Time.deltaTime;

		transform.position = new Vector3( xPos, yPos, zPos );
	}
	
	// Update is called once per frame
	void Update () {
		// Motion stops once the radius reaches zero.
		if(enableRun && (circleSize>0.0f)){
			Move();
		}
	}

	public void SetSpiral(float size){
		this.circleSize = size/2.0f;
		// Places the object at the Awake values (radius 4), not at the new size.
		transform.position = new Vector3( xPos, yPos, zPos );
		enableRun = true;
	}
}
