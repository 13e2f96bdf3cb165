using System;
using System.Data;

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
	internal static int aqd;

	internal static int apy;

	internal unsafe static CConRowsView* OpenDataView(DataTable table)
	{
		throw new NotImplementedException();
	}

	internal static void bao()
	{
		throw new NotImplementedException();
	}

	internal unsafe static AFX_MSGMAP* bcb()
	{
		throw new NotImplementedException();
	}

	internal unsafe static void bed(CConDataView* view)
	{
		throw new NotImplementedException();
	}
}
