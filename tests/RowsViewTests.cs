/*
 * Covers row and column navigation in a rows view: SelectRows in its step, range and find modes,
 * choosing a column by name, and moving the current cell. It also covers converting between grid
 * indexes and user numbers, and colouring marked rows. Select folds SelectRows' bool and count
 * into one int, and Selected lists the selected row indexes, so results compare as strings.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ConDataGrid;
using Xunit;
using SelectType = CConDataView.eSelectType;

public unsafe class RowsViewTests
{
	// The count of rows selected, or -1 when SelectRows returns false.
	private static int Select(CConRowsView* view, SelectType type, string text = "", int exact = 0, int all = 0)
	{
		int count = -1;
		// count starts at -1 but is read only when SelectRows returns true; the text stays pinned
		// for the native call.
		fixed (char* sz = text)
		{
			return Module1.SelectRows(view, type, sz, &count, exact, all) ? count : -1;
		}
	}

	internal static string Selected(DataGridView grid)
	{
		return string.Join(",", grid.Rows.Cast<DataGridViewRow>().Where(row => row.Selected).Select(row => row.Index));
	}

	[Fact]
	public void SelectRowsStepsFromTheCurrentRow()
	{
		Ui.Run(() =>
		{
			CConRowsView* view = Ui.Open();
			ConDataGridView grid = Module1.GetGrid(view);
			// With no current cell, Next starts from the top and selects row 0.
			grid.CurrentCell = null;
			Assert.Equal(1, Select(view, SelectType.Next));
			Assert.Equal("0", Selected(grid));
			// SetCurrentCell takes row then column: from row 1, column 2, Next selects row 2 and
			// keeps column 2.
			Module1.SetCurrentCell(view, 1, 2);
			Assert.Equal(1, Select(view, SelectType.Next));
			Assert.Equal("2", Selected(grid));
			Assert.Equal(new Point(2, 2), grid.CurrentCellAddress);
			Module1.SetCurrentCell(view, 0, 0);
			// Previous from row 0 has nowhere to go, so it fails and leaves no row selected.
			Assert.Equal(-1, Select(view, SelectType.Previous));
			Assert.Equal("", Selected(grid));
			Assert.Equal(1, Select(view, SelectType.Last));
			Assert.Equal("4", Selected(grid));
			Assert.Equal(5, Select(view, SelectType.All));
			Assert.Equal("0,1,2,3,4", Selected(grid));
			Module1.ClearSelection(view);
			Module1.SelectNextRow(view, 4);
			Assert.Equal("4", Selected(grid));
		});
	}

	[Fact]
	public void SelectRowsByRangeAndFind()
	{
		Ui.Run(() =>
		{
			CConRowsView* view = Ui.Open();
			ConDataGridView grid = Module1.GetGrid(view);
			// Range text uses 1-based user numbers, so 2,4-5 selects rows 1, 3 and 4.
			Assert.Equal(3, Select(view, SelectType.Range, "2,4-5"));
			Assert.Equal("1,3,4", Selected(grid));
			// The text names a row past the five rows and a non-number, and it is rejected as a
			// whole.
			Assert.Equal(-1, Select(view, SelectType.Range, "6,x"));
			// With exact 0 the match ignores case, so OSLO finds Oslo and oslo in rows 0 and 2;
			// exact 1 keeps case and finds only row 2.
			Assert.Equal(2, Select(view, SelectType.Find, "OSLO", 0, 1));
			Assert.Equal("0,2", Selected(grid));
			Assert.Equal(1, Select(view, SelectType.Find, "oslo", 1, 1));
			Assert.Equal("2", Selected(grid));
			// With all 0 a single match is selected: rom occurs in both Rome and Roma, and row 4
			// is the one chosen.
			Assert.Equal(1, Select(view, SelectType.Find, "rom"));
			Assert.Equal("4", Selected(grid));
			Assert.Equal(-1, Select(view, SelectType.Find, ""));
		});
	}

	[Fact]
	public void SelectColumnByNameIgnoringCase()
	{
		Ui.Run(() =>
		{
			CConRowsView* view = Ui.Open();
			ConDataGridView grid = Module1.GetGrid(view);
			fixed (char* city = "CITY", unknown = "Country")
			{
				// The name compare ignores case, so CITY selects column 1; a name that matches no
				// column returns false.
				Assert.True(Module1.SelectColumn(view, city));
				Assert.Equal(new[] { 1 }, grid.SelectedColumns.Cast<DataGridViewColumn>().Select(column => column.Index));
				Assert.False(Module1.SelectColumn(view, unknown));
			}
		});
	}

	[Fact]
	public void CurrentCellMovesAndKeepsTheSelection()
	{
		Ui.Run(() =>
		{
			CConRowsView* view = Ui.Open();
			ConDataGridView grid = Module1.GetGrid(view);
			Module1.SelectRowRange(view, 1, 2, true);
			// Moving the current cell leaves the row selection as it was; row 5 is one past the
			// last row, so that move fails.
			Assert.True(Module1.SetCurrentCell(view, 3, 1));
			Assert.Equal("1,2", Selected(grid));
			Assert.False(Module1.SetCurrentCell(view, 5, 0));
			grid.Columns[0].Visible = false;
			// With column 0 hidden, SetCurrentRow puts the current cell in column 1, and the
			// selection still stays.
			Module1.SetCurrentRow(view, 4);
			int row;
			int column;
			Assert.True(Module1.GetCurrentCell(view, &row, &column));
			Assert.Equal(new[] { 4, 1 }, new[] { row, column });
			Assert.Equal("1,2", Selected(grid));
		});
	}

	[Fact]
	public void UserNumbersFollowTheDisplayOrder()
	{
		Ui.Run(() =>
		{
			CConRowsView* view = Ui.Open();
			// Mono moves Code one place forward only, not to the front.
			Module1.GetGrid(view).Columns[2].DisplayIndex = 0;
			// Once Code is moved, its user number no longer gives its third place; the loop then
			// checks that the two conversions undo each other for every column.
			Assert.NotEqual(3, Module1.ColumnToUserIndex(view, 2));
			for (int column = 0; column < 3; column++)
			{
				Assert.Equal(column, Module1.ColumnFromUserIndex(view, Module1.ColumnToUserIndex(view, column)));
			}
			// User numbers are 1-based: user row 5 is row 4, while rows 0 and 6 and column 4 fall
			// outside and give -1.
			Assert.Equal(-1, Module1.ColumnFromUserIndex(view, 4));
			Assert.Equal(4, Module1.RowFromUserIndex(view, 5));
			Assert.Equal(-1, Module1.RowFromUserIndex(view, 0));
			Assert.Equal(-1, Module1.RowFromUserIndex(view, 6));
			Assert.Equal(5, Module1.RowToUserIndex(view, 4));
		});
	}

	[Fact]
	public void MarkedRowsArePaintedInTheirColour()
	{
		Ui.Run(() =>
		{
			CConRowsView* view = Ui.Open();
			ConDataGridView grid = Module1.GetGrid(view);
			// The colour int has red in its low byte, so 0x0000FF paints marked rows (255,0,0);
			// their selection colour is the inverse, 255 minus each part, giving (0,255,255).
			Module1.SetMarkedRowColor(view, 0x0000FF);
			Module1.AddMarkedRow(view, 1);
			Module1.AddMarkedRow(view, 3);
			Assert.Equal(2, Module1.GetMarkedRowCount(view));
			Assert.Equal(Color.FromArgb(255, 0, 0), grid.Rows[1].InheritedStyle.BackColor);
			Assert.Equal(Color.FromArgb(0, 255, 255), grid.Rows[3].InheritedStyle.SelectionBackColor);
			// Changing the colour repaints rows that are already marked, so row 3 turns green.
			Module1.SetMarkedRowColor(view, 0x00FF00);
			Assert.Equal(Color.FromArgb(0, 255, 0), grid.Rows[3].InheritedStyle.BackColor);
			Module1.ClearMarkedRows(view);
			Assert.Equal(0, Module1.GetMarkedRowCount(view));
			// Clearing the marks returns row 1 to the back colour of a row that was never marked.
			Assert.Equal(grid.Rows[0].InheritedStyle.BackColor, grid.Rows[1].InheritedStyle.BackColor);
		});
	}
}
