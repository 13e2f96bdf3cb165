// Stand-in for the CAD host: its types and calls, and a small host program whose Main opens the data view; not the real host.
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using ConDataGrid;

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

internal struct AcDbObjectIdArray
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
	internal unsafe static void ReleaseAcEditorReactor(AcEditorReactor* reactor)
	{
	}

	internal unsafe static void ReleaseAcDocManagerReactor(AcApDocManagerReactor* reactor)
	{
	}

	internal unsafe static void ReleaseAcLongTransactionReactor(AcApLongTransactionReactor* reactor)
	{
	}

	internal unsafe static void ReleaseAcUiComboBox(CAcUiComboBox* combo)
	{
	}

	// CAcUiDialog::DoDataExchange: the base has no controls to exchange.
	internal unsafe static void DoDataExchange(CAcUiDialog* dialog, CDataExchange* pDX)
	{
	}

	// The host's help: prints the topic asked for.
	internal static void acedHelp(string topic)
	{
		Console.WriteLine("help: " + topic.ToLowerInvariant());
	}

	// CAcUiDialog's help: the dialog's caption is its topic.
	internal unsafe static void ShowDialogHelp(CAcUiDialog* dialog)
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
			form.KeyPreview = true;
			form.KeyDown += (sender, e) =>
			{
				keyDown[e.KeyValue & 255] = true;
				// F1 goes as WM_HELP to the focused window, then to its parents, until one handles it.
				tagHELPINFO info;
				for (Control control = form.ActiveControl; e.KeyCode == Keys.F1 && control != null; control = control.Parent)
				{
					if (control.Tag is IntPtr && SendMessage((CWnd*)(IntPtr)control.Tag, 83u, 0UL, (long)(&info)) != 0L)
					{
						break;
					}
				}
			};
			form.KeyUp += (sender, e) => keyDown[e.KeyValue & 255] = false;
			acadFrame = (CFrameWnd*)@new((ulong)sizeof(CFrameWnd));
			Attach((CWnd*)acadFrame, form, null);
		}
		return acadFrame;
	}

	// The host program: opens the data view on the CSV table named on the command line, then
	// runs each command typed on standard input on the window's thread, until quit.
	[STAThread]
	internal unsafe static void Main(string[] args)
	{
		string[] lines = File.ReadAllLines(args[0]);
		DataTable table = new DataTable();
		foreach (string name in lines[0].Split(','))
		{
			table.Columns.Add(name);
		}
		foreach (string line in lines.Skip(1).Where(line => line.Length > 0))
		{
			table.Rows.Add(line.Split(','));
		}
		IntPtr view = (IntPtr)OpenDataView(table);
		Form form = (Form)GetControl((CWnd*)acedGetAcadFrame());
		Thread input = new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null && line != "quit")
			{
				form.Invoke(new Action(() => Console.WriteLine(RunCommand((CConRowsView*)view, line))));
			}
			form.Invoke(new Action(form.Close));
		});
		input.IsBackground = true;
		form.Shown += (sender, e) => input.Start();
		Application.Run(form);
	}

	// Runs a typed command, with 1-based row and column numbers, and tells the result.
	private unsafe static string RunCommand(CConRowsView* view, string line)
	{
		string[] words = line.Split(' ');
		string text = line.Substring(words[0].Length).Trim();
		int all = text.EndsWith(" all") ? 1 : 0;
		text = all != 0 ? text.Substring(0, text.Length - 4) : text;
		int exact = text.EndsWith(" exact") ? 1 : 0;
		text = exact != 0 ? text.Substring(0, text.Length - 6) : text;
		int[] numbers = words.Skip(1).Select(word => { int number; return int.TryParse(word, out number) ? number : 0; }).Concat(new[] { 0, 0 }).ToArray();
		int row = RowFromUserIndex(view, numbers[0]);
		bool ok = true;
		int count = 0;
		switch (words[0])
		{
		case "first":
		case "last":
		case "next":
		case "previous":
		case "all":
		case "range":
		case "find":
			fixed (char* sz = text)
			{
				ok = SelectRows(view, (CConDataView.eSelectType)Enum.Parse(typeof(CConDataView.eSelectType), words[0], true), sz, &count, exact, all);
			}
			break;
		case "column":
			fixed (char* sz = text)
			{
				ok = SelectColumn(view, sz);
			}
			break;
		case "cell":
			ok = SetCurrentCell(view, row, ColumnFromUserIndex(view, numbers[1]));
			break;
		case "scroll":
			ok = row != -1;
			ScrollToRow(view, row);
			break;
		case "nextrow":
			SelectNextRow(view, GetCurrentRow(view));
			break;
		case "mark":
			ok = row != -1;
			AddMarkedRow(view, row);
			break;
		case "color":
			SetMarkedRowColor(view, numbers[0]);
			break;
		case "unmark":
			ClearMarkedRows(view);
			break;
		default:
			// The text of a rows-view menu item does what clicking the item does.
			CMenu menu;
			LoadMenuResource(&menu, 26200u);
			ToolStripItem item = ((ContextMenuStrip)((GCHandle)menu.m_hMenu).Target).Items.Cast<ToolStripItem>().FirstOrDefault(i => string.Equals(i.Text, line, StringComparison.OrdinalIgnoreCase));
			if (item == null)
			{
				return "unknown command: " + line;
			}
			SendMessage((CWnd*)view, 273u, (uint)item.Tag, 0L);
			break;
		}
		ConDataGridView grid = GetGrid(view);
		int column;
		GetCurrentCell(view, &row, &column);
		string rows = string.Join(",", grid.Rows.Cast<DataGridViewRow>().Where(r => r.Selected).Select(r => r.Index + 1));
		string columns = string.Join(" ", grid.Columns.Cast<DataGridViewColumn>().OrderBy(c => c.DisplayIndex).Select(c => c.Name + (c.Visible ? "" : ":hidden") + (c.Frozen ? ":frozen" : "") + (c.DefaultCellStyle.Alignment == DataGridViewContentAlignment.NotSet ? "" : ":" + c.DefaultCellStyle.Alignment)));
		return string.Format("{0}rows [{1}]; current {2},{3}; marked {4}; columns {5}", ok ? "" : "nothing selected; ", rows, RowToUserIndex(view, row), ColumnToUserIndex(view, column), GetMarkedRowCount(view), columns);
	}
}
