/*
 * Runs add-in commands against the active Excel workbook and its reports. It refreshes the reports
 * bound to one connection while workbook and sheet protection is lifted, and it unloads one
 * application or disconnects a whole connection, then re-selects an active connection. It also
 * deletes orphaned controls, converts a local member into a custom member, sorts a report by
 * member metadata or by column values, and locks, unlocks or hides the selected cells. Both sort
 * paths overwrite the report's sorting lists, call RewriteReports, and put the saved lists back in
 * a finally block. The temporary sort settings therefore apply only to that rewrite.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using BusinessObjects.DSWS.Session;
using FPMXLClient.ReportManagement;
using FPMXLClient.Context;
using FPMXLClient.Logging;
using FPMXLClient.OlapUtilities;
using FPMXLClient.Common;
using FPMXLClient.Office;
using FPMXLClient.OlapUtilities.Interface;
using FPMXLClient.OlapUtilities.Variables;
using FPMXLClient.Persistence;
using FPMXLClient.UILayer;
using FPMXLClient.Connection;
using Application = Microsoft.Office.Interop.Excel.Application;
using Axis = FPMXLClient.ReportManagement.Axis;
using FPMXLClient.BOEIntegration;
using FPMXLClient.XLServices;

namespace FPMXLClient
{
    internal static partial class AddIn
    {    
        /// <summary>
        /// Walks every connection container and refreshes each connected report whose
        /// ConnectionDescriptor equals the one of the given connection. The active workbook is
        /// unlocked at most once, at the first container that has matching reports, and stays
        /// unlocked until all containers are done. Each container's worksheet is unlocked just for
        /// its own refresh. Both locks are restored in finally blocks, so protection comes back
        /// even when a RefreshReport call throws.
        /// </summary>
        public static void RefreshDatas(IConnection connection)
        {
            // The workbook is read once before the loop, so this one workbook is the one unlocked
            // and relocked for every container.
            Workbook activeWorkbook = OfficeApplicationManager.GetExcelApplication().ActiveWorkbook;
            // Stays null until some container has matching reports. If none match, the outer
            // finally does not lock a workbook that was never unlocked.
            EPMExcelLockHelper workbookLockHelper = null;
            try
            {
                List<IOfficeConnectionContainer> allContainers = OfficeApplicationManager.OfficeApplication.GetConnectionContainerList(false, false);
                foreach (IOfficeConnectionContainer conatiner in allContainers)
                {
                    EPMReportManager reportManager = EPMExcelReportManagerRepository.GetReportManager(conatiner);
                    List<IDynamicReport> allReports = reportManager.ConnectedReports;
                    // Where is lazy, so the descriptor filter is evaluated again by the emptiness
                    // test and by the refresh loop below.
                    IEnumerable<IDynamicReport> reports = allReports.Where<IDynamicReport>(c => c.ConnectionDescriptor.Equals(connection.ConnectionDescriptor));
                    // Declared inside the loop so each container relocks only the sheet it
                    // unlocked itself.
                    EPMExcelLockHelper worksheetLockHelper = null;
                    try
                    {
                        if (reports.IsNullOrEmpty() == false)
                        {
                            // Guards against unlocking the workbook a second time when several
                            // containers have reports on this connection.
                            if (workbookLockHelper == null)
                            {
                                workbookLockHelper = new EPMExcelLockHelper(activeWorkbook);
                                workbookLockHelper.Unlock();
                            }
                            // A container whose document is not a Worksheet gets no sheet unlock;
                            // its reports are refreshed under the workbook unlock alone.
                            Worksheet currentWorksheet = conatiner.GetOfficeDocument() as Worksheet;
                            if (currentWorksheet != null)
                            {
                                worksheetLockHelper = new EPMExcelLockHelper(currentWorksheet);
                                worksheetLockHelper.Unlock(currentWorksheet);
                            }
                        }
                        // With an empty filter result this loop does nothing, and neither helper
                        // is created for the container.
                        foreach (IDynamicReport report in reports)
                        {
                            reportManager.RefreshReport(report);
                        }
                    }
                    finally
                    {
                        // Relocks the sheet before the next container is handled, even if a
                        // refresh failed.
                        if (worksheetLockHelper != null)
                        { 
                            worksheetLockHelper.Lock();
                        }
                    }
                }
            }
            finally
            {
                if (workbookLockHelper != null)
                {
                    workbookLockHelper.Lock();
                }
            }
        }

        /// <summary>
        /// Returns whether the application named by the descriptor may be unloaded while the given
        /// container is active. When either argument is null it returns true. Otherwise it refuses
        /// in two cases: when the container's stored default descriptor names the same application,
        /// and when one of the container's connected reports uses an equal descriptor and has that
        /// application name. On refusal it warns the user only when neither silent flag is set, but
        /// it returns false in every refusal case.
        /// </summary>
        private static bool CanUnloadApplication(ConnectionDescriptor connectionDescriptor, IOfficeConnectionContainer activeContainer)
        {
            // Application not loaded
            if (connectionDescriptor == null || activeContainer == null)
            {
                return true;
            }
            string applicationToUnload = connectionDescriptor.GetApplicationName();
            // The stored default is checked first; if it matches, the report scan below is
            // skipped.
            ConnectionDescriptor connDescriptorStored = activeContainer.GetStoredDefaultConnectionDescriptor();
            bool canUnload = true;

            // Unloading not alloweded if default connectin descriptor is using the app to unload
            if (connDescriptorStored != null && connDescriptorStored.GetApplicationName() == applicationToUnload)
            {
                canUnload = false;
            }
            else
            {
                EPMReportManager reportManager = EPMExcelReportManagerRepository.GetReportManager(activeContainer);
               
                List<IDynamicReport> allReports = reportManager.GetAllConnectedReports();
                // Reports are matched by full descriptor equality first, and only then by
                // ApplicationName. A report on another connection with the same application name
                // does not block the unload.
                List<IDynamicReport> connectedReports = allReports.Where(r => r.ConnectionDescriptor.Equals(connectionDescriptor)).ToList();

                if (connectedReports != null && connectedReports.Count > 0)
                {
                    // Unloading not allowed if active report is on the app to unload
                    if (connectedReports.Any(r => ((IReport)r).ApplicationName == applicationToUnload))
                    {
                        canUnload = false;
                    }
                }
            }

            // In case of error and not in silent mode, display message explaning why application can't be unloaded
            if (canUnload == false)
            {
                if (FPMXlGlobals.SilentConnect == false && FPMXlGlobals.IsOnSilentMode == false)
                {
                    // The descriptor type picks the wording: one resource for a query and another
                    // for an application.
                    string errorMessage = connectionDescriptor.IsFireFly() ? Common.Properties.Resources.ImpossibleToUnloadDefaultQuery : Common.Properties.Resources.ImpossibleToUnloadDefaultApplication;
                    string appName = applicationToUnload;
                    if (connectionDescriptor.IsFireFly())
                    {
                        // For a query, the fully qualified name is turned into a variables ID so
                        // that the friendlier QueryDisplayName can be shown. If no variable
                        // container is found, the raw application name is kept.
                        string queryID = FireflyConnectionHelper.GetVariablesIdFromFullyQualifiedQueryName(appName);
                        IVariableContainer container = VariableContainerList.Instance.GetVariableContainer(queryID);
                        if (container != null)
                        {
                            appName = container.QueryDisplayName;
                        }
                    }
                    // appName is the single format argument passed into the chosen resource text.
                    string finalMessageErr = string.Format(errorMessage, appName);
                    MessageBoxControler.Show(finalMessageErr, Common.Properties.Resources.IDSE_ERR_TITLE_MESSAGE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Calls the main overload with forceDisconnectAppset false. The whole connection is then
        /// dropped only when it serves a single application.
        /// </summary>
        public static void UnloadApplication(ConnectionDescriptor connectionDescriptor)
        {
            UnloadApplication(connectionDescriptor, false);
        }

        /// <summary>
        /// Unloads one application, or disconnects its whole connection, and then picks a new
        /// active connection for the active container. Nothing happens when no connection exists
        /// for the descriptor. A partial unload is blocked by CanUnloadApplication. Disconnecting
        /// the last initialized connection logs off instead.
        /// </summary>
        public static void UnloadApplication(ConnectionDescriptor connectionDescriptor, bool forceDisconnectAppset )
        {
            IConnection connectionToUnload = ConnectionManager.TryGetConnection(connectionDescriptor);

            string applicationToUnload = connectionDescriptor.GetApplicationName();

            if (connectionToUnload != null)
            {
                var allApps = connectionToUnload.GetApplicationList();
                // Example: with 3 applications and force false, only the named application is
                // unloaded. With 1 application the whole connection is disconnected whatever the
                // flag says, since unloading its only application would leave it empty.
                bool disconnectAppset = allApps.Count == 1 ? true : forceDisconnectAppset;

                IOfficeConnectionContainer activeContainer = OfficeApplicationManager.OfficeApplication.TryGetActiveContainer();

                // If user try to disconect application and this application is loaded in report active, application can't be disconnected
                if (disconnectAppset == false && activeContainer != null)
                {
                    // The check runs only for a partial unload with an active container; a full
                    // disconnect skips it.
                    if (CanUnloadApplication(connectionDescriptor, activeContainer) == false)
                    {
                        return;
                    }
                }

                // Logoff returns before the try block, so this path skips the garbage collection
                // in the finally below.
                if (disconnectAppset && ConnectionManager.GetAllInitializedConnections().Count == 1)
                {
                    //cannot remove the last application so we logoff
                    Logoff();
                    return;
                }

                try
                {
                    // A full disconnect clears every default tuple of the connection. A partial
                    // unload clears only the tuples of the unloaded application.
                    if (disconnectAppset)
                    {
                        ConnectionManager.Disconnect(connectionDescriptor);
                        DefaultTupleList.Clear(connectionToUnload);
                    }
                    else
                    {
                        ConnectionManager.UnloadApplication(connectionDescriptor);
                        DefaultTupleList.Clear(connectionToUnload, applicationToUnload);
                    }
                    // Reset inactive connection
                    if ((activeContainer != null) && (!FormattingSheet.IsAFormattingSheet(activeContainer)))
                    {
                        // Stays null when there is an active report slot but GetActiveReport
                        // returns nothing. In that case no connection is made active, but the
                        // report-changed notification below still runs.
                        ConnectionDescriptor connDescriptor = null;
                        // Refresh application and dimensions libraries for the new active connection if there is any active report
                        EPMReportManager rptManager = EPMExcelReportManagerRepository.GetReportManager(activeContainer);
                        if (rptManager.HasAnActiveReport())
                        {
                            IDynamicReport report = rptManager.GetActiveReport();
                            if (report != null)
                            {
                                // The application name is set on a clone, so the descriptor held
                                // by the report keeps its own value.
                                connDescriptor = report.ConnectionDescriptor.Clone() as ConnectionDescriptor;
                                connDescriptor.SetApplicationName(report.ApplicationName);
                            }
                        }
                        else
                        {
                            connDescriptor = activeContainer.GetDefaultConnectionDescriptor();
                        }
                        if (connDescriptor != null)
                        {
                            // If no connection is returned, the descriptor is still made the
                            // active one; only the active application name is not set.
                            IConnection conn = ConnectionManager.GetConnection(connDescriptor);
                            if (conn != null)
                            {
                                conn.SetActiveApplicationName(connDescriptor.GetApplicationName());
                            }
                            ConnectionManager.SetActiveConnectionDescriptor(connDescriptor);
                        }
                        // Raised with the current active report ID so that the workbook reacts to
                        // the new active connection.
                        EPMExcelReportManagerRepository.ActiveReportChanged(activeContainer.GetOfficeDocument(), OfficeApplicationManager.ActiveReportID, true);
                    }
                }
                finally
                {
                    // Runs on every path past the try, including exceptions. The first collect
                    // queues finalizers, the wait lets them run, and the second collect reclaims
                    // what those finalizers released. This matters for COM interop wrappers around
                    // Excel objects.
                    System.GC.Collect();
                    System.GC.WaitForPendingFinalizers();
                    System.GC.Collect();
                }
            }
        }

        // EPM edit : delete orphan textboxes and report name labels
        public static void CleanOrphanEPMControls(List<OLEObject> toBeTested)
        {
            // Deletes the OLE objects that IsAnOrphanEPMControl flags, from the given list.
            // Candidates are collected first and deleted in a second pass, so no object is removed
            // while the others are still being tested. A failed delete is logged and skipped; the
            // logged count holds only the successful deletes. A null or empty list returns before
            // any work.
            using (PerformanceTrace perfTrace = PerformanceTrace.StartMethodTrace("CleanOrphanEPMControls"))
            {
                if (toBeTested == null || toBeTested.Count <= 0)
                {
                    return;
                }


                List<OLEObject> theOrphanedObjects = new List<OLEObject>();
                foreach (var objToTest in toBeTested)
                {
                    if (IsAnOrphanEPMControl(objToTest))
                    {
                        theOrphanedObjects.Add(objToTest);
                    }
                }
                int nbObjectToBeDeleted = 0;
                foreach (var objToBeDeleted in theOrphanedObjects)
                {
                    try
                    {
                        objToBeDeleted.Delete();
                        // Incremented after Delete returns, so an object whose delete threw is not
                        // counted.
                        nbObjectToBeDeleted++;
                    }
                    catch (Exception ex)
                    {
                        LogTraceHelper.Error(LoggingCategory.AnalyzerOneExcelEvents, "Can't delete orphan TextBox", ex);
                    }
                }

                Logger.Info(LoggingCategory.AnalyzerOne, string.Format("{0} orphan textboxes objects deleted in the workbook", nbObjectToBeDeleted));
            }
        }

        /// <summary>
        /// Converts a local member of the active report into a custom member and returns whether
        /// the conversion succeeded. It picks both the member and the target cell from the active
        /// cell. When the cell maps to exactly one local member that ends a result tuple on an
        /// axis, the target cell is moved to the data edge of that axis. Otherwise it falls back to
        /// the active cell and the first local member of its tuple. Screen updating is blocked only
        /// around the conversion and is unblocked in finally on every path, including the early
        /// returns.
        /// </summary>
        public static bool ConvertToCustomMember()
        {
            BlockScreenUpdate screenUpdateBlocker = new BlockScreenUpdate(OfficeApplicationManager.GetExcelApplication());

            try
            {
                Application app = OfficeApplicationManager.GetExcelApplication();
                
                Range activeCell = app.ActiveCell;
                Range cellToConvert = null;
                LocalMember memberToConvert = null;
                IOfficeConnectionContainer container = OfficeApplicationManager.OfficeApplication.GetActiveContainer();
                EPMReportManager repoDocument = EPMExcelReportManagerRepository.GetReportManager(container);
                EpmTuple selectedTuple;
                IReport activeCellReport;
                IConnection connection;
                // -1 means no target cell has been forced. Both values must be 0 or more for the
                // forced cell to be used.
                int rowForCustomMember = -1;
                int columnForCustomMember = -1;

                IDynamicReport report = repoDocument.GetActiveReport();
                // A report needs result members on both axes; otherwise there is nothing to
                // convert and false is returned without a message.
                if (report == null || !report.DownAxis.HasResultMembers() || !report.AcrossAxis.HasResultMembers())
                {
                    return false;
                }

                HashSet<Member> selectedColumnAndRowMembers = EPMExcelHelper.GetMembers(report, activeCell);
                // The forced-cell path needs exactly one member under the active cell; zero or
                // several fall through to the tuple path.
                if(selectedColumnAndRowMembers!= null && selectedColumnAndRowMembers.Count == 1)
                {
                    memberToConvert = selectedColumnAndRowMembers.First() as LocalMember;
                    if (memberToConvert != null)
                    {
                        // A null result means the member could not be placed on either axis, so no
                        // target cell is forced.
                        bool? isMemberOnAcrossAxis = report.IsMemberOnAcrossAxis(activeCell, memberToConvert);
                        if (isMemberOnAcrossAxis != null)
                        {
                            Axis axisToUse = isMemberOnAcrossAxis.Value ? report.AcrossAxis : report.DownAxis;

                            // The loop does not stop at the first match. Every match assigns the
                            // same row and column, because these depend only on the axis and the
                            // active cell.
                            for (int i = 0; i < axisToUse.ResultMembers.Count; i++)
                            {
                                if (axisToUse.ResultMembers[i].AxisTupleMembers.Last() == memberToConvert)
                                {
                                    if (axisToUse.IsDownAxis)
                                    {
                                        // If the member user wants to convert is the last one of the down axis, can force target cell
                                        rowForCustomMember = activeCell.Row;
                                        // Down-axis case: keeps the active row and moves to the
                                        // left data column. Example: active cell at row 12 with
                                        // GetDataLeft 3 gives target (12, 3).
                                        columnForCustomMember = EPMExcelHelper.GetDataLeft(report);
                                    }
                                    else
                                    {
                                        // If the member user wants to convert is the last one of the across axis, can force target cell
                                        rowForCustomMember = EPMExcelHelper.GetDataUp(report);
                                        // Across-axis case: keeps the active column and uses the
                                        // top data row, mirroring the down-axis branch.
                                        columnForCustomMember = activeCell.Column;
                                    }
                                }
                            }
                        }
                    }
                }
                if (memberToConvert != null && rowForCustomMember >= 0 && columnForCustomMember >= 0)
                {
                    Cell cellForCustomMember = new Cell(rowForCustomMember, columnForCustomMember);
                    cellToConvert = cellForCustomMember.GetRange(activeCell.Worksheet as Worksheet);
                }
                else if (container.GetActiveCellReportAndTuple(out activeCellReport, out selectedTuple, out connection))
                {
                    // Retrieves the reference tuple (the column tuple in fact)
                    memberToConvert = selectedTuple.FirstOrDefault(p => p.MemberGeneralType == MemberGeneralType.LocalMember) as LocalMember;
                    cellToConvert = activeCell;
                }
                // Blocked only now, so the detection steps above run with screen updating as it
                // was.
                screenUpdateBlocker.Block();
                if (!ConvertLocalMemberToCustomMember(cellToConvert, memberToConvert, report))
                {
                    MessageBoxControler.Show(Common.Properties.Resources.IDS_ADDIN_CONVERTTOCUSTOMMEMBER_ERROR, Common.Properties.Resources.Error, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return false;
                }
                Worksheet worksheet = (Worksheet)app.ActiveSheet;
                // Tells the workbook that the active report changed so that views reflect the new
                // custom member.
                EPMExcelReportManagerRepository.ActiveReportChanged(worksheet, OfficeApplicationManager.ActiveReportID, true);
                return true;
            }
            catch (AlreadyExistingCustomMemberException ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneEVFunctions, ex);
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Critical, Common.Properties.Resources.CustomMemberAlreadyExists, ex.CustomMemberID);
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneEVFunctions, ex);
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Critical, Common.Properties.Resources.IDS_ADDIN_CONVERTTOCUSTOMMEMBER_ERROR, ex);
            }
            finally
            {
                screenUpdateBlocker.Unblock();
            }

            return false;
        }
        
        /// <summary>
        /// Sorts the active report in ascending or descending order. When the active cell's formula
        /// parses as an analyzer function, it sorts by the metadata of that member's dimension.
        /// When it does not parse, it sorts by the values of the cell's column through
        /// EPMSortColumnData. The report's sorting settings are changed only for one RewriteReports
        /// call and restored in finally. Any exception is logged and gives false.
        /// </summary>
        public static bool EPMSort(bool ascending)
        {
            try
            {
                if (OfficeApplicationManager.GetExcelApplication() == null)
                {
                    return false;
                }

                // Default mode
                IDynamicReport report = null;
                Dimension actionDimension = null;
                Hierarchy actionHierarchy = null;

                Range cell = OfficeApplicationManager.GetExcelApplication().ActiveCell as Range;
                // A null parse result, not an exception, is what switches to column-value sorting.
                FormulaParams formulaParams = FormulaParams.ParseAnalyzerFunction(cell.Worksheet as _Worksheet, cell.Formula as string, null);
                if (formulaParams != null)
                {
                    List<string> reportIdentList = formulaParams.GetReportIdentList();
                    if (reportIdentList != null && reportIdentList.Count > 0)
                    {
                        // Only the first report identifier in the formula is used. If the formula
                        // lists none, report stays null and the check below returns false.
                        report = EPMExcelReportManagerRepository.GetReportManager(cell.Worksheet).LoadReport(reportIdentList[0]);
                        Member currMember = report.OlapApplication.GetMemberInfo(formulaParams.fullName, report.OfficeDocument);
                        actionDimension = currMember.Dimension;
                        actionHierarchy = currMember.Hierarchy;
                    }
                }
                else
                {
                    // Trying sorting by column
                    return EPMSortColumnData(ascending);
                }

                // With report null, both action fields are also null, so this returns false. A
                // loaded report always passes on to the refresh check.
                if ((report == null) && ((actionDimension == null) || (actionHierarchy == null)))
                {
                    return false;
                }

                // The sort is skipped, returning false, when HasRefreshRepport reports false for
                // the report.
                if (!EPMReportManager.HasRefreshRepport(report))
                {
                    return false;
                }

                bool removeSortingInfo = false;
                // The lists themselves are kept, not copies, and are reassigned in finally. The
                // axes get new list objects from GetNewMetaDataSortingInfo, so the saved lists are
                // not changed.
                List<MetaDataSortingInfo> backupDownMetaDataSortingInfos = report.DownAxis.MetaDataSortingInfos;
                List<MetaDataSortingInfo> backupAcrossMetaDataSortingInfos = report.AcrossAxis.MetaDataSortingInfos;
                try
                {
                    // Remove sortingInfos to have original tuples
                    if (report.HasSorting)
                    {
                        // The flag is restored in finally only when this code turned it off, so a
                        // report that had no sorting is not switched on.
                        report.SortingInfo.UseSortingInfo = false;
                        removeSortingInfo = true;
                    }

                    report.DownAxis.MetaDataSortingInfos = GetNewMetaDataSortingInfo(report.DownAxis, actionDimension, actionHierarchy, ascending);
                    report.AcrossAxis.MetaDataSortingInfos = GetNewMetaDataSortingInfo(report.AcrossAxis, actionDimension, actionHierarchy, ascending);
                    // Runs with the temporary metadata lists in place. If it throws, finally still
                    // restores the lists and the flag, and the outer catch returns false.
                    RewriteReports(true);
                    return true;
                }
                finally
                {
                    if (removeSortingInfo)
                    {
                        report.SortingInfo.UseSortingInfo = true;
                    }
                    report.DownAxis.MetaDataSortingInfos = backupDownMetaDataSortingInfos;
                    report.AcrossAxis.MetaDataSortingInfos = backupAcrossMetaDataSortingInfos;
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneEVFunctions, ex);
            }
            return false;
        }

        /// <summary>
        /// Builds the metadata sorting list for one axis, with one entry per used dimension. The
        /// axis is affected when its hierarchies include the action hierarchy, or, if the
        /// application can mix hierarchy members, when its dimensions include the action dimension.
        /// Otherwise the axis's current list is returned unchanged.
        /// </summary>
        private static List<MetaDataSortingInfo> GetNewMetaDataSortingInfo(Axis axis, Dimension actionDimension, Hierarchy actionHierarchy, bool ascending)
        {
            List<Dimension> allUsedDimensions = axis.GetDimensionsUsed(true);
            List<Hierarchy> allHierarchiesUsed = axis.GetHierarchiesUsed(true);
            List<MetaDataSortingInfo> metaDataSortingInfos = new List<MetaDataSortingInfo>();
            if ((axis.Report.OlapApplication.CanMixHierarchyMembers && allUsedDimensions.Contains(actionDimension)) || allHierarchiesUsed.Contains(actionHierarchy))
            {
                // When the existing list lines up one-to-one with the used dimensions, untouched
                // dimensions keep their entries by index. Example: dimensions [A, B, C], action B
                // descending gives [old A, new B Descending, old C].
                if (allUsedDimensions.Count == axis.MetaDataSortingInfos.Count)
                {
                    int indexDim = 0;
                    foreach (Dimension dim in allUsedDimensions)
                    {
                        if (dim == actionDimension)
                        {
                            MetaDataSortingInfo metaDataSortingInfo = new MetaDataSortingInfo(actionDimension);
                            metaDataSortingInfos.Add(metaDataSortingInfo);
                            if (ascending)
                            {
                                metaDataSortingInfo.Mode = MetaDataSortingMode.Ascending;
                            }
                            else
                            {
                                metaDataSortingInfo.Mode = MetaDataSortingMode.Descending;
                            }
                            metaDataSortingInfo.UseMetaDataSortingInfo = true;
                        }
                        else
                        {
                            // indexDim follows the position in allUsedDimensions, so the copied
                            // entry belongs to the same dimension slot.
                            metaDataSortingInfos.Add(axis.MetaDataSortingInfos[indexDim]);
                        }
                        indexDim++;
                    }
                }
                else
                {
                    // When the counts differ, old entries cannot be matched to dimensions, so
                    // every other slot becomes null. Example: [A, B, C] with action B gives [null,
                    // new B, null].
                    foreach (Dimension dim in allUsedDimensions)
                    {
                        if (actionDimension == dim)
                        {
                            MetaDataSortingInfo metaDataSortingInfo = new MetaDataSortingInfo(actionDimension);
                            metaDataSortingInfos.Add(metaDataSortingInfo);
                            if (ascending)
                            {
                                metaDataSortingInfo.Mode = MetaDataSortingMode.Ascending;
                            }
                            else
                            {
                                metaDataSortingInfo.Mode = MetaDataSortingMode.Descending;
                            }
                            metaDataSortingInfo.UseMetaDataSortingInfo = true;
                        }
                        else
                        {
                            metaDataSortingInfos.Add(null);
                        }
                    }
                }
                // If the axis qualified through its hierarchy but none of its used dimensions is
                // the action dimension, no new entry is created and the list holds only copied or
                // null slots.
                return metaDataSortingInfos;
            }
            return axis.MetaDataSortingInfos;
        }
        
        /// <summary>
        /// Sorts the report under the active cell by the values of that cell's column. Metadata
        /// sorting is turned off on both axes by filling them with one null per used dimension. A
        /// single-level SortingInfo then holds the column tuple and one value-sorting mode. All
        /// three saved settings are restored after RewriteReports. Reports that are not
        /// DynamicReport, and cells without a report tuple, return false.
        /// </summary>
        private static bool EPMSortColumnData(bool ascending)
        {
            try
            {
                if (OfficeApplicationManager.GetExcelApplication() == null)
                {
                    return false;
                }

                Range cell = OfficeApplicationManager.GetExcelApplication().ActiveCell as Range;

                EPMExcelReportManager repoDocument = EPMExcelReportManagerRepository.GetReportManager(OfficeApplicationManager.OfficeApplication.GetActiveContainer()) as EPMExcelReportManager; ;

                IReport report;
                EpmTuple activeTuple;
                // Fails when the cell is not inside a report; the report and tuple are used only
                // when this returns true.
                if (!repoDocument.GetReportAndTuple(cell, out report, out activeTuple))
                {
                    return false;
                }

                List<Member> columnTuple;
                if (report is DynamicReport)
                {
                    DynamicReport dynReport = report as DynamicReport;
                    // Built from the active cell's tuple, so the sort key is the column the cell
                    // sits in.
                    columnTuple = GetColumnTuple(dynReport, activeTuple);

                    List<MetaDataSortingInfo> backupDownMetaDataSortingInfos = dynReport.DownAxis.MetaDataSortingInfos;
                    List<MetaDataSortingInfo> backupAcrossMetaDataSortingInfos = dynReport.AcrossAxis.MetaDataSortingInfos;
                    // The SortingInfo object is swapped out whole rather than edited, so restoring
                    // the saved reference brings back the earlier settings exactly.
                    SortingInfo backupSortingInfo = dynReport.SortingInfo;
                    try
                    {
                        dynReport.DownAxis.MetaDataSortingInfos = new List<MetaDataSortingInfo>();
                        dynReport.AcrossAxis.MetaDataSortingInfos = new List<MetaDataSortingInfo>();
                        // One null per used dimension keeps the list length in line with the axis
                        // dimensions while giving no metadata sort.
                        for (int i = 0; i < dynReport.DownAxis.GetDimensionsUsedCount(true); i++)
                        {
                            dynReport.DownAxis.MetaDataSortingInfos.Add(null);
                        }
                        for (int i = 0; i < dynReport.AcrossAxis.GetDimensionsUsedCount(true); i++)
                        {
                            dynReport.AcrossAxis.MetaDataSortingInfos.Add(null);
                        }

                        // EPM sorting info for value sorting
                        dynReport.SortingInfo = new SortingInfo(dynReport.OlapApplication, OfficeApplicationManager.OfficeApplication.GetActiveContainer());
                        dynReport.SortingInfo.UseSortingInfo = true;
                        dynReport.SortingInfo.MembersByLevel = new List<List<Member>>();
                        // One level holding the column tuple, matched by the single mode added
                        // below.
                        dynReport.SortingInfo.MembersByLevel.Add(columnTuple);

                        dynReport.SortingInfo.SortingModes = new List<SORTING_MODE>();
                        // if ascending
                        if(ascending)
                            dynReport.SortingInfo.SortingModes.Add(SORTING_MODE.EPMSORT_LEVEL_ASCENDING_VALUE);
                        else
                            dynReport.SortingInfo.SortingModes.Add(SORTING_MODE.EPMSORT_LEVEL_DESCENDING_VALUE);

                        RewriteReports(true);
                        return true;
                    }
                    finally
                    {
                        dynReport.DownAxis.MetaDataSortingInfos = backupDownMetaDataSortingInfos;
                        dynReport.AcrossAxis.MetaDataSortingInfos = backupAcrossMetaDataSortingInfos;
                        dynReport.SortingInfo = backupSortingInfo;
                    }
                }
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneEVFunctions, ex);
            }
            return false;
        }

        /// <summary>
        /// Returns the members of the active tuple on the across axis, in the order of the axis's
        /// used dimensions. If the tuple has no member for any one of those dimensions, the result
        /// is null. Example: dimensions [Time, Version] and tuple {Account=Sales, Time=Q1,
        /// Version=Actual} give [Q1, Actual]. Without a Version member the result is null.
        /// </summary>
        private static List<Member> GetColumnTuple(DynamicReport dynReport, EpmTuple activeTuple)
        {
            List<Member> colTuple = new List<Member>();
            foreach (Dimension currDimension in dynReport.AcrossAxis.GetDimensionsUsed(true))
            {
                // Find returns the first member of the tuple whose dimension matches. Down-axis
                // members such as Account are never looked up.
                Member colMember = activeTuple.Find(m => m.Dimension == currDimension);
                if (colMember == null)
                    return null;
                colTuple.Add(colMember);
            }

            return colTuple;
        }

        /// <summary>
        /// Locks the selected cells of the active sheet through the formatting-sheet helper, then
        /// refreshes the contextual menu for the current selection so it reflects the new state.
        /// Any exception is logged and returns false.
        /// </summary>
        public static bool LockSelectedCells()
        {
            try
            {
                FormattingSheet.LockUnlockSelectedCells(OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet as _Worksheet, true);
                UpdateFormattingSheetContextualMenu(OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet as _Worksheet,
                    OfficeApplicationManager.GetExcelApplication().Selection as Range);
                return true;
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneEVFunctions, ex);
            }
            return false;
        }

        /// <summary>
        /// Same as LockSelectedCells with false passed, so the selected cells are unlocked; errors
        /// are logged and give false.
        /// </summary>
        public static bool UnlockSelectedCells()
        {
            try
            {
                FormattingSheet.LockUnlockSelectedCells(OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet as _Worksheet, false);
                UpdateFormattingSheetContextualMenu(OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet as _Worksheet,
                    OfficeApplicationManager.GetExcelApplication().Selection as Range);
                return true;
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneEVFunctions, ex);
            }
            return false;
        }

        /// <summary>
        /// Hides the selected cells of the active sheet by passing true to HideUnhideSelectedCells,
        /// then refreshes the contextual menu the same way; errors are logged and give false.
        /// </summary>
        public static bool SetSelectedCellsAsHidden()
        {
            try
            {
                FormattingSheet.HideUnhideSelectedCells(OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet as _Worksheet, true);
                UpdateFormattingSheetContextualMenu(OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet as _Worksheet,
                    OfficeApplicationManager.GetExcelApplication().Selection as Range);
                return true;
            }
            catch (Exception ex)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneEVFunctions, ex);
            }
            return false;
        }
    }
}
