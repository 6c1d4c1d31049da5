/*
 * Keeps the add-in's flag set in AddInCommand.CurrentState in step with the Office application,
 * its connections, reports, sheets and the selected cell, and tells listeners through
 * AddInStateChanged when that set changes. Initialize runs once: it seeds the application-type
 * bit, subscribes handlers to connection, report, refresh, undo, EVDRE and planning-session
 * events, and computes the starting bits. The handlers and most public updaters follow one
 * pattern: snapshot the current flags, set or clear bits through UpdateAddInState, then raise the
 * event only if the value differs from the snapshot. Query helpers such as CurrentStateCompliesTo
 * and the button checks read the same flag set. The before-refresh and after-refresh handlers
 * share the chart and display-alert fields, so they must run as a pair.
 */
using System;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.Office;
using FPMXLClient.OlapUtilities;
using FPMXLClient.BOEIntegration;
using FPMXLClient.OlapUtilities.Interface;
using FPMXLClient.Logging;
using FPMXLClient.UILayer.Classes;
using Microsoft.Office.Interop.Excel;
using Excel = Microsoft.Office.Interop.Excel;
using FPMXLClient.Connection.Interface;
using FPMXLClient.RibbonReader;
using FPMXLClient.ReportManagement;
using FPMXLClient.BPCProxy.AutoUpdate;
using FPMXLClient.EvdreManagement;
using FPMXLClient.EvdreCommon.Enum;
using FPMXLClient.EvdreManagement.Options;
using FPMXLClient.BPCProxy.MetaData_Data;
using FPMXLClient.UILayer.Forms;
using FPMXLClient.Persistence;
using FPMXLClient.DynamicCharts;
using FPMXLClient.RibbonUtilies;
using System.Linq;

namespace FPMXLClient.AddInState
{
	/// <summary>
	/// Has only static members, so the shared AddInCommand.CurrentState flags and the private
	/// static fields below form one global state that every caller reads and changes.
	/// </summary>
	public sealed class AddInStateManager
	{
		/// <summary>
		/// Notifies that the add-in state has been changed
		/// </summary>
		public static event EventHandler AddInStateChanged;

		/// <summary>
		/// Extra flag kept outside the AddInState bits. Setting it through the property always
		/// raises AddInStateChanged, even when the value is unchanged, and it can enable the submit
		/// and rollback buttons on its own.
		/// </summary>
		private static bool _hasPlanningObjectModificationsToSubmit = false;
		/// <summary>
		/// Guards Initialize so handlers are subscribed and starting bits computed once. It is set
		/// before the work starts, so if Initialize throws part way through, later calls do not run
		/// it again.
		/// </summary>
		private static bool _initialized = false;
		/// <summary>
		/// Created by the before-refresh handler from the active report and read by the
		/// after-refresh handler to update charts. The after handler relies on the before handler
		/// having run first for the same refresh.
		/// </summary>
		private static DynamicCharts.ChartObject _currentChart;
		/// <summary>
		/// Display-alerts setting saved before a refresh turns alerts off, and passed back to the
		/// application after the refresh.
		/// </summary>
		private static object _previousDisplayAlerts;

		/// <summary>
		/// Read-only view. Writes go through UpdateAddInState or direct bit operations on
		/// AddInCommand.CurrentState.
		/// </summary>
		public static AddInState CurrentState => AddInCommand.CurrentState;

		/// <summary>
		/// Compares against the snapshot a caller took before its updates, so a handler whose
		/// updates leave every bit as it was raises nothing.
		/// </summary>
		private static void RaiseStateChanged(AddInState previousState)
		{
			if (previousState != AddInCommand.CurrentState)
			{
				RaiseStateChanged();
			}
		}

		/// <summary>
		/// Unconditional variant, used where the change is not captured in the flags, such as the
		/// planning-modifications flag or the saved-report list.
		/// </summary>
		private static void RaiseStateChanged()
		{
			if (AddInStateChanged != null)
			{
				AddInStateChanged(null, new EventArgs());
			}
		}

		public static bool HasPlanningObjectModificationsToSubmit
		{
			get
			{
				return _hasPlanningObjectModificationsToSubmit;
			}

			set
			{
				_hasPlanningObjectModificationsToSubmit = value;
				RaiseStateChanged();
			}
		}

		/// <summary>
		/// Active when all three bits are set together, or when planning-object modifications are
		/// pending. Example: with HasOpenedDoc and HasInputableDoc set but HasDefaultOptions clear,
		/// the mask test fails, so the result comes from the pending-modifications flag alone.
		/// </summary>
		public static bool RollbackTransferedDataButtonShouldBeActivated()
		{
			var rollbackStateToCheck = AddInState.HasOpenedDoc
					  | AddInState.HasInputableDoc
					  | AddInState.HasDefaultOptions;
			return CurrentStateCompliesTo(rollbackStateToCheck) || HasPlanningObjectModificationsToSubmit;
		}

		/// <summary>
		/// Check if submit button should be activated.
		/// </summary>
		/// <param name="fileHasInputableDoc"></param>
		/// <param name="takePlanningObjectModificationsIntoAccount"></param>
		/// <returns></returns>
		public static bool SubmitButtonShouldBeActivated(bool fileHasInputableDoc, bool takePlanningObjectModificationsIntoAccount)
		{
			var submitStateToCheck =
				AddInState.HasOpenedDoc
				| AddInState.NavigationMode
				| AddInState.HasDefaultOptions;

			// The fourth required bit depends on the argument. True requires HasntInputableDoc,
			// which UpdateInputable sets when the active sheet or any other sheet of the book is
			// inputable. False requires HasInputableDoc, which is set only when the active sheet
			// itself is inputable.
			submitStateToCheck |= fileHasInputableDoc ? AddInState.HasntInputableDoc : AddInState.HasInputableDoc;

			// Pending planning modifications bypass the mask test only when both arguments are
			// true. Otherwise the full four-bit mask must be satisfied.
			return (fileHasInputableDoc && takePlanningObjectModificationsIntoAccount && HasPlanningObjectModificationsToSubmit) || CurrentStateCompliesTo(submitStateToCheck);
		}

		/// <summary>
		/// True only when every bit of the mask is set in the current state; extra bits in the
		/// current state do not matter. Example: mask HasOpenedDoc|NavigationMode against a state
		/// holding only HasOpenedDoc ANDs to HasOpenedDoc, which differs from the mask, so the
		/// result is false. A mask with no bits always passes.
		/// </summary>
		public static bool CurrentStateCompliesTo(AddInState stateToCheckAgainst)
		{
			AddInState resultState = AddInStateManager.CurrentState & stateToCheckAgainst;
			return stateToCheckAgainst == resultState;
		}

