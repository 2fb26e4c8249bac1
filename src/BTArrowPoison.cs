/*
 * Arrow that, on a hit, poisons the target when that target is a BTMinion, in addition to the
 * usual hide-then-trash timer.
 */
using UnityEngine;

public class BTArrowPoison : BTArrow 
{
	protected override void ToExplosion()	// 충돌시 움직임을 멈추고 화살이 박힘.
	{
		m_renderer.sprite = null;
		
		// 화살이 박히는 이펙트는 보여주는데, 바로 사라져서 이상.
		BTGameController.Instance.Start_Timer( gameObject, "DestroyDropedArrow2", 1.0f );
		
		// 착탄시 독
		if( m_gc != null && m_target != null)
		{
			BTMinion minion = m_target as BTMinion;
			if( minion != null)
			{
				BTAbility ability = m_gc.ReuseAbility();
				if( ability != null)
				{
					// The arrow's attack is scaled through BTDouble (multiplied by 500, then
					// shifted down one unit), split back into two ints, and used as a two-second
					// POISON effect.
					BTDouble fValue = new BTDouble(m_value.m_atkF, m_value.m_atkJ);
					fValue.Multiple(500);
					fValue.ShiftUnitDown(1);
					int f, j;
					fValue.GetIntNum_jiSu(out f, out j);
					ability.Reset_Ability( m_gc, m_attacker, m_gc.GetAbilityId(), new BTEffectData( Defs.TYPE_EFFECT.POISON, f, j, 2.0f ) );
					ability.RunAbility_Direct( minion );
				}
			}
		}
	}
}
