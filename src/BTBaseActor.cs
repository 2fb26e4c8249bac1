using UnityEngine;
using System.Collections.Generic;
using BT_DB;

/// <summary>
/// A fighter on the battlefield: a minion, or the hero (the tower) of a side. Each frame of a fight
/// it takes the nearest opponent within its detect reach, walks to it (or on towards the opposite
/// side when none is in reach) and attacks it every m_delayAtk seconds: a melee actor hits through
/// BTGameController.Attack_Direct once it touches the target, a ranger fires a weapon from within its
/// reach. Stun stops it; at 0 hit points it dies and BTGameController takes it off the field.
/// </summary>
public class BTBaseActor : BTBase {
	protected BTGameController	m_gc;

	protected double	m_hp;
	protected double	m_hpMax;
	protected int		m_atkF;
	protected int		m_atkJ;
	protected double	m_defPhysic;
	protected double	m_defMagic;
	protected bool		m_isMagicAtk;
	protected bool		m_isRanger;
	protected bool		m_hasAtk;
	protected bool		m_isNotMove;
	protected bool		m_isImmunStun;
	protected float		m_speed;			// world units per second
	protected float		m_reachDetect;
	protected float		m_delayAtk;
	protected int		m_weaponIndex;		// BTGameController.m_prefabWeapons index, rangers only

	private BTWeapon		m_launcher;		// a weapon that fires several shots (an IWeapon) stays with its owner
	private float			m_elapsedAtk;
	private bool			m_isWalking;
	private List<BTAbility>	m_abilities = new List<BTAbility>();
	private DisplayBar		m_hpBar;		// the HP bar BTGameController.CreateActor puts under the actor

	public float Get_CurrentSpeed()				{ return m_isWalking ? GetSpeed() : 0f; }
	public bool IsMagicAtk()					{ return m_isMagicAtk; }
	public double GetHP()						{ return m_hp; }
	public double GetDef( bool isMagicAtk )		{ return isMagicAtk ? m_defMagic : m_defPhysic; }

	/// <summary>
	/// Puts a side's hero on the field with the tower's numbers: it never moves and shoots the
	/// tower's range weapon.
	/// </summary>
	public void ResetHero( BTGameController gc, Defs.BTALLY_TYPE ally, TowerParam param, Vector2 pos )
	{
		SetSpec( gc, ally, new BTDouble( param.HpBase ), new BTDouble( param.AtkBase ), new BTDouble( param.DefPhysicBase ), new BTDouble( param.DefMagicBase ), pos );
		m_isMagicAtk = false;
		m_isRanger = true;
		m_hasAtk = true;
		m_isNotMove = true;
		m_isImmunStun = true;
		m_speed = 0f;
		m_reachDetect = param.ReachDetect;
		m_delayAtk = param.DelayRange;
		m_weaponIndex = param.RangeIndex;
	}

	protected void SetSpec( BTGameController gc, Defs.BTALLY_TYPE ally, BTDouble hp, BTDouble atk, BTDouble defPhysic, BTDouble defMagic, Vector2 pos )
	{
		m_gc = gc;
		SetAllyIndex( ally );
		SetAlive( true );
		SetCloaking( false );

		int f, j;
		hp.GetIntNum_jiSu( out f, out j );
		m_hp = BTGameController.ToValue( f, j );
		m_hpMax = m_hp;
		defPhysic.GetIntNum_jiSu( out f, out j );
		m_defPhysic = BTGameController.ToValue( f, j );
		defMagic.GetIntNum_jiSu( out f, out j );
		m_defMagic = BTGameController.ToValue( f, j );
		atk.GetIntNum_jiSu( out m_atkF, out m_atkJ );

		float halfX;
		m_hpBar = GetComponentInChildren<DisplayBar>();
		m_hpBar.InitBarInfo( (float)m_hp, gc.IsHero( this ) ? Defs.SIZE_HP_BAR.BIG : Defs.SIZE_HP_BAR.NORMAL, out halfX );
		m_hpBar.ResetBarColor( ally == Defs.BTALLY_TYPE.ALLIANCE ? Color.green : Color.red );

		m_elapsedAtk = 0f;
		m_isWalking = false;
		SetGroundPos( pos );
		// The previous life's position must not show up as movement.
		m_prePos = m_pos;
	}

	public void Damage( double value )
	{
		if( !IsAlive() )
			return;

		m_hp -= value;
		m_hpBar.SetHP( (float)m_hp );
		if( m_hp <= 0d )
		{
			SetAlive( false );
			ClearAbilities();
			m_gc.NotifyDeath( this );
		}
	}

	/// <summary>
	/// Hit points come back up to the actor's full hit points; a dead actor gets none.
	/// </summary>
	public void Heal( double value )
	{
		if( !IsAlive() )
			return;

		m_hp = System.Math.Min( m_hp + value, m_hpMax );
	}