		/// <summary>
		/// Initializes the add in state from current state of the Office application
		/// </summary>
		public static void Initialize()
		{
			if (!_initialized)
			{
				_initialized = true;

				#region Office application state (start)

				// Replaces every bit with Start before anything else is added, so this assignment
				// must come before all the other updates in this method.
				AddInCommand.CurrentState = AddInState.Start;
				ApplicationType officeApplicationType = OfficeApplicationManager.OfficeApplication.GetApplicationType();

				// Application types other than these three leave no application bit set.
				switch (officeApplicationType)
				{
				case ApplicationType.Excel:
					AddInCommand.CurrentState |= AddInState.ExcelApp;
					break;
				case ApplicationType.PowerPoint:
					AddInCommand.CurrentState |= AddInState.PowerPointApp;
					break;
				case ApplicationType.Word:
					AddInCommand.CurrentState |= AddInState.WordApp;
					break;
				}

				#endregion

				#region Register events

				// Active-connection changes and changes in the set of connected connections share
				// one handler, which recomputes all connection-derived bits.
				ConnectionManager.ActiveConnectionChanged += ConnectionManager_ActiveConnectionOrConnectionsChanged;
				ConnectionManager.DefaultConnectionChanged += ConnectionManager_DefaultConnectionOrConnectionsChanged;
				ConnectionManager.ConnectedConnectionsChanged += ConnectionManager_ActiveConnectionOrConnectionsChanged;
				ConnectionManager.DataManagerConnectionChanged += ConnectionManager_DataManagerConnectionChanged;
				ConnectionManager.FileManagementConnectionChanged += ConnectionManager_FileManagementConnectionChanged;
				ConnectionManager.BooksConnectionChanged += ConnectionManager_BooksConnectionChanged;
				EPMOfficeUndoManager.SavedReportListChanged += EPMOfficeUndoManager_SavedReportListChanged;
				RefreshManager.OnEndRefresh += RefreshManager_OnEndRefresh;
				EPMExcelReportManagerRepository.AfterRefreshEvent += EPMExcelReportManagerRepository_AfterRefreshEvent;
				EPMExcelReportManagerRepository.BeforeRefreshEvent += EPMExcelReportManagerRepository_BeforeRefreshEvent;
				EPMExcelReportManagerRepository.ActiveReportChangedEvent += EPMExcelReportManagerRepository_ActiveReportChangedEvent;
				EPMExcelReportManagerRepository.ActiveReportCellChangedEvent += EPMExcelReportManagerRepository_ActiveReportCellChangedEvent;
				EvdreManagerRepository.ActiveSheetEvdreDetectedEvent += EvdreManagerRepository_ActiveSheetEvdreDetectedEvent;
				PlanningSessionManager.PlanningSessionStateChanged += PlanningSessionManager_PlanningSessionStateChanged;
				#endregion

				// Navigation mode is turned on unless the WorkOfflineButton toggle is recorded as
				// pressed. A missing entry counts as not pressed.
				if (!RibbonActionManager.MapRibbonButtonToggledStates.ContainsKey("WorkOfflineButton")
					|| RibbonActionManager.MapRibbonButtonToggledStates["WorkOfflineButton"] == false)
				{
					UpdateAddInState(true, AddInState.NavigationMode);
				}

				#region Booking

				UpdateAddInState(BOEData.ReferenceIsValid, AddInState.WithBooking);

				#endregion

				// BasicAddIn is set only when the add-in is not running embedded.
				UpdateAddInState(!AddInConfiguration.RunningEmbedded, AddInState.BasicAddIn);

				// Stays true when no Excel application is available, so non-Excel hosts are
				// treated as having an open document.
				bool isWorkbookOpen = true;

				if (OfficeApplicationManager.GetExcelApplication() != null)
				{
					isWorkbookOpen = OfficeApplicationManager.GetExcelApplication().Workbooks.Count > 0;
					var excelWorkbook = OfficeApplicationManager.GetExcelActiveWorkbook();

					if (excelWorkbook != null)
					{
						UpdateInputable(excelWorkbook);
						var fileOption = FileOptionsManager.GetOptionsFile(excelWorkbook);
						// A sheet with no stored options counts as unlocked. Workbook protection
						// is still read from the file options.
						var sheetOption = DocumentOptionsRepository.GetExistingSheetOptionsOrNull(excelWorkbook.ActiveSheet as Worksheet);
						bool isSheetLock = false;
						if (sheetOption != null)
						{
							isSheetLock = sheetOption.SheetLocked;
						}
						UpdateLocked(isSheetLock, fileOption.WorkbookProtected);
					}
					else
					{
						// With no active workbook, or no Excel at all, both lock bits are set,
						// which is the same result UpdateLocked gives when neither the sheet nor
						// the book is locked.
						UpdateAddInState(true, AddInState.LockedSheet);
						UpdateAddInState(true, AddInState.LockedBook);
					}
				}
				else
				{
					UpdateAddInState(true, AddInState.LockedSheet);
					UpdateAddInState(true, AddInState.LockedBook);
				}

				UpdateAddInState(isWorkbookOpen, AddInState.HasOpenedDoc);

				UpdateAddInState(ConnectionManager.ExtensionManager.HasExclusiveExtensions(), AddInState.HasExclusiveExtension);
				// Depends on the literal non-exclusive id; see IsNotAnExclusiveWorkSheetType.
				UpdateAddInState(IsNotAnExclusiveWorkSheetType(), AddInState.HasntExclusiveConnection);
				UpdateAddInState(RibbonReader.RibbonReader.ShouldDisplayEpmTab, AddInState.ShouldDisplayEpmtab);

				// Raised unconditionally, because the earlier reset to Start leaves no useful
				// previous state to compare against.
				RaiseStateChanged();
			}
		}

		/// <summary>
		/// The planning-session bit is true only for an active connection that ConnectionManager
		/// classifies as Nova and that has an opened session. Any other case clears it.
		/// </summary>
		private static void PlanningSessionManager_PlanningSessionStateChanged(object sender, EventArgs e)
		{
			AddInState previousState = AddInCommand.CurrentState;
			bool hasPlanningSession = false;
			if (ConnectionManager.HasActiveConnection())
			{
				var connection = ConnectionManager.GetActiveConnection();
				if (ConnectionManager.IsNova(connection))
				{
					hasPlanningSession = PlanningSessionManager.HasOpenedSession(connection.GetConnectionDescriptor());
				}
			}

			UpdateAddInState(hasPlanningSession, AddInState.PlanningSession);

			RaiseStateChanged(previousState);
		}

