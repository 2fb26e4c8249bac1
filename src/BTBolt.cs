/*
 * Homing projectile that chases its target's core position at a fixed speed. On arrival it
 * triggers an explosion animation, applies damage at once, and trashes itself after m_delayBolt
 * seconds. ResetInfo must run first, because it sets the target and turns on m_isMoving for
 * Update.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class BTBolt : BTWeapon 
{
	protected	Animator	m_anim;
	public		float		m_speed;
	public		float		m_delayBolt;//bolt가 필요한 경우(그렘린 한정) 폭발 이펙트 후 볼트까지 걸리는 시간
	private 	bool		_isOverlaped;
	public		bool		m_fixRotate; //회전안하고 그대로(물의 창 한정)
	
	void Awake()
	{
		m_anim = GetComponent<Animator>();
	}

	public override void ResetInfo( BTBaseActor target, BTBaseActor attacker, Vector2 posStart )
	{
		SetBulletPos( posStart );
		m_target = target;
		m_attacker = attacker;
		
		Vector2 posMonster = target.GetPos_Core();

		// When m_fixRotate is true, the sprite keeps its current rotation for the whole flight.
		if(!m_fixRotate)//회전하게 쏠(그렘린 한정)
		{
			HeadFromTo( posStart, posMonster );
		}

		m_isMoving = true;
		_isOverlaped = false;
	}

	protected override void Update() 
	{
		if( m_isMoving )
		{
			ToMove();
		}
	}

	private void ToMove()
	{
		// The target position is read again every frame, so the bolt follows a moving target.
		Vector2 posMonster = m_target.GetPos_Core();
		Vector2 pos = GetPos();
		
		if(!m_fixRotate)
		{
			HeadFromTo( pos, posMonster );
		}

		float dist = m_speed * Time.deltaTime;
		if( _isOverlaped )
		{
			// After impact the bolt stays on the target until Delay_bolt stops it.
			SetBulletPos( posMonster );
		}
		else
		{
			// The step length is squared for this check. Example: m_speed 600 and deltaTime 0.016
			// give dist 9.6, so a hit occurs inside a squared distance of 92.16.
			if( Formula.LengthDoubleVector2( posMonster, pos ) < dist * dist )
			{
				_isOverlaped = true;
				ToExplosion();
				// Damage lands on the frame of contact; only removal waits for the timer.
				ApplyAttack();
			}
			else
			{
				Vector2 vector = posMonster - pos;
				vector.Normalize();
				Vector2 posNew = new Vector2( pos.x + vector.x * dist, pos.y + vector.y * dist );
				SetBulletPos( posNew );
			}
		}
	}

	protected override void ToExplosion()	// 충돌시 움직임을 멈추고 페이드아웃
	{
		//원거리 공격 탄환 생성 및 효과
		m_anim.SetTrigger("bolt");
		m_gc.Start_Timer(gameObject, "Delay_bolt", m_delayBolt);
	}

	private void Delay_bolt()
	{
		m_isMoving = false;
		Trash();
	}

	public override void ApplyAttack()
	{
		if( m_gc != null && m_target != null)
		{
			m_gc.Attack_Direct( m_attacker, m_target, m_value.m_atkF, m_value.m_atkJ, m_attacker.IsMagicAtk() );
		}
	}
}
