/*
 * Gives the rows view its commands over the grid and over its document's table. A right click
 * sends the context-menu message, which shows the menu, and each menu item's id runs its handler
 * through the message map. Sorting sets the table's DefaultView.Sort, which reorders the bound
 * grid. Row selection, find and column selection work on the grid found through the view's window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ConDataGrid;

internal unsafe struct CConRowsView
{
	public Microsoft.VisualC.MFC.CWinFormsView m_view;
	public gcroot<delegate_proxy_type> m_delegate_map_proxy;

	internal class delegate_proxy_type
	{
		private CConRowsView* m_view;

		public delegate_proxy_type(CConRowsView* view)
		{
			m_view = view;
		}

		public void OnGridDefaultAction(object sender, HandledEventArgs e)
		{
			Module1.OnGridDefaultAction(m_view, sender, e);
		}
	}
}

internal struct tagAlignOption
{
	internal enum Option
	{
		Left,
		Center,
		Right,
		Default
	}
}

internal partial class Module1
{
	internal unsafe static ConDataGridView GetGrid(CConRowsView* view)
	{
		// Returns null while the window holds no control handle. EndEdit checks for null; the
		// other methods expect a grid.
		if (*(long*)(&((CWnd*)view)->m_hWnd) == 0L)
		{
			return null;
		}
		return GetControl((CWnd*)view) as ConDataGridView;
	}

	private unsafe static AFX_MSGMAP* rowsViewMap;

	internal unsafe static AFX_MSGMAP* RowsViewMessageMap()
	{
		if (rowsViewMap == null)
		{
			// Menu ids 26201 to 26222 each map to one handler. RunCommand and TrackPopupMenu send
			// an item's Tag as that id.
			rowsViewMap = MakeMessageMap(new AFX_MSGMAP_ENTRY(123u, 0u, 0u, (delegate*<CConRowsView*, void>)&RowsViewOnContextMenu), Command(26201u, &FreezeColumns), Command(26202u, &UnfreezeColumns), Command(26203u, &HideSelectedColumns), Command(26204u, &ShowAllColumns), Command(26205u, &AlignLeft), Command(26206u, &AlignCenter), Command(26207u, &AlignRight), Command(26208u, &AlignDefault), Command(26209u, &RunDefaultAction), Command(26210u, &AddNewRow), Command(26211u, &EditCopy), Command(26212u, &EditCut), Command(26213u, &EditClear), Command(26214u, &EditEdit), Command(26215u, &SortSelectedAscending), Command(26216u, &SortSelectedDescending), Command(26217u, &ShowSortDialog), Command(26218u, &RefreshRows), Command(26219u, &CloseDataView), Command(26220u, &AllowEditing), Command(26221u, &AllowAddingRows), Command(26222u, &SizeColumnsToFit));
		}
		return rowsViewMap;
	}

	// A WM_COMMAND entry for an item of the rows-view menu.
	private unsafe static AFX_MSGMAP_ENTRY Command(uint nID, delegate*<CConRowsView*, void> pfn)
	{
		return new AFX_MSGMAP_ENTRY(273u, 0u, nID, pfn);
	}

	// WM_CONTEXTMENU: shows the rows-view menu.
	internal unsafe static void RowsViewOnContextMenu(CConRowsView* view)
	{
		CMenu menu;
		if (LoadMenuResource(&menu, 26200u) != 0)
		{
			TrackPopupMenu(&menu, (CWnd*)view);
		}
	}

	internal unsafe static void AlignColumns(CConRowsView* view, tagAlignOption.Option option)
	{
		// Indexed by the Option value, so Default maps to NotSet and the column falls back to its
		// inherited alignment.
		DataGridViewContentAlignment[] alignments = { DataGridViewContentAlignment.MiddleLeft, DataGridViewContentAlignment.MiddleCenter, DataGridViewContentAlignment.MiddleRight, DataGridViewContentAlignment.NotSet };
		foreach (DataGridViewColumn column in GetGrid(view).SelectedColumns)
		{
			column.DefaultCellStyle.Alignment = alignments[(int)option];
		}
	}

	internal unsafe static void SortAscending(CConRowsView* view)
	{
		// Needs a current cell. The column name is bracketed so that names containing spaces still
		// sort.
		SortRows(view, "[" + GetGrid(view).CurrentCell.OwningColumn.DataPropertyName + "] ASC");
	}

	internal unsafe static void SortDescending(CConRowsView* view)
	{
		SortRows(view, "[" + GetGrid(view).CurrentCell.OwningColumn.DataPropertyName + "] DESC");
	}

	// Sorts the rows of the view's document table by "[column] ASC" or DESC items, in order.
	internal unsafe static void SortRows(CConRowsView* view, string sort)
	{
		GetRowsTable(view).DefaultView.Sort = sort;
	}

	internal unsafe static void BindRows(CConRowsView* view)
	{
		ConDataGridView conDataGridView = GetGrid(view);
		// Clearing the source first makes the grid bind afresh even when the table is the same
		// object.
		conDataGridView.DataSource = null;
		conDataGridView.DataSource = GetRowsTable(view);
	}

	internal unsafe static bool CanEdit(CConRowsView* view)
	{
		return !GetGrid(view).ReadOnly;
	}

	internal unsafe static bool DoDefaultAction(CConRowsView* view)
	{
		ConDataGridView conDataGridView = GetGrid(view);
		// BeginEdit runs only when the grid is editable and has a current cell.
		return CanEdit(view) && conDataGridView.CurrentCell != null && conDataGridView.BeginEdit(true);
	}

	internal unsafe static void SetRowsEditable(CConRowsView* view, bool b)
	{
		GetGrid(view).ReadOnly = !b;
	}

	internal unsafe static void SetRowsAddable(CConRowsView* view, bool b)
	{
		GetGrid(view).AllowUserToAddRows = b;
	}

	internal unsafe static void AutoSizeColumns(CConRowsView* view)
	{
		GetGrid(view).AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
	}

	internal unsafe static bool EndEdit(CConRowsView* view, bool bCommit)
	{
		ConDataGridView conDataGridView = GetGrid(view);
		if (conDataGridView == null)
		{
			return false;
		}
		return bCommit ? conDataGridView.EndEdit() : conDataGridView.CancelEdit();
	}

	internal unsafe static bool SelectColumnByName(CConRowsView* view, char* szColumn)
	{
		ConDataGridView conDataGridView = GetGrid(view);
		string name = new string(szColumn);
		foreach (DataGridViewColumn column in conDataGridView.Columns)
		{
			// Matches the name or the header text, ignoring case; the first matching column wins.
			if (string.Equals(column.Name, name, StringComparison.OrdinalIgnoreCase) || string.Equals(column.HeaderText, name, StringComparison.OrdinalIgnoreCase))
			{
				conDataGridView.SetSelectionMode(DataGridViewSelectionMode.ColumnHeaderSelect);
				conDataGridView.ClearSelection();
				column.Selected = true;
				return true;
			}
		}
		return false;
	}

	internal unsafe static void SelectRowNumbers(CConRowsView* view, char* szRange, int* pCount)
	{
		// Items are 1-based row numbers or ranges such as 4-5, comma-separated.
		foreach (string item in new string(szRange).Split(','))
		{
			// "4-5" gives ends 4 and 5, and "7" gives 7 for both ends. Items that don't parse are
			// skipped.
			string[] ends = item.Split('-');
			int start;
			int finish;
			if (int.TryParse(ends[0], out start) && int.TryParse(ends[ends.Length - 1], out finish))
			{
				SelectRowRange(view, RowFromUserIndex(view, start), RowFromUserIndex(view, finish), true);
			}
		}
		*pCount = GetGrid(view).SelectedRows.Count;
	}

	internal unsafe static bool FindRows(CConRowsView* view, char* szText, int* pCount, int nFindExact, int nFindAll)
	{
		ConDataGridView conDataGridView = GetGrid(view);
		string text = new string(szText);
		List<int> rows = new List<int>();
		int count = conDataGridView.RowCount;
		// All rows are searched from the top; a single find starts after the current row and wraps.
		int start = nFindAll != 0 ? 0 : GetCurrentRow(view) + 1;
		// count is tested first, so an empty grid never reaches the modulo, and empty text
		// searches nothing.
		for (int i = 0; i < count && text.Length > 0 && (nFindAll != 0 || rows.Count == 0); i++)
		{
			int row = (start + i) % count;
			foreach (DataGridViewCell cell in conDataGridView.Rows[row].Cells)
			{
				string value = Convert.ToString(cell.FormattedValue);
				// An exact match is a case-sensitive comparison of the whole formatted value.
				// Otherwise any case-insensitive substring counts, and each row is added only
				// once.
				if (nFindExact != 0 ? value == text : value.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
				{
					rows.Add(row);
					break;
				}
			}
		}
		foreach (int row in rows)
		{
			SelectRowRange(view, row, row, true);
		}
		// The first hit becomes the current row.
		if (rows.Count > 0)
		{
			SetCurrentRow(view, rows[0]);
		}
		*pCount += rows.Count;
		// *pCount grows by the number of hits, so a caller's earlier count carries in. The method
		// returns true when the total is above zero.
		return *pCount > 0;
	}
}