		/// <summary>
		/// Takes the EVDRE bit from the event argument and recomputes the exclusive-connection bit
		/// in the same pass, so both changes feed one notification.
		/// </summary>
		private static void EvdreManagerRepository_ActiveSheetEvdreDetectedEvent(object sender, BooleanEventArgs e)
		{
			AddInState previousState = AddInCommand.CurrentState;

			UpdateAddInState(e.BooleanValue, AddInState.EvdreDetected);
			UpdateAddInState(IsNotAnExclusiveWorkSheetType(), AddInState.HasntExclusiveConnection);

			RaiseStateChanged(previousState);
		}

		/// <summary>
		/// hasUnlockableCells only counts when there are no lockable cells, and
		/// WithoutLockableCells is the inverse of that unlockable result, not of the lockable
		/// input. Example: true and true give lockable true, unlockable false, WithoutLockableCells
		/// set and UnlockCells not pressed. False and true give lockable false, unlockable true and
		/// WithoutLockableCells cleared.
		/// </summary>
		public static void UpdateCellLockingState(bool hasLockableCells, bool hasUnlockableCells)
		{
			AddInState previousState = AddInCommand.CurrentState;

			bool lockableCells = (hasLockableCells == true);
			bool unlockableCells = (hasUnlockableCells == true) && (hasLockableCells == false);

			UpdateAddInState(lockableCells, AddInState.WithLockableCells);
			UpdateAddInState(unlockableCells, AddInState.WithUnlockableCells);
			UpdateAddInState(!unlockableCells, AddInState.WithoutLockableCells);
			// The ribbon pressed state is pushed directly here, not derived from the flags.
			RibbonActionManager.SetPressed("UnlockCells", unlockableCells);

			RaiseStateChanged(previousState);

		}

		/// <summary>
		/// LockedSheet is set only when neither the sheet nor the book is locked, and LockedBook is
		/// set whenever the book is not locked. Example: sheet locked and book unlocked clear
		/// LockedSheet and set LockedBook.
		/// </summary>
		public static void UpdateLocked(bool sheetLocked, bool bookLocked)
		{
			AddInState previousState = AddInCommand.CurrentState;
			UpdateAddInState(!sheetLocked && !bookLocked, AddInState.LockedSheet);
			UpdateAddInState(!bookLocked, AddInState.LockedBook);

			RaiseStateChanged(previousState);
		}

		/// <summary>
		/// A null workbook leaves the flags untouched and raises nothing.
		/// </summary>
		public static void UpdateInputable(Excel._Workbook activeBook)
		{
			if (activeBook == null)
			{
				return;
			}

			AddInState previousState = AddInCommand.CurrentState;

			// When the active sheet is inputable, both bits are set. Otherwise both are cleared
			// and the other sheets are scanned; the first inputable one sets HasntInputableDoc and
			// stops the scan. So HasInputableDoc reflects the active sheet only, while
			// HasntInputableDoc is set when any sheet of the book is inputable.
			if (CheckInputable(activeBook.ActiveSheet as Excel._Worksheet))
			{
				UpdateAddInState(true, AddInState.HasInputableDoc);
				UpdateAddInState(true, AddInState.HasntInputableDoc);
			}
			else
			{
				UpdateAddInState(false, AddInState.HasInputableDoc);
				UpdateAddInState(false, AddInState.HasntInputableDoc);

				// Each worksheet is compared by reference with the active sheet, which was already
				// checked above.
				foreach (Excel._Worksheet worksheet in activeBook.Worksheets)
				{
					if (worksheet != activeBook.ActiveSheet && CheckInputable(worksheet))
					{
						UpdateAddInState(true, AddInState.HasntInputableDoc);
						break;
					}
				}
			}
			RaiseStateChanged(previousState);
		}

		/// <summary>
		/// Three routes, tried in order. A sheet with EVDRE functions is inputable only when the
		/// workbook's legacy options are in exclusive mode. Otherwise, sheet options flagged
		/// UseAsInputForm make it inputable. Otherwise, any connected dynamic report that is a
		/// data-entry report does. Non-dynamic reports are skipped, and a sheet without a report
		/// manager is not inputable.
		/// </summary>
		private static bool CheckInputable(Excel._Worksheet sheet)
		{
			bool hasInputableDoc = false;
			if (EvdreManagerRepository.HasEvdreFunctions(sheet as Worksheet))
			{
				// The legacy options come from the sheet's parent workbook, so every EVDRE sheet
				// of one book gets the same answer.
				LegacyWorkbookOptions lwbOptions = LegacyWorkbookOptions.RetrieveFromWorkbook(sheet.Parent as _Workbook);
				if (lwbOptions.WorkbookMode == EWORKBOOKMODE.EXCLUSIVE)
				{
					hasInputableDoc = true;
				}
			}
			else
			{
				SheetOptions sheetOption = TechnicalCategory.GetSheetOptions(sheet);
				if (sheetOption != null && sheetOption.UseAsInputForm)
				{
					hasInputableDoc = true;
				}
				else
				{
					EPMReportManager reportManager = EPMExcelReportManagerRepository.GetReportManager(sheet);
					if (reportManager != null)
					{
						// Stops at the first data-entry report found.
						foreach (Report currentReport in reportManager.GetAllConnectedReports())
						{
							DynamicReport currentDynamicReport = currentReport as DynamicReport;
							if (currentDynamicReport != null)
							{
								if (currentDynamicReport.IsDataEntryReport)
								{
									hasInputableDoc = true;
									break;
								}
							}
						}
					}
				}
			}
			return hasInputableDoc;
		}

		/// <summary>
		/// Shows the unauthorized-cells warning after a refresh unless the add-in runs in silent
		/// mode. The user preference passed to the dialog can hide the warning.
		/// </summary>
		private static void RefreshManager_OnEndRefresh(object sender, EventArgs e)
		{
			#region Display message regarding matrix security cells
			if (!FPMXlGlobals.IsOnSilentMode)
			{
				// A message containing the missing matrix security should be displayed when at least one unauthorized cell has been detected while calculating/refreshing and hiding the matrix security cells is enabled
				if (RefreshManager.ContainsUnauthorizedCells)
				{
					// When one or more unauthorized cells is detected, a message is displayed. This message can be removed setting "Hide matrix security warning" true via excel options
					using (UserPreferenceAutoHideMessageBox formWarning = new UserPreferenceAutoHideMessageBox(FPMXLClient.Common.Properties.Resources.UnauthorizedCells, FPMXLClient.Common.Properties.Resources.Warning, UserPreferenceHelperBase.HideMatrixSecurityWarning, UserPreferenceHelperBase.SetHideMatrixSecurityWarning))
					{
						UIHelper.ShowDialog(formWarning);
					}
				}
			}
			#endregion
		}

