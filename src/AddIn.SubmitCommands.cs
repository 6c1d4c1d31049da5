/*
 * Implements the add-in's refresh, submit and planning-session commands as static members of
 * AddIn. The refresh and submit commands record the display-alerts setting and turn alerts off,
 * unlock through EPMExcelLockHelper, and restore both in a finally block. Most of them also attach
 * LoadBox to the loading events of the class doing the work for the duration of the call. The
 * SubmitSheet and SubmitWorkbook overloads pass defaults down to five-argument versions, which run
 * VbaEventCaller.BeforeSubmit first and AfterSubmit after a submit that ran. When refresh was
 * asked for and no result has errors, they rescan with RefreshSheetWithScan or
 * RefreshBookWithScan. Submit results are kept as a ReadOnlyCollection<SubmitResult> and copied
 * into a _SubmitResult array for callers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using FPMXLClient.AddInState;
using FPMXLClient.BPCProxy.Common.Wcf;
using FPMXLClient.Common;
using FPMXLClient.Common.CustomEventArgs;
using FPMXLClient.Common.Extensions;
using FPMXLClient.Common.Properties;
using FPMXLClient.Connection;
using FPMXLClient.EvdreManagement;
using FPMXLClient.Logging;
using FPMXLClient.Office;
using FPMXLClient.OlapUtilities;
using FPMXLClient.Persistence;
using FPMXLClient.ReportManagement;
using FPMXLClient.UILayer;
using FPMXLClient.UILayer.Classes;
using FPMXLClient.UILayer.UI;
using FPMXLClient.UILayer.UI.Forms;
using Microsoft.Office.Interop.Excel;

namespace FPMXLClient
{
	static partial class AddIn
	{
		//@@//REPNAME:Execution.Refresh Book with Scan
		public static void RefreshBookEvdreWithScan()
		{
			using (PerformanceTrace.StartMethodTrace(LevelLog.Prof, "RefreshBookEvdreWithScan"))
			{
				// The three helpers are created before the try block so that the finally block can
				// reach them. The finally block undoes the setup in reverse order: handlers,
				// events, screen updating, lock, then alerts.
				EPMExcelLockHelper appLock = new EPMExcelLockHelper();
				BlockScreenUpdate blkUpdate = new BlockScreenUpdate(OfficeApplicationManager.GetExcelApplication());
				BlockEvents blkEvt = new BlockEvents();
				// This is read before anything is changed, so the finally block can put back the
				// user's own setting whatever it was.
				object lastAlertValue = OfficeApplicationManager.OfficeApplication.GetDisplayAlerts();
				try
				{
					OfficeApplicationManager.OfficeApplication.SetDisplayAlert(false);
					appLock.Unlock();
					blkUpdate.Block();
					blkEvt.Block();
					// LoadBox follows EvdreManager's loading events only while this method runs.
					// The matching -= lines in finally keep handlers from piling up over repeated
					// calls.
					EvdreManager.LoadingUIShow += LoadBox.Show;
					EvdreManager.LoadingUIHide += LoadBox.Hide;
					MessageManager.MessageRequested += MessageRequested;
					LoadBox.Show(Resources.IDS_PROCESS_PROGRESS, true);
					Workbook wkb = OfficeApplicationManager.GetExcelApplication().ActiveWorkbook;
					// The locker built on the active workbook is disposed as soon as
					// RefreshBookEvdre returns or throws, which is before the finally block
					// relocks the application.
					using (new EVDRESheetLockerHelper(wkb))
					{
						EPMExcelWorkBookManager.RefreshBookEvdre(OfficeApplicationManager.GetExcelApplication().ActiveWorkbook);
					}
				}
				finally
				{
					LoadBox.Hide();
					EvdreManager.LoadingUIShow -= LoadBox.Show;
					EvdreManager.LoadingUIHide -= LoadBox.Hide;
					MessageManager.MessageRequested -= MessageRequested;
					blkEvt.Unblock();
					blkUpdate.Unblock();
					appLock.Lock();
					OfficeApplicationManager.OfficeApplication.SetDisplayAlert(lastAlertValue);
				}

			}
		}

		/// <summary>
		/// Handler that the refresh commands in this file attach to MessageManager. It acts only on
		/// HideLoadBoxMessageEventArgs, and only if the loading box is active: it hides the box and
		/// unblocks screen updating. Any other message is ignored.
		/// </summary>
		internal static void MessageRequested(object sender, EventArgs e)
		{
			if(e is HideLoadBoxMessageEventArgs)
			{
				if(LoadBox.IsActive())	
				{
					LoadBox.Hide(true);
					LoadBox.UnblockScreenUpdate();
				}
			}
		}

		public static void SubmitSheet()
		{
			// Null selects the active container's sheet; there is no refresh, the dialog is shown,
			// and the result array is dropped.
			SubmitSheet(null, false, true);
		}

		/// <summary>
		/// Builds an array of exactly submitResults.Count slots and assigns each element in order,
		/// so an empty collection gives an empty array. A null collection throws at the Count
		/// access.
		/// </summary>
		public static _SubmitResult[] GetSubmitResults(ReadOnlyCollection<SubmitResult> submitResults)
		{
			_SubmitResult[] results = new _SubmitResult[submitResults.Count];
			for (int i = 0; i < submitResults.Count; i++)
			{
				results[i] = submitResults[i];
			}

			return results;
		}

		//@@//REPNAME:Data.Submit Data on Sheet
		public static _SubmitResult[] SubmitSheet(Worksheet sheet)
		{
			// A null worksheet stays null so the submit falls back to the active container. There
			// is no refresh and no dialog, so the caller only gets the array back.
			var epmSheet = sheet == null ? null : new EPMExcelSheet(sheet);
			return SubmitSheet(epmSheet, false, false);
		}

		//@@//REPNAME:Execution.Submit Data on Sheet
		internal static _SubmitResult[] SubmitSheet(EPMExcelSheet sheet, bool refresh, bool showDialog)
		{
			return SubmitSheet(sheet, refresh, showDialog, false);
		}

		//@@//REPNAME:Execution.Submit Data on Sheet
		internal static _SubmitResult[] SubmitSheet(EPMExcelSheet sheet, bool refresh, bool showDialog, bool transferOnly)
		{
			// Up the chain transferOnly defaults to false, and here checkDataCache defaults to
			// true. Both are handed to DataToSubmit below.
			return SubmitSheet(sheet, refresh, showDialog, transferOnly, true);
		}

		//@@//REPNAME:Execution.Submit Data on Sheet
		internal static _SubmitResult[] SubmitSheet(EPMExcelSheet sheet, bool refresh, bool showDialog, bool transferOnly, bool checkDataCache)
		{
			// Results start as an empty collection, so the BeforeSubmit cancel and a submit that
			// never runs return an empty array rather than null.
			ReadOnlyCollection<SubmitResult> results =
				new ReadOnlyCollection<SubmitResult>(new List<SubmitResult>());
			
			object lastAlertValue = OfficeApplicationManager.OfficeApplication.GetDisplayAlerts();
			// Both helpers start as null so that the finally block relocks and reprotects only
			// what was actually set up before any failure.
			EPMExcelLockHelper appLock = null;
			SheetProtectionManager protectManager = null;
			
			try
			{
				if (sheet == null)
				{
					// With no sheet given, the active container is used as the sheet.
					IOfficeConnectionContainer container = OfficeApplicationManager.OfficeApplication.GetActiveContainer();
					sheet = container as EPMExcelSheet;
				}

				Worksheet wks = sheet.GetOfficeDocument() as Worksheet;
				appLock = new EPMExcelLockHelper(sheet.GetOfficeDocument() as Worksheet);
				appLock.Unlock();
				
				// Protection is lifted only for a Worksheet; otherwise protectManager stays null
				// and the finally block leaves protection alone.
				if (wks != null)
				{
					protectManager = new SheetProtectionManager(wks);
					protectManager.UnprotectSheet();
				}

				OfficeApplicationManager.OfficeApplication.SetDisplayAlert(false);
			    
                // Returning inside the try still runs the finally block, so a cancel from
                // BeforeSubmit restores the lock, the protection and the alerts.
                if (!VbaEventCaller.BeforeSubmit())
				    return GetSubmitResults(results);

                var _wks = (Worksheet)wks;
                Workbook _book = _wks.Parent as Workbook;
                // The template name holds the workbook name for the whole submit and is set back
                // to empty in finally.
                SAPTemplateNameInspectorBehavior.TemplateName = _book.Name;
                var dataToSubmit = new DataToSubmit(transferOnly, checkDataCache);
                // The workbook's EVDRE data cache is loaded only when this sheet holds EVDRE
                // reports.
                if (EvdreManagerRepository.HasEvdreReports(wks))
                    EvdreDataCacheManager.LoadDataCache(wks.Parent as Workbook);

				// IsOnSubmit stays true from here until the finally block, covering data
				// collection, the submit and any refresh that follows.
				FPMXlGlobals.IsOnSubmit = true;
				sheet.GetAllDataToSubmit(dataToSubmit, refresh);
			    bool canSubmit = true;

				// With the dialog shown and the warning not hidden, the user's answer decides, and
				// a refusal also drops the refresh. Otherwise, when there is no data, the submit
				// still runs only if it is not transfer-only and a connected report's descriptor
				// IsFireFly, and refresh is set to that same outcome. Example: refresh=true, no
				// data, no such report gives canSubmit=false and refresh=false, so nothing is
				// submitted or refreshed.
				if (showDialog && !UserPreferenceHelperBase.HideSubmitWarning)
				{
					canSubmit = dataToSubmit.ConfirmSubmit();
					if (!canSubmit)
					{
						refresh = false;
					}
				}
				else
				{
					bool hasData;
					dataToSubmit.GetConfirmationMessage(out hasData);

					if (!hasData)
					{
						bool hasFireflyReports = ((OfficeConnectionContainer) sheet).GetReportManager().GetAllConnectedReports()
							.Where(el => el.ConnectionDescriptor.IsFireFly()).Any();
						canSubmit = dataToSubmit.ForTransferOnly ? false : hasFireflyReports;
						refresh = canSubmit;
					}
				}

				if (canSubmit)
				{
				    try
				    {
                        // LoadBox follows DataToSubmit's loading events only around SubmitData.
                        // The inner finally detaches them even if SubmitData throws, before the
                        // outer catch logs the exception.
                        DataToSubmit.LoadingUIShow += LoadBox.Show;
                        DataToSubmit.LoadingUIHide += LoadBox.Hide;
                        results = dataToSubmit.SubmitData();
				    }
				    finally
				    {
                        DataToSubmit.LoadingUIShow -= LoadBox.Show;
                        DataToSubmit.LoadingUIHide -= LoadBox.Hide;
                    }
			    }

				// When nothing was submitted the collection is still the empty one, so hasError is
				// false.
				bool hasError = results.FirstOrDefault(r => r.HasErrors) != null;

				bool hasReject;
				// Data caches are updated in place only for a submit with no refresh following it,
				// and only when no result has rejects or errors. With refresh, this step is
				// skipped and RefreshSheetWithScan runs below instead.
				if (canSubmit && !refresh)
				{
					hasReject = results.FirstOrDefault(r => r.RejectCount > 0) != null;
					if (!hasReject && !hasError)
					{
						sheet.UpdateReportsDataCache(dataToSubmit);

						// This is to update reports that might need to be recalculated, but are not
						dataToSubmit.UpdateEVFunctionDataCaches();
					}
				}

				// Reached on every non-cancelled path and told both whether a refresh follows and
				// whether the submit ran.
				sheet.OperationAfterSubmit(refresh, canSubmit);

				// Any result with errors blocks the refresh. IsOnRefreshAfterSubmit marks the
				// nested refresh and is cleared in finally.
				if (refresh && !hasError)
				{
					FPMXlGlobals.IsOnRefreshAfterSubmit = true;
					RefreshSheetWithScan();
				}

				if (canSubmit)
				{
					// The submit log appears only in dialog mode, with the warning not hidden and
					// at least one result.
					if (showDialog && !UserPreferenceHelperBase.HideSubmitWarning && results != null && results.Count > 0)
					{
						using(DataManagementSubmitLog dataManagementLog = new DataManagementSubmitLog(results))
						{
							UIHelper.ShowDialog(dataManagementLog);
						}
					}

					// AfterSubmit and clearing the pending-modifications flag happen only when the
					// submit actually ran.
					VbaEventCaller.AfterSubmit();
					AddInStateManager.HasPlanningObjectModificationsToSubmit = false;
				}
			}
			catch (MultiPageHeaderException)
			{
			}
			catch(Exception ex)
			{
				// The exception is logged and rethrown with its stack kept, and the finally block
				// runs on the way out.
				LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
				throw;
			}
			finally
			{
				// All four globals are cleared on every exit, whichever of them were set,
				// including the BeforeSubmit return and rethrown exceptions.
				SAPTemplateNameInspectorBehavior.TemplateName = string.Empty;
				FPMXlGlobals.IsOnSubmit = false;
				FPMXlGlobals.IsOnRefreshAfterSubmit = false;
				FPMXlGlobals.IsOnRefresh = false;

				if (appLock != null)
				{
					appLock.Lock();
				}
				if(protectManager != null)
				{
					protectManager.ProtectSheet();
				}
						
				OfficeApplicationManager.OfficeApplication.SetDisplayAlert(lastAlertValue);
			}

			// A MultiPageHeaderException is swallowed above, so execution arrives here with
			// whatever results were gathered before it.
			return GetSubmitResults(results);
		}

        //@@//REPNAME:Execution.Submit and Refresh Sheet
		public static _SubmitResult[] SubmitAndRefreshSheet(Worksheet sheet)
		{
			// This is the same wrapping as SubmitSheet(Worksheet), with refresh turned on and no
			// dialog.
			var epmSheet = sheet == null ? null : new EPMExcelSheet(sheet);
			return SubmitSheet(epmSheet, true, false);
		}

        //@@//REPNAME:Execution.Submit and Refresh Sheet
		public static void SubmitAndRefreshSheet()
		{
			// Active sheet, refresh and dialog; the results are discarded.
			SubmitSheet(null, true, true);
		}

        //@@//REPNAME:Execution.Submit and Refresh Book
		public static _SubmitResult[] SubmitAndRefreshWorkbook(Workbook book)
		{
			// Neither workbook submit-and-refresh form shows the dialog; a null book means the
			// active sheet's workbook.
			return SubmitWorkbook(book, true, false);
		}

        //@@//REPNAME:Execution.Submit and Refresh Book
		public static _SubmitResult[] SubmitAndRefreshWorkbook()
		{
			return SubmitWorkbook(null, true, false);
		}

        //@@//REPNAME:Execution.Submit Data on Book
		public static void SubmitWorkbook()
		{
			// Active workbook, no refresh, dialog shown, results discarded.
			SubmitWorkbook(null, false, true);
		}

        //@@//REPNAME:Execution.Submit Data on Book
		public static _SubmitResult[] SubmitWorkbook(_Workbook book)
		{
			return SubmitWorkbook(book, false, false);
		}

		//@@//REPNAME:Execution.Submit Data on Book
		internal static _SubmitResult[] SubmitWorkbook(_Workbook book, bool refresh, bool showDialog)
		{
			return SubmitWorkbook(book, refresh, showDialog, false);
		}

		//@@//REPNAME:Execution.Submit Data on Book
		internal static _SubmitResult[] SubmitWorkbook(_Workbook book, bool refresh, bool showDialog, bool transfer)
		{
			// transfer defaults to false up the chain, and checkDataCache defaults to true here.
			return SubmitWorkbook(book, refresh, showDialog, transfer, true);
		}

		//@@//REPNAME:Execution.Submit Data on Book
		internal static _SubmitResult[] SubmitWorkbook(_Workbook book, bool refresh, bool showDialog, bool transfer, bool checkDataCache)
		{
			ReadOnlyCollection<SubmitResult> results =
				new ReadOnlyCollection<SubmitResult>(new List<SubmitResult>());

            // Unlike the sheet path, BeforeSubmit is asked before anything is changed, so a
            // refusal returns an empty array without entering the try block.
            if (!VbaEventCaller.BeforeSubmit())
                return GetSubmitResults(results);

			if (book == null)
			{
				IOfficeConnectionContainer container = OfficeApplicationManager.OfficeApplication.GetActiveContainer();
				EPMExcelSheet sheet = container as EPMExcelSheet;
				Worksheet wks = sheet.GetOfficeDocument() as Worksheet;
				book = wks.Parent as Workbook;
			}

			object lastAlertValue = OfficeApplicationManager.OfficeApplication.GetDisplayAlerts();
			EPMExcelLockHelper appLock = new EPMExcelLockHelper(book);

			// SubmitData sets this flag through ref, together with results. The refresh, the log
			// dialog, AfterSubmit and clearing the modifications flag all depend on it.
			bool hasSubmitGotRun = false;
			try
			{
				OfficeApplicationManager.OfficeApplication.SetDisplayAlert(false);
				appLock.Unlock();
				SAPTemplateNameInspectorBehavior.TemplateName = book.Name;
				EPMExcelWorkBookManager.SubmitData(book, refresh, showDialog, transfer, ref hasSubmitGotRun, ref results, checkDataCache);
				if (refresh)
				{
					if (hasSubmitGotRun)
					{
						// Errors in any result suppress the refresh. The null check covers results
						// coming back null through the ref parameter.
						bool hasError = results != null && results.FirstOrDefault(r => r.HasErrors) != null;

						if (!hasError)
						{
							FPMXlGlobals.IsOnRefreshAfterSubmit = true;
							RefreshBookWithScan();
						}
					}
				}
				if (hasSubmitGotRun)
				{
					// Only null is excluded here, so unlike the sheet path the log is shown even
					// for an empty result collection.
					if (showDialog && !UserPreferenceHelperBase.HideSubmitWarning && results !=null )
					{
						using(DataManagementSubmitLog dataManagementLog = new DataManagementSubmitLog(results))
						{
							UIHelper.ShowDialog(dataManagementLog);
						}
					}

					VbaEventCaller.AfterSubmit();
				}

				var submitResult = GetSubmitResults(results);  // important to keep out of the finally block
				// A cancelled or skipped submit leaves the pending-modifications flag as it was.
				if (hasSubmitGotRun)
					AddInStateManager.HasPlanningObjectModificationsToSubmit = false;
				return submitResult;
			}
			catch (MultiPageHeaderException)
			{
				// The submit ends quietly with whatever results held when the exception was
				// thrown.
				return GetSubmitResults(results);
			}
			catch(Exception ex)
			{
				LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
				throw;
			}
			finally
			{
				SAPTemplateNameInspectorBehavior.TemplateName = string.Empty;
				FPMXlGlobals.IsOnRefreshAfterSubmit = false;
				FPMXlGlobals.IsOnSubmit = false;
				FPMXlGlobals.IsOnRefresh = false;
				
				// After relocking the book, the task pane manager's SetLocking runs, and the
				// alerts are restored last.
				appLock.Lock();
				OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().SetLocking();
				OfficeApplicationManager.OfficeApplication.SetDisplayAlert(lastAlertValue);
			}
		}

        //@@//REPNAME:Execution.Commit changes Data Management
		public static void CommitChanges()
		{
		    try
		    {
		        // Commits the planning session for the active connection's descriptor; with no
		        // active connection nothing happens. A failure is logged at info level with its
		        // message only, shown in an error dialog and not rethrown.
		        if (ConnectionManager.HasActiveConnection())
		        {
                    ConnectionDescriptor cd = ConnectionManager.GetActiveConnection().GetConnectionDescriptor();
                    PlanningSessionManager.CommitChanges(cd);
                }
            }
		    catch (Exception ex)
		    {
                LogTraceHelper.Info(LoggingCategory.AnalyzerOne, ex.Message);
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, ex);
            }
            
		}

		public static void AbortChanges()
		{
		    try
		    {
		        // This mirrors CommitChanges with PlanningSessionManager.AbortChanges, using the
		        // same guard and the same error handling.
		        if (ConnectionManager.HasActiveConnection())
		        {
                    ConnectionDescriptor cd = ConnectionManager.GetActiveConnection().GetConnectionDescriptor();
                    PlanningSessionManager.AbortChanges(cd);
                }
		    }
		    catch (Exception ex)
		    {
		        LogTraceHelper.Info(LoggingCategory.AnalyzerOne, ex.Message);
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, ex);
            }
            
		}

		/// <summary>
		/// This is the common frame for refreshing through the active container. The reports are
		/// saved with the undo manager first, then print areas are processed, then refreshAction
		/// runs. After that the print areas are updated and cell locking is refreshed. If
		/// refreshAction throws, the last two steps are skipped.
		/// </summary>
		private static void RefreshWithAction(Action<IOfficeConnectionContainer> refreshAction)
		{
			using (PerformanceTrace.StartMethodTrace(LevelLog.Prof, "RefreshActiveReport"))
			{
				EPMExcelLockHelper appLock = new EPMExcelLockHelper();
				object lastAlertValue = OfficeApplicationManager.OfficeApplication.GetDisplayAlerts();
				try
				{
					OfficeApplicationManager.OfficeApplication.SetDisplayAlert(false);
					appLock.Unlock();
					IOfficeConnectionContainer container = OfficeApplicationManager.OfficeApplication.GetActiveContainer();
					EPMReportManager reportManager = EPMExcelReportManagerRepository.GetReportManager(container);
					EPMOfficeUndoManager undoManager = new EPMOfficeUndoManager(container);
					undoManager.SaveReportsByOfficeDocument();
					EPMReportManager.LoadingUIShow += LoadBox.Show;
					EPMReportManager.LoadingUIHide += LoadBox.Hide;
                    EvdreManager.LoadingUIShow += LoadBox.Show;
                    EvdreManager.LoadingUIHide += LoadBox.Hide;
					MessageManager.MessageRequested += MessageRequested;
					LoadBox.Show(Resources.IDS_PROCESS_PROGRESS, CancelActionType.Refresh, true);
					// Both flags are raised for the duration of the action and cleared in finally.
					FPMXlGlobals.IsOnRefresh = true;
					FPMXlGlobals.IsOnRefreshAction = true;
					reportManager.ProcessPrintAreas();
					refreshAction(container);
					reportManager.UpdatePrintAreas();
					UpdateCellLockingState(null);
				}
				catch (Exception ex)
				{
					LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
					throw;
				}
				finally
				{
					FPMXlGlobals.IsOnRefresh = false;
					FPMXlGlobals.IsOnRefreshAction = false;
					// Here the lock is restored before the loading box is hidden, and
					// FinalizeCancelRequest(false, true) runs on every exit.
					appLock.Lock();
					FinalizeCancelRequest(false, true);
					LoadBox.Hide();
					EPMReportManager.LoadingUIShow -= LoadBox.Show;
					EPMReportManager.LoadingUIHide -= LoadBox.Hide;
                    EvdreManager.LoadingUIShow -= LoadBox.Show;
                    EvdreManager.LoadingUIHide -= LoadBox.Hide;
					MessageManager.MessageRequested -= MessageRequested;
					OfficeApplicationManager.OfficeApplication.SetDisplayAlert(lastAlertValue);
				}
			}			
		}

		public static void RefreshSpecificReportOnActiveOfficeDocument(string reportIdentifier)
		{
			// The identifier is captured by the lambda and given to RefreshSpecificReport of the
			// container that is active when the frame runs.
			RefreshWithAction((ofcc) => ofcc.RefreshSpecificReport(reportIdentifier));
		}

		//@@//REPNAME:Execution.Refresh Sheet
		public static void RefreshActiveReport()
		{
			RefreshWithAction((ofcc) => ofcc.RefreshActiveReport());
		}

		//@@//REPNAME:Data.Refresh Reports Data
		public static void RefreshReportsData()
		{
			// result starts as true, so an exception swallowed below shows no information dialog.
			bool result = true;
			using (PerformanceTrace.StartMethodTrace(LevelLog.Prof, "RefreshReportsData"))
			{
				EPMExcelLockHelper appLock = new EPMExcelLockHelper();
				object lastAlertValue = OfficeApplicationManager.OfficeApplication.GetDisplayAlerts();
				try
				{
					OfficeApplicationManager.OfficeApplication.SetDisplayAlert(false);
					appLock.Unlock();
					IOfficeConnectionContainer container = OfficeApplicationManager.OfficeApplication.GetActiveContainer();
					EPMReportManager.LoadingUIShow += LoadBox.Show;
					EPMReportManager.LoadingUIHide += LoadBox.Hide;
                    EvdreManager.LoadingUIShow += LoadBox.Show;
                    EvdreManager.LoadingUIHide += LoadBox.Hide;
					MessageManager.MessageRequested += MessageRequested;
					LoadBox.Show(Resources.IDS_PROCESS_PROGRESS, CancelActionType.Refresh, true);
					// Only IsOnRefreshAction is raised here, not IsOnRefresh as in
					// RefreshWithAction.
					FPMXlGlobals.IsOnRefreshAction = true;
					result = container.RefreshReportsData();

				}
				catch (Exception ex)
				{
					// If a refresh cancel is pending, the exception is swallowed without logging;
					// any other exception is logged and rethrown.
					if (!CancelRequestManager.Pending(CancelActionType.Refresh))
					{
					LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
					throw;
				}
				}
				finally
				{
					LoadBox.Hide();
					EPMReportManager.LoadingUIShow -= LoadBox.Show;
					EPMReportManager.LoadingUIHide -= LoadBox.Hide;
                    EvdreManager.LoadingUIShow -= LoadBox.Show;
                    EvdreManager.LoadingUIHide -= LoadBox.Hide;
					MessageManager.MessageRequested -= MessageRequested;
					FPMXlGlobals.IsOnRefreshAction = false;
					appLock.Lock();
					OfficeApplicationManager.OfficeApplication.SetDisplayAlert(lastAlertValue);
				}
			}
			// This sits outside the trace block, so the dialog appears only after the loading box
			// is hidden, the lock is restored and the alerts are reset.
			if (result == false)
			{
				ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Information, Resources.Can_t_Refresh_Data_Only_On_This_Worksheet_Refresh);
			}
		}
	}
}
