/// <summary>
/// One player of a past season's top 100, drawn like a ranking row.
/// </summary>
public class CellShowOldTop100 : CellPvpRanking
{
}
