/// <summary>
/// A status effect running on one actor. Poison deals its value spread over the duration, one hit
/// every Defs.TIME_FOR_DOT_DAMEGE_HEAL seconds; stun keeps the actor from moving and attacking.
/// Pooled: BTGameController.ReuseAbility hands it out and takes it back when it ends. The caster and
/// the id are not needed once the effect runs.
/// </summary>
public class BTAbility {
	private BTGameController	m_gc;
	private BTBaseActor			m_target;
	private BTEffectData		m_effect;
	private float				m_elapsed;
	private float				m_elapsedTick;

	public Defs.TYPE_EFFECT GetTypeEffect()		{ return m_effect.m_type; }

	public void Reset_Ability( BTGameController gc, BTBaseActor caster, uint abilityId, BTEffectData effect )
	{
		m_gc = gc;
		m_effect = effect;
		m_target = null;
		m_elapsed = 0f;
		m_elapsedTick = 0f;
	}

	public void RunAbility_Direct( BTBaseActor target )
	{
		m_target = target;
		target.AddAbility( this );
	}

	/// <summary>
	/// Advances the effect by dt seconds; false once it is over.
	/// </summary>
	public bool Update_Ability( float dt )
	{
		// Kept aside: a hit that kills the target trashes this effect, which clears m_target.
		BTBaseActor target = m_target;
		m_elapsed += dt;
		if( m_effect.m_type == Defs.TYPE_EFFECT.POISON )
		{
			m_elapsedTick += dt;
			double value = BTGameController.ToValue( m_effect.m_valueF, m_effect.m_valueJ );
			while( m_elapsedTick >= Defs.TIME_FOR_DOT_DAMEGE_HEAL && target.IsAlive() )
			{
				m_elapsedTick -= Defs.TIME_FOR_DOT_DAMEGE_HEAL;
				target.Damage( value * Defs.TIME_FOR_DOT_DAMEGE_HEAL / m_effect.m_duration );
			}
		}
		return m_elapsed < m_effect.m_duration && target.IsAlive();
	}

	public void Trash()
	{
		m_target = null;
		m_gc.TrashAbility( this );
	}
}
