using UnityEngine;

/// <summary>
/// Script to handle on screen buttons.
/// </summary>
public class CarButtons : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Button function to turn on left light.
    /// </summary>
    public void OnBtnOnLeftLight()
    {
        // Requires a CarLights2 on this same object; without one this throws.
        this.GetComponent<CarLights2>().OnLeftLight();
    }

    /// <summary>
    /// Button function to turn on right light.
    /// </summary>
    public void OnBtnOnRightLight()
    {
        this.GetComponent<CarLights2>().OnRightLight();
    }

    /// <summary>
    /// Button function for front light.
    /// </summary>
    public void OnBtnFrontLight()
    {
        this.GetComponent<CarLights2>().FrontLight();
    }
}
