// Stand-in for MFC, the Win32 calls, the C runtime and the C++/CLI runtime, written over Windows Forms; not the real libraries.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace c
{
	internal struct __clr_placement_new_t
	{
	}
}

namespace Microsoft.VisualC.MFC
{
	internal struct CWinFormsView
	{
		public CView m_view;
	}

	internal struct CWinFormsControl
	{
		public CWnd m_wnd;
	}

	internal class CWinFormsEventsHelper
	{
	}
}

// A managed T held from native memory: 8 bytes holding a GCHandle as a long.
internal struct gcroot<T>
{
	public long m_handle;
}

internal unsafe struct CWnd
{
	public gcroot<Control> m_hWnd;
	// The class's Get...MessageMap function, standing in for the virtual GetMessageMap.
	public void* m_pfnGetMessageMap;
}

internal struct CFrameWnd
{
	public CWnd m_wnd;
}

internal struct CControlBar
{
	public CWnd m_wnd;
}

internal unsafe struct CView
{
	public CWnd m_wnd;
	public CDocument* m_pDocument;
}

internal struct CDocument
{
	public int m_bModified;
}

internal struct CObject
{
}

internal struct CDC
{
}

internal struct CDataExchange
{
}

internal struct CRuntimeClass
{
}

internal struct tagMSG
{
}

internal struct tagHELPINFO
{
}

internal struct tagCREATESTRUCTW
{
}

internal struct CMenu
{
	public IntPtr m_hMenu;
}

internal unsafe struct AFX_MSGMAP
{
	public AFX_MSGMAP_ENTRY* lpEntries;
}

internal unsafe struct AFX_MSGMAP_ENTRY
{
	public uint nMessage;
	public uint nCode;
	public uint nID;
	public void* pfn;

	public AFX_MSGMAP_ENTRY(uint nMessage, uint nCode, uint nID, void* pfn)
	{
		this.nMessage = nMessage;
		this.nCode = nCode;
		this.nID = nID;
		this.pfn = pfn;
	}
}

internal partial class Module1
{
	// Win32 key states that the host window's KeyDown and KeyUp record.
	internal static readonly bool[] keyDown = new bool[256];

	private unsafe static readonly int* errno = (int*)@new(4UL);

	// The CRuntimeClass of CControlBar, CFrameWnd, CDocument, CAcUiDialog and CView, in that order.
	private unsafe static readonly CRuntimeClass* runtimeClasses = (CRuntimeClass*)@new(5UL);

	internal unsafe static void* @new(ulong size)
	{
		byte* p = (byte*)Marshal.AllocHGlobal((IntPtr)(long)size);
		for (ulong i = 0UL; i < size; i++)
		{
			p[i] = 0;
		}
		return p;
	}

	internal unsafe static void delete(void* p)
	{
		Marshal.FreeHGlobal((IntPtr)p);
	}

	internal unsafe static void free(void* p)
	{
		Marshal.FreeHGlobal((IntPtr)p);
	}

	internal unsafe static void memmove(void* dst, void* src, ulong count)
	{
		// Copied from the end when the destination lies after the source, so that overlapping bytes are read before they are written.
		byte* d = (byte*)dst;
		byte* s = (byte*)src;
		for (ulong i = 0UL; i < count; i++)
		{
			ulong n = d > s ? count - 1UL - i : i;
			d[n] = s[n];
		}
	}

	internal unsafe static int* _errno()
	{
		return errno;
	}

	internal static void _invalid_parameter_noinfo()
	{
	}

	internal unsafe static int memcpy_s(void* dst, ulong dstSize, void* src, ulong count)
	{
		return MemMoveSafe(dst, dstSize, src, count);
	}

	internal static double round(double x)
	{
		return Math.Round(x, MidpointRounding.AwayFromZero);
	}

	internal unsafe static int _atexit_m(delegate*<void> pf)
	{
		IntPtr p = (IntPtr)pf;
		AppDomain.CurrentDomain.ProcessExit += (sender, e) => ((delegate*<void>)p)();
		return 0;
	}

