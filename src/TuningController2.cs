/*
 * Applies tuning to one car's CarParts data and, in garage mode, drives the tuning panels.
 * SetCurrentCar saves the previous car's config, binds the new car and resets the part choice.
 * OnBtnCategory lights the part cells listed for a category. OnBtnPart records the choice and
 * applies it by category: spawned models (0, 1, 2, 6), textures (3, 4), ride height (5) or
 * materials (7). OnBtnColor repaints the paintable and installed parts.
 */
using UnityEngine;
using UnityEngine.UI;

public class TuningController2 : MonoBehaviour {
	
	/// <summary>
	/// When false, no GarageGUIController lookup or cell setup happens and partsCell stays null;
	/// spawned parts are registered for mesh deformation instead.
	/// </summary>
	public bool isGarage;
	public Transform categoriesPanel;
	public Transform partsPanel;
	public Transform colorPanel;
	
	private Transform[] partsCell;
	/// <summary>
	/// -2 means nothing picked since the last car change; -1 restores the original part.
	/// </summary>
	private int curPartIndex = -2;
	/// <summary>
	/// Compared in OnBtnPart. Because each OnBtnCategory call copies the old current value here,
	/// prev differs from cur only when the latest category click changed the category.
	/// </summary>
	private int prevCategoryIndex;
	private int curCategoryIndex;
	private Transform currentCar;
	private float threshold = 0.03f;
	
	public CarParts carParts;
	
	private GarageGUIController garageGUICtrl;

	void Awake () {
		if (isGarage) {
			garageGUICtrl = GameObject.FindGameObjectWithTag("MAIN").GetComponent<GarageGUIController>();
		}
	}
	
	void Start () {
		if (isGarage) {
			FillPartsCell();
			HidePartsCell();
		}
	}
	
	private void FillPartsCell() {
		int i = 0;
		// Cell k shows the def whose partIndex is k-1, so partIndex -1 maps to the first child.
		partsCell = new Transform[partsPanel.childCount];
		foreach (Transform child in partsPanel) {
			partsCell[i++] = child;
		}		
	}
	
	private void HidePartsCell() {
		foreach (Transform child in partsPanel) {
			child.gameObject.SetActive(false);
		}
	}
	
	public void SaveConfig() {
		if (carParts != null) {
			carParts.SaveConfig();
		}
	}
	
	public void SetCurrentCar(Transform car) {
		
		// Saves the outgoing car before carParts is replaced.
		if(carParts != null) {
			carParts.SaveConfig();
		}
		
		currentCar = car;
		carParts = car.GetComponent<CarParts>();
		// Resetting to -2 makes the next OnBtnPart apply even if its number matches the last one
		// picked.
		curPartIndex = -2;
		if (isGarage) {
			// The car must have a CarLocked component; the panels appear only for unlocked cars
			// that have CarParts.
			if (!car.GetComponent<CarLocked>().carLocked && carParts != null) {
				categoriesPanel.gameObject.SetActive(true);
				partsPanel.gameObject.SetActive(true);
				colorPanel.gameObject.SetActive(true);
			} else {
				categoriesPanel.gameObject.SetActive(false);
				partsPanel.gameObject.SetActive(false);
				colorPanel.gameObject.SetActive(false);
			}
		}
	}
	
	public void OnBtnCategory(int num) {

		// Both indices update outside the garage too, so OnBtnPart still sees the category there.
		prevCategoryIndex = curCategoryIndex;
		curCategoryIndex = num;
		if (isGarage) {
			HidePartsCell();
		}

		// show parts list
		if (isGarage) {
			// Each category shows the cells of its def list; numbers outside 0 to 7 leave every
			// cell hidden. OnBtnPart uses the same mapping.
			switch (curCategoryIndex) {
				case 0:
					ConfigAddedParts();
					break;
				case 1:
					ConfigAddedParts();
					break;
				case 2:
					ConfigAddedParts();
					break;
				case 3:
					ConfigTexturedParts();
					break;
				case 4:
					ConfigTexturedParts();
					break;
				case 5:
					ConfigLowRide();
					break;
				case 6:
					ConfigAddedParts();
					break;
				case 7:
					ConfigMaterialParts();
					break;
			}
		}
	}
	
	/// <summary>
	/// A partIndex at or beyond the number of panel children is out of range for partsCell and
	/// throws.
	/// </summary>
	private void ConfigAddedParts() {
		foreach (TuningPartDef def in carParts.tuningParts) {
			if (def.categoryIndex == curCategoryIndex) {
				partsCell[def.partIndex + 1].gameObject.SetActive(true);
				partsCell[def.partIndex + 1].GetComponent<Image>().sprite = def.icon;
			}
		}
	}

