using System;
using System.Data;
using System.Runtime.InteropServices;

internal struct CConRowsDoc
{
	public CDocument m_document;
	public gcroot<DataTable> m_table;
}

internal partial class Module1
{
	// The table that the view's document holds in its gcroot.
	internal unsafe static DataTable GetRowsTable(CConRowsView* view)
	{
		gcroot<DataTable>* handle = &((CConRowsDoc*)((CView*)view)->m_pDocument)->m_table;
		return (DataTable)((GCHandle)new IntPtr(*(long*)handle)).Target;
	}
}
