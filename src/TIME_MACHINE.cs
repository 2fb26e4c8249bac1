/// <summary>
/// Timed shop effects, as BTShopController timer slots.
/// </summary>
public enum TIME_MACHINE {
	SPEED = 121,
	POWERUP10,
	ERIC,
	SPEED5,
}
