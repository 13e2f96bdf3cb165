/*
 * Extends the grid with row marking, selection helpers and edit commands. Marked rows are kept as
 * indexes in a set and painted with one shared style, which is reapplied whenever a row is marked
 * or the style changes. The selection helpers switch SelectionMode as needed before selecting rows
 * or columns, and header clicks switch it the same way. A double click on a data cell raises
 * DefaultAction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace ConDataGrid
{
	public class ConDataGridView : DataGridView
	{
		/// <summary>
		/// Holds row indexes, not rows, so an index can outlive its row. Every user of the set
		/// skips any index at or past RowCount.
		/// </summary>
		private readonly HashSet<int> markedRows = new HashSet<int>();

		private DataGridViewCellStyle markedRowStyle;

		public event HandledEventHandler DefaultAction;

		public int FirstVisibleColumn
		{
			get { return FirstColumn(Columns.Cast<DataGridViewColumn>().Where(column => column.Visible)); }
		}

		public int FirstDisplaySelectedColumnIndex
		{
			get { return FirstColumn(SelectedColumns.Cast<DataGridViewColumn>()); }
		}

		public int MarkedRowsCount
		{
			get { return markedRows.Count; }
		}

		public DataGridViewCellStyle MarkedRowStyle
		{
			get
			{
				return markedRowStyle;
			}
			set
			{
				markedRowStyle = value;
				RedrawAllMarkedRows();
			}
		}

		public int FromDispIndex(int displayIndex)
		{
			// Returns -1 when no column has that display index.
			return FirstColumn(Columns.Cast<DataGridViewColumn>().Where(column => column.DisplayIndex == displayIndex));
		}

		// The index of the column with the lowest DisplayIndex, -1 if there is none.
		private static int FirstColumn(IEnumerable<DataGridViewColumn> columns)
		{
			DataGridViewColumn first = columns.OrderBy(column => column.DisplayIndex).FirstOrDefault();
			return first == null ? -1 : first.Index;
		}

		/// <summary>
		/// Returns true only when the move worked and the current cell now sits at the requested
		/// column and row.
		/// </summary>
		public bool SetCurrentCellAndKeepSelection(int columnIndex, int rowIndex, bool setAnchorCellAddress)
		{
			// Moving the current cell clears the selection, so it is put back as it was.
			DataGridViewRow[] rows = SelectedRows.Cast<DataGridViewRow>().ToArray();
			DataGridViewColumn[] columns = SelectedColumns.Cast<DataGridViewColumn>().ToArray();
			DataGridViewCell[] cells = SelectedCells.Cast<DataGridViewCell>().ToArray();
			bool moved = SetCurrentCellAddressCore(columnIndex, rowIndex, setAnchorCellAddress, false, false);
			ClearSelection();
			foreach (DataGridViewRow row in rows)
			{
				row.Selected = true;
			}
			foreach (DataGridViewColumn column in columns)
			{
				column.Selected = true;
			}
			foreach (DataGridViewCell cell in cells)
			{
				cell.Selected = true;
			}
			return moved && CurrentCellAddress.X == columnIndex && CurrentCellAddress.Y == rowIndex;
		}

		/// <summary>
		/// start and finish may come in either order, so 5 and 2 select rows 2 to 5. Both must be
		/// valid row indexes.
		/// </summary>
		public void SelectRange(int start, int finish, bool bSelect)
		{
			// Any mode except FullRowSelect becomes RowHeaderSelect, so the rows are selected as
			// whole rows.
			if (SelectionMode != DataGridViewSelectionMode.FullRowSelect)
			{
				SetSelectionMode(DataGridViewSelectionMode.RowHeaderSelect);
			}
			for (int row = Math.Min(start, finish); row <= Math.Max(start, finish); row++)
			{
				Rows[row].Selected = bSelect;
			}
		}

		// Every row is selected as a row, which Mono's SelectAll leaves undone.
		public new void SelectAll()
		{
			base.SelectAll();
			if (SelectionMode == DataGridViewSelectionMode.RowHeaderSelect && RowCount > 0)
			{
				SelectRange(0, RowCount - 1, true);
			}
		}

		public void SetSelectionMode(DataGridViewSelectionMode mode)
		{
			if (SelectionMode == mode)
			{
				return;
			}
			// Column selection needs columns that do not sort themselves.
			if (mode == DataGridViewSelectionMode.ColumnHeaderSelect || mode == DataGridViewSelectionMode.FullColumnSelect)
			{
				// SortMode is changed before SelectionMode, because the grid rejects column
				// selection while a column still sorts automatically.
				foreach (DataGridViewColumn column in Columns)
				{
					column.SortMode = DataGridViewColumnSortMode.Programmatic;
				}
			}
			SelectionMode = mode;
		}

		public void AddMarkedRow(int row)
		{
			// Out-of-range rows are ignored, and marking a row twice leaves a single entry.
			if (row >= 0 && row < RowCount)
			{
				markedRows.Add(row);
				RedrawAllMarkedRows();
			}
		}

		public void ClearMarkedRows()
		{
			foreach (int row in markedRows.Where(row => row < RowCount))
			{
				// Null gives the row back the grid's default style.
				Rows[row].DefaultCellStyle = null;
			}
			markedRows.Clear();
		}

		public void RedrawAllMarkedRows()
		{
			foreach (int row in markedRows.Where(row => row < RowCount))
			{
				Rows[row].DefaultCellStyle = markedRowStyle;
				InvalidateRow(row);
			}
		}

		protected override void OnCellDoubleClick(DataGridViewCellEventArgs e)
		{
			// Header cells have index -1, so a double click on a header doesn't raise
			// DefaultAction.
			if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && DefaultAction != null)
			{
				DefaultAction(this, new HandledEventArgs());
			}
			base.OnCellDoubleClick(e);
		}

		protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
		{
			if (SelectionMode != DataGridViewSelectionMode.ColumnHeaderSelect)
			{
				SetSelectionMode(DataGridViewSelectionMode.ColumnHeaderSelect);
				// The clicked column is selected in the new mode.
				Columns[e.ColumnIndex].Selected = true;
			}
			base.OnColumnHeaderMouseClick(e);
		}

		protected override void OnRowHeaderMouseClick(DataGridViewCellMouseEventArgs e)
		{
			if (SelectionMode != DataGridViewSelectionMode.RowHeaderSelect)
			{
				SetSelectionMode(DataGridViewSelectionMode.RowHeaderSelect);
				Rows[e.RowIndex].Selected = true;
			}
			base.OnRowHeaderMouseClick(e);
		}

		public void OnFreezeColumns()
		{
			// Takes the highest display index among the selected columns, or -1 when none is
			// selected, in which case nothing freezes. Selections at display indexes 1 and 3
			// freeze positions 0 to 3.
			int last = SelectedColumns.Cast<DataGridViewColumn>().Select(column => column.DisplayIndex).DefaultIfEmpty(-1).Max();
			// Mono freezes only the column itself, so each column up to it is frozen.
			foreach (DataGridViewColumn column in Columns)
			{
				if (column.DisplayIndex <= last)
				{
					column.Frozen = true;
				}
			}
		}

		public void OnUnFreezeColumns()
		{
			foreach (DataGridViewColumn column in Columns)
			{
				column.Frozen = false;
			}
		}

		public void OnEditCopy()
		{
			DataObject content = GetClipboardContent();
			if (content != null)
			{
				Clipboard.SetDataObject(content);
			}
		}

		public void OnEditCut()
		{
			// Copies first, so the clipboard holds the values that the clear then removes.
			OnEditCopy();
			OnEditClear();
		}

		public void OnEditClear()
		{
			foreach (DataGridViewCell cell in SelectedCells)
			{
				// Read-only cells keep their values; all other selected cells become DBNull.
				if (!cell.ReadOnly)
				{
					cell.Value = DBNull.Value;
				}
			}
		}

		public void OnEditEdit()
		{
			BeginEdit(true);
		}
	}
}
