using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ConDataGrid
{
	public class ConDataGridView : DataGridView
	{
		public event HandledEventHandler DefaultAction;

		public int FirstVisibleColumn
		{
			get { throw new NotImplementedException(); }
		}

		public int FirstDisplaySelectedColumnIndex
		{
			get { throw new NotImplementedException(); }
		}

		public int MarkedRowsCount
		{
			get { throw new NotImplementedException(); }
		}

		public DataGridViewCellStyle MarkedRowStyle
		{
			get { throw new NotImplementedException(); }
			set { throw new NotImplementedException(); }
		}

		public int FromDispIndex(int displayIndex)
		{
			throw new NotImplementedException();
		}

		public bool SetCurrentCellAndKeepSelection(int columnIndex, int rowIndex, bool setAnchorCellAddress)
		{
			throw new NotImplementedException();
		}

		public void SelectRange(int start, int finish, bool bSelect)
		{
			throw new NotImplementedException();
		}

		public void SetSelectionMode(DataGridViewSelectionMode mode)
		{
			throw new NotImplementedException();
		}

		public void AddMarkedRow(int row)
		{
			throw new NotImplementedException();
		}

		public void ClearMarkedRows()
		{
			throw new NotImplementedException();
		}

		public void RedrawAllMarkedRows()
		{
			throw new NotImplementedException();
		}

		public void OnFreezeColumns()
		{
			throw new NotImplementedException();
		}

		public void OnUnFreezeColumns()
		{
			throw new NotImplementedException();
		}

		public void OnEditCopy()
		{
			throw new NotImplementedException();
		}

		public void OnEditCut()
		{
			throw new NotImplementedException();
		}

		public void OnEditClear()
		{
			throw new NotImplementedException();
		}

		public void OnEditEdit()
		{
			throw new NotImplementedException();
		}
	}
}
