using UnityEngine;
using System.Collections;

/// <summary>
/// Script for fake light.
/// </summary>
public class BrokenLamp : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        StartCoroutine("Blinking");
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Coroutine to turn light on and off in sequence.
    /// </summary>
    /// <returns></returns>
    IEnumerator Blinking()
    {
        // Runs until the object is disabled or destroyed; two quick flickers then a long pause.
        while (true)
        {
            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(false);  // turn off
            }
            // Each short gap is 0 to 0.2 seconds, so a flicker can last a single frame.
            yield return new WaitForSeconds(Random.Range(0f, 0.2f));
            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(true);   // turn on
            }
            yield return new WaitForSeconds(Random.Range(0f, 0.2f));
            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(false);
            }
            yield return new WaitForSeconds(Random.Range(0f, 0.2f));
            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(true);
            }
            // The lamp stays lit 1 to 5 seconds before the next flicker.
            yield return new WaitForSeconds(Random.Range(1f, 5f));
        }

    }
}