	internal static uint GetLastError()
	{
		return (uint)Marshal.GetLastWin32Error();
	}

	internal static short GetKeyState(int nVirtKey)
	{
		Keys modifier = nVirtKey == (int)Keys.ShiftKey ? Keys.Shift : (nVirtKey == (int)Keys.ControlKey ? Keys.Control : (nVirtKey == (int)Keys.Menu ? Keys.Alt : Keys.None));
		bool down = keyDown[nVirtKey & 255] || (modifier != Keys.None && (Control.ModifierKeys & modifier) != Keys.None);
		return (short)(down ? -128 : 0);
	}

	internal static void AfxThrowMemoryException()
	{
		throw new OutOfMemoryException();
	}

	internal static void AfxThrowOleException(int hr)
	{
		throw new COMException(null, hr);
	}

	// The window's Control, kept in its gcroot.
	internal unsafe static Control GetControl(CWnd* wnd)
	{
		return (Control)((GCHandle)new IntPtr(*(long*)(&wnd->m_hWnd))).Target;
	}

	// Makes control the window wnd, with the message map that pfnGetMessageMap returns.
	internal unsafe static void Attach(CWnd* wnd, Control control, void* pfnGetMessageMap)
	{
		*(long*)(&wnd->m_hWnd) = (long)(IntPtr)GCHandle.Alloc(control);
		wnd->m_pfnGetMessageMap = pfnGetMessageMap;
		control.Tag = (IntPtr)wnd;
		control.VisibleChanged += (sender, e) => SendMessage(wnd, 24u, control.Visible ? 1UL : 0UL, 0L);
		control.MouseUp += (sender, e) =>
		{
			if (e.Button == MouseButtons.Right)
			{
				SendMessage(wnd, 123u, 0UL, 0L);
			}
		};
	}

	// Calls the handler that the window's message map holds for the message, in the form the
	// message implies; WM_COMMAND is found by its notification code and id. 0 when none.
	internal unsafe static long SendMessage(CWnd* wnd, uint message, ulong wParam, long lParam)
	{
		if (wnd->m_pfnGetMessageMap == null)
		{
			return 0L;
		}
		for (AFX_MSGMAP_ENTRY* entry = ((delegate*<CWnd*, AFX_MSGMAP*>)wnd->m_pfnGetMessageMap)(wnd)->lpEntries; entry->nMessage != 0u; entry++)
		{
			if (entry->nMessage == message && (message != 273u || (entry->nCode == (uint)(wParam >> 16 & 65535UL) && entry->nID == (uint)(wParam & 65535UL))))
			{
				switch (message)
				{
				case 1u:
					return ((delegate*<CWnd*, tagCREATESTRUCTW*, int>)entry->pfn)(wnd, (tagCREATESTRUCTW*)lParam);
				case 83u:
					return ((delegate*<CWnd*, tagHELPINFO*, int>)entry->pfn)(wnd, (tagHELPINFO*)lParam);
				case 24u:
					((delegate*<CWnd*, int, void>)entry->pfn)(wnd, (int)wParam);
					return 0L;
				case 2u:
				case 123u:
				case 272u:
				case 273u:
					((delegate*<CWnd*, void>)entry->pfn)(wnd);
					return 0L;
				default:
					return ((delegate*<CWnd*, ulong, long, long>)entry->pfn)(wnd, wParam, lParam);
				}
			}
		}
		return 0L;
	}

	internal unsafe static CView* GetActiveView(CFrameWnd* frame)
	{
		return (CView*)(IntPtr)GetControl((CWnd*)frame).Controls[0].Tag;
	}

	internal unsafe static void ShowControlBar(CFrameWnd* frame, CControlBar* bar, int bShow, int bDelay)
	{
		GetControl((CWnd*)bar).Visible = bShow != 0;
	}

	internal unsafe static int PreTranslateMessage(CControlBar* bar, tagMSG* pMsg)
	{
		return 0;
	}

