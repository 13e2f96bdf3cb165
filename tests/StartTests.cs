/*
 * Checks the state right after OpenDataView: the grid shows the five-row, three-column table
 * read-only with no new-row slot, GetRowsTable returns the same data, and the data-view bar is
 * shown.
 */
using System.Drawing;
using System.Windows.Forms;
using ConDataGrid;
using Xunit;

public unsafe class StartTests
{
	[Fact]
	public void OpenDataViewShowsTheTableReadOnly()
	{
		Ui.Run(() =>
		{
			CConRowsView* view = Ui.Open();
			ConDataGridView grid = Module1.GetGrid(view);
			Assert.Equal(5, grid.RowCount);
			Assert.Equal(3, grid.ColumnCount);
			Assert.Equal("Rome", grid.Rows[1].Cells[1].Value);
			Assert.True(grid.ReadOnly);
			Assert.False(grid.AllowUserToAddRows);
			Assert.Equal("Ed", Module1.GetRowsTable(view).Rows[4][0]);
			Control bar = Module1.GetControl((CWnd*)Module1.dataView);
			Assert.True(bar.Visible);
			// The bar takes Module1's scaled width and height.
			Assert.Equal(new Size(Module1.scaledWidth, Module1.scaledHeight), bar.Size);
		});
	}
}