		/// <summary>
		/// Second half of the refresh pair. It updates the charts prepared by the before-refresh
		/// handler from the active report, then passes the saved display-alerts setting back to the
		/// application. When no container is active, it returns before either step.
		/// </summary>
		private static void EPMExcelReportManagerRepository_AfterRefreshEvent(object sender, EventArgs e)
		{
			var container = OfficeApplicationManager.OfficeApplication.TryGetActiveContainer();
			if (container == null)
			{
				// No current container
				return;
			}


			// Charts are updated only when the chart object reports that it has charts.
			if (_currentChart.HasCharts() == true)
			{
				var reportManager = EPMExcelReportManagerRepository.GetReportManager(container);
				// Passes false here, whereas the before handler's argument depends on its event
				// args.
				var report = reportManager.GetActiveReport(false);

				_currentChart.Update(report);
			}

			OfficeApplicationManager.OfficeApplication.SetDisplayAlert(_previousDisplayAlerts);
		}

		/// <summary>
		/// Runs before a refresh. It fetches the active report, saves the current display-alerts
		/// setting and turns alerts off, then builds a new chart object from the report for the
		/// after handler. It uses GetActiveContainer, while the after handler uses
		/// TryGetActiveContainer.
		/// </summary>
		private static void EPMExcelReportManagerRepository_BeforeRefreshEvent(object sender, EventArgs e)
		{
			var container = OfficeApplicationManager.OfficeApplication.GetActiveContainer();
			if (container == null)
			{
				// No current container
				return;
			}


			// A null EventArgs passes false when fetching the active report; any non-null argument
			// passes true.
			var doCalculate = !(e == null);

			var reportManager = EPMExcelReportManagerRepository.GetReportManager(container);
			var report = reportManager.GetActiveReport(doCalculate);

			// Saved before alerts are switched off, so the after handler can put back the user's
			// own setting.
			_previousDisplayAlerts = OfficeApplicationManager.OfficeApplication.GetDisplayAlerts();
			OfficeApplicationManager.OfficeApplication.SetDisplayAlertsOff();

			// Each refresh replaces the previous chart object with a new one.
			_currentChart = new DynamicCharts.ChartObject();
			_currentChart.Init(report);
		}

		/// <summary>
		/// The saved-report list is not held in the flags, so the event is raised unconditionally.
		/// </summary>
		private static void EPMOfficeUndoManager_SavedReportListChanged(object sender, EventArgs e)
		{
			AddInStateManager.RaiseStateChanged();
		}

		/// <summary>
		/// BooksConnected mirrors the connection manager. BPC on-server sets only read/write and
		/// BOE sets only read-only. Any other connection class leaves both access bits as they
		/// were, and a disconnect clears both.
		/// </summary>
		private static void ConnectionManager_BooksConnectionChanged(object sender, EventArgs e)
		{
			AddInState previousState = AddInCommand.CurrentState;

			UpdateAddInState(ConnectionManager.BooksConnected, AddInState.BooksConnected);

			if (ConnectionManager.BooksConnected)
			{
				switch (ConnectionManager.BooksConnectionDescriptor.ConnClass)
				{
				case ConnectionClass.BPCONSERVER:
					UpdateAddInState(true, AddInState.BooksConnectionReadWrite);  // BOOKS READ/WRITE
					UpdateAddInState(false, AddInState.BooksConnectionReadWriteReadOnly); // BOOKS READ ONLY
					break;

				case ConnectionClass.BOE:
					UpdateAddInState(false, AddInState.BooksConnectionReadWrite); // BOOKS READ/WRITE
					UpdateAddInState(true, AddInState.BooksConnectionReadWriteReadOnly);  // BOOKS READ ONLY
					break;
				}
			}
			else
			{
				UpdateAddInState(false, AddInState.BooksConnectionReadWrite);  // BOOKS READ/WRITE
				UpdateAddInState(false, AddInState.BooksConnectionReadWriteReadOnly); // BOOKS READ ONLY
			}

			RaiseStateChanged(previousState);
		}

		/// <summary>
		/// Splits the menus by connection class. BPC on-server and BOE enable the general menus and
		/// the work-offline menu. The two Fireflies classes enable only the file-management menus.
		/// Any other class clears all three bits and logs an error, and a disconnect also clears
		/// all three.
		/// </summary>
		private static void ConnectionManager_FileManagementConnectionChanged(object sender, EventArgs e)
		{
			AddInState previousState = AddInCommand.CurrentState;

			// Disable File Management Menus when FMS is off line; Enable other menus.

			if (ConnectionManager.FilesManagementConnected)
			{
				ConnectionDescriptor connectionDescriptor = ConnectionManager.FilesManagementConnectedServerDescriptor;
				switch (connectionDescriptor.ConnClass)
				{
				case ConnectionClass.BPCONSERVER:
				case ConnectionClass.BOE:
					UpdateAddInState(true, AddInState.FilesManagementConnected);//to Enable all the Excel menus 
					UpdateAddInState(false, AddInState.FilesManagementConnectedOffline);//to Disable all the File Management MENUS
					UpdateAddInState(true, AddInState.WorkOffLineUnlock);// Enable the work offline menu as it is default unlocked when we are connected to FMS
					break;
				case ConnectionClass.FIREFLIES:
				case ConnectionClass.FIREFLIES_NEW:
					UpdateAddInState(true, AddInState.FilesManagementConnectedOffline); //to Enable all the File Management MENUS
					UpdateAddInState(false, AddInState.FilesManagementConnected); //to Disable all the other General menus
					UpdateAddInState(false, AddInState.WorkOffLineUnlock); // Disable the work offline menu as it is default unlocked when we are connected to FMS
					break;
				default:
					UpdateAddInState(false, AddInState.FilesManagementConnectedOffline); //to Disable all the File MANAGEMENT MENUS
					UpdateAddInState(false, AddInState.FilesManagementConnected); //to Disable all the other General menus
					UpdateAddInState(false, AddInState.WorkOffLineUnlock); // Disable the work offline menu as it is default unlocked when we are connected to FMS
					LogTraceHelper.Error(LoggingCategory.FilesManagement, "The connection type {0} does not support file managemenent", ConnectionManager.FilesManagementConnectedServerDescriptor.ConnClass);
					break;
				}
			}
			else
			{
				UpdateAddInState(false, AddInState.FilesManagementConnectedOffline);
				UpdateAddInState(false, AddInState.FilesManagementConnected);
				UpdateAddInState(false, AddInState.WorkOffLineUnlock);
			}
			RaiseStateChanged(previousState);
		}