	public bool HasEffect( Defs.TYPE_EFFECT type )
	{
		for( int i = 0; i < m_abilities.Count; ++i )
		{
			if( m_abilities[i].GetTypeEffect() == type )
				return true;
		}
		return false;
	}

	/// <summary>
	/// A stun or freeze on a stun-immune actor, or any effect on a dead one, goes straight back to the
	/// pool.
	/// </summary>
	public void AddAbility( BTAbility ability )
	{
		if( !IsAlive() || ( m_isImmunStun && IsStun( ability.GetTypeEffect() ) ) )
		{
			ability.Trash();
			return;
		}
		m_abilities.Add( ability );
	}

	/// <summary>
	/// Takes the actor off the field: its effects and its launcher go back to their pools.
	/// </summary>
	public void Recall()
	{
		SetAlive( false );
		ClearAbilities();
		if( m_launcher != null )
		{
			m_gc.TrashRangeWeapon( m_launcher );
			m_launcher = null;
		}
		gameObject.SetActive( false );
	}

	private void ClearAbilities()
	{
		for( int i = 0; i < m_abilities.Count; ++i )
		{
			m_abilities[i].Trash();
		}
		m_abilities.Clear();
	}

	/// <summary>
	/// Runs the effects; true while a stun or freeze holds.
	/// </summary>
	private bool UpdateAbilities( float dt )
	{
		bool isStun = false;
		for( int i = m_abilities.Count - 1; i >= 0; --i )
		{
			BTAbility ability = m_abilities[i];
			bool isRunning = ability.Update_Ability( dt );
			// Poison may have killed it, and dying cleared the list.
			if( !IsAlive() )
				return false;

			if( isRunning )
			{
				if( IsStun( ability.GetTypeEffect() ) )
					isStun = true;
			}
			else
			{
				m_abilities.RemoveAt( i );
				ability.Trash();
			}
		}
		return isStun;
	}

	protected override void Update()
	{
		base.Update();
		m_isWalking = false;
		if( !IsAlive() || !m_gc.IsFighting() )
			return;

		float dt = Time.deltaTime;
		if( UpdateAbilities( dt ) || !IsAlive() )
			return;

		m_elapsedAtk += dt;
		BTBaseActor target = m_gc.DetectNearEnemy( this, m_reachDetect );
		if( target != null && ( m_isRanger || IsTouching( target ) ) )
		{
			// A sheep (the polymorph spell) does not attack.
			if( m_hasAtk && m_elapsedAtk >= m_delayAtk && !HasEffect( Defs.TYPE_EFFECT.MORPH ) )
			{
				m_elapsedAtk = 0f;
				Attack( target );
			}
		}
		else if( !m_isNotMove )
		{
			Vector2 pos = GetPos();
			Vector2 dest;
			if( target != null )
			{
				dest = target.GetPos();
			}
			else
			{
				// Nobody in reach: march on towards the opposite side.
				dest = new Vector2( IsAlliance() ? BTGameController.FIELD_LENGTH : 0f, pos.y );
			}
			MoveTo( pos, dest, GetSpeed() * dt );
		}
	}

	private static bool IsStun( Defs.TYPE_EFFECT type )
	{
		return type == Defs.TYPE_EFFECT.STUN || type == Defs.TYPE_EFFECT.FREEZE;
	}

	/// <summary>
	/// A slowed actor (the meteor spell) walks at half speed.
	/// </summary>
	private float GetSpeed()
	{
		return HasEffect( Defs.TYPE_EFFECT.SPEED_DOWN ) ? m_speed * 0.5f : m_speed;
	}

	private bool IsTouching( BTBaseActor target )
	{
		return Vector2.Distance( GetPos(), target.GetPos() ) <= m_radiusSelf + target.m_radiusSelf;
	}

	private void MoveTo( Vector2 pos, Vector2 dest, float step )
	{
		float dist = Vector2.Distance( pos, dest );
		if( dist <= 0f )
			return;

		m_isWalking = true;
		if( dist > step )
		{
			dest = new Vector2( pos.x + ( dest.x - pos.x ) / dist * step, pos.y + ( dest.y - pos.y ) / dist * step );
		}
		SetGroundPos( dest );
	}

	private void Attack( BTBaseActor target )
	{
		if( !m_isRanger )
		{
			m_gc.Attack_Direct( this, target, m_atkF, m_atkJ, m_isMagicAtk );
			return;
		}

		BTWeapon weapon = m_launcher;
		if( weapon == null )
		{
			weapon = m_gc.ReuseWeapon( m_weaponIndex );
			if( weapon is IWeapon )
			{
				m_launcher = weapon;
			}
		}
		weapon.SetAtk( m_atkF, m_atkJ, 0f );
		weapon.ResetInfo( target, this, GetPos_Core() );
	}
}
