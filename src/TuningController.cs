/*
 * Shows the part cells offered for the chosen category and car, and spawns the chosen part's
 * prefabs at the garage car's pose. TuningDef lists, per category and part, which car indices may
 * take it. installedPart holds the spawned models per category so they can be destroyed when
 * another part is picked. OnBtnPart matches against whatever curCarIndex and curCategoryIndex the
 * last SetCurCarIndex and OnBtnCategory calls left.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable]
public class TuningDef {
	[SerializeField]
	public int categoryIndex;
	[SerializeField]
	public int partIndex;
	[SerializeField]
	public int[] carIndex;
	[SerializeField]
	public Transform[] prefab;
	[SerializeField]
	public Sprite icon;
}

[Serializable]
public class InstalledDef {
	[SerializeField]
	public int categoryIndex;
	[SerializeField]
	public Transform[] installedModel;
}

public class TuningController : MonoBehaviour {
	
	public Transform categoriesPanel;
	public Transform partsPanel;
	public string[] categories; 
	public TuningDef[] tuningPart; 
	public InstalledDef[] installedPart;

	private int curCategoryIndex;
	private int curCarIndex;
	
	private Transform[] partsCell;
	
	private GarageController garageCtrl;

	/// <summary>
	/// -2 means no part chosen yet; -1 chooses the original part, which spawns nothing.
	/// </summary>
	private int curPartIndex = -2;
	private int partCategoryIndex;	// category that curPartIndex was chosen in
	
	void Awake () {
		garageCtrl = GameObject.FindGameObjectWithTag("MAIN").GetComponent<GarageController>();
		// Rebuilt here with five entries, where entry k is category k, replacing any Inspector
		// values; a category above 4 would index past the end in OnBtnPart and HideTuningPart.
		installedPart = new InstalledDef[5];
		for (int i = 0; i < installedPart.Length; i++) {
			installedPart[i] = new InstalledDef();
			installedPart[i].categoryIndex = i;
		}
	}
	
	void Start () {
		int i = 0;
		// The cells are captured in hierarchy order once in Start, so children added later are not
		// included.
		partsCell = new Transform[partsPanel.childCount];
		foreach (Transform child in partsPanel) {
			partsCell[i++] = child;
		}		
		
		HidePartsCell();		
	}

	private void HidePartsCell() {
		foreach (Transform child in partsPanel) {
			child.gameObject.SetActive(false);
		}
	}
	
	public void SetCurCarIndex(int index) {
		curCarIndex = index;
		HidePartsCell();
	}
	
	public void OnBtnCategory(int num) {
		curCategoryIndex = num;
		HidePartsCell();
		// Cell 0 is the original-part option and is always shown; partIndex n lights cell n+1.
		partsCell[0].gameObject.SetActive(true);
		foreach (TuningDef def in tuningPart) {
			if (def.categoryIndex == curCategoryIndex) {
				// A part is listed only if its carIndex contains the current car; duplicate
				// entries just activate the same cell again.
				foreach (int index in def.carIndex) {
					if (index == curCarIndex) {
						partsCell[def.partIndex + 1].gameObject.SetActive(true);
					}
				}
			}
		}
	}

	public void OnBtnPart(int num) {
		// The same part number in the same category is ignored. Picking 2 in category 1 and then 2
		// again does nothing; picking 2 after switching to category 3 runs.
		if ((curPartIndex != num) || (curPartIndex == -2) || (partCategoryIndex != curCategoryIndex)) {
			// Destroys the models stored under curCategoryIndex, the category active now.
			if (curPartIndex > -2) {
				HideTuningPart();
			}

			curPartIndex = num;
			partCategoryIndex = curCategoryIndex;
			
			if (curPartIndex == -1) {
				ShowOriginalPart(true);
			} else {
				ShowOriginalPart(false);
				Transform car = garageCtrl.GetCarTransform();
				foreach (TuningDef def in tuningPart) {
					if (def.categoryIndex == curCategoryIndex && def.partIndex == curPartIndex) {
						foreach (int index in def.carIndex) {
							if (index == curCarIndex) {
								int i = 0;
								// Each match allocates a new array, so only the last matching
								// def's models stay tracked in installedPart.
								installedPart[curCategoryIndex].installedModel = new Transform[def.prefab.Length];
								foreach (Transform prefab in def.prefab) {
									installedPart[curCategoryIndex].installedModel[i] = 
										(Transform)Instantiate(prefab, car.position, car.rotation);
									CarParts carParts = car.GetComponent<CarParts>();
									Material material = carParts.material;
									// Renderers without a main texture take the car's CarParts
									// material; textured ones keep their own. Only the root and
									// its direct children are checked.
									if ((installedPart[curCategoryIndex].installedModel[i].renderer) 
									&& (installedPart[curCategoryIndex].installedModel[i].renderer.material.mainTexture == null)) {
										installedPart[curCategoryIndex].installedModel[i].renderer.material = material;
									}
									foreach (Transform childTransform in installedPart[curCategoryIndex].installedModel[i]) {
										if ((childTransform.renderer) && (childTransform.renderer.material.mainTexture == null)) {
											childTransform.renderer.material = material;
										}
									}
									i++;
								}
							}
						}
					}
				}
			}
		}
	}

	private void ShowOriginalPart(bool show) {
	}

	private void HideTuningPart() {
		// Nothing happens for a null or empty array; after the models are destroyed the array is
		// cleared to null.
		if ( (installedPart[curCategoryIndex].installedModel != null) && (installedPart[curCategoryIndex].installedModel.Length > 0) ) {
			foreach (Transform transf in installedPart[curCategoryIndex].installedModel) {
				Destroy(transf.gameObject);
			}
			installedPart[curCategoryIndex].installedModel = null;
		}
	}
}
