using UnityEngine;

/// <summary>
/// Script to bring model on top in the hierarchy and make it visible above all other models.
/// </summary>
public class BringToTop : MonoBehaviour
{

    void OnEnable()
    {
        // Moves this transform last among its siblings each time it is enabled, which draws UI
        // elements above the others.
        this.transform.SetAsLastSibling();
    }
    // Update is called once per frame
    void Update()
    {

    }
}
