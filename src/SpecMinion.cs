/// <summary>
/// A minion's four fighting numbers, as Formula.GetSpec and GetSpecOrigin give them.
/// </summary>
public class SpecMinion {
	public BTDouble hpNum;
	public BTDouble atkNum;
	public BTDouble defPhysicNum;
	public BTDouble defMagicNum;
}
