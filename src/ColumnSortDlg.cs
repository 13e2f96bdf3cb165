using System;

internal unsafe struct CColumnSortDlg
{
	public CAcUiDialog m_dialog;
	public CConRowsView* m_pView;
}

internal struct CProgressDlg
{
	public CAcUiDialog m_dialog;
}

internal struct CComboColor
{
	public CAcUiComboBox m_combo;
}

internal partial class Module1
{
	internal unsafe static AFX_MSGMAP* bsm()
	{
		throw new NotImplementedException();
	}

	internal unsafe static void bsp(CColumnSortDlg* dialog, uint nID)
	{
		throw new NotImplementedException();
	}

	internal unsafe static AFX_MSGMAP* btf()
	{
		throw new NotImplementedException();
	}
}
