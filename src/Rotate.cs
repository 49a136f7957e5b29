/*
 * Spins the object about direction at speed degrees per second while its renderer is enabled.
 * Visibility callbacks switch the script off and on, so it spins only while seen.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {
	
	public Vector3 direction = Vector3.right;
	public float speed;
	private Transform myTrans;
	private MeshRenderer mr;
	
	// Use this for initialization
	void Start () 
	{
		myTrans = transform;
		mr =  myTrans.GetComponent<MeshRenderer>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(mr.enabled)
		{
			myTrans.Rotate(direction, Time.deltaTime * speed);
		}
	}
	
	void OnBecameVisible()
	{
		this.enabled = true;
	}
	
	void OnBecameInvisible()
	{
		this.enabled = false;
	}
}
