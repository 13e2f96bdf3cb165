/*
 * Runs the grid commands of a data view opened by Ui.Open on the five-row Name, City, Code table:
 * freezing, hiding, aligning, sorting, adding rows, clipboard editing, the default double-click
 * action and sizing. Each body runs inside Ui.Run, so the Module1 calls and the WinForms grid
 * share one UI thread. Each body opens a fresh view and gets its grid through Module1.GetGrid. It
 * then runs a Module1 command on the view pointer and checks the grid's own column, row or cell
 * state. Commands that act on the selection come after SelectColumn or SelectRowRange.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ConDataGrid;
using Xunit;

public unsafe class CommandTests
{
	/// <summary>
	/// Pins the string so Module1.SelectColumn gets a stable pointer to its characters; the pointer
	/// is valid only inside the fixed block, so the call must stay there.
	/// </summary>
	private static void SelectColumn(CConRowsView* view, string name)
	{
		fixed (char* sz = name)
		{
			Module1.SelectColumn(view, sz);
		}
	}

	/// <summary>
	/// Joins one column's cell values over all rows in grid order, so a sort result compares as one
	/// string such as Bob,Dana,Ann,Ed,Carl.
	/// </summary>
	private static string Column(DataGridView grid, int column)
	{
		return string.Join(",", grid.Rows.Cast<DataGridViewRow>().Select(row => row.Cells[column].Value));
	}

	[Fact]
	public void FreezeUpToTheSelectedColumnAndUnfreeze()
	{
		Ui.Run(() =>
		{
			CConRowsView* view = Ui.Open();
			ConDataGridView grid = Module1.GetGrid(view);
			SelectColumn(view, "City");
			Module1.FreezeColumns(view);
			// City is column 1, so freezing up to it freezes Name and City and leaves Code free.
			Assert.Equal(new[] { true, true, false }, grid.Columns.Cast<DataGridViewColumn>().Select(column => column.Frozen));
			Module1.UnfreezeColumns(view);
			Assert.DoesNotContain(grid.Columns.Cast<DataGridViewColumn>(), column => column.Frozen);
		});
	}

	[Fact]
	public void HideSelectedAndShowAllColumns()
	{
		Ui.Run(() =>
		{
			CConRowsView* view = Ui.Open();
			ConDataGridView grid = Module1.GetGrid(view);
			SelectColumn(view, "City");
			Module1.HideSelectedColumns(view);
			// Hiding the column also drops it from the selection.
			Assert.False(grid.Columns[1].Visible);
			Assert.False(grid.Columns[1].Selected);
			Module1.ShowAllColumns(view);
			Assert.True(grid.Columns[1].Visible);
		});
	}

	[Fact]
	public void AlignSelectedColumns()
	{
		Ui.Run(() =>
		{
			CConRowsView* view = Ui.Open();
			// The style is read once and each later assert sees the change through it, so the
			// align commands change this column's DefaultCellStyle in place.
			DataGridViewCellStyle style = Module1.GetGrid(view).Columns[2].DefaultCellStyle;
			SelectColumn(view, "Code");
			Module1.AlignLeft(view);
			Assert.Equal(DataGridViewContentAlignment.MiddleLeft, style.Alignment);
			Module1.AlignCenter(view);
			Assert.Equal(DataGridViewContentAlignment.MiddleCenter, style.Alignment);
			Module1.AlignRight(view);
			Assert.Equal(DataGridViewContentAlignment.MiddleRight, style.Alignment);
			Module1.AlignDefault(view);
			// NotSet lets the column fall back to the alignment it inherits from the grid.
			Assert.Equal(DataGridViewContentAlignment.NotSet, style.Alignment);
		});
	}

	[Fact]
	public void SortBySelectedColumn()
	{
		Ui.Run(() =>
		{
			CConRowsView* view = Ui.Open();
			ConDataGridView grid = Module1.GetGrid(view);
			SelectColumn(view, "Code");
			Module1.SortSelectedAscending(view);
			// Codes are Ann 3, Bob 1, Carl 5, Dana 2, Ed 4, so ascending by Code gives Bob, Dana,
			// Ann, Ed, Carl; the codes are strings, but single digits sort the same either way.
			Assert.Equal("Bob,Dana,Ann,Ed,Carl", Column(grid, 0));
			SelectColumn(view, "Code");
			Module1.SortSelectedDescending(view);
			// Descending is the exact reverse of the ascending order.
			Assert.Equal("Carl,Ed,Ann,Dana,Bob", Column(grid, 0));
		});
	}

	[Fact]
	public void AddNewRowOnlyWhenAllowed()
	{
		Ui.Run(() =>
		{
			CConRowsView* view = Ui.Open();
			ConDataGridView grid = Module1.GetGrid(view);
			// The view opens read-only with no new-row slot, so this AddNewRow leaves the grid out
			// of edit mode.
			Module1.AddNewRow(view);
			Assert.False(grid.IsCurrentCellInEditMode);
			Module1.AllowEditing(view);
			Module1.AllowAddingRows(view);
			Module1.AddNewRow(view);
			Assert.True(grid.IsCurrentCellInEditMode);
			// With both permissions granted, the current cell moves to the grid's new-row
			// placeholder and opens for editing.
			Assert.Equal(grid.NewRowIndex, grid.CurrentCellAddress.Y);
		});
	}

	[Fact]
	public void CopyCutClearAndEditCells()
	{
		Ui.Run(() =>
		{
			CConRowsView* view = Ui.Open();
			ConDataGridView grid = Module1.GetGrid(view);
			Module1.AllowEditing(view);
			// Selects row 1 alone (Bob, Rome, 1); copying puts its cells on the clipboard
			// separated by tabs.
			Module1.SelectRowRange(view, 1, 1, true);
			Module1.EditCopy(view);
			Assert.Contains("Bob\tRome\t1", Clipboard.GetText());
			Module1.EditClear(view);
			// Clearing keeps the row but empties all three cells, which join to two bare commas.
			Assert.Equal(",,", string.Join(",", grid.Rows[1].Cells.Cast<DataGridViewCell>().Select(cell => cell.Value)));
			Module1.ClearSelection(view);
			Module1.SelectRowRange(view, 2, 2, true);
			Module1.EditCut(view);
			// Cut copies row 2 as EditCopy does, then clears it, leaving DBNull in the bound cell.
			Assert.Contains("Carl\toslo\t5", Clipboard.GetText());
			Assert.Equal(DBNull.Value, grid.Rows[2].Cells[0].Value);
			Module1.EditEdit(view);
			Assert.True(grid.IsCurrentCellInEditMode);
		});
	}

	[Fact]
	public void DefaultActionEditsOnlyWhenEditingIsAllowed()
	{
		Ui.Run(() =>
		{
			CConRowsView* view = Ui.Open();
			ConDataGridView grid = Module1.GetGrid(view);
			bool handled = false;
			grid.DefaultAction += (sender, e) => handled = e.Handled;
			// OnCellDoubleClick is protected, so reflection raises it as a double-click on column
			// 1, row 2; the DefaultAction handler records whether the event came back handled.
			MethodInfo doubleClick = typeof(DataGridView).GetMethod("OnCellDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance);
			doubleClick.Invoke(grid, new object[] { new DataGridViewCellEventArgs(1, 2) });
			// While the grid is read-only, neither the double-click nor RunDefaultAction handles
			// the action or starts editing.
			Module1.RunDefaultAction(view);
			Assert.False(handled);
			Assert.False(grid.IsCurrentCellInEditMode);
			Module1.AllowEditing(view);
			// SetCurrentCell takes row then column, so this is the cell the double-click names.
			Module1.SetCurrentCell(view, 2, 1);
			doubleClick.Invoke(grid, new object[] { new DataGridViewCellEventArgs(1, 2) });
			Assert.True(handled);
			Assert.True(grid.IsCurrentCellInEditMode);
		});
	}

	[Fact]
	public void SizeColumnsToTheirContent()
	{
		Ui.Run(() =>
		{
			CConRowsView* view = Ui.Open();
			ConDataGridView grid = Module1.GetGrid(view);
			// Five pixels is narrower than any name in the column, so sizing to content must widen
			// it.
			grid.Columns[0].Width = 5;
			Module1.SizeColumnsToFit(view);
			Assert.True(grid.Columns[0].Width > 5);
		});
	}
}