		/// <summary>
		/// Same pattern as the books handler, for the data manager connection: DmConnected follows
		/// the connection manager, BPC on-server gives read/write and BOE gives read-only. Other
		/// classes leave both access bits unchanged.
		/// </summary>
		private static void ConnectionManager_DataManagerConnectionChanged(object sender, EventArgs e)
		{
			AddInState previousState = AddInCommand.CurrentState;

			UpdateAddInState(ConnectionManager.DataManagerConnected, AddInState.DmConnected);

			if (ConnectionManager.DataManagerConnected)
			{
				switch (ConnectionManager.DataManagerConnectionDescriptor.ConnClass)
				{
				case ConnectionClass.BPCONSERVER:
					UpdateAddInState(true, AddInState.DataManagerConnectionReadWrite);
					UpdateAddInState(false, AddInState.DataManagerConnectionReadOnly);
					break;

				case ConnectionClass.BOE:
					UpdateAddInState(false, AddInState.DataManagerConnectionReadWrite);
					UpdateAddInState(true, AddInState.DataManagerConnectionReadOnly);
					break;
				}
			}
			else
			{
				UpdateAddInState(false, AddInState.DataManagerConnectionReadWrite);
				UpdateAddInState(false, AddInState.DataManagerConnectionReadOnly);
			}

			RaiseStateChanged(previousState);
		}

		/// <summary>
		/// Returns false when the connection does not implement IWorkstatusConnection, when no
		/// application is loaded, or when no provider exists for the application. Otherwise it
		/// returns the provider's HasWorkstatus.
		/// </summary>
		private static bool ActiveApplicationHasWorkstatus(IConnection connection)
		{
			var workstatusConnection = connection as IWorkstatusConnection;

			var hasWorkstatus = false;

			if (workstatusConnection != null)
			{
				// A different query may have a different application
				var olapApplication = connection.GetActiveApplication();
				if (olapApplication == null)
				{
					// Olap application is not loaded
					return false;
				}
				var workstatusDimensionsProvider = workstatusConnection.GetWorkstatusDimensionsProvider(olapApplication.ApplicationName);

				hasWorkstatus = workstatusDimensionsProvider != null && workstatusDimensionsProvider.HasWorkstatus;
			}
			return hasWorkstatus;
		}

		/// <summary>
		/// True only when the active application is a BPC10Application whose application set has
		/// disaggregation enabled. Any other application type, or none, gives false.
		/// </summary>
		private static bool ActiveApplicationSupportsDisaggregaion(RESTConnection restConnection)
		{
			var activeApplicatoin = restConnection.GetActiveApplication();
			var bpcApplication = activeApplicatoin as BPC10Application;

			return bpcApplication != null && bpcApplication.Appset.IsDisaggregationEnabled;
		}

		/// <summary>
		/// True only when the Office application reports the literal non-exclusive connection id
		/// for the current worksheet; any other id gives false.
		/// </summary>
		public static bool IsNotAnExclusiveWorkSheetType()
		{
			return OfficeApplicationManager.OfficeApplication.GetCurrentExclusiveConnectionUniqueId() == "NonExclusiveConnectionId";
		}

