using System;
using UnityEngine;

/// <summary>
/// Shared formulas: clock, local ids, effect percents, minion stats and 2D geometry.
/// </summary>
public static class Formula {
	static readonly DateTime EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	/// <summary>
	/// Seconds since 1970-01-01 UTC, with fractions.
	/// </summary>
	public static double GetUnixTimeStampUTC() {
		return (DateTime.UtcNow - EPOCH).TotalSeconds;
	}

	/// <summary>
	/// A random non-zero id for a new item. Callers redraw while it is already in use.
	/// </summary>
	public static uint GetLocalID() {
		return (uint)UnityEngine.Random.Range(1, int.MaxValue);
	}

	/// <summary>
	/// Effects are percents and a decrease divides by (100 + effect) percent, as
	/// BTDouble.DecreaseEffect does: 50 seconds with effect 25 gives 40.
	/// </summary>
	public static int DecreaseEffect(int value, int effect) {
		return (int)((long)value * 100 / (100 + effect));
	}

	/// <summary>
	/// The part a decrease of effect percent takes away, in tenths of a percent: 25 gives 200,
	/// shown as 20.0%.
	/// </summary>
	public static int ConvertDisplayDecreasePercent1000(int value) {
		return 1000 - DecreaseEffect(1000, value);
	}

	/// <summary>
	/// Unboosted stats at the given reinforce and level: each base stat of the minion's row times
	/// the level base value of the upgrade table (BTDataManager.GetLevelBaseValue).
	/// </summary>
	public static SpecMinion GetSpecOrigin(int minionIndex, int reinforce, int level) {
		BT_DB.MinionParam param = BTDataManager.Instance.GetMinionInfo(minionIndex);
		BT_DB.NumJisu levelBase = BTDataManager.Instance.GetLevelBaseValue(reinforce, level);

		SpecMinion spec = new SpecMinion();
		spec.hpNum = GetStat(levelBase, param.HpBase);
		spec.atkNum = GetStat(levelBase, param.AtkBase);
		spec.defPhysicNum = GetStat(levelBase, param.DefPhysicBase);
		spec.defMagicNum = GetStat(levelBase, param.DefMagicBase);
		return spec;
	}

	/// <summary>
	/// Stats of a minion on the field. They are the table stats of GetSpecOrigin; the relic and shop
	/// boosts of a fight are raised on them by the caller (BTMinion).
	/// </summary>
	public static SpecMinion GetSpec(int minionIndex, int reinforce, int level) {
		return GetSpecOrigin(minionIndex, reinforce, level);
	}

	static BTDouble GetStat(BT_DB.NumJisu levelBase, int statBase) {
		BTDouble num = new BTDouble(levelBase.F, levelBase.J);
		num.Multiple(statBase);
		return num;
	}

	/// <summary>
	/// Turns the object's local up (+y, the axis LinkFromTo stretches) toward to.
	/// </summary>
	public static Quaternion GetRotFromVectors(Vector2 from, Vector2 to) {
		float angle = Mathf.Atan2(to.y - from.y, to.x - from.x) * Mathf.Rad2Deg;
		return Quaternion.Euler(0f, 0f, angle - 90f);
	}

	/// <summary>
	/// True when the two circles touch or overlap.
	/// </summary>
	public static bool OverlapCircle_inCircle(Vector2 posA, float radiusA, Vector2 posB, float radiusB) {
		float radius = radiusA + radiusB;
		return LengthDoubleVector2(posA, posB) <= radius * radius;
	}

	/// <summary>
	/// The squared distance from a to b.
	/// </summary>
	public static float LengthDoubleVector2(Vector2 a, Vector2 b) {
		float dx = b.x - a.x;
		float dy = b.y - a.y;
		return dx * dx + dy * dy;
	}
}
