/*
 * Keeps this component enabled only while some camera renders its object.
 */
using UnityEngine;

public class EnablerDisabler1 : MonoBehaviour {

    void OnBecameVisible()
    {
        enabled = true;
    }

    void OnBecameInvisible()
    {
        enabled = false;
    }
}
