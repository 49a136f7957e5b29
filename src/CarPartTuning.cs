/*
 * Serializable data records for car tuning, edited in the Inspector. Each record carries a
 * categoryIndex that groups it by part category. Original and installed records hold what is
 * currently on the car. Part, texture, material and low-ride records describe a selectable option
 * by partIndex, with an icon for the menu.
 */
using UnityEngine;

[System.Serializable]
public class OriginalPartDef
{
    [SerializeField]
    public int categoryIndex;
    [SerializeField]
    public Transform[] originalPartModel;
}

[System.Serializable]
public class TuningPartDef
{
    [SerializeField]
    public int categoryIndex;
    [SerializeField]
    public Transform[] tuningPartModel;
    [SerializeField]
    public int partIndex;
    [SerializeField]
    public Sprite icon;
    [SerializeField]
    public Vector3 correctionAngle = Vector3.zero;
    /// <summary>
    /// A public field, so Unity serializes it even without the attribute. It defaults to no offset,
    /// like correctionAngle.
    /// </summary>
    public Vector3 correctionPos = Vector3.zero;
}

[System.Serializable]
public class TuningTextureDef
{
    [SerializeField]
    public int categoryIndex;
    [SerializeField]
    public Texture tuningTexture;
    [SerializeField]
    public Transform texturingModel;
    [SerializeField]
    public int partIndex;
    [SerializeField]
    public Sprite icon;
}


[System.Serializable]
public class TuningMaterialDef
{
    [SerializeField]
    public int categoryIndex;
    [SerializeField]
    public Material tuningMaterial;
    [SerializeField]
    public Transform materialModel;
    [SerializeField]
    public int partIndex;
    [SerializeField]
    public Sprite icon;
}

[System.Serializable]
public class InstalledPartDef
{
    [SerializeField]
    public int categoryIndex;
    [SerializeField]
    public Transform[] installedPartModel;
}

[System.Serializable]
public class InstalledTextureDef
{
    [SerializeField]
    public int categoryIndex;
    [SerializeField]
    public Texture installedTexture;
}

[System.Serializable]
public class InstalledMaterialDef
{
    [SerializeField]
    public int categoryIndex;
    [SerializeField]
    public Material installedMaterial;
}

[System.Serializable]
public class LowRidesDef
{
    [SerializeField]
    public int categoryIndex;
    /// <summary>
    /// Stored per option; no code here applies it to the wheels.
    /// </summary>
    [SerializeField]
    public float wheelDeltaPosY;
    [SerializeField]
    public int partIndex;
    [SerializeField]
    public Sprite icon;
}
