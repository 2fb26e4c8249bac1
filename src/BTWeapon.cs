using UnityEngine;

/// <summary>
/// Base of every projectile: who fired it at whom, with which attack value, and the owner (trasher)
/// that takes it back when its flight is over.
/// </summary>
public class BTWeapon : BTBase {
	protected BTGameController	m_gc;
	protected BTBaseActor		m_target;
	protected BTBaseActor		m_attacker;
	protected WValue			m_value;
	protected IWeapon			m_trasher;
	protected int				m_skillIndex;
	protected bool				m_isMoving;

	public int GetSkillIndex()						{ return m_skillIndex; }
	public IWeapon GetTrasher()						{ return m_trasher; }

	/// <summary>
	/// Called once when the weapon is created; index is the weapon kind.
	/// </summary>
	public virtual void InitInfo( int index, IWeapon trasher )
	{
		m_skillIndex = index;
		m_gc = BTGameController.Instance;
		m_trasher = trasher;
		m_isMoving = false;
	}

	/// <summary>
	/// Called on every shot; the weapon starts flying.
	/// </summary>
	public virtual void ResetInfo( BTBaseActor target, BTBaseActor attacker, Vector2 posStart )
	{
		m_target = target;
		m_attacker = attacker;
		m_isMoving = true;
	}

	/// <summary>
	/// extra raises the attack by that ratio: 0.5 gives x1.5, 0 keeps it.
	/// </summary>
	public void SetAtk( int atkF, int atkJ, float extra )
	{
		if( extra != 0f )
		{
			BTDouble atk = new BTDouble( atkF, atkJ );
			atk.Multiple( (int)( 1000f + extra * 1000f ) );
			atk.ShiftUnitDown( 1 );
			atk.GetIntNum_jiSu( out atkF, out atkJ );
		}
		m_value = new WValue( atkF, atkJ );
	}

	public virtual bool DetectCollision()
	{
		if( m_target == null || !m_target.isDetectable() )
			return false;
		return Formula.OverlapCircle_inCircle( m_target.GetPos_Core(), m_target.GetRadius_core(), GetPos_Core(), GetRadius_core() );
	}

	public virtual void ApplyAttack()
	{
		m_gc.Attack_Direct( m_attacker, m_target, m_value.m_atkF, m_value.m_atkJ, m_attacker.IsMagicAtk() );
	}

	protected virtual void ToExplosion()
	{
		Trash();
	}

	protected void Trash()
	{
		m_isMoving = false;
		m_trasher.TrashRangeWeapon( this );
	}
}
