/*
 * Keeps a prop's default or active material and restores it after help mode. Activate records the
 * state but leaves the material alone while helpMode is on, so the highlight survives until
 * RecoveryToDefault applies the recorded state.
 */
using UnityEngine;

public class InteractiveProp : MonoBehaviour {

	public bool helpMode = false;
	private bool show = false;
	private bool active = false;
	
	public Material myMatDefault;
	public Material myMatActive;
	
	// Use this for initialization
	void Start () {
		
		// Show records whether the renderer was visible at start; a prop hidden at start is hidden
		// again on recovery.
		if(GetComponent<MeshRenderer>() && GetComponent<MeshRenderer>().enabled)
		{
			show = true;
			
			if(!myMatDefault)
			{
				myMatDefault = GetComponent<MeshRenderer>().material;
			}
		}
	}
	
	public void RecoveryToDefault()
	{
		helpMode = false;
		
		if(!show)
		{
			GetComponent<MeshRenderer>().enabled = false;
		}
		else
		{
			if(!active)
			{
				GetComponent<MeshRenderer>().material =  myMatDefault;
			}
			else if(myMatActive)
			{
				GetComponent<MeshRenderer>().material =  myMatActive;
			}
			else
			{
				GetComponent<MeshRenderer>().material =  myMatDefault;
			}
		}
	}
	
	public void Activate (bool _active) 
	{
		active = _active;
		
		if(!helpMode)
		{
			if(!active)
			{
				GetComponent<MeshRenderer>().material =  myMatDefault;
			}
			else if(myMatActive)
			{
				GetComponent<MeshRenderer>().material =  myMatActive;
			}
			else
			{
				GetComponent<MeshRenderer>().material =  myMatDefault;
			}
		}
	}
}
