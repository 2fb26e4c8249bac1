// Stand-in for the Tacticsoft TableView asset (Unity UI list with reusable cells): the interface a
// table asks for its rows. Written from the game's data sources.
namespace Tacticsoft
{
	public interface ITableViewDataSource
	{
		int GetNumberOfRowsForTableView(TableView tableView);

		float GetHeightForRowInTableView(TableView tableView, int row);

		TableViewCell GetCellForRowInTableView(TableView tableView, int row);
	}
}
