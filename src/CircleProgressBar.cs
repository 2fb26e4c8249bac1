/*
 * On Start, raises the renderer material's _Cutoff from zero to one over timeToComplete seconds,
 * once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
 
public class CircleProgressBar : MonoBehaviour 
{
	public int timeToComplete = 3;
	// Use this for initialization
	void Start () 
	{
		StartCoroutine(RadialProgress(timeToComplete));
	}
 
	IEnumerator RadialProgress(float time)
	{
		// With timeToComplete 3, i gains deltaTime/3 per frame and ends just past 1 after about
		// three seconds.
		float rate = 1.0f/time;
		float i = 0.0f;
		while (i < 1.0f)
		{
			i += Time.deltaTime * rate;
			Debug.Log(" gameObject.renderer.material "+ gameObject.GetComponent<Renderer>().material);
			gameObject.GetComponent<Renderer>().material.SetFloat("_Cutoff", i);
			yield return 0;
		}
	}
}