	private void ConfigTexturedParts() {
		foreach (TuningTextureDef def in carParts.tuningTextures) {
			if (def.categoryIndex == curCategoryIndex) {
				partsCell[def.partIndex + 1].gameObject.SetActive(true);
				partsCell[def.partIndex + 1].GetComponent<Image>().sprite = def.icon;
			}
		}
	}
	
	private void ConfigLowRide() {
		// Unlike the others, this lists every lowRides entry without checking its category.
		foreach (LowRidesDef def in carParts.lowRides) {
			partsCell[def.partIndex + 1].gameObject.SetActive(true);
			partsCell[def.partIndex + 1].GetComponent<Image>().sprite = def.icon;
		}
	}
	
	private void ConfigMaterialParts() {
		foreach (TuningMaterialDef def in carParts.tuningMaterials) {
			if (def.categoryIndex == curCategoryIndex) {
				partsCell[def.partIndex + 1].gameObject.SetActive(true);
				partsCell[def.partIndex + 1].GetComponent<Image>().sprite = def.icon;
			}
		}
	}
	
	public void OnBtnPart(int num) {
		// Repeats are skipped only when the number matches and no category change came first. For
		// example, after category 2, part 1, part 1, both clicks apply, because prev still differs
		// from cur.
		if ((curPartIndex != num) || (curPartIndex == -2) || (prevCategoryIndex != curCategoryIndex)) {
			curPartIndex = num;
			
			if (isGarage) {
				// The choice is stored on CarParts only in the garage.
				carParts.SetInstalledPart(curCategoryIndex, curPartIndex);
			}
			
			switch (curCategoryIndex) {
				case 0:
					SelectAddedParts();
					break;
				case 1:
					SelectAddedParts();
					break;
				case 2:
					SelectAddedParts();
					break;
				case 3:
					SelectTexturedParts();
					break;
				case 4:
					SelectTexturedParts();
					break;
				case 5:
					SelectLowRide();
					break;
				case 6:
					SelectAddedParts();
					break;
				case 7:
					SelectMaterialParts();
					break;
			}
		}
	}

	private void SelectAddedParts() {
		// Removes the tuned models in both branches; a positive choice also hides the original and
		// spawns the new part.
		if (curPartIndex == -1) {
			ShowOriginalPart(true);
			HideTuningPart();
		} else {
			ShowOriginalPart(false);
			HideTuningPart();
			ShowTuningPart();
		}
	}
	
	private void SelectTexturedParts() {
		foreach (TuningTextureDef def in carParts.tuningTextures) {
			if (def.partIndex == curPartIndex && def.categoryIndex == curCategoryIndex) {
				// Sets the texture on the model's material, then records it in every
				// installedTextures entry of this category.
				def.texturingModel.renderer.material.mainTexture = def.tuningTexture;
				foreach (InstalledTextureDef d in carParts.installedTextures) {
					if (d.categoryIndex == curCategoryIndex) {
						d.installedTexture = def.tuningTexture;
					}
				}
			}
		}
	}
	
	private void SelectLowRide() {
		// deltaY stays 0 when no def matches, or when wheels is empty, so the body goes back to
		// carPosY.
		float deltaY = 0.0f;
		foreach (LowRidesDef def in carParts.lowRides) {
			if (def.categoryIndex == curCategoryIndex && def.partIndex == curPartIndex) {
				foreach (Transform wheel in carParts.wheels) {
					wheel.localPosition = new Vector3(wheel.localPosition.x, 
									carParts.wheelPosY + def.wheelDeltaPosY, wheel.localPosition.z);
					deltaY = def.wheelDeltaPosY;
				}
			}
		}
		// Wheels move to wheelPosY + delta and the body to carPosY - delta. With wheelPosY 0.3,
		// carPosY 0.5 and delta 0.1, wheels go to 0.4 and the body to 0.4.
		currentCar.localPosition = new Vector3(currentCar.localPosition.x, carParts.carPosY - deltaY, currentCar.localPosition.z);
	}
	
	private void SelectMaterialParts() {
		foreach (TuningMaterialDef def in carParts.tuningMaterials) {
			if (def.partIndex == curPartIndex && def.categoryIndex == curCategoryIndex) {
				// Swaps the model's material and records it in every installedMaterials entry of
				// this category.
				def.materialModel.renderer.material = def.tuningMaterial;
				foreach (InstalledMaterialDef d in carParts.installedMaterials) {
					if (d.categoryIndex == curCategoryIndex) {
						d.installedMaterial = def.tuningMaterial;
					}
				}
			}
		}
	}

