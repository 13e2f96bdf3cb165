/*
 * Handles the rows frame's commands: redraw, reload through the active view, and closing the bar
 * that holds the frame. It also runs a modal sort dialog, whose chosen groups become a DataView
 * sort string for the rows table.
 */
using System;
using System.Windows.Forms;

internal struct CConRowsFrame
{
	public CFrameWnd m_frame;
}

internal partial class Module1
{
	private unsafe static AFX_MSGMAP* rowsFrameMap;

	internal unsafe static AFX_MSGMAP* RowsFrameMessageMap()
	{
		if (rowsFrameMap == null)
		{
			// Attach sends this message on each VisibleChanged, with 1 when the frame is shown and
			// 0 when hidden.
			rowsFrameMap = MakeMessageMap(new AFX_MSGMAP_ENTRY(24u, 0u, 0u, (delegate*<CConRowsFrame*, int, void>)&RowsFrameRefresh));
		}
		return rowsFrameMap;
	}

	internal unsafe static void RowsFrameRedraw(CConRowsFrame* frame)
	{
		GetControl((CWnd*)frame).Refresh();
	}

	// Sort...: the column sort dialog for the frame's view; on OK the rows are sorted by the
	// chosen groups' columns, in order, each ascending or descending.
	internal unsafe static void RowsFrameSort(CConRowsFrame* frame)
	{
		CColumnSortDlg* dialog = (CColumnSortDlg*)@new((ulong)sizeof(CColumnSortDlg));
		dialog->m_pView = (CConRowsView*)GetActiveView((CFrameWnd*)frame);
		((CWnd*)dialog)->m_pfnGetMessageMap = (delegate*<CColumnSortDlg*, AFX_MSGMAP*>)&GetSortDialogMessageMap;
		if (DoModal((CWnd*)dialog, 26170u) == 1)
		{
			CDataExchange dx;
			SortDialogDoDataExchange(dialog, &dx);
			string sort = "";
			// Stops at the first group whose combo shows the empty entry, so any later groups are
			// ignored.
			for (int g = 1; g <= 5 && ((ComboBox)GetControl(GetDlgItem((CWnd*)dialog, 26174 + 3 * g))).SelectedIndex > 0; g++)
			{
				sort += ", [" + GetControl(GetDlgItem((CWnd*)dialog, 26174 + 3 * g)).Text + "] " + (((RadioButton)GetControl(GetDlgItem((CWnd*)dialog, 26176 + 3 * g))).Checked ? "DESC" : "ASC");
			}
			// Name descending followed by Age ascending builds ", [Name] DESC, [Age] ASC", and
			// Substring(2) drops the leading comma and space.
			if (sort.Length > 0)
			{
				SortRows(dialog->m_pView, sort.Substring(2));
			}
		}
		// Disposed before ReleaseWnd, because GetControl needs the handle that ReleaseWnd frees.
		GetControl((CWnd*)dialog).Dispose();
		ReleaseWnd((CWnd*)dialog);
		delete(dialog);
	}

	internal unsafe static void RowsFrameReload(CConRowsFrame* frame)
	{
		RowsViewOnUpdate((CConRowsView*)GetActiveView((CFrameWnd*)frame), null, 0L, null);
	}

	// Close: hides the data view bar that holds the frame.
	internal unsafe static void RowsFrameClose(CConRowsFrame* frame)
	{
		ShowControlBar((CFrameWnd*)acedGetAcadFrame(), (CControlBar*)(IntPtr)GetControl((CWnd*)frame).Parent.Tag, 0, 0);
	}
}
