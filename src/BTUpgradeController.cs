using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Timer slots keyed by an int index, measured in wall-clock Unix seconds so that an end time can be
/// saved and restored across app restarts. Every interval each running slot reports
/// m_updateMethod(index); a slot that reaches its end time is removed (a repeating one starts over)
/// and reports m_completeMethod(index). Both go by SendMessage to this GameObject, so the owner
/// controller sits beside this component; a missing receiver is ignored.
/// </summary>
public class BTUpgradeController : MonoBehaviour {
	public string m_completeMethod = "CompleteMethod";
	public string m_updateMethod = "UpdateMethod";

	private class Slot {
		public double	endTime;
		public double	duration;
		public bool		isRepeat;
	}

	private Dictionary<int, Slot> _slots = new Dictionary<int, Slot>();
	private List<int> _keys = new List<int>();
	private float _interval;
	private float _elapsed;

	public void Init( float interval )
	{
		_interval = interval;
		_elapsed = 0f;
	}

	protected virtual double GetNow()
	{
		return Formula.GetUnixTimeStampUTC();
	}

	/// <summary>
	/// Replaces any timer of the slot. A remain time of 0 or less completes on the next frame.
	/// </summary>
	public void StartUpgradeWithRemainTime( int index, double remainTime, bool isRepeat = false )
	{
		Slot slot = new Slot();
		slot.endTime = GetNow() + remainTime;
		slot.duration = remainTime;
		slot.isRepeat = isRepeat;
		_slots[index] = slot;
	}

	public bool IsExist( int index )
	{
		return _slots.ContainsKey( index );
	}

	public bool IsUpgrading( int index )
	{
		return GetRemainTime( index ) > 0d;
	}

	public double GetRemainTime( int index )
	{
		Slot slot;
		if( !_slots.TryGetValue( index, out slot ) )
			return 0d;
		return System.Math.Max( 0d, slot.endTime - GetNow() );
	}

	/// <summary>
	/// 0 for a slot without a timer.
	/// </summary>
	public double GetEndTime( int index )
	{
		Slot slot;
		if( !_slots.TryGetValue( index, out slot ) )
			return 0d;
		return slot.endTime;
	}

	/// <summary>
	/// The remaining share of the slot's duration: 1 when it starts, 0 when it ends.
	/// </summary>
	public float GetPercentTime( int index )
	{
		Slot slot;
		if( !_slots.TryGetValue( index, out slot ) || slot.duration <= 0d )
			return 0f;
		return (float)( GetRemainTime( index ) / slot.duration );
	}

	public void ForceClear( int index )
	{
		_slots.Remove( index );
	}

	public void ForceClearAll()
	{
		_slots.Clear();
	}

	protected virtual void Update()
	{
		bool isTick = false;
		_elapsed += Time.deltaTime;
		if( _elapsed >= _interval )
		{
			_elapsed = 0f;
			isTick = true;
		}

		double now = GetNow();
		// A callback may start or clear slots, so the keys are copied first.
		_keys.Clear();
		_keys.AddRange( _slots.Keys );
		for( int i = 0; i < _keys.Count; ++i )
		{
			int index = _keys[i];
			Slot slot;
			if( !_slots.TryGetValue( index, out slot ) )
				continue;

			if( slot.endTime <= now )
			{
				if( slot.isRepeat )
					slot.endTime = now + slot.duration;
				else
					_slots.Remove( index );

				gameObject.SendMessage( m_completeMethod, index, SendMessageOptions.DontRequireReceiver );
			}
			else if( isTick )
			{
				gameObject.SendMessage( m_updateMethod, index, SendMessageOptions.DontRequireReceiver );
			}
		}
	}
}
