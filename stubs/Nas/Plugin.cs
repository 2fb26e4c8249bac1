// Stand-in for the NAS offer-wall plugin: IngameWallAd opens the wall for a device id. The offer wall
// is a service that is not rebuilt; it only records and prints what it is asked.
using UnityEngine;

namespace Nas {
	public class Plugin {
		static Plugin _instance;

		public string LastOpenedDeviceId;

		public static Plugin Instance {
			get {
				if (_instance == null) {
					_instance = new Plugin();
				}
				return _instance;
			}
		}

		public void open(string deviceId) {
			LastOpenedDeviceId = deviceId;
			Debug.Log("[Nas] open offer wall for " + deviceId);
		}
	}
}