		/// <summary>
		/// Recomputes every connection-derived bit. It returns without touching the state while the
		/// Office application is missing or not visible. Values are gathered first with defaults of
		/// false, so a disconnect clears them all. They are then applied in one batch, followed by
		/// a single change check.
		/// </summary>
		private static void ConnectionManager_ActiveConnectionOrConnectionsChanged(object sender, EventArgs e)
		{
			#region Filter

			if (OfficeApplicationManager.OfficeApplication == null || !OfficeApplicationManager.OfficeApplication.IsVisible())
			{
				return;
			}

			#endregion

			AddInState previousState = AddInCommand.CurrentState;
			// Stays true unless there is no active connection and the WorkOfflineButton toggle is
			// recorded as pressed. Its value drives NavigationMode.
			var unlockOfflineModeMenu = true;

			// UI Api must be called synchronously
			bool hasActiveConnection = ConnectionManager.HasActiveConnection();
			bool isBPCConnection = false;
			bool isNovaConnection = false;
			bool hasPlanningSession = false;
			bool supportDataServices = false;
			bool supportsAutoUpdate = false;
			bool hasWorkstatus = false;
			bool usePlanningSession = false;
			bool supportsDisaggregation = false;
			bool isSimpleFireFlyConnection = false;

			if (hasActiveConnection)
			{
				var connection = ConnectionManager.GetActiveConnection();

				isBPCConnection = ConnectionManager.IsBPC(connection);
#pragma warning disable 168
				// isBPCConnection == false, isNovaConnection == false meaning no connection (should not happened for this callback)
				isNovaConnection = ConnectionManager.IsNova(connection);
#pragma warning restore 168

				hasPlanningSession = PlanningSessionManager.HasOpenedSession(connection.GetConnectionDescriptor());

				// Data services, auto-update, planning-session use and disaggregation are read
				// only from REST connections; other connection types keep false.
				var restConnection = connection as RESTConnection;
				if (restConnection != null)
				{
					supportDataServices = restConnection.SupportService<IDataServices>();
					supportsAutoUpdate = restConnection.SupportService<IAutoUpdateService>();
					usePlanningSession = restConnection.UsePlanningSession;
					supportsDisaggregation = ActiveApplicationSupportsDisaggregaion(restConnection);
				}

				hasWorkstatus = AddInStateManager.ActiveApplicationHasWorkstatus(connection);

				// True for any active connection that does not implement IFireFlyConnection. With
				// no active connection it stays false.
				isSimpleFireFlyConnection = !(connection is IFireFlyConnection);
			}
			else
			{
				// With no connection, the offline toggle decides navigation mode. The report and
				// cell handlers are then called with null arguments, which clears the
				// current-report and cell-context bits; each of those handlers raises its own
				// change event.
				if (RibbonActionManager.MapRibbonButtonToggledStates.ContainsKey("WorkOfflineButton"))
				{
					unlockOfflineModeMenu = (RibbonActionManager.MapRibbonButtonToggledStates["WorkOfflineButton"] == false);
				}

				
				// No connection means no current report
				// No connection means no current cell: when refreshing the addin the OnActiveCell event (Excel) is throw.
				// To disable the Insert and sold tools we disable the current report. But the problem is that no event is throw
				// when the refresh stops so the current report cannot be enabled.

				EPMExcelReportManagerRepository_ActiveReportChangedEvent(null, null);
				// No current report means no current cell
				EPMExcelReportManagerRepository_ActiveReportCellChangedEvent(null, null);
			}

			// These three are computed across all connected connections, not only the active one,
			// so they are evaluated after both branches.
			var hasFireFlyConnection = ConnectionManager.HasConnectedFireFlyConnection();
			var hasBPC10Connection = ConnectionManager.HasConnectedBPC10Connection();
			var hasOneFileServerConnection = ConnectionManager.HasConnectionWithDataEntryReadOnlySupport();
			
			// 
			// Workstatus
			//
			UpdateAddInState(hasWorkstatus, AddInState.HasWorkstatus);

			//
			// Disaggregation
			//
			UpdateAddInState(supportsDisaggregation, AddInState.SupportsDisaggregation);
			UpdateAddInState(usePlanningSession, AddInState.UsePlanningSession);

			UpdateAddInState(supportDataServices, AddInState.SupportOfflineDataServices);
			UpdateAddInState(supportsAutoUpdate, AddInState.SupportsAutoUpdate);

			UpdateAddInState(hasBPC10Connection, AddInState.HasBPC10Connection);
			UpdateAddInState(ConnectionManager.HasConnectedFileServiceConnection(), AddInState.HasFileServiceConnection);

			UpdateAddInState(hasFireFlyConnection, AddInState.HasFireFlyConnection);
			UpdateAddInState(hasFireFlyConnection || hasBPC10Connection, AddInState.HasFireFlyOrBPC10Connection);

			

			UpdateAddInState(hasActiveConnection, AddInState.HasConnection);
			UpdateAddInState(isBPCConnection, AddInState.BPC);
			// BPC and Baseline are always set opposite to each other, so exactly one of them is on
			// after this handler.
			UpdateAddInState(!isBPCConnection, AddInState.Baseline);
			UpdateAddInState(hasPlanningSession, AddInState.PlanningSession);
			UpdateAddInState(unlockOfflineModeMenu, AddInState.NavigationMode);
			UpdateAddInState(isSimpleFireFlyConnection, AddInState.IsSimpleFireFly);
			UpdateAddInState(hasOneFileServerConnection, AddInState.HasOneDataEntryReadOnlyConnection);

			// For Fireflies connections that support read-only data entry, only the pressed state
			// of the access-mode toggle is updated, and the dynamic menu is redrawn when a ribbon
			// exists.
			if (hasFireFlyConnection)
			{
				if (hasOneFileServerConnection)
				{
					// we only update the pressed state (by default input mode equals to false)
					RibbonActionManager.SetPressed("ChangeAccessModeToggleButton",
						ConnectionManager.HasInputableQuery);

					if (RibbonActionManager.RibbonUI != null)
					{
						RibbonActionManager.RibbonUI.InvalidateControl("ChangeAccessModeDynamicMenu");
					}
				}

				
			}

			// CheckInputable looks at connected reports, so a connection change can change the
			// inputable bits.
			if (OfficeApplicationManager.GetExcelApplication() != null)
			{
				UpdateInputable(OfficeApplicationManager.GetExcelApplication().ActiveWorkbook);
			}

			// Office 2003 has no ribbon, so the metadata refresh control is updated through the
			// classical menu instead.
			if (!FPMXlGlobals.Office2003)
			{
				if (RibbonActionManager.RibbonUI != null)
				{
					RibbonActionManager.RibbonUI.InvalidateControl("RefreshMetadatas");
				}
			}
			else
			{
				ClassicalMenu.UpdateClassicalMenu("RefreshMetadatas");
			}

			RaiseStateChanged(previousState);
		}

		/// <summary>
		/// Updates the variable bits only while the active container has a default connection
		/// descriptor; otherwise they keep their previous values. Like the active-connection
		/// handler, it does nothing while Office is missing or hidden.
		/// </summary>
		private static void ConnectionManager_DefaultConnectionOrConnectionsChanged(object sender, EventArgs e)
		{
			#region Filter

			if (OfficeApplicationManager.OfficeApplication == null || !OfficeApplicationManager.OfficeApplication.IsVisible())
			{
				return;
			}

			#endregion

			AddInState previousState = AddInCommand.CurrentState;

			if (OfficeApplicationManager.OfficeApplication.DefaultActiveContainerConnectionDescriptor != null)
			{
				bool hasDefaultQueryVariables = AddIn.HasDefaultQueryVariables();

				UpdateAddInState(hasDefaultQueryVariables, AddInState.DefaultHasVariables);

				bool hasQueriesVariables = AddIn.HasQueriesVariables();

				UpdateAddInState(hasQueriesVariables, AddInState.AllQueriesHasVariables);

				// The two prompt controls are invalidated only when some query has variables, so
				// they are not redrawn when both checks are false.
				if (hasDefaultQueryVariables || hasQueriesVariables)
				{
					if (RibbonActionManager.RibbonUI != null)
					{
						RibbonActionManager.RibbonUI.InvalidateControl("PromptActiveQuery");
						RibbonActionManager.RibbonUI.InvalidateControl("PromptVariablesMenu");
					}
				}
			}

			RaiseStateChanged(previousState);
		}

		/// <summary>
		/// Sets WasDisplayAnOptionFile from the active sheet's protection options. A sheet without
		/// stored options uses no protection (zero). With options, the stored protection applies
		/// only when the content is protected; otherwise Default is used. Unlike the other
		/// updaters, it also invalidates the whole ribbon, and only when the flags changed. With no
		/// active workbook it returns without any update.
		/// </summary>
		public static void UpdateContextOptionsState()
		{
			AddInState previousState = AddInCommand.CurrentState;

			if (OfficeApplicationManager.GetExcelActiveWorkbook() == null)
			{
				return;
			}

			Worksheet activeSheet = OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet as Worksheet;
			SheetOptions sheetOptions = DocumentOptionsRepository.GetExistingSheetOptionsOrNull(activeSheet);

			SheetProtection sheetProtection = 0;
			if (sheetOptions != null)
			{
				if (ContentIsProtected())
				{
					sheetProtection = sheetOptions.SheetProtectionOptions;
				}
				else
				{
					sheetProtection = SheetProtection.Default;
				}
			}

			bool wasDisplayAnOptionFile = SheetProtectionHelper.IsEnabled(SheetProtection.CustomOptionsFile, sheetProtection);
			UpdateAddInState(wasDisplayAnOptionFile, AddInState.WasDisplayAnOptionFile);

			if (previousState != AddInCommand.CurrentState)
			{
				RaiseStateChanged();
				if (RibbonActionManager.RibbonUI != null)
				{
					RibbonActionManager.RibbonUI.Invalidate();
				}
			}
		}

