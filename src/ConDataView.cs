/*
 * Builds the data view on a DataTable. A hidden bar panel in the host frame holds a frame panel,
 * which holds the grid, and Attach ties each of them to a native window struct. The rows document
 * keeps the table for the view. The one-time setup registers ReleaseDataView to run at exit, which
 * frees the handles and structs that the latest OpenDataView stored in the static fields.
 */
using System;
using System.Data;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ConDataGrid;

internal struct CConDataView
{
	public CControlBar m_bar;

	internal enum eSelectType
	{
		All,
		First,
		Last,
		Next,
		Previous,
		Range,
		Find
	}
}

internal struct CDataViewEditorReactor
{
	public AcEditorReactor m_reactor;
}

internal struct CDataViewDocManReactor
{
	public AcApDocManagerReactor m_reactor;
}

internal struct CDataViewLongTransactionReactor
{
	public AcApLongTransactionReactor m_reactor;
}

internal partial class Module1
{
	internal static int scaledWidth;

	internal static int scaledHeight;

	// What OpenDataView made, released by ReleaseDataView at exit.
	internal unsafe static CConDataView* dataView;

	internal unsafe static CConRowsFrame* rowsFrame;

	internal unsafe static CConRowsView* rowsView;

	internal unsafe static CConRowsDoc* rowsDoc;

	/// <summary>
	/// Guards the one-time sizing and exit registration, so later opens don't register the exit
	/// routine again.
	/// </summary>
	private static bool started;

	// Makes the data view bar, its rows frame, the rows view with its grid and the
	// document holding the table, joins them and shows the bar in the host frame.
	internal unsafe static CConRowsView* OpenDataView(DataTable table)
	{
		if (!started)
		{
			ComputeScaledWidth();
			ComputeScaledHeight();
			RegisterExitHandler();
			started = true;
		}
		// Each call replaces the four pointers, so ReleaseDataView sees only the latest set.
		dataView = (CConDataView*)@new((ulong)sizeof(CConDataView));
		rowsFrame = (CConRowsFrame*)@new((ulong)sizeof(CConRowsFrame));
		rowsView = (CConRowsView*)@new((ulong)sizeof(CConRowsView));
		rowsDoc = (CConRowsDoc*)@new((ulong)sizeof(CConRowsDoc));
		Panel bar = new Panel();
		bar.Size = new Size(scaledWidth, scaledHeight);
		bar.Visible = false;
		Panel frame = new Panel();
		frame.Dock = DockStyle.Fill;
		ConDataGridView grid = new ConDataGridView();
		grid.Dock = DockStyle.Fill;
		// Attach sets each control's Tag to its struct. GetActiveView reads the Tag of the frame's
		// first child to find the rows view, and RowsFrameClose reads the Tag of the frame's
		// parent to find the bar.
		Attach((CWnd*)dataView, bar, (delegate*<CConDataView*, AFX_MSGMAP*>)&GetDataViewMessageMap);
		Attach((CWnd*)rowsFrame, frame, (delegate*<CConRowsFrame*, AFX_MSGMAP*>)&GetRowsFrameMessageMap);
		Attach((CWnd*)rowsView, grid, (delegate*<CConRowsView*, AFX_MSGMAP*>)&GetRowsViewMessageMap);
		GetControl((CWnd*)acedGetAcadFrame()).Controls.Add(bar);
		bar.Controls.Add(frame);
		frame.Controls.Add(grid);
		RowsDocOnNewDocument(rowsDoc);
		*(long*)(&rowsDoc->m_table) = (long)(IntPtr)GCHandle.Alloc(table);
		((CView*)rowsView)->m_pDocument = (CDocument*)rowsDoc;
		// The proxy holds the rows view pointer, so the grid's DefaultAction reaches
		// OnGridDefaultAction with that view.
		AllocGCHandle(&rowsView->m_delegate_map_proxy);
		SetDelegateProxy(&rowsView->m_delegate_map_proxy, new CConRowsView.delegate_proxy_type(rowsView));
		grid.DefaultAction += GetDelegateProxy(&rowsView->m_delegate_map_proxy).OnGridDefaultAction;
		// The grid starts read-only and without a new-row line.
		SetRowsEditable(rowsView, false);
		SetRowsAddable(rowsView, false);
		RowsViewOnUpdate(rowsView, null, 0L, null);
		ShowDataViewBar(dataView);
		return rowsView;
	}

	// The exit routine that RegisterExitHandler registers.
	internal unsafe static void ReleaseDataView()
	{
		// Handles are freed and windows released before DeletePointer frees the structs, because
		// those steps read the handles kept inside them.
		ReleaseRowsDoc(rowsDoc);
		FreeGCHandle(&rowsDoc->m_table);
		FreeGCHandle(&rowsView->m_delegate_map_proxy);
		ReleaseWinFormsWnd((Microsoft.VisualC.MFC.CWinFormsControl*)rowsView);
		ReleaseWinFormsWnd((Microsoft.VisualC.MFC.CWinFormsControl*)rowsFrame);
		ReleaseWinFormsWnd((Microsoft.VisualC.MFC.CWinFormsControl*)dataView);
		DeletePointer(rowsDoc);
		DeletePointer(rowsView);
		DeletePointer(rowsFrame);
		DeletePointer(dataView);
	}

	private unsafe static AFX_MSGMAP* dataViewMap;

	internal unsafe static AFX_MSGMAP* DataViewMessageMap()
	{
		if (dataViewMap == null)
		{
			dataViewMap = MakeMessageMap(new AFX_MSGMAP_ENTRY(83u, 0u, 0u, (delegate*<CConDataView*, tagHELPINFO*, int>)&DataViewOnHelpInfo));
		}
		return dataViewMap;
	}

	internal unsafe static void ShowDataViewHelp(CConDataView* view)
	{
		acedHelp("data view");
	}
}
