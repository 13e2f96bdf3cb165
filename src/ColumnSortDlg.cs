/*
 * Runs the column sort dialog. A message map routes create, init, each of the five sort groups'
 * combo changes and help to their handlers. Init fills every group's combo with the view's
 * columns. UpdateSortGroups enables a group only once the group before it holds a column.
 */
using System.Windows.Forms;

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
	/// <summary>
	/// Built on the first call and kept for the life of the process.
	/// </summary>
	private unsafe static AFX_MSGMAP* sortDialogMap;

	internal unsafe static AFX_MSGMAP* SortDialogMessageMap()
	{
		if (sortDialogMap == null)
		{
			// Entries with code 1 catch a combo's selection change. Group g's combo has id 26174 +
			// 3g, so 26177 is group 1 and 26189 is group 5.
			sortDialogMap = MakeMessageMap(new AFX_MSGMAP_ENTRY(1u, 0u, 0u, (delegate*<CColumnSortDlg*, tagCREATESTRUCTW*, int>)&SortDialogOnCreate), new AFX_MSGMAP_ENTRY(272u, 0u, 0u, (delegate*<CColumnSortDlg*, void>)&SortDialogOnInitDialog), new AFX_MSGMAP_ENTRY(273u, 1u, 26177u, (delegate*<CColumnSortDlg*, void>)&SortGroup1), new AFX_MSGMAP_ENTRY(273u, 1u, 26180u, (delegate*<CColumnSortDlg*, void>)&SortGroup2), new AFX_MSGMAP_ENTRY(273u, 1u, 26183u, (delegate*<CColumnSortDlg*, void>)&SortGroup3), new AFX_MSGMAP_ENTRY(273u, 1u, 26186u, (delegate*<CColumnSortDlg*, void>)&SortGroup4), new AFX_MSGMAP_ENTRY(273u, 1u, 26189u, (delegate*<CColumnSortDlg*, void>)&SortGroup5), new AFX_MSGMAP_ENTRY(273u, 0u, 9u, (delegate*<CColumnSortDlg*, void>)&SortDialogOnHelp), new AFX_MSGMAP_ENTRY(865u, 0u, 0u, (delegate*<CColumnSortDlg*, ulong, long, long>)&SortDialogOnCommandHelp));
		}
		return sortDialogMap;
	}

	// WM_INITDIALOG: each group's combo offers an empty entry, then the view's columns; Ascending
	// is checked and the groups after the first start disabled.
	internal unsafe static void SortDialogOnInitDialog(CColumnSortDlg* dialog)
	{
		for (int g = 1; g <= 5; g++)
		{
			// For g = 1 this reads combo 26177 and checks ascending radio 26178.
			ComboBox combo = (ComboBox)GetControl(GetDlgItem((CWnd*)dialog, 26174 + 3 * g));
			combo.Items.Add("");
			foreach (DataGridViewColumn column in GetGrid(dialog->m_pView).Columns)
			{
				combo.Items.Add(column.DataPropertyName);
			}
			combo.SelectedIndex = 0;
			((RadioButton)GetControl(GetDlgItem((CWnd*)dialog, 26175 + 3 * g))).Checked = true;
		}
		// 26192 stands for group 1. With every combo on its empty entry, this call disables groups
		// 2 to 5.
		UpdateSortGroups(dialog, 26192u);
	}

	// A group holding a column enables the next; an empty one disables every group after it.
	internal unsafe static void UpdateSortGroups(CColumnSortDlg* dialog, uint nID)
	{
		// nID - 26191 is the group number, so 26193 means group 2 and reads combo 26180.
		if (((ComboBox)GetControl(GetDlgItem((CWnd*)dialog, 26174 + 3 * (int)(nID - 26191u)))).SelectedIndex > 0)
		{
			EnableSortGroup(dialog, nID + 1u, 1);
			return;
		}
		for (uint id = nID + 1u; id <= 26196u; id++)
		{
			EnableSortGroup(dialog, id, 0);
		}
	}

	internal unsafe static AFX_MSGMAP* ProgressDialogMessageMap()
	{
		return MakeMessageMap();
	}
}
