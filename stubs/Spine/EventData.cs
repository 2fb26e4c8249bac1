// Stand-in for the Spine runtime's EventData, the one member src/Spine/Event.cs reads: the event's
// name.
namespace Spine {
	public class EventData {
		public string Name { get; private set; }

		public EventData(string name) {
			Name = name;
		}
	}
}
