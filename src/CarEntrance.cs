/*
 * Shows the enter/exit car button while the player tagged PlayerFPS is inside this trigger, if the
 * left front door was open on entry; leaving the trigger hides it.
 */
using UnityEngine;

/// <summary>
/// Script to handle player collision with entrance door.
/// </summary>
public class CarEntrance : MonoBehaviour
{
    [HideInInspector]
    public bool onTriggerEnter;

    private GUIController guiCtrl;
    private GameController gameCtrl;
    // Use this for initialization
    void Awake()
    {
        // Both controllers are read from the object tagged MAIN, so that object must exist when
        // Awake runs.
        GameObject _go = GameObject.FindGameObjectWithTag("MAIN");

        guiCtrl = _go.GetComponent<GUIController>();
        gameCtrl = _go.GetComponent<GameController>();

    }
    void OnTriggerEnter(Collider other)
    {
        // The door is checked only on entry, so closing it later leaves the button shown.
        if (other.gameObject.tag == "PlayerFPS" && gameCtrl.interactive.door_LF_opened)
        {
            onTriggerEnter = true;
            guiCtrl.enterExitCarBtn.SetActive(onTriggerEnter);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "PlayerFPS")
        {
            onTriggerEnter = false;
            guiCtrl.enterExitCarBtn.SetActive(onTriggerEnter);
        }
    }
    public void GetOnTriggerState()
    {
        guiCtrl.enterExitCarBtn.SetActive(onTriggerEnter);
    }
}
