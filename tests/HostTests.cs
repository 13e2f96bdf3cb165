/*
 * Drives the data view with window messages: WM_HELP (83) to the data-view bar, and WM_COMMAND
 * (273) to the rows view for menu items and the sort dialog. Module1.keyDown sets which keys read
 * as pressed, and Console output is captured to see the help request. The sort dialog is modal, so
 * SendMessage returns only after it closes. For that reason its steps are queued with BeginInvoke
 * before the command is sent.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ConDataGrid;
using Xunit;

public unsafe class HostTests
{
	[Fact]
	public void HelpGoesThroughTheDataViewMapForF1Alone()
	{
		Ui.Run(() =>
		{
			Ui.Open();
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			tagHELPINFO info;
			Module1.keyDown[(int)Keys.F1] = true;
			// With only F1 down, the help request goes through the data view's message map, which
			// prints one line and returns 1.
			long shown = Module1.SendMessage((CWnd*)Module1.dataView, 83u, 0UL, (long)(&info));
			Module1.keyDown[(int)Keys.ShiftKey] = true;
			// Adding Shift makes the handler decline: it returns 0 and prints nothing, so the
			// captured output holds one line.
			long withShift = Module1.SendMessage((CWnd*)Module1.dataView, 83u, 0UL, (long)(&info));
			// Keys are released and the console restored before asserting, so a failed assert
			// leaves neither changed.
			Module1.keyDown[(int)Keys.F1] = false;
			Module1.keyDown[(int)Keys.ShiftKey] = false;
			Console.SetOut(console);
			Assert.Equal(1L, shown);
			Assert.Equal(0L, withShift);
			Assert.Equal("help: data view" + Environment.NewLine, output.ToString());
		});
	}

	[Fact]
	public void MenuItemsRunTheirHandlersThroughTheMessageMap()
	{
		Ui.Run(() =>
		{
			CConRowsView* view = Ui.Open();
			ConDataGridView grid = Module1.GetGrid(view);
			CMenu menu;
			Module1.LoadMenuResource(&menu, 26200u);
			// The menu handle wraps a GCHandle to a ContextMenuStrip, and each item's Tag holds
			// its command id.
			ToolStripItemCollection items = ((ContextMenuStrip)((GCHandle)menu.m_hMenu).Target).Items;
			Assert.Equal(22, items.Count);
			Assert.Equal("Hide Columns", items[2].Text);
			grid.SetSelectionMode(DataGridViewSelectionMode.ColumnHeaderSelect);
			grid.Columns[1].Selected = true;
			// Sending that id as WM_COMMAND runs the Hide Columns handler on the selected column.
			Module1.SendMessage((CWnd*)view, 273u, (uint)items[2].Tag, 0L);
			Assert.False(grid.Columns[1].Visible);
			// Per the asserts, 26218 shows all columns again and 26219 hides the data-view bar.
			Module1.SendMessage((CWnd*)view, 273u, 26218UL, 0L);
			Assert.True(Module1.GetGrid(view).Columns[1].Visible);
			Module1.SendMessage((CWnd*)view, 273u, 26219UL, 0L);
			Assert.False(Module1.GetControl((CWnd*)Module1.dataView).Visible);
		});
	}

	[Fact]
	public void SortDialogEnablesGroupsInTurnAndSortsOnOk()
	{
		Ui.Run(() =>
		{
			CConRowsView* view = Ui.Open();
			string enabled = "";
			// Runs in the dialog's modal loop: chooses City, then Name descending, empties and refills group 1.
			Module1.GetControl((CWnd*)Module1.acedGetAcadFrame()).BeginInvoke(new Action(() =>
			{
				// The dialog is the form opened last, and its controls are named by their numeric
				// ids.
				Form form = Application.OpenForms.Cast<Form>().Last();
				Func<int, Control> item = id => form.Controls.Find(id.ToString(), true)[0];
				Action<int, int> choose = (id, index) =>
				{
					((ComboBox)item(id)).SelectedIndex = index;
					// Setting SelectedIndex alone does not notify the dialog, so the code follows
					// it with WM_COMMAND carrying notification 1 (CBN_SELCHANGE) in the high word.
					// It then records the Enabled state of groups 26180 and 26183 as two digits.
					Module1.SendMessage((CWnd*)(IntPtr)form.Tag, 273u, 65536UL | (ulong)id, 0L);
					enabled += string.Concat(new[] { 26180, 26183 }.Select(group => item(group).Enabled ? "1" : "0")) + " ";
				};
				enabled += form.FormBorderStyle + " ";
				choose(26177, 2);
				((RadioButton)item(26182)).Checked = true;
				choose(26180, 1);
				choose(26177, 0);
				choose(26177, 2);
				((Button)item(1)).PerformClick();
			}));
			// This opens the dialog and returns only after the queued code clicks OK.
			Module1.SendMessage((CWnd*)view, 273u, 26217UL, 0L);
			// After the border style: 10 once group 1 has a choice, 11 once group 2 has one, 00
			// when group 1 is emptied, and 10 when it is refilled, so emptying group 1 disables
			// both later groups.
			Assert.Equal("Sizable 10 11 00 10 ", enabled);
			Assert.Equal("Dana,Carl,Ann,Ed,Bob", string.Join(",", Module1.GetGrid(view).Rows.Cast<DataGridViewRow>().Select(row => row.Cells[0].Value)));
		});
	}
}
