using UnityEngine;
using System.Collections;

// A tunable car: its parts, textures, materials, ride heights and paints, and what is fitted,
// saved under the car's name.
public class CarParts : MonoBehaviour
{
	public Material material;
	public Color carColor;
	public int carColorInt;
	public Color[] carColors;
	public Transform[] colorableParts;
	public Transform[] wheels;
	public float wheelPosY;
	public float carPosY;
	public OriginalPartDef[] originalParts;
	public TuningPartDef[] tuningParts;
	public InstalledPartDef[] installedParts;
	public TuningTextureDef[] tuningTextures;
	public InstalledTextureDef[] installedTextures;
	public TuningMaterialDef[] tuningMaterials;
	public InstalledMaterialDef[] installedMaterials;
	public LowRidesDef[] lowRides;

	// Part chosen in each category 0..7 (-1 the original); -2 nothing chosen, so nothing saved.
	private int[] parts = { -2, -2, -2, -2, -2, -2, -2, -2 };

	public void SetInstalledPart(int category, int part)
	{
		parts[category] = part;
	}

	public void SaveConfig()
	{
		for (int i = 0; i < parts.Length; i++)
		{
			if (parts[i] > -2)
				PlayerPrefs.SetInt(name + "Part" + i, parts[i]);
		}
		PlayerPrefs.SetInt(name + "Color", carColorInt);
	}

	// One frame late, once TuningController2.SetCurrentCar has taken this car, the saved choices
	// are put back through it (in the garage it records them here again).
	IEnumerator Start()
	{
		yield return null;
		TuningController2 tuning = FindObjectOfType<TuningController2>();
		if (tuning.carParts != this)
			yield break;
		for (int i = 0; i < parts.Length; i++)
		{
			if (PlayerPrefs.HasKey(name + "Part" + i))
			{
				tuning.OnBtnCategory(i);
				tuning.OnBtnPart(PlayerPrefs.GetInt(name + "Part" + i));
			}
		}
		if (PlayerPrefs.HasKey(name + "Color"))
			tuning.OnBtnColor(PlayerPrefs.GetInt(name + "Color"));
	}
}
