/*
 * Adds the add-in's command entry points for task pane toggling, report member recognition,
 * contextual menu refresh, drill-through dialogs and drill-through to URL, locking of data-entry
 * cells, and switching query access mode. Cell locking runs through one cell walker,
 * BrowseReportCellsForLockAction, which calls a different callback for each job. CheckLockingState
 * uses it to work out which menu options to offer, and LockSelectedInputCells uses it to change
 * the lock state and collect ranges, which ApplyLockFormatting then reformats. Both access-mode
 * commands end in OnChangeQueryAccessModeCompleted, which refreshes the affected applications,
 * reports messages and then recomputes the lock menu state. Temporary settings are restored after
 * the work, and in ScanForMemberRecognition this happens in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.OlapUtilities;
using FPMXLClient.Office;
using FPMXLClient.RibbonExtension;
using FPMXLClient.UILayer;
using FPMXLClient.UILayer.Classes;
using FPMXLClient.UILayer.UI.Classes;
using Microsoft.Office.Interop.Excel;

namespace FPMXLClient
{
  internal static partial class AddIn
  {
    public static void ToggleTaskPanes()
    {
      // IsToggleAction is true only while the panes are toggled and the current view is updated,
      // so the task pane manager can tell this change apart from other pane changes.
      ITaskPaneManager taskPaneManager = OfficeApplicationManager.OfficeApplication.GetTaskPaneManager();
      taskPaneManager.IsToggleAction = true;
      taskPaneManager.ToggleTaskPanes();
      CheckAndUpdateCurrentView();
      taskPaneManager.IsToggleAction = false;
    }

    public static void ValidateData()
    {
      SubmissionValidationController.ValidateSubmission();
    }

    /// <summary>
    /// Any exception from CleanAll is swallowed, so callers never learn whether the metadata caches
    /// were actually cleared.
    /// </summary>
    internal static void ClearMetaDataCaches()
    {
      try
      {
        Persistence.MetaDataPersistenceManager.CleanAll();
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// With automatic set, the report ranges are derived from the selection; otherwise the user
    /// picks them in three dialogs. Nothing happens when no Excel application is available.
    /// </summary>
    internal static void ScanForMemberRecognition(bool automatic)
    {
      if (OfficeApplicationManager.GetExcelApplication() != null)
      {
        _Worksheet currentWorksheet = OfficeApplicationManager.GetExcelApplication().ActiveSheet as _Worksheet;
        ReportManagement.SheetOptions sheetOptions = ReportManagement.DocumentOptionsRepository.GetExistingSheetOptionsOrNull(currentWorksheet);

        // changedValue keeps the sheet's original OnTheFlyMemberRecognition value (false when the
        // sheet has no options) so the finally block can put it back. Recognition itself runs with
        // the flag forced on.
        bool changedValue = sheetOptions != null && sheetOptions.OnTheFlyMemberRecognition;
      
        try
        {
          if (sheetOptions != null)
            sheetOptions.OnTheFlyMemberRecognition = true;

          Range rowRange = null;
          Range columnRange = null;
          Range filterRange = null;

          if (automatic)
          {
            // Try to figure out the ranges from the selected cells
            Range currentSelection = currentWorksheet.Application.Selection as Range;
            // A non-range selection or a single cell gives no report layout to analyze, so the
            // whole used range is scanned instead. For example, with only A1 selected the sheet's
            // UsedRange is passed on.
            if (currentSelection == null || currentSelection.Count == 1)
            {
              currentSelection = currentWorksheet.UsedRange;
            }

            if (!FormulaConversionHelper.FigureOutRangesOfReportToBeRecognized(currentSelection, out rowRange, out columnRange, out filterRange))
            {
              // The early return still goes through the finally block, so the recognition flag is
              // restored even when the user is only warned.
              FPMXLClient.Common.MessageBoxControler.Show(Common.Properties.Resources.CantRecognizeAutoUseGuided, Common.Properties.Resources.AutomaticReportRecognition, MessageBoxButtons.OK, MessageBoxIcon.Warning);
              return;
            }
          }
          else
          {
            // Ask the user to select the row, column and filter ranges.
            rowRange = RangeSelectorDialog.SelectedRange(string.Format(Common.Properties.Resources.ReportRecognitionDialogTitle, Common.Properties.Resources.RowAxis),
              string.Format(Common.Properties.Resources.ReportRecognitionDialogMessage, Common.Properties.Resources.RowAxis.ToLower()));
            // The dialogs are shown in order for rows, columns and filters. Each result is passed
            // on as returned, without any check here.
            columnRange = RangeSelectorDialog.SelectedRange(string.Format(Common.Properties.Resources.ReportRecognitionDialogTitle, Common.Properties.Resources.ColumnAxis),
              string.Format(Common.Properties.Resources.ReportRecognitionDialogMessage, Common.Properties.Resources.ColumnAxis.ToLower()));
            filterRange = RangeSelectorDialog.SelectedRange(string.Format(Common.Properties.Resources.ReportRecognitionDialogTitle, Common.Properties.Resources.FilterAxis),
              string.Format(Common.Properties.Resources.ReportRecognitionDialogMessage, Common.Properties.Resources.FilterAxis.ToLower()));
          }

          EPMExcelReportManager activeExcelReportManager = (EPMExcelReportManager)EPMExcelReportManagerRepository.GetReportManager(currentWorksheet);
          List<RecognitionStatus> recognitionStatusList;

          bool requireNewReportLoad = FormulaConversionHelper.RecognizeReport(rowRange, columnRange, filterRange, OfficeApplicationManager.ActiveReportID, out recognitionStatusList);
          // A load is also forced when the sheet has no report yet and every recognition status is
          // fully recognized and not cancelled. A null or empty list never forces it. For example,
          // two statuses that are both AllRecognized and not UserCancel give true, while a single
          // UserCancel leaves the value unchanged.
          requireNewReportLoad |= (!activeExcelReportManager.HasReport()) && (!recognitionStatusList.IsNullOrEmpty()) && (!recognitionStatusList.Exists(t => (!t.AllRecognized || t.UserCancel)));

          if (requireNewReportLoad)
          {
            // If no report exists for the active report ID, one is created. Otherwise all of the
            // sheet's reports are reset and reloaded.
            if (!activeExcelReportManager.HasReport(OfficeApplicationManager.ActiveReportID))
            {
              activeExcelReportManager.CheckReportCreation(OfficeApplicationManager.ActiveReportID, currentWorksheet);
            }
            else
            {
              activeExcelReportManager.ResetSheetReports();
              activeExcelReportManager.LoadAllReports(true);
            }
            // Listeners are told about the active report for this sheet only after the report has
            // been created or reloaded.
            EPMExcelReportManagerRepository.ActiveReportChanged(currentWorksheet, OfficeApplicationManager.ActiveReportID, true);
          }
        }
        catch (Exception e)
        {
          // Recognition errors are shown to the user and logged, and the finally block still
          // restores the sheet option.
          FPMXLClient.Common.MessageBoxControler.Show(e, null, Common.Properties.AdditionalResources.UnrecognizedMembersWindowTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
          Logging.LogTraceHelper.Error(Logging.LoggingCategory.AnalyzerOne, e);
        }
        finally
        {
          if (sheetOptions != null)
            sheetOptions.OnTheFlyMemberRecognition = changedValue;
        }
      }
    }

    /// <summary>
    /// This method and UpdateContextualMenuVisibility both delegate to the same contextual menu
    /// update. Each logs any exception and does not let it reach the caller.
    /// </summary>
    internal static void UpdateFormattingSheetContextualMenu(_Worksheet sheet, Range Target)
    {
      try
      {
        ContextualMenu.UpdateContextualMenu(sheet, Target);
      }
      catch (Exception e)
      {
        Logging.LogTraceHelper.Error(Logging.LoggingCategory.AnalyzerOne, e);
      }
    }

    internal static void UpdateContextualMenuVisibility(_Worksheet sheet, Range Target)
    {
      try
      {
        ContextualMenu.UpdateContextualMenu(sheet, Target);
      }
      catch (Exception e)
      {
        Logging.LogTraceHelper.Error(Logging.LoggingCategory.AnalyzerOne, e);
      }
    }

    /// <summary>
    /// Checks three conditions in order: a connected BPC10 connection, an active report, and a
    /// BPC10 application behind that report. Each failed check shows its own warning. On success it
    /// only calls GetConnection for the application and discards the result. Any exception is
    /// logged and shown in an error dialog.
    /// </summary>
    public static void TestAddDocumentWebFeature()
    {
      try
      {
        if (ConnectionManager.HasConnectedBPC10Connection())
        {
          EPMReportManager reportManager = EPMExcelReportManagerRepository.GetReportManager(OfficeApplicationManager.GetCurrentDocument());

          if (reportManager.HasAnActiveReport())
          {
            ReportManagement.IDynamicReport report = reportManager.GetActiveReport();

            if (report.OlapApplication is BPC10Application)
            {
              BPC10Application application = report.OlapApplication as BPC10Application;

              ConnectionManager.GetConnection(application);
            }
            else
            {
              MessageBoxControler.Show(Common.Properties.Resources.IDS_WORKSTATUS_NOTBPC10APP, Common.Properties.Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
          }
          else
          {
            MessageBoxControler.Show(Common.Properties.Resources.IDS_WORKSTATUS_NOACTIVEREPORT, Common.Properties.Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
          }
        }
        else
        {
          MessageBoxControler.Show(Common.Properties.Resources.IDS_WORKSTATUS_NOCONNECTION, Common.Properties.Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
      }
      catch (Exception e)
      {
        Logging.LogTraceHelper.Error(Logging.LoggingCategory.AnalyzerOne, e);
        ErrorMessageHelper.ShowErrorDialog(FPMXLClient.Common.SeverityIcon.Error, Common.Properties.Resources.Error, e);
      }
    }

    /// <summary>
    /// This method and the two wrappers below differ only in the drill-through type they pass to
    /// the shared dialog method.
    /// </summary>
    public static void ShowDrillThroughToURLLinks(string dialogTitle)
    {
      ShowDrillThroughLinks(dialogTitle, DrillThroughTypes.DRILLTHROUGH_TO_URL_MENU);
    }


    public static void ShowDrillThroughLinks(string dialogTitle)
    {
      ShowDrillThroughLinks(dialogTitle, DrillThroughTypes.DRILLTHROUGH_TO_DB_MENU);
    }

    public static void ShowDrillThroughToCube(string dialogTitle)
    {
      ShowDrillThroughLinks(dialogTitle, DrillThroughTypes.DRILLTHROUGH_TO_CUBE_MENU);
    }

    /// <summary>
    /// The dialog opens only with an active connection that is either not BPC or whose user has the
    /// data-transfer list capability. In every other case a warning is logged and the user sees
    /// nothing.
    /// </summary>
    private static void ShowDrillThroughLinks(string dialogTitle, DrillThroughTypes toUrl)
    {
      if (ConnectionManager.HasActiveConnection())
      {
        if (!ConnectionManager.IsBPC(ConnectionManager.GetActiveConnection()) || AddInState.AddInBpcSecurityManager.HasCapability(AddInState.BpcTasks.TaskSetListOrSelectDataTransfer))
        {
          // The dialog takes its background color from the task pane, so the task pane content
          // must be a VerticalTaskPaneUserControl at this point.
          Forms.VerticalTaskPaneUserControl taskPane =  OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().VerticalTaskPaneContentControl as Forms.VerticalTaskPaneUserControl;
          Forms.BPF.DrillThroughActionsDialog dialog = Forms.BPF.DrillThroughActionsDialog.Instance;
          // A visible dialog is closed and Instance is read again, so the dialog initialized below
          // is whatever Instance returns after the close, not the reference held before.
          if (dialog.Visible)
          {
            dialog.Close();
            dialog = Forms.BPF.DrillThroughActionsDialog.Instance;
          }

          dialog.Initialize(dialogTitle, toUrl, taskPane.BackColor);
          dialog.Show();

          return;
        }
      }

      Logging.Logger.Warn(Logging.LoggingCategory.Common, "You are not authorized to run Drill Throughs.");
    }

    /// <summary>
    /// Drills through.
    /// </summary>
    /// <param name="drillThroughToURLId">The drill through URL id.</param>
    public static void DrillThroughToURL(string drillThroughToURLId)
    {
      // A null range makes the lookup use the active cell instead of a given range.
      DrillThroughToURL(drillThroughToURLId, null);
    }

    /// <summary>
    /// Returns true only when the container resolves a report, a tuple and a connection. The out
    /// values are reset first so every return path, including the early one and the exception path,
    /// leaves them defined.
    /// </summary>
    private static bool GetReportTupleAndConnection(IOfficeConnectionContainer ofcc, Range range,
      out ReportManagement.IReport activeReport, out EpmTuple activeTuple, out IConnection connection, out bool requireRefreshFirst)
    {
      activeReport = null;
      activeTuple = null;
      connection = null;
      requireRefreshFirst = false;

      bool getResult = false;
      try
      {
        EPMReportManager activeExcelReportManagerRepository = EPMExcelReportManagerRepository.GetReportManager(ofcc);
        activeReport = activeExcelReportManagerRepository.GetActiveReport();

        // require a refresh first if the sheet's options say to Force Faster Refresh AND the report hasn't been created yet
        if (activeReport != null && (!activeReport.AcrossAxis.HasResultMembers() || !activeReport.DownAxis.HasResultMembers()))
        {
          // The sheet comes from the given range, or from the active workbook's active sheet when
          // no range is given.
          Worksheet currentWorksheet = range != null ? (Worksheet)range.Worksheet : OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet as Worksheet;
          if (currentWorksheet != null)
          {
            EPMExcelSheet resultingWorksheetCache = new EPMExcelSheet(currentWorksheet);
            ReportManagement.SheetOptions sheetOptions = resultingWorksheetCache.GetSheetOptions();
            if (sheetOptions.ForceFasterRefresh)
            {
              requireRefreshFirst = true;
              return false;
            }
          }
        }

        // A null range resolves the report and tuple of the active cell, and a given range
        // resolves its own.
        getResult = range == null 
          ? ofcc.GetActiveCellReportAndTuple(out activeReport, out activeTuple, out connection)
          : ofcc.GetReportAndTuple(range, out activeReport, out activeTuple, out connection);
      }
      catch (Exception exc)
      {
        // On an exception the error is logged and false is returned; requireRefreshFirst keeps
        // whatever value it had reached.
        Logging.LogTraceHelper.Error(Logging.LoggingCategory.AnalyzerOne, exc);
      }

      return getResult;
    }  

    /// <summary>
    /// Drills through.
    /// </summary>
    /// <param name="drillThroughToURLId">The drill through URL id.</param>
    /// <param name="range">Range</param>
    public static void DrillThroughToURL(string drillThroughToURLId, Range range)
    {
      try{
        // Without an active container the command does nothing and shows no message.
        IOfficeConnectionContainer ofcc = OfficeApplicationManager.OfficeApplication.TryGetActiveContainer();

        if (ofcc != null)
        {
          ReportManagement.IReport activeReport;
          EpmTuple activeTuple;
          IConnection connection;
          bool requireRefreshFirst;

          bool getResult = GetReportTupleAndConnection(ofcc, range, out activeReport, out activeTuple, out connection, out requireRefreshFirst);
          
          if (getResult)
          {
            // A connection that is not a BPC10Connection still goes on to the four-argument
            // overload, with a null connection and an empty application ID.
            BPC10Connection activeConnection = connection as BPC10Connection;
            BPC10Application activeApplication = activeConnection != null ? activeConnection.GetActiveApplication() as BPC10Application : null;
            string appId = activeApplication != null ? activeApplication.ID : string.Empty;

            DrillThroughToURL(appId, drillThroughToURLId, activeConnection, activeTuple);
          }
          else if (!Common.FPMXlGlobals.SilentConnect && !FPMXlGlobals.IsOnSilentMode)
          {
            // In silent modes no message is shown. Otherwise the message tells apart a needed
            // first refresh from simply missing cell information.
            if (requireRefreshFirst)
              FPMXLClient.Common.MessageBoxControler.Show(Common.Properties.Resources.Expand_AFirstRefreshRequiredWhenForceBasicWrite, null, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            else
              FPMXLClient.Common.MessageBoxControler.Show(Common.Properties.Resources.DrillThroughToTable_Warning_NoInfo, Common.Properties.Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
          }
        }
      }
      catch (Exception e)
      {
        Logging.LogTraceHelper.Error(Logging.LoggingCategory.AnalyzerOne, e);
      }
    }

    /// <summary>
    /// Update the right-click menu options for Unlock and Lock cells.
    /// </summary>
    public static void UpdateCellLockingState(Range selectedCells)
    {
      // Both flags default to false. Outside the FormattingDisabled plus VisualReport state, or
      // with no range selection, both lock and unlock are reported as unavailable.
      bool hasLockableCells = false;
      bool hasUnlockableCells = false;

      if (AddInState.AddInStateManager.CurrentStateCompliesTo(AddInState.AddInState.FormattingDisabled) && AddInState.AddInStateManager.CurrentStateCompliesTo(AddInState.AddInState.VisualReport))
      {
        if (selectedCells == null)
        {
          // A null argument falls back to the application's current selection.
          selectedCells = OfficeApplicationManager.GetExcelApplication().Selection as Range;
        }

        if (selectedCells != null)
        {
          CheckLockingState(selectedCells, out hasLockableCells, out hasUnlockableCells);
        }
      }

      AddInState.AddInStateManager.UpdateCellLockingState(hasLockableCells, hasUnlockableCells);
    }

    /// <summary>
    /// Specifies if the cells in a range can be locked or unlocked.
    /// </summary>
    public static void CheckLockingState(Range target, out bool hasLockableCells, out bool hasUnlockableCells)
    {
      // Local copies are needed because a lambda cannot capture out parameters. They are copied to
      // the outputs after the walk.
      bool hasLockableCellsLocal = false;
      bool hasUnlockableCellsLocal = false;

      System.Action<ReportManagement.DynamicReport, EpmTupleForDataEntry, Range> checkLockState = (dynReport, dataEntryTuple, range) =>
      {
        // Currently locked cell ?
        bool? locked = dynReport.ReportResults.Data.GetCellLockState(dataEntryTuple.Row, dataEntryTuple.Column);
        // A locked cell counts only as unlockable, and its inputable state is skipped. The flags
        // only ever turn true, so a selection holding one locked cell and one unlocked inputable
        // cell yields both true.
        if (locked == true)
        {
          hasUnlockableCellsLocal = true;
          return;
        }

        //Inputable cell ?
        bool? inputable = dynReport.ReportResults.Data.GetCellInputableState(dataEntryTuple.Row, dataEntryTuple.Column);
        if (inputable == true)
        {
          hasLockableCellsLocal = true;
        }
      };

      // The callback runs once for each cell the walker accepts, so a rejected or oversized
      // selection leaves both outputs false.
      BrowseReportCellsForLockAction(target, checkLockState);

      hasLockableCells = hasLockableCellsLocal;
      hasUnlockableCells = hasUnlockableCellsLocal;
    }

    /// <summary>
    /// Locks or unlocks selected cells.
    /// </summary>
    /// <param name="lockState">Specifies the lock state.</param>
    public static void LockSelectedInputCells(bool lockState)
    {
      // 1 - Modify cells lock state and state of the Task Pane Actions.
      Range target = OfficeApplicationManager.GetExcelApplication().Selection as Range;
      // A selection that is not a range, such as a shape, leaves every lock state unchanged.
      if (target == null)
        return;

      // Ranges that need the locked-cell format are grouped by report identifier, and only for
      // reports whose options have Formatting enabled.
      Dictionary<string, List<Range>> mapReportToRangeToFormat = new Dictionary<string, List<Range>>();

      System.Action<ReportManagement.DynamicReport, EpmTupleForDataEntry, Range> forceCellLockState = (dynReport, dataEntryTuple, range) =>
      {
        bool? inputable = dynReport.ReportResults.Data.GetCellInputableState(dataEntryTuple.Row, dataEntryTuple.Column);
        // Only inputable cells have their lock state forced; any other cell in the selection is
        // skipped without notice.
        if (inputable == true)
        {
          dynReport.ReportResults.Data.ForceCellLockState(lockState, dataEntryTuple.Row, dataEntryTuple.Column);

          if (dynReport.ReportOptions.Formatting)
          {
            List<Range> applicableRanges;
            if (!mapReportToRangeToFormat.TryGetValue(dynReport.ReportIdent, out applicableRanges))
            {
              applicableRanges = new List<Range>();
              mapReportToRangeToFormat.Add(dynReport.ReportIdent, applicableRanges);
            }
            applicableRanges.Add(range);
          }
        }
      };

      BrowseReportCellsForLockAction(target, forceCellLockState);

      // The menu state is set straight from the requested action and not measured again. For
      // example, locking gives (false, true), so only unlock is offered, even when no cell
      // actually changed.
      FPMXLClient.AddInState.AddInStateManager.UpdateCellLockingState(!lockState, lockState);


      // 2 - Update the formatting to the locked cell format
      if (mapReportToRangeToFormat.Count > 0)
      {
        EPMExcelReportManager reportManager = EPMExcelReportManagerRepository.GetEpmExcelReportManager(target.Worksheet) as EPMExcelReportManager;
        ApplyLockFormatting(mapReportToRangeToFormat, reportManager, lockState);
      }
    }

    public static void ActiveRangeProperties()
    {
      ICellPropertiesManager cellPropertiesManager = ContextObject.Get<ICellPropertiesManager>();

      cellPropertiesManager.DisplayCellProperties();
    }

    /// <summary>
    /// Screen updating and events are blocked for the whole pass and unblocked in the finally block
    /// in reverse order. The zoom is set to 100 for the length of the using block.
    /// </summary>
    private static void ApplyLockFormatting(Dictionary<string, List<Range>> mapReportToRangeToFormat, EPMExcelReportManager excelReportManager,bool lockState)
    {
      Persistence.BlockScreenUpdate bsu = new Persistence.BlockScreenUpdate(OfficeApplicationManager.GetExcelApplication());
      ReportManagement.BlockEvents be = new ReportManagement.BlockEvents();
      try 
      { 
        bsu.Block();
        be.Block();

        ExcelZoomManager zoom = new ExcelZoomManager(OfficeApplicationManager.GetExcelApplication());
        using (zoom.SetZoomTo100())
        {
          foreach (KeyValuePair<string, List<Range>> report in mapReportToRangeToFormat)
          {
            ExcelReportInformationToFormat info = excelReportManager.GetReportInformationToFormat(report.Key);
            // Only reports whose intelligent formatting uses a locked-cell style are reformatted;
            // the others keep their current look.
            if (info != null && info.IntelligentFormatting != null && info.IntelligentFormatting.IsUsingLockedCell)
            {
              if (lockState)
              {
                Range rowLock = info.IntelligentFormatting.RowLockedCellRange, colLock = info.IntelligentFormatting.ColumnLockedCellRange;

                // Of the two locked-cell ranges, the one for the priority axis is applied second.
                // Where both formats touch the same cell, the priority axis's formatting therefore
                // comes after the other.
                if (info.IntelligentFormatting.IsRowPriorityOnFormattingByMember)
                {
                  // Do the row range last
                  if (colLock != null)
                  {
                    info.IntelligentFormatting.UseRangeFormatting(report.Value, colLock);
                  }

                  if (rowLock != null)
                  {
                    info.IntelligentFormatting.UseRangeFormatting(report.Value, rowLock);
                  }
                }
                else
                {
                  // Do the column range last
                  if (rowLock != null)
                  {
                    info.IntelligentFormatting.UseRangeFormatting(report.Value, rowLock);
                  }

                  if (colLock != null)
                  {
                    info.IntelligentFormatting.UseRangeFormatting(report.Value, colLock);
                  }
                }
              }
              else
              {
                // Unlocking does not use the locked-cell ranges; it reapplies the report's normal
                // data-member formatting to the report.
                excelReportManager.FormatCellDataMembers(report.Key, info);
              }
            }
          }
        }
      }
      finally 
      {
        be.Unblock();
        bsu.Unblock();
      }       
    }

    /// <summary>
    /// The walk runs only when the sheet has a lockable report and the target has fewer than 100
    /// cells. For example, A1:J10 is 100 cells and is ignored, while A1:I11 is 99 cells and each
    /// cell is visited.
    /// </summary>
    private static void BrowseReportCellsForLockAction(Range target, System.Action<ReportManagement.DynamicReport, EpmTupleForDataEntry, Range> tupleAction)
    {
      if (target == null)
        return;

      EPMExcelReportManager excelReportManager = (EPMExcelReportManager)EPMExcelReportManagerRepository.GetReportManager(target.Worksheet);
      if (excelReportManager == null || !excelReportManager.HasLockeableReport())
      {
        return;
      }

      if (target.Count < 100)
      {
        // Walking Areas and then Cells covers selections made of several separate blocks.
        foreach (Range currentRange in target.Areas)
        {
          foreach (Range smallerRange in currentRange.Cells)
          {
            ReportManagement.IReport report;
            EpmTuple tuple;
            excelReportManager.GetReportAndTuple(smallerRange, out report, out tuple);

            // A cell reaches the callback only if its report's application supports locking, its
            // tuple is a data-entry tuple and its report is a DynamicReport with loaded results
            // data.
            if (tuple != null && report != null && report.OlapApplication.CanLocking)
            {
              EpmTupleForDataEntry dataEntryTuple = tuple as EpmTupleForDataEntry;
              ReportManagement.DynamicReport dynReport = report as ReportManagement.DynamicReport;
              if (dataEntryTuple != null && dynReport != null && dynReport.ReportResults != null && dynReport.ReportResults.Data != null)
              {
                tupleAction(dynReport, dataEntryTuple, smallerRange);
              }
            }
          }
        }
      }
    }

    #region Change query access mode

    /// <summary>
    /// Applications are refreshed only when the access mode actually changed. Messages are joined
    /// one per line into a single warning box. Connection listeners and the lock menu state are
    /// updated in every case, with the lock state taken from the current selection.
    /// </summary>
    private static void OnChangeQueryAccessModeCompleted(bool accessModeChanged, List<OlapUtilities.IOlapApplication> applications, List<string> messages)
    {
      if (accessModeChanged)
      {
        RefreshApplicationsReportsAndFormulas(applications, false);
      }

      // not giving check result in silent mode
      if (!FPMXLClient.Common.FPMXlGlobals.SilentConnect
        && !FPMXlGlobals.IsOnSilentMode
        && messages != null
        && messages.Count > 0)
      {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        messages.ForEach(m => sb.AppendLine(m));
        System.Windows.Forms.MessageBox.Show(sb.ToString(), FPMXLClient.Common.Properties.Resources.IDSE_ERR_TITLE_MESSAGE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }

      ConnectionManager.OnConnectedConnectionsChanged();
      UpdateCellLockingState(null);
    }

    /// <summary>
    /// Changes the query access mode for the specified query, using the specified alias.
    /// </summary>
    /// <param name="queryAlias">The query alias.</param>
    /// <param name="readOnly">if set to <c>true</c> [read only].</param>
    /// <returns>
    ///   <c>true</c> in case of success, <c>false</c> otherwise.
    /// </returns>
    public static bool ChangeAccessModeForQuery(string queryAlias, bool readOnly)
    {
      // The trace is disposed in the outer finally block, so it also closes on the early return of
      // the result.
      Logging.PerformanceTrace trace = Logging.PerformanceTrace.StartMethodTrace(Logging.LevelLog.Verbose, "ChangeAccessModeForQuery");
      try
      {
        // The cursor in place before the wait cursor is restored in the inner finally block,
        // whether or not the change succeeds.
        Cursor cursor = Cursor.Current;
        try
        {
          System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

          FPMXLClient.OlapUtilities.Interface.IVariableContainer variableContainer = FunctionUtils.GetVariableContainer(queryAlias);
          if (variableContainer == null)
          {
            // An unknown alias and a connection that is not planning-enabled both become
            // ArgumentExceptions, which the catch below logs, shows when not in a silent mode, and
            // turns into a false result.
            throw new ArgumentException(string.Format("The Query Alias '{0}' is invalid.", queryAlias));
          }

          string applicationName = variableContainer.ApplicationName;
          IConnection connection = FunctionUtils.GetQueryConnectionFromVariableContainer(variableContainer);

          FPMXLClient.Connection.Interface.IPlanningFunctionConnection pfConnection = connection as FPMXLClient.Connection.Interface.IPlanningFunctionConnection;
          if (pfConnection == null)
          {
            throw new ArgumentException("A Planning-Enabled connection is expected.");
          }

          var app = connection.GetApplication(applicationName);

          List<string> messages = new List<string>();
          // The connection fills messages during the change, and those messages are shown
          // afterwards by the completion handler.
          bool accessModeChanged  = pfConnection.ChangeQueryAccessMode(app, readOnly, messages);
          OnChangeQueryAccessModeCompleted(accessModeChanged, new List<OlapUtilities.IOlapApplication>() { app }, messages);

          return accessModeChanged;

        }
        catch (Exception exc)
        {
          Logging.LogTraceHelper.Error(Logging.LoggingCategory.AnalyzerOne, exc);
          if (!Common.FPMXlGlobals.SilentConnect && !FPMXlGlobals.IsOnSilentMode)
          {
            UILayer.ErrorMessageHelper.ShowErrorDialog(FPMXLClient.Common.SeverityIcon.Error, exc);
          }
        }
        finally
        {
          Cursor.Current = cursor;
        }

        // This line is reached only after an exception, because the success path has already
        // returned.
        return false;

      }
      finally
      {
        if (trace != null)
        {
          ((IDisposable)trace).Dispose();
        }
      }
    }

    /// <summary>
    /// Changes the query access mode for all queries of the same provider than the query connection provider.
    /// </summary>
    /// <param name="readOnly">if set to <c>true</c> [read only].</param>
    public static void ChangeAccessModeForAllQueries(bool readOnly)
    {
      Logging.PerformanceTrace trace = Logging.PerformanceTrace.StartMethodTrace(Logging.LevelLog.Verbose, "ChangeAccessModeForAllQueries");
      try
      {
        Cursor cursor = Cursor.Current;
        try
        {
          System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

          List<string> messages = new List<string>();
          bool accessModeChanged = false;

          // The applications and messages lists are shared by every planning connection.
          // accessModeChanged becomes true if any single connection reports a change, and then all
          // collected applications are refreshed.
          List<OlapUtilities.IOlapApplication> applications = new List<OlapUtilities.IOlapApplication>();
          foreach (KeyValuePair<ConnectionDescriptor, IConnection> cnx in ConnectionManager.GetAllInitializedConnections())
          {
              // Only connections of the Planning class are asked; all other initialized
              // connections are left unchanged.
              if (cnx.Key.ConnClass == ConnectionClass.Planning)
              {
                  Connection.Interface.IPlanningFunctionConnection pfConnection = cnx.Value as Connection.Interface.IPlanningFunctionConnection;
                  if (pfConnection != null && pfConnection.ChangeAccessModeForAllQueries(readOnly, applications, messages))
                  {
                      accessModeChanged = true;
                  }
              }
          }
          OnChangeQueryAccessModeCompleted(accessModeChanged, applications, messages);
        }
        catch (Exception exc)
        {
          Logging.LogTraceHelper.Error(Logging.LoggingCategory.AnalyzerOne, exc);
          // Errors here are logged and shown in a dialog without checking the silent-mode flags.
          UILayer.ErrorMessageHelper.ShowErrorDialog(FPMXLClient.Common.SeverityIcon.Error, exc);
        }
        finally
        {
          Cursor.Current = cursor;
        }

      }
      finally
      {
        if (trace != null)
        {
          ((IDisposable)trace).Dispose();
        }
      }
    }

    #endregion


  }
}
