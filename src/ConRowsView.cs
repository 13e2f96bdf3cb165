using System;
using System.ComponentModel;
using ConDataGrid;

internal unsafe struct CConRowsView
{
	public Microsoft.VisualC.MFC.CWinFormsView m_view;
	public cy m_delegate_map_proxy;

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
	internal unsafe static ConDataGridView bbn(CConRowsView* view)
	{
		if (*(long*)(&((CWnd*)view)->m_hWnd) == 0L)
		{
			return null;
		}
		return GetControl((CWnd*)view) as ConDataGridView;
	}

	internal unsafe static AFX_MSGMAP* bey()
	{
		throw new NotImplementedException();
	}

	internal unsafe static void bfi(CConRowsView* view, tagAlignOption.Option option)
	{
		throw new NotImplementedException();
	}

	internal unsafe static void bga(CConRowsView* view)
	{
		throw new NotImplementedException();
	}

	internal unsafe static void bgc(CConRowsView* view)
	{
		throw new NotImplementedException();
	}

	internal unsafe static void bif(CConRowsView* view)
	{
		ConDataGridView conDataGridView = bbn(view);
		conDataGridView.DataSource = null;
		conDataGridView.DataSource = GetRowsTable(view);
	}

	internal unsafe static bool bjc(CConRowsView* view)
	{
		throw new NotImplementedException();
	}

	internal unsafe static bool bjw(CConRowsView* view)
	{
		throw new NotImplementedException();
	}

	internal unsafe static void blz(CConRowsView* view, bool b)
	{
		bbn(view).ReadOnly = !b;
	}

	internal unsafe static void bmh(CConRowsView* view, bool b)
	{
		bbn(view).AllowUserToAddRows = b;
	}

	internal unsafe static void bmf(CConRowsView* view)
	{
		throw new NotImplementedException();
	}

	internal unsafe static bool bup(CConRowsView* view, bool bCommit)
	{
		throw new NotImplementedException();
	}

	internal unsafe static bool bpe(CConRowsView* view, char* szColumn)
	{
		throw new NotImplementedException();
	}

	internal unsafe static void bph(CConRowsView* view, char* szRange, int* pCount)
	{
		throw new NotImplementedException();
	}

	internal unsafe static bool bpj(CConRowsView* view, char* szText, int* pCount, int nFindExact, int nFindAll)
	{
		throw new NotImplementedException();
	}
}
