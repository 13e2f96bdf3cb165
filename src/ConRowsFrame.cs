using System;

internal struct CConRowsFrame
{
	public CFrameWnd m_frame;
}

internal partial class Module1
{
	internal unsafe static AFX_MSGMAP* bmy()
	{
		throw new NotImplementedException();
	}

	internal unsafe static void bom(CConRowsFrame* frame)
	{
		GetControl((CWnd*)frame).Refresh();
	}

	internal unsafe static void bny(CConRowsFrame* frame)
	{
		throw new NotImplementedException();
	}

	internal unsafe static void bnz(CConRowsFrame* frame)
	{
		throw new NotImplementedException();
	}

	internal unsafe static void boa(CConRowsFrame* frame)
	{
		throw new NotImplementedException();
	}
}