		/// <summary>
		/// Content counts as protected when the active container's workbook is protected or its
		/// sheet options mark the sheet locked. No Office application or no active container counts
		/// as unprotected.
		/// </summary>
		private static bool ContentIsProtected()
		{
			bool isProtected = false;
			IOfficeApplication officeApp = OfficeApplicationManager.OfficeApplication;
			if (officeApp == null)
			{
				return false;
			}

			IOfficeConnectionContainer container = officeApp.TryGetActiveContainer();
			if (container != null)
			{
				EPMReportManager reportManager = EPMExcelReportManagerRepository.GetReportManager(container);
				IPersistHelper sheetOptionsPersistProxy = container.GetPersistHelper("FPMExcelClientSheetOptions");
				SheetOptions sheetOptions = DocumentOptionsRepository.GetSheetOptions(sheetOptionsPersistProxy);
				bool queryIsInputable = sheetOptions.UseAsInputForm;
				IFileOptions fileOptions = FileOptionsManager.GetOptionsFile(((IOfficeDocument)container).GetOfficeDocument());
				DocumentConnectionDesc documentConnectionDesc = new DocumentConnectionDesc(container);
				int nbOfReports = reportManager.GetReportsCount();
				isProtected = fileOptions.WorkbookProtected || sheetOptions.SheetLocked;
			}
			return isProtected;
		}

		/// <summary>
		/// True when the HasOpenedDoc bit is set.
		/// </summary>
		public static bool HasOpenedDocument()
		{
			return CurrentStateCompliesTo(AddInState.HasOpenedDoc);
		}

		/// <summary>
		/// Setter overload: closing the document also clears HasDefaultOptions. Neither this
		/// overload nor ActiveDocumentIsInputable raises AddInStateChanged, so listeners see the
		/// change only with a later notification.
		/// </summary>
		public static void HasOpenedDocument(bool hasOpenedDoc)
		{
			UpdateAddInState(hasOpenedDoc, AddInState.HasOpenedDoc);
			if (!hasOpenedDoc)
			{
				UpdateAddInState(false, AddInState.HasDefaultOptions);
			}


		}

		public static void ActiveDocumentIsInputable(bool isInputable)
		{
			UpdateAddInState(isInputable, AddInState.HasInputableDoc);
		}

		/// <summary>
		/// Central bit updater. True ORs the bits in; false ANDs with the complement to clear them,
		/// so all other bits are preserved. Example: state HasConnection|BPC with false and BPC
		/// leaves HasConnection. A mask of several bits is set or cleared as a whole. It never
		/// raises the event; callers compare against their own snapshot.
		/// </summary>
		private static void UpdateAddInState(Boolean condition, AddInState stateToUpdate)
		{
			if (condition)
			{
				AddInCommand.CurrentState |= stateToUpdate;
			}
			else
			{
				AddInCommand.CurrentState &= ~stateToUpdate;
			}
		}

		#region EPMExcelReportManagerRepository events

		//
		// Management only for Excel, in order to support it for 
		// other office applications many events must be rewritten
		//

		#region Event ActiveReportChangedEvent

		private static void EPMExcelReportManagerRepository_ActiveReportChangedEvent(object sender, EventArgs e)
		{
			// Forwards to the overload with no document and no forced redraw, so event-driven and
			// direct calls share one path.
			EPMExcelReportManagerRepository_ActiveReportChangedEvent((object)null, false);
		}

		/// <summary>
		/// Update the state according to the core report that is returned
		/// </summary>
		/// <param name="officeDoc"></param>
		/// <param name="forceRedraw"></param>
		private static void EPMExcelReportManagerRepository_ActiveReportChangedEvent(object officeDoc, bool forceRedraw)
		{
			// HasConnection here reflects whether the active container's default connection is
			// opened, which can overwrite the value the active-connection handler set.
			// WithCurrentReport and HasDefaultOptions are both set only when that connection is
			// open and an active report exists. Otherwise WithCurrentReport is cleared, and
			// HasDefaultOptions is set only when the connection is open and a container exists.
			AddInState previousState = AddInCommand.CurrentState;

			ConnectionDescriptor connDesc = OfficeApplicationManager.OfficeApplication.DefaultActiveContainerConnectionDescriptor;
			bool hasActiveConnection = connDesc != null && (ConnectionManager.IsConnectionOpened(connDesc));
			UpdateAddInState(hasActiveConnection, AddInState.HasConnection);

			bool hasAnActiveReport = false;
			IOfficeConnectionContainer container = OfficeApplicationManager.OfficeApplication.TryGetActiveContainer();
			if (container != null)
			{
				EPMReportManager reportManager = EPMExcelReportManagerRepository.GetReportManager(container);
				if (reportManager != null)
				{
					// In Excel the manager is asked whether an active report exists; other hosts
					// fetch the active report and test it for null.
					if (OfficeApplicationManager.OfficeApplication.GetApplicationType() == ApplicationType.Excel)
					{
						hasAnActiveReport = reportManager.HasAnActiveReport();
					}
					else
					{
						hasAnActiveReport = reportManager.GetActiveReport() != null;
					}
				}
			}

			//21/09/2010 Bug #24005. To Have always the related "research" in the Ribbon on Excel Second Instance even there is no reports in the doc
			if (hasActiveConnection && (hasAnActiveReport == true))
			{
				// Current report - fake case
				AddInCommand.CurrentState |= AddInState.WithCurrentReport;

				// Have open doc even if it's empty (for PPT and WD)
				AddInCommand.CurrentState |= AddInState.HasDefaultOptions;
			}
			else
			{
				// No Current report
				AddInCommand.CurrentState &= ~AddInState.WithCurrentReport;
				UpdateAddInState(hasActiveConnection && container != null, AddInState.HasDefaultOptions);
			}

			if (OfficeApplicationManager.GetExcelApplication() != null)
			{
				// The inputable bits are refreshed on every active-report change whenever Excel is
				// present.
				UpdateInputable(OfficeApplicationManager.GetExcelApplication().ActiveWorkbook);
			}
			RaiseStateChanged(previousState);
		}

