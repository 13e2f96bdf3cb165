using System;

internal struct CConRowsFrame
{
	public CFrameWnd m_frame;
}

internal partial class Module1
{
	private unsafe static AFX_MSGMAP* rowsFrameMap;

	internal unsafe static AFX_MSGMAP* bmy()
	{
		if (rowsFrameMap == null)
		{
			rowsFrameMap = MakeMessageMap(new AFX_MSGMAP_ENTRY(24u, 0u, 0u, (delegate*<CConRowsFrame*, int, void>)&RowsFrameRefresh));
		}
		return rowsFrameMap;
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
		RowsViewOnUpdate((CConRowsView*)GetActiveView((CFrameWnd*)frame), null, 0L, null);
	}

	// Close: hides the data view bar that holds the frame.
	internal unsafe static void boa(CConRowsFrame* frame)
	{
		byu((CFrameWnd*)acedGetAcadFrame(), (CControlBar*)(IntPtr)GetControl((CWnd*)frame).Parent.Tag, 0, 0);
	}
}
