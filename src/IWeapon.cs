/// <summary>
/// Owner of ranged weapons: a weapon hands itself back here when its flight is over.
/// </summary>
public interface IWeapon {
	void TrashRangeWeapon(BTWeapon weapon);
}
