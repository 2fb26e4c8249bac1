/*
 * Plain holders for PvP data: one ranking entry and one battle record. Each constructor copies
 * every argument into its matching public field without checks, so the fields can still be changed
 * afterwards.
 */
using UnityEngine;
using FlatBuffers;

public class PvpRanking
{
	public string _uid;
	public string _name;
	public string _nation;
	public int _ground;
	public int _rating;
	public int _winAtkNum;
	public int _loseAtkNum;
	public int _winDefNum;
	public int _loseDefNum;

	public PvpRanking(string uid, string name, string nation, int ground, int rating, int winAtkNum, int loseAtkNum, int winDefNum, int loseDefNum)
	{
		_uid = uid;
		_name = name;
		_nation = nation;
		_ground = ground;
		_rating = rating;
		_winAtkNum = winAtkNum;
		_loseAtkNum = loseAtkNum;
		_winDefNum = winDefNum;
		_loseDefNum = loseDefNum;
	}
}

/// <summary>
/// Stores one past match against an enemy: whether it was an attack or a defence, the outcome, and
/// revenge flags.
/// </summary>
public class PvpRecord
{
	public string _recordId;
	public string _enemyId;
	public string _enemyName;
	public int _enemyGround;
	public int _enemyRating;
	public bool _isAttack;
	public bool _isVictory;
	public bool _canMatch;
	public int _diffTime;
	public bool _isRevenged;
	public bool _isRevengeVictory;

	public PvpRecord(string recordId, string enemyId, string enemyName, int enemyGround, int enemyRating, bool isAttack, bool isVictory, bool canMatch, int diffTime, bool isRevenged, bool isRevengeVictory)
	{
		_recordId = recordId;
		_enemyId = enemyId;
		_enemyName = enemyName;
		_enemyGround = enemyGround;
		_enemyRating = enemyRating;
		_isAttack = isAttack;
		_isVictory = isVictory;
		_canMatch = canMatch;
		_diffTime = diffTime;
		_isRevenged = isRevenged;
		_isRevengeVictory = isRevengeVictory;
	}
}
