/*
 * Turns the player car's horizontal speed into a needle rotation. Every third frame it projects
 * the Rigidbody velocity onto the car's forward and right axes and scales the length by 3.6 (m/s
 * to km/h). Every frame it maps speed/topSpeed between minAnglePointer and maxAnglePointer. With
 * the defaults, 75 of 150 gives 0.5, angle 45, Z rotation -45.
 */
using UnityEngine;

public class Speedometr : MonoBehaviour {

	public float topSpeed = 150.0f;
	public float currentSpeed;
	public int minAnglePointer = -90;
	public int maxAnglePointer = 180;
	public SpriteRenderer image;

	private int showSpeedCounter;
	private Transform car;

	void Start () {
		image = GetComponent<SpriteRenderer>();
		car = (GameObject.FindGameObjectWithTag("MAIN")).GetComponent<GameController>().GetPlayerCar();
	}
	
	void Update () {
		if ((++showSpeedCounter) > 2) {
		
			showSpeedCounter = 0;
			currentSpeed = (new Vector2(
				Vector3.Dot(car.GetComponent<Rigidbody>().velocity, car.forward),
				Vector3.Dot(car.GetComponent<Rigidbody>().velocity, car.right)
				)
			).magnitude * 3.6f;
		}
		float speedFactor = currentSpeed / topSpeed;
		float currentAngle;
		if (currentSpeed >= 0) {
		  currentAngle = Mathf.Lerp (minAnglePointer, maxAnglePointer, speedFactor);
		} else {
		  currentAngle = Mathf.Lerp (minAnglePointer, maxAnglePointer, -speedFactor);
		}
		image.transform.localRotation = Quaternion.Euler (0, 0, -currentAngle);
	}
}
