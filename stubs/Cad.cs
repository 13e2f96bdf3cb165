// Stand-in for the CAD host: its types and calls, and a small host program whose Main opens the data view; not the real host.
using System;
using System.Drawing;
using System.Windows.Forms;

internal struct AcRxObject
{
}

internal struct AcApDocManagerReactor
{
}

internal struct AcApDocument
{
}

internal struct AcApLongTransactionReactor
{
}

internal struct AcDbLongTransaction
{
}

internal struct AcEditorReactor
{
}

// An array of object ids.
internal struct ae
{
}

internal struct AcDbObjectId
{
	public long m_id;
}

internal struct CAcUiDialog
{
	public CWnd m_wnd;
}

internal struct CAcUiComboBox
{
	public CWnd m_wnd;
}

internal partial class Module1
{
	// The reactor and combo base destructors free nothing more.
	internal unsafe static void byg(AcEditorReactor* reactor)
	{
	}

	internal unsafe static void bzu(AcApDocManagerReactor* reactor)
	{
	}

	internal unsafe static void byv(AcApLongTransactionReactor* reactor)
	{
	}

	internal unsafe static void caj(CAcUiComboBox* combo)
	{
	}

	// CAcUiDialog::DoDataExchange: the base has no controls to exchange.
	internal unsafe static void chb(CAcUiDialog* dialog, CDataExchange* pDX)
	{
	}

	// The host's help: prints the topic asked for.
	internal static void acedHelp(string topic)
	{
		Console.WriteLine("help: " + topic.ToLowerInvariant());
	}

	// CAcUiDialog's help: the dialog's caption is its topic.
	internal unsafe static void cgy(CAcUiDialog* dialog)
	{
		acedHelp(GetControl((CWnd*)dialog).Text);
	}

	private unsafe static CFrameWnd* acadFrame;

	// The host's main window, made on first use.
	internal unsafe static CFrameWnd* acedGetAcadFrame()
	{
		if (acadFrame == null)
		{
			Form form = new Form();
			form.Text = "Host";
			form.ClientSize = new Size(900, 400);
			acadFrame = (CFrameWnd*)@new((ulong)sizeof(CFrameWnd));
			Attach((CWnd*)acadFrame, form, null);
		}
		return acadFrame;
	}

	[STAThread]
	internal static void Main(string[] args)
	{
		throw new NotImplementedException();
	}
}
