using UnityEngine;

/// <summary>
/// Holds the scene name to leave to; Update does nothing yet.
/// </summary>
public class ExitByEscBtn : MonoBehaviour
{
	public string exitLevel = "ads";
	
	// Update is called once per frame
	void Update ()
	{
	}
}
