using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The behaviour of a spell prefab (magics/magic_{i}); m_magic says which spell it is. Run casts it
/// for the side of the caster hero with its level's value, duration and hit count (MagicLevelParam
/// Param0..2; a time in tenths of a second is shown so by the spell's description):
/// SPAWN_MINION     hitCount minions of index value join the caster's side;
/// RAIN_ARROW       hitCount arrows, each a physic hit of (value, duration) on a random opponent;
/// HEAL             the caster's side gets (value, duration) hit points back;
/// FREEZE           the opponent minions freeze for value tenths;
/// SHIELD_PHYSIC    the caster's side blocks physic hits for value tenths;
/// METEO            a magic hit of (value, duration) on every opponent, the minions slowed for hitCount tenths;
/// SHIELD_MAGIC     the caster's side blocks magic hits for value tenths;
/// TELEPORT         up to hitCount opponent minions nearest to the caster go back to their side, stunned
///                  for value tenths (duration is the cooldown);
/// MORPH            up to hitCount of them turn into sheep for duration seconds (value is the cooldown);
/// SILENCE          the opponent's spells are silenced for value tenths.
/// </summary>
public class BTMagicCaller : MonoBehaviour, IMagicCaller
{
	public Defs.MAGIC_INDEX m_magic;

	BTGameController m_gc;

	public void InitInfo()
	{
		m_gc = BTGameController.Instance;
	}

	public void Run(BTBaseActor target, int value, int duration, int hitCount)
	{
		Defs.BTALLY_TYPE side = target.GetAllyIndex();
		Defs.BTALLY_TYPE opposite = target.GetOppositeAllyIndex();
		switch (m_magic)
		{
		case Defs.MAGIC_INDEX.SPAWN_MINION:
			int rank = BTDataManager.Instance.GetMinionInfo(value).Rank;
			for (int i = 0; i < hitCount; ++i)
			{
				// Off the deck, so it does not come back after death, and outside the enemy roster,
				// as the dungeon boss is.
				m_gc.SpawnDungeonBoss(side, new BTMinionData(0, value, rank, 0, 0, false));
			}
			break;
		case Defs.MAGIC_INDEX.RAIN_ARROW:
			for (int i = 0; i < hitCount; ++i)
			{
				BTBaseActor victim;
				if (m_gc.DetectRandomEnemy(target, false, out victim))
				{
					m_gc.Attack_Direct(target, victim, value, duration, false);
				}
			}
			break;
		case Defs.MAGIC_INDEX.HEAL:
			foreach (BTBaseActor actor in GetActors(side, true))
			{
				actor.Heal(BTGameController.ToValue(value, duration));
			}
			break;
		case Defs.MAGIC_INDEX.FREEZE:
			AddEffect(target, GetActors(opposite, false), Defs.TYPE_EFFECT.FREEZE, value * 0.1f);
			break;
		case Defs.MAGIC_INDEX.SHIELD_PHYSIC:
			AddEffect(target, GetActors(side, true), Defs.TYPE_EFFECT.SHIELD_PHYSIC, value * 0.1f);
			break;
		case Defs.MAGIC_INDEX.METEO:
			foreach (BTBaseActor actor in GetActors(opposite, true))
			{
				m_gc.Attack_Direct(target, actor, value, duration, true);
			}
			AddEffect(target, GetActors(opposite, false), Defs.TYPE_EFFECT.SPEED_DOWN, hitCount * 0.1f);
			break;
		case Defs.MAGIC_INDEX.SHIELD_MAGIC:
			AddEffect(target, GetActors(side, true), Defs.TYPE_EFFECT.SHIELD_MAGIC, value * 0.1f);
			break;
		case Defs.MAGIC_INDEX.TELEPORT:
			float backX = target.IsAlliance() ? BTGameController.FIELD_LENGTH : 0f;
			foreach (BTBaseActor actor in GetNearest(target, opposite, hitCount))
			{
				AddEffect(target, new List<BTBaseActor> { actor }, Defs.TYPE_EFFECT.STUN, value * 0.1f);
				// An actor immune to stun (a dungeon boss) is immune to being moved too.
				if (actor.HasEffect(Defs.TYPE_EFFECT.STUN))
				{
					actor.SetGroundPos(new Vector2(backX, actor.GetPos().y));
				}
			}
			break;
		case Defs.MAGIC_INDEX.MORPH:
			AddEffect(target, GetNearest(target, opposite, hitCount), Defs.TYPE_EFFECT.MORPH, duration);
			break;
		case Defs.MAGIC_INDEX.SILENCE:
			m_gc.m_magicC.SetSilenceMagic(side, value * 0.1f);
			break;
		}
	}

	/// <summary>
	/// The detectable actors of a side: its minions, and its hero with withHero.
	/// </summary>
	List<BTBaseActor> GetActors(Defs.BTALLY_TYPE ally, bool withHero)
	{
		List<BTBaseActor> list = new List<BTBaseActor>();
		foreach (BTMinion minion in m_gc.GetMinions(ally))
		{
			if (minion.isDetectable())
				list.Add(minion);
		}

		BTBaseActor hero = (ally == Defs.BTALLY_TYPE.ALLIANCE) ? m_gc.GetHero() : m_gc.GetEnemyHero();
		if (withHero && hero.isDetectable())
			list.Add(hero);
		return list;
	}

	/// <summary>
	/// Up to count minions of a side, the nearest to the caster first.
	/// </summary>
	List<BTBaseActor> GetNearest(BTBaseActor caster, Defs.BTALLY_TYPE ally, int count)
	{
		List<BTBaseActor> list = GetActors(ally, false);
		list.Sort((a, b) => Vector2.Distance(a.GetPos(), caster.GetPos()).CompareTo(Vector2.Distance(b.GetPos(), caster.GetPos())));
		return list.GetRange(0, Mathf.Min(count, list.Count));
	}

	/// <summary>
	/// Stops when every pooled effect is running, as the stun arrows do.
	/// </summary>
	void AddEffect(BTBaseActor caster, List<BTBaseActor> actors, Defs.TYPE_EFFECT type, float sec)
	{
		foreach (BTBaseActor actor in actors)
		{
			BTAbility ability = m_gc.ReuseAbility();
			if (ability == null)
				return;

			ability.Reset_Ability(m_gc, caster, m_gc.GetAbilityId(), new BTEffectData(type, 0, 0, sec));
			ability.RunAbility_Direct(actor);
		}
	}
}
