/// <summary>
/// Spell prefab behaviour (Resources "magics/magic_{i}"). InitInfo runs once after the prefab is
/// created; Run casts the spell from the caster hero with the level's value, duration and hit count.
/// </summary>
public interface IMagicCaller {
	void InitInfo();
	void Run(BTBaseActor target, int value, int duration, int hitCount);
}
