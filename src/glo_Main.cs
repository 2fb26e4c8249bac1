/// <summary>
/// Shop table constants.
/// </summary>
public class glo_Main {
	/// <summary>
	/// Items of the third shop tab, by purchase counter index.
	/// </summary>
	public enum Shop3Item {
		Shop3Item_0007_global_ticket = 7,
	}
}
