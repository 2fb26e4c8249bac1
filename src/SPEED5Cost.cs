/// <summary>
/// Seconds of 5x speed given by a source.
/// </summary>
public enum SPEED5Cost {
	/// <summary>
	/// The chance roll after a floor (BTFloorController).
	/// </summary>
	NORMALUP = 600,
}
