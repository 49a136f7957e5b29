/*
 * Builds a tunable car: a red painted body with hood, rims, a stock spoiler and four wheels, and a
 * sport-spoiler prefab with a Wing child. It then fills CarParts' tables, linking category indices
 * to those models, a stripes texture, a ride-height change and a chrome material. One table holds
 * an installed-part entry for every category from 0 to 7.
 */
using UnityEngine;

// A tunable car as the garage and the city hold it: body, parts and CarParts' tables.
static class Cars
{
	// Categories: 0 spoiler (added model), 3 stripes (texture), 5 ride height, 7 rims (material).
	public static GameObject Tunable(string name, GameObject parent)
	{
		GameObject car = Build.Obj(name, parent);
		// The body's paint material becomes CarParts.material.
		Material paint = Build.Mesh(car, "paint").material;
		paint.color = Color.red;
		Build.Mesh(Build.Obj("Hood", car, 0, 0.5f, 1), "hood");
		Build.Mesh(Build.Obj("Rims", car, 0, 0.2f, 0), "rims");
		GameObject spoiler = Build.Obj("Spoiler", car, 0, 0.6f, -1);
		// Build.Mesh creates a new material on each call, so the spoiler's "paint" material is a
		// separate instance from the body's.
		Build.Mesh(spoiler, "paint");
		Transform[] wheels = new Transform[4];
		for (int i = 0; i < 4; i++)
			wheels[i] = Build.Obj("Wheel" + i, car, i < 2 ? -0.8f : 0.8f, 0.3f, i % 2 == 0 ? 1.2f : -1.2f).transform;

		GameObject sport = Engine.Prefab("SpoilerSport");
		sport.AddComponent<MeshFilter>();
		sport.AddComponent<MeshRenderer>().material = new Material { name = "spoiler" };
		GameObject wing = Build.Obj("Wing", sport, 0, 0.1f, 0);
		wing.AddComponent<MeshFilter>();
		wing.AddComponent<MeshRenderer>().material = new Material { name = "wing" };

		CarParts parts = car.AddComponent<CarParts>();
		parts.material = paint;
		parts.carColors = new Color[] { Color.red, Color.blue, Color.green };
		parts.carColor = Color.red;
		parts.colorableParts = new Transform[] { car.transform };
		parts.wheels = wheels;
		parts.wheelPosY = 0.3f;
		parts.carPosY = 0f;
		parts.originalParts = new OriginalPartDef[] { new OriginalPartDef { categoryIndex = 0, originalPartModel = new Transform[] { spoiler.transform } } };
		// correctionPos repeats the stock spoiler's local position (0, 0.6, -1).
		parts.tuningParts = new TuningPartDef[] { new TuningPartDef { categoryIndex = 0, partIndex = 0, tuningPartModel = new Transform[] { sport.transform }, icon = Build.Sprite("icon_spoiler"), correctionPos = new Vector3(0, 0.6f, -1) } };
		parts.installedParts = new InstalledPartDef[8];
		for (int i = 0; i < 8; i++)
			parts.installedParts[i] = new InstalledPartDef { categoryIndex = i, installedPartModel = new Transform[1] };
		// The stripes texture targets the Hood child, and the chrome material at 376 targets Rims.
		parts.tuningTextures = new TuningTextureDef[] { new TuningTextureDef { categoryIndex = 3, partIndex = 0, tuningTexture = Build.Tex("stripes"), texturingModel = car.transform.FindChild("Hood"), icon = Build.Sprite("icon_stripes") } };
		parts.installedTextures = new InstalledTextureDef[] { new InstalledTextureDef { categoryIndex = 3 } };
		parts.lowRides = new LowRidesDef[] { new LowRidesDef { categoryIndex = 5, partIndex = 0, wheelDeltaPosY = -0.1f, icon = Build.Sprite("icon_low") } };
		parts.tuningMaterials = new TuningMaterialDef[] { new TuningMaterialDef { categoryIndex = 7, partIndex = 0, tuningMaterial = Build.Mat("chrome"), materialModel = car.transform.FindChild("Rims"), icon = Build.Sprite("icon_chrome") } };
		parts.installedMaterials = new InstalledMaterialDef[] { new InstalledMaterialDef { categoryIndex = 7 } };
		return car;
	}
}
