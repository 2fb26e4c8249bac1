using Tacticsoft;

/// <summary>
/// One row of the relic book: six parts, filled by PopupBookRelics.
/// </summary>
public class CellBookRelic : TableViewCell
{
	public CellPartBookRelic[] _parts;
}
