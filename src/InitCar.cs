using UnityEngine;

public class InitCar : MonoBehaviour 
{
	public TuningController2 tuningCtrl2;

	// Use this for initialization
	void Start () 
	{
		// Registers this object as the tuned car when the scene loads.
		tuningCtrl2.SetCurrentCar(transform);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
