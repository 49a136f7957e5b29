/*
 * Stores whether a car is locked and its price.
 */
using UnityEngine;

public class CarLocked : MonoBehaviour {
	public bool carLocked;
	public int carPrice;
}
