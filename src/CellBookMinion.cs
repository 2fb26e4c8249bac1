using Tacticsoft;

/// <summary>
/// One row of the minion book: six parts, filled by PopupBookMinions.
/// </summary>
public class CellBookMinion : TableViewCell
{
	public CellPartBookMinion[] _parts;
}
