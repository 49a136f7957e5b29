/*
 * Loads a scene after delay seconds, either the named scene or the one saved under playerLevel
 * with menu as fallback. WaitAds can hold or trigger the load.
 */
using UnityEngine;

public class LevelLoader : MonoBehaviour 
{
    //Load delay
    public float delay;
	
	public bool readLevelFromPrefs = false;
	
	public string levelName;
	private float emergencyDelay = 50;
	
	// Use this for initialization
	void Start () 
    {
        // Invoke counts scaled time, so the time scale is reset to let the delay run.
        Time.timeScale = 1f;
        
        Invoke("LoadLevel", delay);
    }
	
	private void LoadLevel()
	{
		if(!readLevelFromPrefs)
		{
			//load level
			Application.LoadLevel(levelName);
		}
		else
		{
			levelName = "menu";
			if(PlayerPrefs.HasKey("playerLevel"))
			{
				levelName = PlayerPrefs.GetString("playerLevel");
			}
			
			Application.LoadLevel(levelName);
		}
	}
	
    public void WaitAds(bool wait)
    {
        if(wait)
        {
            CancelInvoke("LoadLevel");
        }
        else
        {
            LoadLevel();
        }
    }
    
	void Update()
	{
		// After 50 seconds, LoadLevel is called from Update regardless of WaitAds.
		emergencyDelay -=Time.deltaTime;
		if(emergencyDelay<0)
		{
			LoadLevel();
		}
	}
}
