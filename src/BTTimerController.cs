using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Game-time timers: after duration seconds of Time.deltaTime the target gets SendMessage(func), or
/// SendMessage(func, param) when a param was given. A repeating timer starts over; the others end.
/// </summary>
public class BTTimerController : MonoBehaviour {

	private class Timer {
		public GameObject	target;
		public string		func;
		public float		duration;
		public bool			isRepeat;
		public object		param;
		public float		elapsed;
		public bool			isStopped;
	}

	private List<Timer> _timers = new List<Timer>();

	public void Start_Timer( GameObject target, string func, float duration, bool isRepeat, object param )
	{
		Timer t = new Timer();
		t.target = target;
		t.func = func;
		t.duration = duration;
		t.isRepeat = isRepeat;
		t.param = param;
		_timers.Add( t );
	}

	/// <summary>
	/// Stops the timers of this target and method whose param equals param.
	/// </summary>
	public void Stop_Timer( GameObject target, string func, object param )
	{
		for( int i = 0; i < _timers.Count; ++i )
		{
			Timer t = _timers[i];
			if( t.target == target && t.func == func && object.Equals( t.param, param ) )
			{
				t.isStopped = true;
			}
		}
	}

	public void Stop_TimerAll()
	{
		for( int i = 0; i < _timers.Count; ++i )
		{
			_timers[i].isStopped = true;
		}
	}

	public void Stop_TimerAll( GameObject target )
	{
		for( int i = 0; i < _timers.Count; ++i )
		{
			if( _timers[i].target == target )
			{
				_timers[i].isStopped = true;
			}
		}
	}

	void Update()
	{
		float dt = Time.deltaTime;
		// Timers started by a callback wait for the next frame; stopped ones are only marked while
		// the loop runs and removed after it.
		int count = _timers.Count;
		for( int i = 0; i < count; ++i )
		{
			Timer t = _timers[i];
			if( t.isStopped )
				continue;

			t.elapsed += dt;
			if( t.elapsed < t.duration )
				continue;

			if( t.isRepeat )
				t.elapsed -= t.duration;
			else
				t.isStopped = true;

			if( t.target == null )
			{
				t.isStopped = true;
			}
			else if( t.param == null )
			{
				t.target.SendMessage( t.func );
			}
			else
			{
				t.target.SendMessage( t.func, t.param );
			}
		}
		_timers.RemoveAll( t => t.isStopped );
	}
}
