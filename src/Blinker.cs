using UnityEngine;

/// <summary>
/// Script to blink red and blue lights of emergency vehicle.
/// </summary>
public class Blinker : MonoBehaviour
{
    public GameObject redBlink;
    public GameObject blueBlink;
    public float interval;

    float time;
    bool blink;


    // Use this for initialization
    void Start()
    {
        // The first toggle waits a full interval; until then both objects keep their scene state.
        time = interval;
    }

    // Update is called once per frame
    void Update()
    {
        time -= Time.deltaTime;
        // Red and blue are always set opposite, so exactly one is active after each toggle.
        if (time <= 0)
        {
            time = interval;
            blink = !blink;
            redBlink.SetActive(blink);
            blueBlink.SetActive(!blink);
        }
    }
}
