/*
 * Runs two drill-through commands from the active report cell: one executes a configured MDX query
 * against a target cube, the other fetches a table through a BAPI connection. Both first resolve
 * the active container and the Excel application. They then read the report, the page-axis tuple
 * and the connection of the current cell, and look up the drill-through definition by id. Next
 * they open the target connection, substitute the cell's members into the query parameters and
 * execute it. Finally they insert a new sheet after the active one, write the result there and
 * finalize. The loading box marks each stage and is hidden in a finally block; errors are shown in
 * a message box and logged, never rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.Actions.Data.Utility;
using FPMXLClient.BPCProxy.DrillThrough.ToPage;
using FPMXLClient.Common;
using FPMXLClient.Common.Properties;
using FPMXLClient.Connection;
using FPMXLClient.Logging;
using FPMXLClient.OlapUtilities;
using FPMXLClient.OlapUtilities.Variables;
using FPMXLClient.Office;
using FPMXLClient.ReportManagement;
using FPMXLClient.UILayer.Classes;
using FPMXLClient.UILayer.UI;
using FPMXLClient.UILayer.UI.Forms.DrillThrough;
using Microsoft.Office.Interop.Excel;
using Action = System.Action;

namespace FPMXLClient
{
    internal static partial class AddIn
    {
        #region Drillthrough to Hyperion

        /// <summary>
        /// Manage the DrillThroughToCube action.
        /// 1 - Manage the current cell to understand on which application we are.
        /// 2 - Execute the Query.
        /// 3 - Put the values on the Current Sheet.
        /// </summary>
        public static void DrillThroughToCube(string drillThroughToCubeId)
        {
            // The trace covers the whole command, including error handling.
            using (PerformanceTrace trace = PerformanceTrace.StartMethodTrace("DrillThroughToCube"))
            {
                try
                {
                    // With no active container or no Excel application the command ends without
                    // any message.
                    IOfficeConnectionContainer container = OfficeApplicationManager.OfficeApplication.TryGetActiveContainer();
                    if (container != null)
                    {
                        _Application excel = OfficeApplicationManager.GetExcelApplication();

                        if (excel != null)
                        {
                            IReport report;
                            EpmTuple pageAxisCell;
                            IConnection currentCnx;
                            bool hasNoRefreshYet;
                            // dataFromReport is false when the cell does not belong to a usable
                            // report; hasNoRefreshYet then separates a report sheet that was never
                            // refreshed from a cell with no report at all.
                            bool dataFromReport = GetReportTupleAndConnection(container, null, out report, out pageAxisCell, out currentCnx, out hasNoRefreshYet);
                            if (dataFromReport)
                            {
                                // The definition comes from the list the drill-through file
                                // manager loaded; an unknown id is logged and reported, after
                                // which nothing else runs because the next block needs the
                                // definition.
                                DrillThroughToCube dtLink = DrillThroughFileManager.DrillThroughToCubeList.FirstOrDefault(t => t.ID == drillThroughToCubeId);
                                if (dtLink == null)
                                {
                                    LogTraceHelper.Error(LoggingCategory.AnalyzerOneAddIns,
                                        string.Format(Resources.DrillThroughNotFoundError,
                                            drillThroughToCubeId));
                                    MessageBoxControler.Show(string.Format(Resources.DrillThroughNotFoundError, drillThroughToCubeId), null,
                                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }

                                if (dtLink != null)
                                {
                                    // strAfter takes the definition's VBABefore macro and is run
                                    // right after the new sheet is added, while strBefore takes
                                    // VBAAfter and is handed to FinalizeDrillThrough.
                                    string strBefore = dtLink.VBAAfter;
                                    string strAfter = dtLink.VBABefore;

                                    #region Connection creation
                                    IOlapApplication co = report.OlapApplication;
                                    IOlapApplication targetAppli;
                                    ODBOConnection cnx;
                                    // Opens the target connection and resolves the target
                                    // application from the current connection, the definition and
                                    // the source application; cnx may come back null.
                                    DrillThroughUtilities.DrillThroughConnect(currentCnx, dtLink, co, out cnx, out targetAppli);
                                    #endregion

                                    #region Query & mappings

                                    LoadBox.Show(Resources.Action_Get_DrillThrough_Information);
                                    // Query parameters are parsed against the target application,
                                    // then filled from the members of the source cell's page-axis
                                    // tuple, then put back into the query text; the mono-server
                                    // flag and the source connection also go to the substitution.
                                    Dictionary<string, DrillThroughCubeMappingInfo> drillThroughItems
                                        = DrillThroughUtilities.GetDrillThroughParameters(dtLink.Query, targetAppli);
                                    DrillThroughUtilities.MapParametersOnSource(drillThroughItems, co, pageAxisCell);
                                    string mdxQuery = DrillThroughUtilities.ReplaceDrillThroughParameters(drillThroughItems, dtLink.Query, targetAppli, cnx, dtLink.IsMonoServer, co, currentCnx as ODBOConnection);

                                    #endregion

                                    #region Query execution

                                    LoadBox.Show(Resources.Action_Execution_Request);
                                    // With no target connection the command ends after the
                                    // execution message, and no sheet is added.
                                    if (cnx != null)
                                    {
                                        try
                                        {
                                        Tracer.Verbose(LoggingCategory.AnalyzerOne, string.Format("DrillThrough To Cube: Query = {0}", mdxQuery));
                                        // The MDX is run on the target connection against the
                                        // target application, and the returned result is what gets
                                        // written to the new sheet.
                                        ReportResult res = cnx.ExecuteMDXQuery(mdxQuery, null, targetAppli);
                                        #endregion

                                        #region Creation of the drill sheet

                                        LoadBox.Show(Resources.Action_Creation_Sheet);

                                        // The new sheet is added after the active sheet, and Excel
                                        // makes it active, so ActiveCell below belongs to the new
                                        // sheet.
                                        excel.ActiveWorkbook.Sheets.Add(Type.Missing, excel.ActiveSheet, Type.Missing, Type.Missing);
                                        if (!string.IsNullOrEmpty(strAfter))
                                        {
                                            VbaEventCaller.ExecuteMacroNamed(strAfter);
                                        }

                                        // The new sheet's active cell, which the macro just run
                                        // may have moved, becomes the top-left anchor of the
                                        // result.
                                        Range at = excel.ActiveCell;
                                        Cell topLeft = new Cell(at);
                                        Worksheet ws = at.Worksheet;

                                        // Writing is wrapped in a delegate and passed to
                                        // WriteResult together with the Excel application.
                                        Action action = () => DrillThroughUtilities.WriteResultOnSheet(res, topLeft, ws, targetAppli, dtLink);
                                        DrillThroughUtilities.WriteResult(excel, action);

                                        #endregion

                                        #region Post actions
                                        // Receives the definition's EPM-sheet flag, the VBAAfter
                                        // macro and the anchor cell, both as a range and as a
                                        // cell.
                                        DrillThroughUtilities.FinalizeDrillThrough(dtLink.IsEPMSheet, strBefore, at, topLeft);
                                        }
                                        finally
                                        {
                                        // Connections that are not mono-server are disconnected
                                        // whether execution and writing succeeded or failed; a
                                        // mono-server connection stays open.
                                        if (!dtLink.IsMonoServer)
                                        {
                                            cnx.Disconnect();
                                        }
                                        }
                                        #endregion
                                    }
                                }
                            }
                            else if (hasNoRefreshYet) //Activesheet is an EPM Sheet and user has never refressed report : cannot drill through...
                            {
                                // A report sheet that was never refreshed cannot be drilled from,
                                // so the user is asked to refresh first.
                                MessageBoxControler.Show(Resources.Expand_AFirstRefreshRequiredWhenForceBasicWrite, null,
                                                          MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }  
                            else
                            {
                                // A cell outside any report only gets a warning.
                                MessageBoxControler.Show(Resources.DrillThroughToApplication_no_active_report,
                                                          Resources.Warning, MessageBoxButtons.OK,
                                                          MessageBoxIcon.Warning);
                            }
                        }
                    }
                }
                catch (InvalidDimensionException e)
                {
                    // An invalid dimension gets a message naming that dimension; every other
                    // exception is shown with its own text.
                    MessageBoxControler.Show(string.Format(Resources.DrillThrough_Error, e.DimensionName), Resources.IDSE_ERR_TITLE_MESSAGE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOne, e, string.Format(Resources.DrillThrough_Error, e.DimensionName));
                }
                catch (Exception e)
                {
                    MessageBoxControler.Show(e, null, Resources.IDSE_ERR_TITLE_MESSAGE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOne, e);
                }
                finally
                {
                    // Hidden only if still active, since some branches end before the loading box
                    // is ever shown.
                    if (LoadBox.IsActive())
                    {
                        LoadBox.Hide();
                    }
                }
            }
        }

        /// <summary>
        /// Manage the DrillThroughToSAPTable action.
        /// 1 - Manage the current cell to understand on which application we are.
        /// 2 - Fetch the result table from BAPI.
        /// 3 - Put the values on the Current Sheet.
        /// </summary>
        public static void DrillThroughToSAPTable(string drillThroughToSAPTableId)
        {
            // Same structure as the cube command, but without a performance trace or a separate
            // invalid-dimension handler.
            try
            {
                IOfficeConnectionContainer container = OfficeApplicationManager.OfficeApplication.TryGetActiveContainer();
                if (container != null)
                {
                    _Application excel = OfficeApplicationManager.GetExcelApplication();

                    if (excel != null)
                    {
                        IReport report;
                        EpmTuple pageAxisCell;
                        IConnection currentCnx;
                        bool hasNoRefreshYet;
                        bool dataFromReport = GetReportTupleAndConnection(container, null, out report, out pageAxisCell, out currentCnx, out hasNoRefreshYet);
                        if (dataFromReport)
                        {
                            // An unknown id is logged and reported, and nothing else runs.
                            DrillThroughToSAPTable dtLink = DrillThroughFileManager.DrillThroughToSAPList.FirstOrDefault(t => t.ID == drillThroughToSAPTableId);
                            if (dtLink == null)
                            {
                                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAddIns,
                                    string.Format(Resources.DrillThroughNotFoundError,
                                        drillThroughToSAPTableId));
                                MessageBoxControler.Show(string.Format(Resources.DrillThroughNotFoundError, drillThroughToSAPTableId), null,
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }

                            if (dtLink != null)
                            {
                                // As in the cube command, strAfter takes VBABefore and runs after
                                // the sheet is added, while strBefore takes VBAAfter for the final
                                // step.
                                string strBefore = dtLink.VBAAfter;
                                string strAfter = dtLink.VBABefore;

                                #region Connection creation
                                IOlapApplication co = report.OlapApplication;
                                ODBOConnection cnx;
                                // Opens the table connection from the current connection and the
                                // definition; a null cnx ends the command without a message.
                                DrillThroughUtilities.DrillThroughConnectToTable(currentCnx, dtLink, co, out cnx);
                                #endregion

                                if(cnx != null)
                                {
                                    string[,] resultTable;
                                    // The definition's filter is rewritten in place for this run,
                                    // so the original is kept and restored in the finally block;
                                    // the definition object stays in the shared list, so without
                                    // the restore a later drill on it would start from already
                                    // substituted values.
                                    string originalFilter = dtLink.Query.Filter;
                                    try
                                    {
                                    BAPIODBOConnection bapiConnection = cnx as BAPIODBOConnection;
                                    // Only a BAPI connection can fetch the table; any other
                                    // connection type throws, and the outer catch shows the error.
                                    if (bapiConnection == null)
                                    {
                                        throw new ApplicationException(string.Format("Error on DrillThrough \"{0}\", target connection must be a BAPI connection.", dtLink.Name));
                                    }

                                    #region Query & mappings
                                    // An empty filter leaves the query unchanged; otherwise
                                    // parameters are read against the source application, filled
                                    // from the page-axis tuple and substituted into the filter.
                                    if (!string.IsNullOrEmpty(dtLink.Query.Filter))
                                    {
                                        Dictionary<string, DrillThroughSAPMappingInfo> drillThroughItems
                                            = DrillThroughUtilities.GetDrillThroughToTableParameters(dtLink.Query.Filter, co);
                                        DrillThroughUtilities.MapParametersOnSourceToTable(drillThroughItems, pageAxisCell);
                                        dtLink.Query.Filter = DrillThroughUtilities.ReplaceDrillThroughParametersToTable(drillThroughItems, dtLink.Query.Filter, co, currentCnx as ODBOConnection);
                                    }
                                    #endregion

                                    #region Query execution

                                    // The fetch returns a two-dimensional string table, written to
                                    // the sheet once the connection is closed.
                                    resultTable = bapiConnection.ExecuteDrillThroughToSAPTable(dtLink.Query);
                                    }
                                    finally
                                    {
                                    // Restored before disconnecting, so the definition is back to
                                    // its configured filter even when the fetch throws.
                                    dtLink.Query.Filter = originalFilter;
                                    if (cnx != null)
                                    {
                                        cnx.Disconnect(); //No dependance on MonoServer for BAPI
                                    }
                                    }
                                    #endregion

                                    #region Creation of the drill sheet

                                    // Sheet creation happens only after the connection is closed
                                    // and the filter restored; if the fetch threw, no sheet is
                                    // added.
                                    LoadBox.Show(Resources.Action_Creation_Sheet);

                                    excel.ActiveWorkbook.Sheets.Add(Type.Missing, excel.ActiveSheet, Type.Missing, Type.Missing);
                                    if (!string.IsNullOrEmpty(strAfter))
                                    {
                                        VbaEventCaller.ExecuteMacroNamed(strAfter);
                                    }

                                    Range at = excel.ActiveCell;
                                    Cell topLeft = new Cell(at);
                                    Worksheet ws = at.Worksheet;

                                    // The string table is written starting at the new sheet's
                                    // active cell.
                                    Action action = () => DrillThroughUtilities.WriteTableOnSheet(resultTable, topLeft, ws);
                                    DrillThroughUtilities.WriteResult(excel, action);

                                    #endregion

                                    #region Post actions
                                    // Same final step as the cube command, with the EPM-sheet
                                    // flag, the VBAAfter macro and the anchor.
                                    DrillThroughUtilities.FinalizeDrillThrough(dtLink.IsEPMSheet, strBefore, at, topLeft);
                                    #endregion
                                }
                            }
                        }
                        else if (hasNoRefreshYet) //Activesheet is an EPM Sheet and user has never refressed report : cannot drill through...
                        {
                            MessageBoxControler.Show(Resources.Expand_AFirstRefreshRequiredWhenForceBasicWrite, null,
                                                      MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }  
                        else
                        {
                            MessageBoxControler.Show(Resources.DrillThroughToApplication_no_active_report,
                                                      Resources.Warning, MessageBoxButtons.OK,
                                                      MessageBoxIcon.Warning);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                MessageBoxControler.Show(e, null, Resources.IDSE_ERR_TITLE_MESSAGE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, e);
            }
            finally
            {
                if (LoadBox.IsActive())
                {
                    LoadBox.Hide();
                }
            }
        }
        #endregion
    }
}
