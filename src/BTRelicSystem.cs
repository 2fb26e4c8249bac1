using UnityEngine;

/// <summary>
/// Rolls the rank of a new shop entry (minion or relic), rank 0..7, lower ranks far more likely.
/// </summary>
public class BTRelicSystem
{
	// Weight per rank in per mille; they sum to 1000.
	static readonly int[] WEIGHT_RANK = new int[] { 500, 250, 130, 70, 33, 12, 4, 1 };

	int[] _cumulative;
	int _total;

	public void Init()
	{
		_cumulative = new int[WEIGHT_RANK.Length];
		_total = 0;
		for (int i = 0; i < WEIGHT_RANK.Length; i++)
		{
			_total += WEIGHT_RANK[i];
			_cumulative[i] = _total;
		}
	}

	public int GetRankRandom()
	{
		int roll = Random.Range(0, _total);
		for (int i = 0; i < _cumulative.Length; i++)
		{
			if (roll < _cumulative[i])
			{
				return i;
			}
		}
		return 0;
	}
}
