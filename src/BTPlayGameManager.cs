using UnityEngine;

/// <summary>
/// Leaderboard and achievement wrapper (the platform's game service). The service is not rebuilt
/// here: what is sent is kept and printed.
/// </summary>
public class BTPlayGameManager {
	private static BTPlayGameManager instance;

	public int _archRev;
	public int _scoreMaxStage;

	public static BTPlayGameManager Instance {
		get {
			if (instance == null) {
				instance = new BTPlayGameManager();
			}
			return instance;
		}
	}

	/// <summary>
	/// Total evolutions, for the evolution achievement.
	/// </summary>
	public void SendArch_Rev(int value) {
		_archRev = value;
		Debug.Log(string.Format("[PlayGames] achievement rev {0}", value));
	}

	public void SendScore_MaxStage(int value) {
		_scoreMaxStage = value;
		Debug.Log(string.Format("[PlayGames] leaderboard max stage {0}", value));
	}
}
