using UnityEngine;

/// <summary>
/// Arrow that stuns minions on impact.
/// </summary>
public class BTArrowStun : BTArrow 
{
	
	public float m_timeStun;
	public override void ResetInfo( BTBaseActor target, BTBaseActor attacker, Vector2 posStart )
	{
		// 목표가 영웅이 아닐 경우 무작위 적으로 바꿔준다.

		if(  BTGameController.Instance.IsHero( target ) == false )
		{
			BTBaseActor newTarget;
			if( BTGameController.Instance.DetectRandomEnemy( attacker, true, out newTarget ) )
			{
				base.ResetInfo( newTarget, attacker, posStart );
			}
			else
			{
				DestroyDropedArrow2();
			}
		}
		else 
		{
			base.ResetInfo( target, attacker, posStart );
		}
	}	
		
	protected override void ToExplosion()	// 충돌시 움직임을 멈추고 화살이 박힘.
	{
		// A stun time of 0 means the 1 second default. That default is then written back, so it
		// stays.
		if( m_timeStun == 0)			// 드래곤 스턴 화살 강화시 여기 처리됨.
		{
			m_timeStun = 1.0f;
		}
		m_renderer.sprite = null;
		
		// 화살이 박히는 이펙트는 보여주는데, 바로 사라져서 이상.
		BTGameController.Instance.Start_Timer( gameObject, "DestroyDropedArrow2", 1.0f );
		
		// 착탄시 스턴
		if( m_gc != null && m_target != null)
		{
			BTMinion minion = m_target as BTMinion;
			if( minion != null)
			{
				BTAbility ability = m_gc.ReuseAbility();
				if( ability != null)
				{
					BTDouble fValue = new BTDouble(m_value.m_atkF, m_value.m_atkJ);
					fValue.Multiple(500);
					fValue.ShiftUnitDown(1);
					int f, j;
					fValue.GetIntNum_jiSu(out f, out j);
					ability.Reset_Ability( m_gc, m_attacker, m_gc.GetAbilityId(), new BTEffectData( Defs.TYPE_EFFECT.STUN, f, j, m_timeStun ) );
					ability.RunAbility_Direct( minion );
				}
			}
		}
	}
}
