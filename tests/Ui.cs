/*
 * Holds one static Control on its own message-loop thread, to which Run marshals each body, along
 * with the sample table and the Open helper the views start from.
 */
using System;
using System.Data;
using System.Threading;
using System.Windows.Forms;

// Runs test code on one UI thread, and opens the data view through OpenDataView.
internal static unsafe class Ui
{
	/// <summary>
	/// Initialised on first use of Ui, so the UI thread starts once and serves all later Run calls.
	/// </summary>
	private static readonly Control control = Start();

	private static Control Start()
	{
		Control result = null;
		ManualResetEvent ready = new ManualResetEvent(false);
		Thread thread = new Thread(() =>
		{
			// The control is created on the new thread, so its handle, and with it Invoke, belongs
			// to that thread.
			result = new Control();
			result.CreateControl();
			ready.Set();
			Application.Run();
		});
		thread.IsBackground = true;
		// WinForms and the clipboard need STA; as a background thread it does not keep the process
		// alive at exit.
		thread.SetApartmentState(ApartmentState.STA);
		thread.Start();
		// Waits until the handle exists, since Invoke on a control without a handle throws.
		ready.WaitOne();
		return result;
	}

	internal static void Run(Action action)
	{
		// Invoke blocks until the action ends and rethrows its exceptions here, so assert failures
		// reach xUnit.
		control.Invoke(action);
	}

	// Five rows and three columns.
	internal static DataTable Table()
	{
		DataTable table = new DataTable();
		table.Columns.Add("Name");
		table.Columns.Add("City");
		table.Columns.Add("Code");
		table.Rows.Add("Ann", "Oslo", "3");
		table.Rows.Add("Bob", "Rome", "1");
		table.Rows.Add("Carl", "oslo", "5");
		table.Rows.Add("Dana", "Bonn", "2");
		table.Rows.Add("Ed", "Roma", "4");
		return table;
	}

	internal static CConRowsView* Open()
	{
		CConRowsView* view = Module1.OpenDataView(Table());
		// Shows the host frame and pumps pending messages, so layout and visibility are settled
		// before anything is checked.
		Module1.GetControl((CWnd*)Module1.acedGetAcadFrame()).Show();
		Application.DoEvents();
		return view;
	}
}