		#endregion

		#region Event ActiveReportCellChangedEvent

		/// <summary>
		/// Recomputes the context bits for the selected range passed as sender. With no container
		/// it changes nothing and raises nothing. UnderlyingDataBig is cleared first, so it is set
		/// only when a current report's connection is big volume. A null sender, as sent when the
		/// connection is lost, clears the report and context bits.
		/// </summary>
		private static void EPMExcelReportManagerRepository_ActiveReportCellChangedEvent(object sender, EventArgs e)
		{
			AddInState previousState = AddInCommand.CurrentState;

			IOfficeConnectionContainer container =  OfficeApplicationManager.OfficeApplication.TryGetActiveContainer();
			if(container == null)
				return;

			//By default the UnderlyingDataBig vlaue is false
			UpdateAddInState(false, AddInState.UnderlyingDataBig);

			ConnectionDescriptor connDesc = container.GetDefaultConnectionDescriptor();
			bool hasActiveConnection = connDesc != null && (ConnectionManager.IsConnectionOpened(connDesc));
			UpdateAddInState(hasActiveConnection, AddInState.HasConnection);

			#region Update selected report ancestors logic

			if (sender != null)
			{
				EPMReportManager reportManager = EPMExcelReportManagerRepository.GetReportManager(container);
				// The sender is cast to a Range without a check, so this handler expects either
				// the selection range or null.
				Excel.Range range = (Excel.Range)sender;
				IDynamicReport currentReport = reportManager.GetActiveReport();
				if (currentReport != null)
				{
					// Current report
					UpdateAddInState(true, AddInState.WithCurrentReport);
					// OnSourceCell is set when the active report is not independent.
					UpdateAddInState(! reportManager.IsAnIndependantReport(currentReport), AddInState.OnSourceCell);
					IConnection conn = ConnectionManager.GetConnection(currentReport.ConnectionDescriptor);

					// UnderlyingDataBigSource marks a BAPIODBOConnection source, while
					// UnderlyingDataBig comes from the connection's own big-volume flag.
					bool isSourceDataBig = conn is BAPIODBOConnection;
					UpdateAddInState(isSourceDataBig, AddInState.UnderlyingDataBigSource);

					bool isBigVolume = conn.IsBigVolume;
					UpdateAddInState(isBigVolume, AddInState.UnderlyingDataBig);

					// Is on report reference cell
					// range can actually be a range of multiple cells.
					// To check if the range as no union with the "locked" ranges
					// (ReportReferenceRange, AncestorsRange, SecondaryInformationRange)
					bool isOnReport = false;
					// When the report has a sheet-level report, the range position is checked
					// against that report instead.
					if (currentReport.GetSheetReport() != null)
					{
						isOnReport = ((Report)currentReport.GetSheetReport()).IsOnReport(range);
					}
					else
					{
						isOnReport = currentReport.IsOnReport(range);
					}

					// Each position gives its own context pattern. Data cells set only
					// WithAttributes. Page header cells set only WithdataOrigin. Other report
					// cells, such as ancestor cells, can set only WithnoParentSiblings, and only
					// when every cell qualifies. Off the report, all three are cleared.
					if (isOnReport)
					{
						// On report reference cell

						// Current premiere ancestor and siblings
						// Test if we are on the report reference cell or an ancestor and not a secondary information cell or the input zone
						bool isOnReportDataCells = currentReport.IsOnReportDataCells(range);

						if (!isOnReportDataCells)
						{
							bool isOnreportHeader = currentReport.IsRangeOnPageHeader(range);
							// On ancestor cell

							if (!isOnreportHeader)
							{
							//Check if all cells contains epm formulas, else mark it as not an olap on the Right click context menu.
							bool isAnOlapOnReport = false;
							// The loop flag becomes true at the first cell whose international
							// formula is empty or lacks EPMOlapMember. So WithnoParentSiblings is
							// set only when every cell of a multi-cell range holds such a formula.
							// Example: in a two-cell range where the second cell holds a constant,
							// the bit is cleared.
							foreach (Excel.Range currentCell in range.Cells)
							{
							string intlFormula = ExcelWorkAround.TryGetIntlFormula(currentCell);

								if (string.IsNullOrEmpty(intlFormula) || !intlFormula.Contains("EPMOlapMember"))
								{
								isAnOlapOnReport = true;
								break;
								}
							}
							if (isAnOlapOnReport == false)
							{
								UpdateAddInState(true, AddInState.WithnoParentSiblings);
							}
							else
							{
								UpdateAddInState(false, AddInState.WithnoParentSiblings);
							}
							UpdateAddInState(false, AddInState.WithAttributes);
							UpdateAddInState(false, AddInState.WithdataOrigin);
							}
							else
							{
								// On page header cell
								UpdateAddInState(false, AddInState.WithAttributes);
								UpdateAddInState(false, AddInState.WithnoParentSiblings);
								UpdateAddInState(true, AddInState.WithdataOrigin);
							}
						}
						else
						{
							// On report data cell
							UpdateAddInState(true, AddInState.WithAttributes);
							UpdateAddInState(false, AddInState.WithnoParentSiblings);
							UpdateAddInState(false, AddInState.WithdataOrigin);
						}
					}
					else
					{
						// Not on report reference cell no parents, no attributes
						UpdateAddInState(false, AddInState.WithnoParentSiblings);
						UpdateAddInState(false, AddInState.WithAttributes);
						UpdateAddInState(false, AddInState.WithdataOrigin);
					}
				}
				else
				{
					// No current report
					UpdateAddInState(false, AddInState.WithCurrentReport);
					UpdateAddInState(false, AddInState.WithnoParentSiblings);
					UpdateAddInState(false, AddInState.WithAttributes);
					UpdateAddInState(false, AddInState.WithdataOrigin);
				}
			}
			else
			{
				// No current report
				UpdateAddInState(false, AddInState.WithCurrentReport);
				UpdateAddInState(false, AddInState.WithnoParentSiblings);
				UpdateAddInState(false, AddInState.WithAttributes);
				UpdateAddInState(false, AddInState.WithdataOrigin);
			}

			#endregion

			// A single notification covers all the bits above, and it is skipped when nothing
			// changed.
			RaiseStateChanged(previousState);
		}

		#endregion

		#endregion

	}
}