	internal unsafe static void ControlBarDefault(CControlBar* bar)
	{
	}

	internal unsafe static CFrameWnd* GetParentFrame(CWnd* wnd)
	{
		for (Control control = GetControl(wnd).Parent; control != null; control = control.Parent)
		{
			if (control.Tag is IntPtr)
			{
				return (CFrameWnd*)(IntPtr)control.Tag;
			}
		}
		return null;
	}

	internal unsafe static void EnableWindow(CWnd* wnd, int bEnable)
	{
		GetControl(wnd).Enabled = bEnable != 0;
	}

	internal unsafe static CWnd* GetDlgItem(CWnd* wnd, int nID)
	{
		Control control = GetControl(wnd).Controls.Find(nID.ToString(), true)[0];
		if (!(control.Tag is IntPtr))
		{
			Attach((CWnd*)@new((ulong)sizeof(CWnd)), control, null);
		}
		return (CWnd*)(IntPtr)control.Tag;
	}

	internal unsafe static void ModifyStyle(CWnd* wnd, uint dwRemove, uint dwAdd, uint nFlags)
	{
		if ((dwAdd & 262144u) != 0u)
		{
			((Form)GetControl(wnd)).FormBorderStyle = FormBorderStyle.Sizable;
		}
	}

	internal unsafe static int Default(CWnd* wnd)
	{
		return 0;
	}

	// CDocument::~CDocument: the document holds no gcroot of its own.
	internal unsafe static void ReleaseDocument(CDocument* document)
	{
	}

	// CWnd::~CWnd
	internal unsafe static void ReleaseWnd(CWnd* wnd)
	{
		FreeGCHandle(&wnd->m_hWnd);
	}

	internal unsafe static int OnNewDocument(CDocument* document)
	{
		document->m_bModified = 0;
		return 1;
	}

	internal unsafe static CRuntimeClass* GetControlBarClass()
	{
		return runtimeClasses + 0;
	}

	internal unsafe static CRuntimeClass* GetFrameWndClass()
	{
		return runtimeClasses + 1;
	}

	internal unsafe static CRuntimeClass* GetDocumentClass()
	{
		return runtimeClasses + 2;
	}

	internal unsafe static CRuntimeClass* GetAcUiDialogClass()
	{
		return runtimeClasses + 3;
	}

	internal unsafe static CRuntimeClass* GetViewClass()
	{
		return runtimeClasses + 4;
	}

	internal static double GetDpiScaleX(long hWnd)
	{
		using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
		{
			return graphics.DpiX / 96.0;
		}
	}

	internal static double GetDpiScaleY(long hWnd)
	{
		using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
		{
			return graphics.DpiY / 96.0;
		}
	}

	// A message map from its entries, ended by a zero entry as the map macros end it.
	internal unsafe static AFX_MSGMAP* MakeMessageMap(params AFX_MSGMAP_ENTRY[] entries)
	{
		AFX_MSGMAP* map = (AFX_MSGMAP*)@new((ulong)sizeof(AFX_MSGMAP));
		map->lpEntries = (AFX_MSGMAP_ENTRY*)@new((ulong)((entries.Length + 1) * sizeof(AFX_MSGMAP_ENTRY)));
		for (int i = 0; i < entries.Length; i++)
		{
			map->lpEntries[i] = entries[i];
		}
		return map;
	}

	internal static Assembly AfxFindResourceHandle(long lpszName, long lpszType)
	{
		return typeof(Module1).Assembly;
	}

	// The lines of resource id in the module's DataView.rc, each as its keyword, "text" and id.
	internal static IEnumerable<Match> LoadResource(Assembly hInstance, long id, string type)
	{
		bool inside = false;
		foreach (string line in new StreamReader(hInstance.GetManifestResourceStream("DataView.rc")).ReadToEnd().Split('\n'))
		{
			inside = line.StartsWith(id + " " + type) || (inside && !line.StartsWith("END"));
			if (inside && !line.StartsWith(id + " ") && !line.StartsWith("BEGIN"))
			{
				yield return Regex.Match(line, "(\\w+)\\s*(?:\"([^\"]*)\",?)?\\s*(\\d*)");
			}
		}
	}

