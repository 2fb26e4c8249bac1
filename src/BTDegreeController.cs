using UnityEngine;

/// <summary>
/// Timer slots for cooldowns (the magic buttons' rings). With isRealTime false the clock is game
/// time, the sum of Time.deltaTime: a cooldown waits while the game is closed, which is why its
/// owner saves the remaining seconds and not an end time. Slots report every frame.
/// </summary>
public class BTDegreeController : BTUpgradeController {
	private bool _isRealTime;
	private double _gameTime;

	public void Init( bool isRealTime )
	{
		_isRealTime = isRealTime;
		Init( 0f );
	}

	public void StartUpgradeWithDuration( int index, double duration )
	{
		StartUpgradeWithRemainTime( index, duration, false );
	}

	protected override double GetNow()
	{
		if( _isRealTime )
			return base.GetNow();
		return _gameTime;
	}

	protected override void Update()
	{
		_gameTime += Time.deltaTime;
		base.Update();
	}
}
