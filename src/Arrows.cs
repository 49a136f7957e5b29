using UnityEngine;
/// <summary>
/// Script to animate Arrow.
/// </summary>
public class Arrows : MonoBehaviour
{
    public Texture2D texture1;
    public Texture2D texture2;
    public float delay;

    bool tex1 = false;
    MeshRenderer mr;
    float currentTime = 0f;
    float nextTime = 0f;

    // Use this for initialization
    void Start()
    {
        mr = this.GetComponent<MeshRenderer>();
        // Seeds the clock from realtimeSinceStartup but then advances it by deltaTime, so it
        // follows scaled game time after Start.
        currentTime = Time.realtimeSinceStartup;
        nextTime = currentTime + delay;
    }

    // Update is called once per frame
    void Update()
    {
        currentTime += Time.deltaTime;
        // At most one swap per frame, so a delay shorter than a frame swaps once per frame.
        if (currentTime > nextTime)
        {
            ChangeTexture();
        }
    }

    /// <summary>
    /// Function to change Texture at specified time interval.
    /// </summary>
    private void ChangeTexture()
    {
        // tex1 starts false, so the first swap shows texture2.
        if (tex1)
        {
            mr.material.mainTexture = this.texture1;
        }
        else
        {
            mr.material.mainTexture = this.texture2;
        }
        tex1 = !tex1;
        // Measured from the current time, not the old deadline, so lateness is not made up.
        nextTime = currentTime + delay;
    }
}
