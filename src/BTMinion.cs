using UnityEngine;
using BT_DB;

/// <summary>
/// A minion on the field, built from its BTMinionData and MinionParam. Hit points, attack and
/// defences come from Formula.GetSpec(index, reinforce, level), raised in percent by the side's
/// relic effects (the player's relics, or the PVP opponent's); the player's attack is x10 while the
/// shop's power-up runs. Melee or ranger, physic or magic attack, speed and reach come from the
/// table row.
/// </summary>
public class BTMinion : BTBaseActor {
	private BTMinionData	m_data;
	private Defs.SPECIES	m_species;

	public BTMinionData GetData()			{ return m_data; }
	public Defs.SPECIES GetSpecies()		{ return m_species; }

	public void ResetMinion( BTGameController gc, Defs.BTALLY_TYPE ally, BTMinionData data, bool isPvpEnemy, Vector2 pos )
	{
		m_data = data;
		m_index = data._index;
		m_id = data.GetId();

		MinionParam param = BTDataManager.Instance.GetMinionInfo( data._index );
		m_species = (Defs.SPECIES)param.Species;
		bool isRanger = ( param.IsRanger != 0 );

		SpecMinion spec = Formula.GetSpec( data._index, data._reinforce.GetValue(), data._level );
		if( ally == Defs.BTALLY_TYPE.ALLIANCE )
		{
			spec.hpNum.IncreaseEffect( gc.m_relicC.GetEffectHP( m_species, isRanger ) );
			spec.atkNum.IncreaseEffect( gc.m_relicC.GetEffectAtk( m_species, isRanger ) );
			spec.defPhysicNum.IncreaseEffect( gc.m_relicC.GetEffectDef( m_species, isRanger ) );
			spec.defMagicNum.IncreaseEffect( gc.m_relicC.GetEffectDef( m_species, isRanger ) );
			if( gc.m_shopC.IsPowerup10State() )
			{
				spec.atkNum.Multiple( 10 );
			}
		}
		else if( isPvpEnemy )
		{
			spec.hpNum.IncreaseEffect( gc.m_enemyC.GetEffectHP( m_species, isRanger ) );
			spec.atkNum.IncreaseEffect( gc.m_enemyC.GetEffectAtk( m_species, isRanger ) );
			spec.defPhysicNum.IncreaseEffect( gc.m_enemyC.GetEffectDef( m_species, isRanger ) );
			spec.defMagicNum.IncreaseEffect( gc.m_enemyC.GetEffectDef( m_species, isRanger ) );
		}
		SetSpec( gc, ally, spec.hpNum, spec.atkNum, spec.defPhysicNum, spec.defMagicNum, pos );

		m_isRanger = isRanger;
		m_isMagicAtk = ( param.IsMagicAtk != 0 );
		m_hasAtk = ( param.HasAtk != 0 );
		m_isNotMove = ( param.IsNotMove != 0 );
		m_isImmunStun = ( param.IsImmunStun != 0 );
		m_speed = Defs.GetSpeed( param.IndexSpeed );
		m_reachDetect = param.ReachDetect;
		m_delayAtk = param.DelayAtk;
		m_weaponIndex = param.AtkIndex;
	}
}
