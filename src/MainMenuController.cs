/*
 * Main menu button handlers that load scenes by name, open the store page for bundleIdentifier or
 * the social links, show the quit panel, and forward the more-games button to AdsManager when one
 * exists.
 */
using UnityEngine;

public class MainMenuController : MonoBehaviour
{    
    //level names
	public string playLevel;
	public string freeRideLevel;
	public string garageLevel;
	
	//to AdsManeger
    public string bundleIdentifier;
	
	//social buttons
	public string socialGroupLink;
	public string socialGroupLink2;
	
	//quit gui
	public GameObject quitGui;
	
	//button Play
    public void OnBtnPlay()
    {
        Application.LoadLevel(playLevel);
    }
    
    //button More Games
    public void OnBtnMore()
    {
        // AdsManager may be absent from the scene, so the call is skipped when Instance is null.
        if(AdsManager.Instance != null)
        {
            AdsManager.Instance.TryOurGames();
        }
    }
    
    //button Rate
    public void OnBtnRate()
    {
        // An empty identifier only logs a message instead of opening a broken store address.
        if(bundleIdentifier != string.Empty && !bundleIdentifier.Equals(string.Empty))
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id="+bundleIdentifier);
        }
        else
        {
            Debug.Log("Google Play Game Link not defined");
        }
    }
	
	public void OnBtnGarage()
    {
        Application.LoadLevel(garageLevel);
    }
	
	public void OnBtnExit()
    {
        // Only shows the quit panel; ExitFromGame is what actually closes the application.
        quitGui.SetActive(true);
    }
	
	public void OnBtnFreeRide()
    {
        Application.LoadLevel(freeRideLevel);
    }
	
	public void OnBtnJoin()
    {
        // Both social buttons follow the same rule: an empty link logs a message instead of
        // opening.
        if(socialGroupLink != string.Empty && !socialGroupLink.Equals(string.Empty))
        {
            Application.OpenURL(socialGroupLink);
        }
        else
        {
            Debug.Log("Social Group Link not defined");
        }
    }
	
	public void OnBtnJoin2()
    {
		if(socialGroupLink2 != string.Empty && !socialGroupLink2.Equals(string.Empty))
        {
            Application.OpenURL(socialGroupLink2);
        }
        else
        {
            Debug.Log("Social Group Link not defined");
        }
    }
	
	public void ExitFromGame()
	{
		Application.Quit();
	}
	
	public void TryOurGames()
	{
		//show our games window
		if(AdsManager.Instance != null)
		{
			AdsManager.Instance.TryOurGames();
		}
	}
}
