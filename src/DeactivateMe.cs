/*
 * Hides its object as soon as it awakes, so it starts inactive.
 */
using UnityEngine;

public class DeactivateMe : MonoBehaviour {

	void Awake()
	{
		gameObject.SetActive(false);
	}
}
