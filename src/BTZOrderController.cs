using UnityEngine;

/// <summary>
/// Depth (z) for each draw layer. The camera looks along +z, so a smaller z is drawn in front.
/// Inside a layer a lower y is nearer the viewer and drawn in front; the layers never mix:
/// Under behind GroundObject behind Wing behind Bullet behind FX, for |y| up to 2000.
/// </summary>
public static class BTZOrderController {
	const float RATIO_Y = 0.0001f;
	const float GAP_LAYER = 0.5f;

	static float GetZOrder(Vector2 pos, int layer) {
		return pos.y * RATIO_Y - layer * GAP_LAYER;
	}

	public static float GetZOrderForUnder(Vector2 pos) {
		return GetZOrder(pos, 0);
	}

	public static float GetZOrderForGroundObject(Vector2 pos) {
		return GetZOrder(pos, 1);
	}

	public static float GetZOrderForWing(Vector2 pos) {
		return GetZOrder(pos, 2);
	}

	public static float GetZOrderForBullet(Vector2 pos) {
		return GetZOrder(pos, 3);
	}

	public static float GetZOrderForFX(Vector2 pos) {
		return GetZOrder(pos, 4);
	}
}
