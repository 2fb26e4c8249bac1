/*
 * On each enable, moves this object last among its siblings, drawing it on top.
 */
using UnityEngine;

public class BringToFront : MonoBehaviour {
	void OnEnable() 
	{
		transform.SetAsLastSibling();
	}
}
