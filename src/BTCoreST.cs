using UnityEngine;

/// <summary>
/// Collision core of a battlefield object: a circle in world units.
/// </summary>
public class BTCoreST {
	public Vector2 pos;
	public float radius;
}
