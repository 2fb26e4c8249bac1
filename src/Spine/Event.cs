namespace Spine {
/// <summary>
/// Fired instance of a keyed animation event; the value fields are set per firing.
/// </summary>
public class Event {
	public Event (float time, EventData data) {
		Time = time;
		Data = data;
	}

	/** The event's setup pose values can be changed at runtime, eg to allow the event to be fired with the value it had when keyed. */
	public EventData Data { get; private set; }

	/** The animation time this event was keyed. */
	public float Time { get; private set; }

	/** The int value for the event. */
	public int Int { get; set; }
	/** The float value for the event. */
	public float Float { get; set; }
	/** The string value for the event. */
	public string String { get; set; }

	/// <summary>
	/// Throws if Data is null.
	/// </summary>
	public override string ToString () {
		return Data.Name;
	}
}
}
