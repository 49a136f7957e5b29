/*
 * Orbits the camera around target at distance. With no touch it turns slowly on its own. A
 * one-finger drag rotates it and a two-finger pinch zooms it, and either pauses the auto turn for
 * 5 seconds. Each frame the pitch is clamped and the pose is rebuilt from the stored x and y
 * angles.
 */
using UnityEngine;

public class MouseOrbitImproved : MonoBehaviour 
{	
	public bool useTouch = false;
	public Transform target;
	public float distance = 1.5f;
	public int cameraSpeed = 5;
	public float xSpeed = 175.0f;
	public float ySpeed = 75.0f;
	public  float pinchSpeed;
	public int yMinLimit = 10;
	public int yMaxLimit = 80;
	public float minDistance = 0.5f;
	public float maxDistance = 1.5f;
	private float lastDist;
	private float curDist;
	public int yStart;
	
	private float x = 0.0f;
	private float y = 0.0f;
	
	private Touch touch;
	private bool isManualRotate = false;
	
	private float delay = 5f;
	private float startTime;
	private float endTime;
	
	// Use this for initialization
	void Start () 
	{
        Vector3 angles = transform.eulerAngles;
        // x is yaw and y is pitch, both taken from the starting rotation.
        x = angles.y;
        y = angles.x;

		// Make the rigid body not change rotation
   		if (GetComponent<Rigidbody>()) 
		{
			GetComponent<Rigidbody>().freezeRotation = true;
		}
	}
	
	void Update () 
	{
	    if(target && GetComponent<Camera>())
	    {
			if(!isManualRotate)
			{
				// The auto turn adds a fixed amount per frame: with xSpeed 175 that is 0.35
				// degrees each frame.
				x += xSpeed * 0.002f;
			}
			else
			{
				// startTime advances by frame time toward endTime, which ManualRotate set 5
				// seconds ahead, so the auto turn resumes about 5 seconds after the last touch.
				startTime += Time.deltaTime;
				if(startTime > endTime)
				{
					isManualRotate = false;
				}
			}
			
			if(Input.touchCount == 1)
	        {	
	        	if((Input.GetTouch(0).phase == TouchPhase.Moved)&&(useTouch))
	        	{
	        		touch = Input.GetTouch(0);
						
					x += touch.deltaPosition.x * xSpeed * 0.02f;
	            	y -= touch.deltaPosition.y * ySpeed * 0.02f;
					
					ManualRotate();
	        	}
	        }
			
			if(Input.touchCount > 1)
	        {	
	        	if((Input.GetTouch(0).phase == TouchPhase.Moved)||(Input.GetTouch(1).phase == TouchPhase.Moved))
	        	{
	        		if(useTouch)
					{
						// Store both touches.
						Touch touchZero = Input.GetTouch(0);
						Touch touchOne = Input.GetTouch(1);
						
						// Find the magnitude of the vector (the distance) between the touches.
						curDist = (touchZero.position - touchOne.position).magnitude;
						
						// Compare with the distance in the previous frame.
						if(curDist>lastDist)
						{
							distance += Vector2.Distance(touchZero.deltaPosition, touchOne.deltaPosition) * pinchSpeed/10;
						}
						else
						{
							distance -= Vector2.Distance(touchZero.deltaPosition, touchOne.deltaPosition) * pinchSpeed/10;
						}
						distance = Mathf.Clamp(distance, minDistance, maxDistance);
						lastDist = curDist;
						ManualRotate();
					}
	        	}
	        }
	        
	        y = ClampAngle(y, yMinLimit, yMaxLimit);
			         
	        Quaternion rotation = Quaternion.Euler(y, x, 0);
	        Vector3 negDistance = new Vector3(0.0f, 0.0f, -distance);
	        // The camera sits distance units behind the rotated forward axis from the target and
	        // looks along that axis.
	        Vector3 position = rotation * (negDistance) + target.position;
					
	        transform.rotation = rotation;
	        transform.position = position;
	    }
	}
	
	private void ManualRotate()
	{
		isManualRotate = true;
		startTime = Time.timeSinceLevelLoad;
		endTime = Time.timeSinceLevelLoad + delay;
	}
	
	/// <summary>
	/// Wraps the angle by 360 once when it is outside ±360, then clamps it. With the default limits
	/// of 10 to 80, an angle of 370 becomes 10 and stays 10.
	/// </summary>
	private static float ClampAngle (float angle, float min, float max) 
	{
		if (angle < -360F)
		angle += 360F;
		if (angle > 360F)
		angle -= 360F;
		return Mathf.Clamp (angle, min, max);
	}
}