	private void ShowOriginalPart(bool show) {
		// Shows or hides every original model listed for the current category.
		foreach (OriginalPartDef def in carParts.originalParts) {
			if (def.categoryIndex == curCategoryIndex) {
				foreach (Transform transf in def.originalPartModel) {
						transf.gameObject.SetActive(show);
				}
			}
		}
	}
	
	private void ShowTuningPart() {
		// i runs across all matching defs and their models. installedParts is indexed by category
		// number, so entry k must be category k and its array must already hold enough slots, or
		// the store below throws.
		int i = 0;
		foreach (TuningPartDef def in carParts.tuningParts) {
			if (def.categoryIndex == curCategoryIndex && def.partIndex == curPartIndex) {
				foreach (Transform prefab in def.tuningPartModel) {
					Transform newPrefab = (Transform)Instantiate(prefab, currentCar.position, currentCar.rotation);
					// Translate works in local space by default, so correctionPos is applied along
					// the axes left by correctionAngle.
					newPrefab.Rotate(def.correctionAngle);
					newPrefab.Translate(def.correctionPos);
					carParts.installedParts[curCategoryIndex].installedPartModel[i++] = newPrefab;
					// Parented after positioning; the default SetParent keeps the world pose just
					// set.
					newPrefab.SetParent(currentCar);
					// Only the part and its direct children move to the car layer; deeper
					// descendants keep their own layer.
					newPrefab.gameObject.layer = LayerMask.NameToLayer("car");
					foreach (Transform childTransform in newPrefab) {
						childTransform.gameObject.layer = LayerMask.NameToLayer("car");
					}
					// Untextured renderers get the car's material and current color; textured ones
					// keep their own look.
					if ((newPrefab.renderer) && (newPrefab.renderer.material.mainTexture == null)) {
						newPrefab.renderer.material = carParts.material;
						newPrefab.renderer.material.SetColor("_Color", carParts.carColor);
					}
					foreach (Transform childTransform in newPrefab) {
						if ((childTransform.renderer) && (childTransform.renderer.material.mainTexture == null)) {
							childTransform.renderer.material = carParts.material;
							childTransform.renderer.material.SetColor("_Color", carParts.carColor);
						}
					}
					
					// Outside the garage the spawned meshes are handed to the car's parent for
					// deformation.
					if (!isGarage) {
						SetDeformation(newPrefab);
					}
				}
				
			}
		}
	}

	private void HideTuningPart() {
		// Checks every installedParts entry by its categoryIndex field. Slots are not cleared;
		// destroyed objects compare equal to null afterwards, which the null checks here and in
		// OnBtnColor rely on.
		foreach (InstalledPartDef def in carParts.installedParts) {
			if (def.categoryIndex == curCategoryIndex) {
				foreach (Transform transf in def.installedPartModel) {
					if (transf != null) {
						Destroy(transf.gameObject);
					}
				}
			}
		}
	}
	
	private void SetDeformation(Transform part) {
		// Categories 0 and 6 register each rendered direct child's MeshFilter, 1 and 2 the part's
		// own, and any other category none.
		switch (curCategoryIndex) {
			case 0:
				foreach(Transform child in part) {
		        	if (child.renderer)
		           		currentCar.parent.SendMessage("SetDeformMeshes", child.GetComponent<MeshFilter>());
		   		}		    
				break;
			case 1:
		        currentCar.parent.SendMessage("SetDeformMeshes", part.GetComponent<MeshFilter>());
				break;
			case 2:
				currentCar.parent.SendMessage("SetDeformMeshes", part.GetComponent<MeshFilter>());
				break;
			case 6:
				foreach(Transform child in part) {
		        	if (child.renderer)
		           		currentCar.parent.SendMessage("SetDeformMeshes", child.GetComponent<MeshFilter>());
		   		}	
				break;
		}
	}

	/// <summary>
	/// num indexes carColors and is also kept as carColorInt. The color goes to each paintable part
	/// and to every installed model and its direct children.
	/// </summary>
	public void OnBtnColor(int num) {
		carParts.carColorInt = num;
		carParts.carColor = carParts.carColors[num];
		foreach(Transform colorablePart in carParts.colorableParts) {
			if (colorablePart.renderer) {
				colorablePart.renderer.material.SetColor("_Color", carParts.carColor);
			}
		}
		foreach (InstalledPartDef def in carParts.installedParts) {
			foreach (Transform installedPart in def.installedPartModel) {
				if (installedPart != null) {
					if (installedPart.renderer) {
						installedPart.renderer.material.SetColor("_Color", carParts.carColor);
					}
					foreach(Transform child in installedPart) {
			        	if (child.renderer)
			            	child.renderer.material.SetColor("_Color", carParts.carColor);
			   		}					
				}
			}
		}
	}
}
