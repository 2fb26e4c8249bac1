/// <summary>
/// Text forms shared by the timers on screen.
/// </summary>
public static class BTFormatter {
	/// <summary>
	/// Seconds as "HH:MM:SS", e.g. 3725 gives "01:02:05". Hours are not wrapped at 24.
	/// </summary>
	public static string GetFormatedTimeHMS(int seconds) {
		return string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
	}
}
