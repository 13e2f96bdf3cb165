/*
 * Static helpers that connect native window classes (a dockable data view, a rows view with its
 * frame and document, a column sort dialog and a progress dialog) to a managed ConDataGridView and
 * to native base-class behavior. Most rows-view helpers fetch the grid with GetGrid and, when it
 * is null, do nothing or return -1, 0 or false, so callers can use them before a grid exists. Row
 * and column numbers shown to the user are 1-based, while grid indices are 0-based, and the
 * conversion helpers map between the two. Managed objects are kept in native memory as GCHandle
 * values stored in gcroot slots. Each slot is allocated empty, then filled, read, and finally
 * freed and zeroed. Error helpers turn Win32 and HRESULT codes into thrown exceptions, and the
 * copy helpers check sizes before moving memory.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;
using ConDataGrid;

internal partial class Module1
{
	internal unsafe static void delete(void* pointer, void* place, c.__clr_placement_new_t tag)
	{
	}

	/// <summary>
	/// One HRESULT value is routed to AfxThrowMemoryException, and every other value, including
	/// zero, goes to AfxThrowOleException. Both MFC functions throw, so neither returns to the
	/// caller.
	/// </summary>
	internal static void ThrowFromHResult(int hr)
	{
		if (hr == -2147024882)
		{
			AfxThrowMemoryException();
		}
		AfxThrowOleException(hr);
	}

	internal unsafe static void DeletePointer(void* p)
	{
		delete(p);
	}

	/// <summary>
	/// Registers ReleaseDataView with the C runtime exit list through _atexit_m, so that it runs at
	/// module shutdown.
	/// </summary>
	internal unsafe static void RegisterExitHandler()
	{
		_atexit_m(&ReleaseDataView);
	}

	internal unsafe static void RxObjectDefault(AcRxObject* obj)
	{
	}

	internal unsafe static void DocManagerReactorDefault1(AcApDocManagerReactor* reactor, AcApDocument* document)
	{
	}

	internal unsafe static void DocManagerReactorDefault2(AcApDocManagerReactor* reactor, AcApDocument* document)
	{
	}

	internal unsafe static void LongTransactionReactorDefault(AcApLongTransactionReactor* reactor, AcDbLongTransaction* transaction, AcDbObjectIdArray* data)
	{
	}

	internal unsafe static void LongTransactionReactorDefault1(AcApLongTransactionReactor* reactor, AcDbLongTransaction* transaction)
	{
	}

	internal unsafe static void LongTransactionReactorDefault2(AcApLongTransactionReactor* reactor, AcDbLongTransaction* transaction)
	{
	}

	internal unsafe static void LongTransactionReactorDefault3(AcApLongTransactionReactor* reactor, AcDbLongTransaction* transaction)
	{
	}

	internal unsafe static void LongTransactionReactorDefault4(AcApLongTransactionReactor* reactor, AcDbLongTransaction* transaction)
	{
	}

	/// <summary>
	/// Each Release*Reactor helper casts the derived reactor pointer to its native base type and
	/// passes it to the matching base release routine.
	/// </summary>
	internal unsafe static void ReleaseEditorReactor(CDataViewEditorReactor* reactor)
	{
		ReleaseAcEditorReactor((AcEditorReactor*)reactor);
	}

	internal unsafe static void ReleaseDocManReactor(CDataViewDocManReactor* reactor)
	{
		ReleaseAcDocManagerReactor((AcApDocManagerReactor*)reactor);
	}

	internal unsafe static void ReleaseLongTransactionReactor(CDataViewLongTransactionReactor* reactor)
	{
		ReleaseAcLongTransactionReactor((AcApLongTransactionReactor*)reactor);
	}

	/// <summary>
	/// The message-map getters in this class ignore their argument and return the shared map for
	/// the class.
	/// </summary>
	internal unsafe static AFX_MSGMAP* GetDataViewMessageMap(CConDataView* view)
	{
		return DataViewMessageMap();
	}

	internal unsafe static CRuntimeClass* GetDataViewBaseClass()
	{
		return GetControlBarClass();
	}

	/// <summary>
	/// Does nothing for a null view. Otherwise it asks the host application's main frame, obtained
	/// from acedGetAcadFrame, to show the view as a control bar.
	/// </summary>
	internal unsafe static void ShowDataViewBar(CConDataView* view)
	{
		if (view != null)
		{
			ShowControlBar((CFrameWnd*)acedGetAcadFrame(), (CControlBar*)view, 1, 0);
		}
	}

	internal unsafe static int DataViewPreTranslateMessage(CConDataView* view, tagMSG* pMsg)
	{
		return PreTranslateMessage((CControlBar*)view, pMsg);
	}

	internal unsafe static void ForwardToControlBar(CConDataView* view)
	{
		ControlBarDefault((CControlBar*)view);
	}

	/// <summary>
	/// Help is shown only when F1 is down and Alt, Shift and Ctrl are all up; GetKeyState returns a
	/// negative value while a key is pressed. The method returns 1 after showing the view's help
	/// and 0 otherwise, so Shift+F1, for example, falls through with 0.
	/// </summary>
	internal unsafe static int DataViewOnHelpInfo(CConDataView* view, tagHELPINFO* pHelpInfo)
	{
		if (GetKeyState((int)Keys.F1) < 0 && GetKeyState((int)Keys.Menu) >= 0 && GetKeyState((int)Keys.ShiftKey) >= 0 && GetKeyState((int)Keys.ControlKey) >= 0)
		{
			ShowDataViewHelp(view);
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Reads the 64-bit value stored in the gcroot slot, turns it back into a GCHandle and returns
	/// its Target cast to the helper type. The slot must hold an allocated handle; after
	/// FreeGCHandle it holds 0, which is not one. The const variant below does the same.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static Microsoft.VisualC.MFC.CWinFormsEventsHelper GetEventsHelper(gcroot<Microsoft.VisualC.MFC.CWinFormsEventsHelper>* handle)
	{
		return (Microsoft.VisualC.MFC.CWinFormsEventsHelper)((GCHandle)new IntPtr(*(long*)handle)).Target;
	}

	[SecuritySafeCritical]
	internal unsafe static Microsoft.VisualC.MFC.CWinFormsEventsHelper GetEventsHelperConst(gcroot<Microsoft.VisualC.MFC.CWinFormsEventsHelper>* handle)
	{
		return (Microsoft.VisualC.MFC.CWinFormsEventsHelper)((GCHandle)new IntPtr(*(long*)handle)).Target;
	}

	internal unsafe static void ObjectDefault(CObject* obj)
	{
	}

	/// <summary>
	/// Only the low 16 bits of nIDResource are kept as the resource ID, so 65541 and 5 load the
	/// same menu. The same ID is used to find the resource module and to load the menu, and the
	/// result of AttachMenu is returned.
	/// </summary>
	internal unsafe static int LoadMenuResource(CMenu* menu, uint nIDResource)
	{
		long id = (ushort)nIDResource;
		return AttachMenu(menu, LoadMenuW(AfxFindResourceHandle(id, 4L), id));
	}

	internal unsafe static AFX_MSGMAP* GetRowsViewMessageMap(CConRowsView* view)
	{
		return RowsViewMessageMap();
	}

	internal unsafe static void FreezeColumns(CConRowsView* view)
	{
		ConDataGridView conDataGridView = GetGrid(view);
		if (conDataGridView != null)
		{
			conDataGridView.OnFreezeColumns();
		}
	}

	internal unsafe static void UnfreezeColumns(CConRowsView* view)
	{
		ConDataGridView conDataGridView = GetGrid(view);
		if (conDataGridView != null)
		{
			conDataGridView.OnUnFreezeColumns();
		}
	}

	/// <summary>
	/// Each selected column is hidden and also deselected, so no hidden column remains in
	/// SelectedColumns afterward.
	/// </summary>
	internal unsafe static void HideSelectedColumns(CConRowsView* view)
	{
		ConDataGridView conDataGridView = GetGrid(view);
		if (conDataGridView != null)
		{
			foreach (DataGridViewColumn dataGridViewColumn in conDataGridView.SelectedColumns)
			{
				dataGridViewColumn.Visible = false;
				dataGridViewColumn.Selected = false;
			}
		}
	}

	/// <summary>
	/// Makes every hidden column visible again. Columns that are already visible are skipped, so
	/// their Visible setter is not called.
	/// </summary>
	internal unsafe static void ShowAllColumns(CConRowsView* view)
	{
		ConDataGridView conDataGridView = GetGrid(view);
		if (conDataGridView != null)
		{
			foreach (DataGridViewColumn dataGridViewColumn in conDataGridView.Columns)
			{
				if (!dataGridViewColumn.Visible)
				{
					dataGridViewColumn.Visible = true;
				}
			}
		}
	}

	/// <summary>
	/// The four alignment commands differ only in the tagAlignOption they pass to AlignColumns.
	/// </summary>
	internal unsafe static void AlignLeft(CConRowsView* view)
	{
		AlignColumns(view, tagAlignOption.Option.Left);
	}

	internal unsafe static void AlignCenter(CConRowsView* view)
	{
		AlignColumns(view, tagAlignOption.Option.Center);
	}

	internal unsafe static void AlignRight(CConRowsView* view)
	{
		AlignColumns(view, tagAlignOption.Option.Right);
	}

	internal unsafe static void AlignDefault(CConRowsView* view)
	{
		AlignColumns(view, tagAlignOption.Option.Default);
	}

	internal unsafe static void RunDefaultAction(CConRowsView* view)
	{
		DoDefaultAction(view);
	}

	internal unsafe static void AddNewRow(CConRowsView* view)
	{
		ConDataGridView conDataGridView = GetGrid(view);
		// This does nothing unless the grid allows added rows and has a new-row slot and a visible
		// column. Editing starts only when CanEdit agrees and the current cell was moved.
		if (conDataGridView != null && conDataGridView.AllowUserToAddRows)
		{
			int newRowIndex = conDataGridView.NewRowIndex;
			if (newRowIndex >= 0)
			{
				int firstVisibleColumn = conDataGridView.FirstVisibleColumn;
				if (firstVisibleColumn >= 0 && CanEdit(view) && conDataGridView.SetCurrentCellAndKeepSelection(firstVisibleColumn, newRowIndex, true))
				{
					conDataGridView.BeginEdit(selectAll: true);
				}
			}
		}
	}

	/// <summary>
	/// The edit commands pass straight to the grid's own handlers and do nothing without a grid.
	/// </summary>
	internal unsafe static void EditCopy(CConRowsView* view)
	{
		ConDataGridView conDataGridView = GetGrid(view);
		if (conDataGridView != null)
		{
			conDataGridView.OnEditCopy();
		}
	}

	internal unsafe static void EditCut(CConRowsView* view)
	{
		ConDataGridView conDataGridView = GetGrid(view);
		if (conDataGridView != null)
		{
			conDataGridView.OnEditCut();
		}
	}

	internal unsafe static void EditClear(CConRowsView* view)
	{
		ConDataGridView conDataGridView = GetGrid(view);
		if (conDataGridView != null)
		{
			conDataGridView.OnEditClear();
		}
	}

	internal unsafe static void EditEdit(CConRowsView* view)
	{
		ConDataGridView conDataGridView = GetGrid(view);
		if (conDataGridView != null)
		{
			conDataGridView.OnEditEdit();
		}
	}

	/// <summary>
	/// Needs a displayed selected column (an index other than -1) and at least one row; otherwise
	/// nothing happens.
	/// </summary>
	internal unsafe static void SortSelectedAscending(CConRowsView* view)
	{
		ConDataGridView conDataGridView = GetGrid(view);
		if (conDataGridView != null)
		{
			int firstDisplaySelectedColumnIndex = conDataGridView.FirstDisplaySelectedColumnIndex;
			if (firstDisplaySelectedColumnIndex != -1)
			{
				if (conDataGridView.Rows.Count > 0)
				{
					int rowIndex;
					// With no current cell, row 0 is used. The current cell moves to the first
					// displayed selected column before SortAscending runs, and SortAscending is
					// skipped if that move fails.
					if (conDataGridView.CurrentCell == null)
					{
						rowIndex = 0;
					}
					else
					{
						rowIndex = conDataGridView.CurrentCell.RowIndex;
					}
					if (conDataGridView.SetCurrentCellAndKeepSelection(firstDisplaySelectedColumnIndex, rowIndex, true))
					{
						SortAscending(view);
					}
				}
			}
		}
	}

	internal unsafe static void SortSelectedDescending(CConRowsView* view)
	{
		ConDataGridView conDataGridView = GetGrid(view);
		if (conDataGridView != null)
		{
			int firstDisplaySelectedColumnIndex = conDataGridView.FirstDisplaySelectedColumnIndex;
			if (firstDisplaySelectedColumnIndex != -1)
			{
				if (conDataGridView.Rows.Count > 0)
				{
					int rowIndex;
					if (conDataGridView.CurrentCell == null)
					{
						rowIndex = 0;
					}
					else
					{
						rowIndex = conDataGridView.CurrentCell.RowIndex;
					}
					// Same as SortSelectedAscending, except that SortDescending runs after the move.
					if (conDataGridView.SetCurrentCellAndKeepSelection(firstDisplaySelectedColumnIndex, rowIndex, true))
					{
						SortDescending(view);
					}
				}
			}
		}
	}

	/// <summary>
	/// The sort, refresh and close commands are handled by the parent rows frame, which is found
	/// with GetParentFrame and cast to CConRowsFrame.
	/// </summary>
	internal unsafe static void ShowSortDialog(CConRowsView* view)
	{
		RowsFrameSort((CConRowsFrame*)GetParentFrame((CWnd*)view));
	}

	internal unsafe static void RefreshRows(CConRowsView* view)
	{
		RowsFrameReload((CConRowsFrame*)GetParentFrame((CWnd*)view));
	}

	internal unsafe static void CloseDataView(CConRowsView* view)
	{
		RowsFrameClose((CConRowsFrame*)GetParentFrame((CWnd*)view));
	}

	/// <summary>
	/// AllowEditing and AllowAddingRows only switch these options on, because both pass true.
	/// </summary>
	internal unsafe static void AllowEditing(CConRowsView* view)
	{
		SetRowsEditable(view, true);
	}

	internal unsafe static void AllowAddingRows(CConRowsView* view)
	{
		SetRowsAddable(view, true);
	}

	internal unsafe static void SizeColumnsToFit(CConRowsView* view)
	{
		AutoSizeColumns(view);
	}

	internal unsafe static void ReleaseComboColor(CComboColor* combo)
	{
		ReleaseAcUiComboBox((CAcUiComboBox*)combo);
	}

	/// <summary>
	/// Zero, and any code whose top bit is set (zero or negative as an int), passes through
	/// unchanged. A positive code keeps its low 16 bits and has fixed high bits ORed in. For
	/// example, error 5 becomes 2147942405, which is -2147024891 as an int, and that value goes to
	/// ThrowFromHResult.
	/// </summary>
	internal static void ThrowLastError()
	{
		uint lastError = GetLastError();
		uint hr;
		if ((int)lastError <= 0)
		{
			hr = lastError;
		}
		else
		{
			hr = (lastError & 65535U) | 2147942400U;
		}
		ThrowFromHResult((int)hr);
	}

	internal unsafe static void WinFormsViewDraw(Microsoft.VisualC.MFC.CWinFormsView* view, CDC* pDC)
	{
	}

	internal unsafe static void ReleaseWinFormsWnd(Microsoft.VisualC.MFC.CWinFormsControl* wnd)
	{
		ReleaseWnd((CWnd*)wnd);
	}

	internal unsafe static CRuntimeClass* GetWinFormsViewClass()
	{
		return GetViewClass();
	}

	/// <summary>
	/// Redraws the parent frame first and then rebinds the rows; the sender and hint arguments are
	/// not used.
	/// </summary>
	internal unsafe static void RowsViewOnUpdate(CConRowsView* view, CView* pSender, long lHint, CObject* pHint)
	{
		RowsFrameRedraw((CConRowsFrame*)GetParentFrame((CWnd*)view));
		BindRows(view);
	}

	internal unsafe static void RowsViewOnDraw(CConRowsView* view, CDC* pDC)
	{
	}

	internal unsafe static void OnGridDefaultAction(CConRowsView* view, object sender, HandledEventArgs e)
	{
		// An event that is already handled is left alone. It is marked handled only when
		// DoDefaultAction reports it acted.
		if (!e.Handled && DoDefaultAction(view))
		{
			e.Handled = true;
		}
	}

	/// <summary>
	/// Frees the GCHandle held in the slot and writes 0 back, so the slot no longer carries the
	/// freed handle's value. The overloads for other slot types below work the same way.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void FreeGCHandle(gcroot<Control>* handle)
	{
		((GCHandle)new IntPtr(*(long*)handle)).Free();
		*(long*)handle = 0L;
	}

	/// <summary>
	/// Stores a new GCHandle with a null target in the slot and returns the same pointer. The
	/// target is filled in later, for example through SetDelegateProxy.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal unsafe static gcroot<Control>* AllocGCHandle(gcroot<Control>* handle)
	{
		*(long*)handle = (long)(IntPtr)GCHandle.Alloc(null);
		return handle;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void FreeGCHandle(gcroot<System.Data.DataTable>* handle)
	{
		((GCHandle)new IntPtr(*(long*)handle)).Free();
		*(long*)handle = 0L;
	}

	/// <summary>
	/// Same read as GetEventsHelper, but for the rows view's delegate proxy slot.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static CConRowsView.delegate_proxy_type GetDelegateProxy(gcroot<CConRowsView.delegate_proxy_type>* handle)
	{
		return (CConRowsView.delegate_proxy_type)((GCHandle)new IntPtr(*(long*)handle)).Target;
	}

	[SecuritySafeCritical]
	internal unsafe static CConRowsView.delegate_proxy_type GetDelegateProxyConst(gcroot<CConRowsView.delegate_proxy_type>* handle)
	{
		return (CConRowsView.delegate_proxy_type)((GCHandle)new IntPtr(*(long*)handle)).Target;
	}

	/// <summary>
	/// Replaces the target of the handle already stored in the slot, so AllocGCHandle must have
	/// filled the slot first. The handle itself is kept, and only its target changes.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static gcroot<CConRowsView.delegate_proxy_type>* SetDelegateProxy(gcroot<CConRowsView.delegate_proxy_type>* handle, CConRowsView.delegate_proxy_type t)
	{
		GCHandle gchandle = (GCHandle)new IntPtr(*(long*)handle);
		gchandle.Target = t;
		return handle;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void FreeGCHandle(gcroot<CConRowsView.delegate_proxy_type>* handle)
	{
		((GCHandle)new IntPtr(*(long*)handle)).Free();
		*(long*)handle = 0L;
	}

	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal unsafe static gcroot<CConRowsView.delegate_proxy_type>* AllocGCHandle(gcroot<CConRowsView.delegate_proxy_type>* handle)
	{
		*(long*)handle = (long)(IntPtr)GCHandle.Alloc(null);
		return handle;
	}

	/// <summary>
	/// Frees pBuff only when it is a separate heap buffer. When it points at the fixed buffer,
	/// nothing is freed.
	/// </summary>
	internal unsafe static void FreeBuffer(char* pBuff, char* pszFixedBuffer, int nFixedBufferLength)
	{
		if (pBuff != pszFixedBuffer)
		{
			free(pBuff);
		}
	}

	/// <summary>
	/// The checks run in order. A zero source size returns 0 before the pointers are checked, so
	/// null pointers with size 0 succeed. A null destination or source sets errno to 22 and returns
	/// 22. A destination smaller than the source sets errno to 34 and returns 34; for example, a
	/// 16-byte destination and a 24-byte source give 34 and copy nothing. Only after all checks
	/// does memmove copy, and it allows overlapping ranges.
	/// </summary>
	internal unsafe static int MemMoveSafe(void* _Destination, ulong _DestinationSize, void* _Source, ulong _SourceSize)
	{
		if (_SourceSize == 0UL)
		{
			return 0;
		}
		if (_Destination == null)
		{
			*_errno() = 22;
			_invalid_parameter_noinfo();
			return 22;
		}
		if (_Source == null)
		{
			*_errno() = 22;
			_invalid_parameter_noinfo();
			return 22;
		}
		if (_DestinationSize < _SourceSize)
		{
			*_errno() = 34;
			_invalid_parameter_noinfo();
			return 34;
		}
		memmove(_Destination, _Source, _SourceSize);
		return 0;
	}

	/// <summary>
	/// Sizes are counts of AcDbObjectId values times 8 bytes, so nCount 3 copies 24 bytes into a
	/// buffer of nBufLen*8 bytes. When the ranges may overlap (bSameBuffer), MemMoveSafe is used;
	/// otherwise memcpy_s is used. A count of zero or less copies nothing.
	/// </summary>
	internal unsafe static void CopyObjectIds(AcDbObjectId* pDest, int nBufLen, AcDbObjectId* pSource, int nCount, [MarshalAs(UnmanagedType.U1)] bool bSameBuffer)
	{
		if (nCount > 0)
		{
			if (bSameBuffer)
			{
				MemMoveSafe(pDest, (ulong)(nBufLen * 8L), pSource, (ulong)(nCount * 8L));
			}
			else
			{
				memcpy_s(pDest, (ulong)(nBufLen * 8L), pSource, (ulong)(nCount * 8L));
			}
		}
	}

	internal unsafe static AFX_MSGMAP* GetRowsFrameMessageMap(CConRowsFrame* frame)
	{
		return RowsFrameMessageMap();
	}

	internal unsafe static CRuntimeClass* GetRowsFrameBaseClass()
	{
		return GetFrameWndClass();
	}

	/// <summary>
	/// Redraws the frame; the value argument is not used.
	/// </summary>
	internal unsafe static void RowsFrameRefresh(CConRowsFrame* frame, int value)
	{
		RowsFrameRedraw(frame);
	}

	/// <summary>
	/// Always returns 1 and does nothing else.
	/// </summary>
	internal unsafe static long RowsFrameOnMessage(CConRowsFrame* frame, ulong wParam, long lParam)
	{
		return 1L;
	}

	internal unsafe static void RowsFrameDefault(CConRowsFrame* frame)
	{
	}

	internal static void ComputeScaledWidth()
	{
		// The base width of 400 is scaled by the factor from GetDpiScaleX and rounded. For example, a
		// factor of 1.5 gives 600.
		scaledWidth = (int)round(GetDpiScaleX(0L) * 400.0);
	}

	/// <summary>
	/// Uses the same scaling as the width, with a base of 310, so a factor of 2.0 gives 620.
	/// </summary>
	internal static void ComputeScaledHeight()
	{
		scaledHeight = (int)round(GetDpiScaleY(0L) * 310.0);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool SelectRows(CConRowsView* view, CConDataView.eSelectType eType, char* szRange, int* nActualRowsSelected, int nFindExact, int nFindAll)
	{
		// The selection runs only when EndEdit allows it. Otherwise the result is false and the output
		// count is left unchanged.
		bool result = false;
		if (EndEdit(view, true))
		{
			result = SelectRowsCore(view, eType, szRange, nActualRowsSelected, nFindExact, nFindAll);
		}
		return result;
	}

	/// <summary>
	/// Reads the current row and column before clearing the selection. The output count starts at 0
	/// and is raised only by a successful single-row selection, by the All case, or by
	/// SelectRowNumbers and FindRows.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool SelectRowsCore(CConRowsView* view, CConDataView.eSelectType eType, char* szRange, int* nActualRowsSelected, int nFindExact, int nFindAll)
	{
		bool result = true;
		int nRow = -1;
		int nCurrentRow = GetCurrentRow(view);
		int nCol = GetCurrentColumn(view);
		*nActualRowsSelected = 0;
		ClearSelection(view);
		// Next or Previous with no current row (-1) falls back to First, so it targets row 0.
		if (nCurrentRow == -1 && (eType == CConDataView.eSelectType.Next || eType == CConDataView.eSelectType.Previous))
		{
			eType = CConDataView.eSelectType.First;
		}
		switch (eType)
		{
		// The All case selects every row, reports RowCount as the count and returns true.
		case CConDataView.eSelectType.All:
			SelectAllRows(view);
			*nActualRowsSelected = GetRowCount(view);
			return result;
		case CConDataView.eSelectType.First:
			nRow = 0;
			break;
		case CConDataView.eSelectType.Last:
			nRow = GetLastRow(view);
			break;
		case CConDataView.eSelectType.Next:
			nRow = nCurrentRow + 1;
			break;
		case CConDataView.eSelectType.Previous:
			nRow = nCurrentRow - 1;
			break;
		// The Range case selects the listed row numbers, then runs FindRows on the same text. It
		// returns the result of FindRows, which can also change the count.
		case CConDataView.eSelectType.Range:
			SelectRowNumbers(view, szRange, nActualRowsSelected);
			return FindRows(view, szRange, nActualRowsSelected, nFindExact, nFindAll);
		case CConDataView.eSelectType.Find:
			return FindRows(view, szRange, nActualRowsSelected, nFindExact, nFindAll);
		// Unknown selection types return false, with the selection already cleared.
		default:
			return false;
		}
		// For the single-row cases, the target must lie within 0..RowCount-1. For example, current
		// row 4 with Next gives 5; in a grid of 5 rows that is out of range, so the result is
		// false and nothing is selected. A valid row is selected alone and made current. The
		// current column is kept, or the first visible column is used when there was none.
		if (IsValidRow(view, nRow))
		{
			*nActualRowsSelected = 1;
			SelectRowRange(view, nRow, nRow, true);
			if (nCol != -1)
			{
				SetCurrentCell(view, nRow, nCol);
			}
			else
			{
				SetCurrentRow(view, nRow);
			}
		}
		else
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// As with SelectRows, the column is looked up by name only after EndEdit succeeds; otherwise
	/// the result is false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool SelectColumn(CConRowsView* view, char* szColumn)
	{
		bool result = false;
		if (EndEdit(view, true))
		{
			result = SelectColumnByName(view, szColumn);
		}
		return result;
	}

	internal unsafe static void DocumentDefault1(CDocument* document)
	{
	}

	internal unsafe static void DocumentDefault2(CDocument* document)
	{
	}

	internal unsafe static void DocumentDefault3(CDocument* document)
	{
	}

	internal unsafe static void DocumentDefault4(CDocument* document)
	{
	}

	internal unsafe static void DocumentDefault5(CDocument* document)
	{
	}

	internal unsafe static void DocumentDefault6(CDocument* document)
	{
	}

	internal unsafe static CRuntimeClass* GetRowsDocBaseClass()
	{
		return GetDocumentClass();
	}

	internal unsafe static void ReleaseRowsDoc(CConRowsDoc* document)
	{
		ReleaseDocument((CDocument*)document);
	}

	/// <summary>
	/// Maps any nonzero base result to 1, and zero to 0.
	/// </summary>
	internal unsafe static int RowsDocOnNewDocument(CConRowsDoc* document)
	{
		if (OnNewDocument((CDocument*)document) != 0)
		{
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Both outputs are set to -1 before any check, so a false result always leaves -1 and -1.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool GetCurrentCell(CConRowsView* view, int* nRow, int* nCol)
	{
		*nRow = -1;
		*nCol = -1;
		ConDataGridView conDataGridView = GetGrid(view);
		if (conDataGridView == null)
		{
			return false;
		}
		DataGridViewCell currentCell = conDataGridView.CurrentCell;
		if (currentCell == null)
		{
			return false;
		}
		*nRow = currentCell.RowIndex;
		*nCol = currentCell.ColumnIndex;
		return true;
	}

	/// <summary>
	/// Returns false when there is no grid, or when the row or column is outside 0..count-1.
	/// Otherwise it returns the result of moving the current cell while keeping the selection.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool SetCurrentCell(CConRowsView* view, int nRow, int nCol)
	{
		bool result = false;
		ConDataGridView conDataGridView = GetGrid(view);
		if (conDataGridView == null)
		{
			return false;
		}
		if (nRow >= 0 && nRow < conDataGridView.RowCount)
		{
			if (nCol >= 0 && nCol < conDataGridView.ColumnCount)
			{
				result = conDataGridView.SetCurrentCellAndKeepSelection(nCol, nRow, true);
			}
		}
		return result;
	}

	internal unsafe static int GetFirstVisibleColumn(CConRowsView* view)
	{
		ConDataGridView conDataGridView = GetGrid(view);
		if (conDataGridView == null)
		{
			return -1;
		}
		return conDataGridView.FirstVisibleColumn;
	}

	internal unsafe static int GetCurrentColumn(CConRowsView* view)
	{
		int result = -1;
		ConDataGridView conDataGridView = GetGrid(view);
		if (conDataGridView == null)
		{
			return -1;
		}
		DataGridViewCell currentCell = conDataGridView.CurrentCell;
		if (currentCell != null)
		{
			result = currentCell.ColumnIndex;
		}
		return result;
	}

	internal unsafe static int GetCurrentRow(CConRowsView* view)
	{
		int result = -1;
		ConDataGridView conDataGridView = GetGrid(view);
		if (conDataGridView == null)
		{
			return -1;
		}
		DataGridViewCell currentCell = conDataGridView.CurrentCell;
		if (currentCell != null)
		{
			result = currentCell.RowIndex;
		}
		return result;
	}

	/// <summary>
	/// Uses the first visible column. If there is none (-1), SetCurrentCell rejects it and the
	/// current cell does not move.
	/// </summary>
	internal unsafe static void SetCurrentRow(CConRowsView* view, int row)
	{
		ConDataGridView conDataGridView = GetGrid(view);
		if (conDataGridView != null)
		{
			int firstVisibleColumn = conDataGridView.FirstVisibleColumn;
			SetCurrentCell(view, row, firstVisibleColumn);
		}
	}

	/// <summary>
	/// Rows outside 0..RowCount-1 are ignored; a valid row becomes the first displayed scrolling
	/// row.
	/// </summary>
	internal unsafe static void ScrollToRow(CConRowsView* view, int row)
	{
		DataGridView dataGridView = GetGrid(view);
		if (dataGridView != null && row < dataGridView.RowCount && row >= 0)
		{
			dataGridView.FirstDisplayedScrollingRowIndex = row;
		}
	}

	/// <summary>
	/// Returns RowCount-1, so both a missing grid and an empty grid give -1.
	/// </summary>
	internal unsafe static int GetLastRow(CConRowsView* view)
	{
		DataGridView dataGridView = GetGrid(view);
		int result;
		if (dataGridView == null)
		{
			result = 0;
		}
		else
		{
			result = dataGridView.RowCount;
		}
		return result - 1;
	}

	/// <summary>
	/// Returns -1 when there is no grid or adding rows is off; otherwise it returns the grid's
	/// NewRowIndex.
	/// </summary>
	internal unsafe static int GetNewRowIndex(CConRowsView* view)
	{
		DataGridView dataGridView = GetGrid(view);
		if (dataGridView == null)
		{
			return -1;
		}
		if (dataGridView.AllowUserToAddRows)
		{
			return dataGridView.NewRowIndex;
		}
		return -1;
	}

	internal unsafe static int GetRowCount(CConRowsView* view)
	{
		DataGridView dataGridView = GetGrid(view);
		int result;
		if (dataGridView == null)
		{
			result = 0;
		}
		else
		{
			result = dataGridView.RowCount;
		}
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsValidRow(CConRowsView* view, int row)
	{
		ConDataGridView conDataGridView = GetGrid(view);
		if (conDataGridView == null)
		{
			return false;
		}
		return row >= 0 && row < conDataGridView.RowCount;
	}

	internal unsafe static int GetColumnCount(CConRowsView* view)
	{
		DataGridView dataGridView = GetGrid(view);
		int result;
		if (dataGridView == null)
		{
			result = 0;
		}
		else
		{
			result = dataGridView.ColumnCount;
		}
		return result;
	}

	/// <summary>
	/// Returns col unchanged, with no range check, when a grid exists, and -1 otherwise.
	/// </summary>
	internal unsafe static int GetColumn(CConRowsView* view, int col)
	{
		if (GetGrid(view) != null)
		{
			return col;
		}
		return -1;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsValidColumn(CConRowsView* view, int col)
	{
		ConDataGridView conDataGridView = GetGrid(view);
		if (conDataGridView == null)
		{
			return false;
		}
		return col >= 0 && col < conDataGridView.ColumnCount;
	}

	internal unsafe static void ClearSelection(CConRowsView* view)
	{
		DataGridView dataGridView = GetGrid(view);
		if (dataGridView != null)
		{
			dataGridView.ClearSelection();
		}
	}

	/// <summary>
	/// Moves one row down unless nRow is already the last row, in which case the same row is
	/// selected again. With 10 rows, 3 becomes 4 and 9 stays 9. The row is then selected and made
	/// current at the first visible column.
	/// </summary>
	internal unsafe static void SelectNextRow(CConRowsView* view, int nRow)
	{
		int rowCount = 0;
		DataGridView dataGridView = GetGrid(view);
		if (dataGridView != null)
		{
			rowCount = dataGridView.RowCount;
		}
		if (nRow < rowCount - 1)
		{
			nRow++;
		}
		SelectRowRange(view, nRow, nRow, true);
		ConDataGridView conDataGridView = GetGrid(view);
		if (conDataGridView != null)
		{
			int firstVisibleColumn = conDataGridView.FirstVisibleColumn;
			SetCurrentCell(view, nRow, firstVisibleColumn);
		}
	}

	/// <summary>
	/// Acts only when both start and finish are valid row indices; if either end is out of range,
	/// the whole call does nothing. bSelect is passed through to SelectRange.
	/// </summary>
	internal unsafe static void SelectRowRange(CConRowsView* view, int start, int finish, [MarshalAs(UnmanagedType.U1)] bool bSelect)
	{
		ConDataGridView conDataGridView = GetGrid(view);
		if (conDataGridView != null && start >= 0 && start < conDataGridView.RowCount && finish >= 0 && finish < conDataGridView.RowCount)
		{
			conDataGridView.SelectRange(start, finish, bSelect);
		}
	}

	/// <summary>
	/// Switches the grid to row-header selection mode before selecting all.
	/// </summary>
	internal unsafe static void SelectAllRows(CConRowsView* view)
	{
		ConDataGridView conDataGridView = GetGrid(view);
		if (conDataGridView != null)
		{
			conDataGridView.SetSelectionMode(DataGridViewSelectionMode.RowHeaderSelect);
			conDataGridView.SelectAll();
		}
	}

	/// <summary>
	/// User column numbers are 1-based display positions. The number is reduced by 1, checked
	/// against ColumnCount and converted from display order to a column index by FromDispIndex.
	/// User column 1 therefore maps to the column at display position 0, which after reordering may
	/// be any column. Out-of-range input, or no grid, gives -1.
	/// </summary>
	internal unsafe static int ColumnFromUserIndex(CConRowsView* view, int nUCol)
	{
		int nCol = nUCol - 1;
		ConDataGridView conDataGridView = GetGrid(view);
		int result;
		if (conDataGridView == null)
		{
			result = -1;
		}
		else if (nCol >= 0 && nCol < conDataGridView.ColumnCount)
		{
			result = conDataGridView.FromDispIndex(nCol);
		}
		else
		{
			result = -1;
		}
		return result;
	}

	/// <summary>
	/// Inverse of ColumnFromUserIndex: a valid column index returns its DisplayIndex plus 1, so the
	/// column shown first returns 1.
	/// </summary>
	internal unsafe static int ColumnToUserIndex(CConRowsView* view, int nCol)
	{
		ConDataGridView conDataGridView = GetGrid(view);
		if (conDataGridView == null)
		{
			return -1;
		}
		if (nCol >= 0 && nCol < conDataGridView.ColumnCount)
		{
			return conDataGridView.Columns[nCol].DisplayIndex + 1;
		}
		return -1;
	}

	/// <summary>
	/// Rows are mapped without display reordering, so user row n is row n-1: 1 gives 0, while 0 or
	/// anything past RowCount gives -1. RowToUserIndex below adds 1 back under the same range
	/// check.
	/// </summary>
	internal unsafe static int RowFromUserIndex(CConRowsView* view, int nURow)
	{
		ConDataGridView conDataGridView = GetGrid(view);
		if (conDataGridView == null)
		{
			return -1;
		}
		int nRow = nURow - 1;
		if (nRow >= 0 && nRow < conDataGridView.RowCount)
		{
			return nRow;
		}
		return -1;
	}

	internal unsafe static int RowToUserIndex(CConRowsView* view, int nRow)
	{
		ConDataGridView conDataGridView = GetGrid(view);
		if (conDataGridView == null)
		{
			return -1;
		}
		if (nRow >= 0 && nRow < conDataGridView.RowCount)
		{
			return nRow + 1;
		}
		return -1;
	}

	internal unsafe static int GetMarkedRowCount(CConRowsView* view)
	{
		ConDataGridView conDataGridView = GetGrid(view);
		if (conDataGridView == null)
		{
			return 0;
		}
		return conDataGridView.MarkedRowsCount;
	}

	/// <summary>
	/// nRGB holds red in the low byte, green in the next byte and blue in the third; the top byte
	/// is ignored. The selection colour is the bitwise inverse, so nRGB 255 gives red (255,0,0)
	/// with a selection colour of (0,255,255).
	/// </summary>
	internal unsafe static void SetMarkedRowColor(CConRowsView* view, int nRGB)
	{
		ConDataGridView conDataGridView = GetGrid(view);
		if (conDataGridView != null)
		{
			DataGridViewCellStyle markedRowStyle = conDataGridView.MarkedRowStyle;
			Color color = Color.FromArgb((byte)nRGB, (byte)(nRGB >> 8), (byte)(nRGB >> 16));
			int nInverseRGB = ~nRGB;
			Color selectionBackColor = Color.FromArgb((byte)nInverseRGB, (byte)(nInverseRGB >> 8), (byte)(nInverseRGB >> 16));
			// A new style is created when none exists. An existing style is changed, and the
			// marked rows redrawn, only when the back colour differs, so setting the same colour
			// twice does nothing the second time.
			if (markedRowStyle == null)
			{
				DataGridViewCellStyle newStyle = new DataGridViewCellStyle();
				newStyle.BackColor = color;
				newStyle.SelectionBackColor = selectionBackColor;
				conDataGridView.MarkedRowStyle = newStyle;
			}
			else if (markedRowStyle.BackColor != color)
			{
				markedRowStyle.BackColor = color;
				markedRowStyle.SelectionBackColor = selectionBackColor;
				conDataGridView.RedrawAllMarkedRows();
			}
		}
	}

	/// <summary>
	/// Adding and clearing marked rows are passed to the grid, and nothing happens without one.
	/// </summary>
	internal unsafe static void AddMarkedRow(CConRowsView* view, int row)
	{
		ConDataGridView conDataGridView = GetGrid(view);
		if (conDataGridView != null)
		{
			conDataGridView.AddMarkedRow(row);
		}
	}

	internal unsafe static void ClearMarkedRows(CConRowsView* view)
	{
		ConDataGridView conDataGridView = GetGrid(view);
		if (conDataGridView != null)
		{
			conDataGridView.ClearMarkedRows();
		}
	}

	internal unsafe static CRuntimeClass* GetSortDialogBaseClass()
	{
		return GetAcUiDialogClass();
	}

	/// <summary>
	/// If default creation returns -1, the handler returns -1. Otherwise it adds one style flag,
	/// removes none, and returns 0.
	/// </summary>
	internal unsafe static int SortDialogOnCreate(CColumnSortDlg* dialog, tagCREATESTRUCTW* lpCreateStruct)
	{
		if (Default((CWnd*)dialog) == -1)
		{
			return -1;
		}
		ModifyStyle((CWnd*)dialog, 0u, 262144u, 0u);
		return 0;
	}

	internal unsafe static void SortDialogDoDataExchange(CColumnSortDlg* dialog, CDataExchange* pDX)
	{
		DoDataExchange((CAcUiDialog*)dialog, pDX);
	}

	internal unsafe static AFX_MSGMAP* GetSortDialogMessageMap(CColumnSortDlg* dialog)
	{
		return SortDialogMessageMap();
	}

	/// <summary>
	/// Each of five group IDs enables or disables its own control plus three related controls, all
	/// with the same bEnable; any other ID does nothing. The branches split the IDs at 26194 before
	/// testing each value.
	/// </summary>
	internal unsafe static void EnableSortGroup(CColumnSortDlg* dialog, uint nID, int bEnable)
	{
		if (nID <= 26194u)
		{
			if (nID == 26192u)
			{
				EnableWindow(GetDlgItem((CWnd*)dialog, 26192), bEnable);
				EnableWindow(GetDlgItem((CWnd*)dialog, 26178), bEnable);
				EnableWindow(GetDlgItem((CWnd*)dialog, 26177), bEnable);
				EnableWindow(GetDlgItem((CWnd*)dialog, 26179), bEnable);
				return;
			}
			if (nID == 26193u)
			{
				EnableWindow(GetDlgItem((CWnd*)dialog, 26193), bEnable);
				EnableWindow(GetDlgItem((CWnd*)dialog, 26180), bEnable);
				EnableWindow(GetDlgItem((CWnd*)dialog, 26181), bEnable);
				EnableWindow(GetDlgItem((CWnd*)dialog, 26182), bEnable);
				return;
			}
			if (nID != 26194u)
			{
				return;
			}
			EnableWindow(GetDlgItem((CWnd*)dialog, 26194), bEnable);
			EnableWindow(GetDlgItem((CWnd*)dialog, 26183), bEnable);
			EnableWindow(GetDlgItem((CWnd*)dialog, 26184), bEnable);
			EnableWindow(GetDlgItem((CWnd*)dialog, 26185), bEnable);
			return;
		}
		else
		{
			if (nID == 26195u)
			{
				EnableWindow(GetDlgItem((CWnd*)dialog, 26195), bEnable);
				EnableWindow(GetDlgItem((CWnd*)dialog, 26186), bEnable);
				EnableWindow(GetDlgItem((CWnd*)dialog, 26187), bEnable);
				EnableWindow(GetDlgItem((CWnd*)dialog, 26188), bEnable);
				return;
			}
			if (nID != 26196u)
			{
				return;
			}
			EnableWindow(GetDlgItem((CWnd*)dialog, 26196), bEnable);
			EnableWindow(GetDlgItem((CWnd*)dialog, 26189), bEnable);
			EnableWindow(GetDlgItem((CWnd*)dialog, 26190), bEnable);
			EnableWindow(GetDlgItem((CWnd*)dialog, 26191), bEnable);
			return;
		}
	}

	/// <summary>
	/// Each SortGroupN handler passes its own group ID to UpdateSortGroups, in increasing order
	/// from 26192 to 26196.
	/// </summary>
	internal unsafe static void SortGroup1(CColumnSortDlg* dialog)
	{
		UpdateSortGroups(dialog, 26192u);
	}

	internal unsafe static void SortGroup2(CColumnSortDlg* dialog)
	{
		UpdateSortGroups(dialog, 26193u);
	}

	internal unsafe static void SortGroup3(CColumnSortDlg* dialog)
	{
		UpdateSortGroups(dialog, 26194u);
	}

	internal unsafe static void SortGroup4(CColumnSortDlg* dialog)
	{
		UpdateSortGroups(dialog, 26195u);
	}

	internal unsafe static void SortGroup5(CColumnSortDlg* dialog)
	{
		UpdateSortGroups(dialog, 26196u);
	}

	internal unsafe static long SortDialogOnCommandHelp(CColumnSortDlg* dialog, ulong wParam, long lParam)
	{
		ShowDialogHelp((CAcUiDialog*)dialog);
		// This always returns 1 after ShowDialogHelp runs.
		return 1L;
	}

	/// <summary>
	/// Shows the dialog help like the command-help handler above, but returns no value.
	/// </summary>
	internal unsafe static void SortDialogOnHelp(CColumnSortDlg* dialog)
	{
		ShowDialogHelp((CAcUiDialog*)dialog);
	}

	/// <summary>
	/// Returns the same base class as GetSortDialogBaseClass.
	/// </summary>
	internal unsafe static CRuntimeClass* GetSortDialogBaseClassAlt()
	{
		return GetAcUiDialogClass();
	}

	internal unsafe static AFX_MSGMAP* GetProgressDialogMessageMap(CProgressDlg* dialog)
	{
		return ProgressDialogMessageMap();
	}
}