	internal static IntPtr LoadMenuW(Assembly hInstance, long lpMenuName)
	{
		ContextMenuStrip menu = new ContextMenuStrip();
		foreach (Match item in LoadResource(hInstance, lpMenuName, "MENU"))
		{
			menu.Items.Add(item.Groups[2].Value).Tag = uint.Parse(item.Groups[3].Value);
		}
		return (IntPtr)GCHandle.Alloc(menu);
	}

	// CMenu::Attach
	internal unsafe static int AttachMenu(CMenu* menu, IntPtr hMenu)
	{
		menu->m_hMenu = hMenu;
		return 1;
	}

	// Shows the menu at the mouse; the chosen item's id goes to the owner as WM_COMMAND.
	internal unsafe static void TrackPopupMenu(CMenu* menu, CWnd* owner)
	{
		ContextMenuStrip strip = (ContextMenuStrip)((GCHandle)menu->m_hMenu).Target;
		strip.ItemClicked += (sender, e) => SendMessage(owner, 273u, (uint)e.ClickedItem.Tag, 0L);
		strip.Show(Cursor.Position);
	}

	// A Form built from the DIALOG resource, a row for each group of controls. Clicks (BN_CLICKED)
	// and combo choices (CBN_SELCHANGE) go to the dialog as WM_COMMAND, F1 as WM_COMMANDHELP;
	// OK and Cancel end it with IDOK or IDCANCEL.
	internal unsafe static int DoModal(CWnd* dialog, uint nIDTemplate)
	{
		Form form = new Form();
		form.FormBorderStyle = FormBorderStyle.FixedDialog;
		form.AutoSize = true;
		form.KeyPreview = true;
		form.KeyDown += (sender, e) =>
		{
			if (e.KeyCode == Keys.F1)
			{
				SendMessage(dialog, 865u, 0UL, 0L);
			}
		};
		FlowLayoutPanel rows = new FlowLayoutPanel();
		rows.FlowDirection = FlowDirection.TopDown;
		rows.AutoSize = true;
		rows.WrapContents = false;
		form.Controls.Add(rows);
		FlowLayoutPanel row = null;
		foreach (Match item in LoadResource(AfxFindResourceHandle(nIDTemplate, 5L), nIDTemplate, "DIALOG"))
		{
			string type = item.Groups[1].Value;
			if (type == "CAPTION")
			{
				form.Text = item.Groups[2].Value;
				continue;
			}
			Control control = type == "COMBOBOX" ? new ComboBox() : (type == "LTEXT" ? new Label() : (type == "AUTORADIOBUTTON" ? (Control)new RadioButton() : new Button()));
			control.Text = item.Groups[2].Value;
			control.Name = item.Groups[3].Value;
			if (type == "LTEXT" || type == "DEFPUSHBUTTON")
			{
				row = new FlowLayoutPanel();
				row.AutoSize = true;
				row.WrapContents = false;
				rows.Controls.Add(row);
			}
			row.Controls.Add(control);
			uint nID = uint.Parse(control.Name);
			ComboBox combo = control as ComboBox;
			if (combo != null)
			{
				combo.DropDownStyle = ComboBoxStyle.DropDownList;
				combo.SelectionChangeCommitted += (sender, e) => SendMessage(dialog, 273u, 65536UL | nID, 0L);
				continue;
			}
			control.Click += (sender, e) =>
			{
				SendMessage(dialog, 273u, nID, 0L);
				if (nID == 1u || nID == 2u)
				{
					form.DialogResult = (DialogResult)nID;
				}
			};
		}
		Attach(dialog, form, dialog->m_pfnGetMessageMap);
		tagCREATESTRUCTW create;
		SendMessage(dialog, 1u, 0UL, (long)(&create));
		SendMessage(dialog, 272u, 0UL, 0L);
		return (int)form.ShowDialog();
	}
}
