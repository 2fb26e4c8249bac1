/// <summary>
/// Effect of a relic row: the effect kind, its base value and the value added per level.
/// </summary>
public class BTItemEffect
{
	public Defs.RELIC_EFFECT _effect;
	public int _value;
	public int _valueUp;

	public BTItemEffect(Defs.RELIC_EFFECT effect, int value, int valueUp)
	{
		_effect = effect;
		_value = value;
		_valueUp = valueUp;
	}
}
