/*
 * Runs drill-throughs that reach pages served by the connection: opening a drill-through URL in a
 * new browser window, and fetching a drill-through table either into a new worksheet or as a page
 * URL. The table path reads the current report cell and collects drill keys from the DRILLKEY
 * property of the tuple's members. When there are several keys, the user picks one; the command
 * then either writes the returned rows to a new sheet or opens the returned URL. Exceptions are
 * logged and not shown, except for the messages and parsing failures handled when writing to
 * Excel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FPMXLClient.Connection;
using FPMXLClient.Logging;
using FPMXLClient.OlapUtilities;
using FPMXLClient.Office;
using FPMXLClient.Common;
using FPMXLClient.Common.Properties;
using FPMXLClient.BPCProxy.DrillThrough.ToPage;
using FPMXLClient.OlapUtilities.Variables;
using FPMXLClient.ReportManagement;
using FPMXLClient.UILayer;
using FPMXLClient.UILayer.Classes;
using FPMXLClient.UILayer.UI;
using FPMXLClient.UILayer.UI.Forms.DrillThrough;
using FPMXLClient.ReportManagement.Mapping;
using Microsoft.Office.Interop.Excel;

namespace FPMXLClient
{
    /// <summary>
    /// Drillthrough to URL 11.10
    /// </summary>
    internal static partial class AddIn
    {
        /// <summary>
        /// This method permit drillthrough to get an URL from Planning & Consolidation, and open it in a new IE window.
        /// The application explorer admin need to create a specific attribute into the dimensions, that will represent the drillthroughAttribute column, in maintain applications.
        /// This attribute need to be in CENTRAL mode and BPC document has to be correctly set.
        /// </summary>
        public static void DrillThroughToURL(string applicationId, string drillThroughToURLId, BPC10Connection connection, List<Member> members)
        {
            try
            {
                // With a null connection nothing happens.
                if (connection != null)
                {
                    bool isReverseMode;
                    // The connection returns the URL and whether reverse mode applies; an empty
                    // URL ends the command.
                    string drillThroughUrl
                        = connection.GetDrillThroughUrl(applicationId, drillThroughToURLId, members, out isReverseMode);
                    if (!string.IsNullOrEmpty(drillThroughUrl))
                    {
                        string headers = string.Empty;
                        string postData = string.Empty;
                        // In reverse mode the connection fills the sign-on headers and post data,
                        // and a form-encoded content type header is appended after them.
                        if (isReverseMode)
                        {
                            connection.BuildSsoConnectionInfo(ref headers, ref postData);
                            headers += "Content-Type: application/x-www-form-urlencoded\r\n";
                        }
                        // Tracing headers go last; a null result from GetURLHeaders adds nothing.
                        headers += GetURLHeaders();
                        IeHelper.LaunchIeInNewWindow( drillThroughUrl, null, connection.FirefoxCompatibility, headers, postData);
                    }
                }
            }
            catch (Exception e)
            {
                // Failures are only logged, so the user sees nothing.
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne,e);
            }
        }

        #region Drillthrough to Hyperion Table

        public static void DrillThroughToTable(bool intoExcel)
        {
            // No range and no forced key, so the key is found from the report cell.
            DrillThroughToTable(intoExcel, null, null);
        }

        /// <summary>
        /// Manage the execution of the drillthrough to table feature
        /// </summary>
        /// <param name="intoExcel">Indicates if the table must be displayed in a new sheet or in a browser.</param>
        public static void DrillThroughToTable(bool intoExcel, Range range, string forcedDrillKey)
        {
            try
            {
                IOfficeConnectionContainer container = OfficeApplicationManager.OfficeApplication.TryGetActiveContainer();
                if (container != null)
                {
                    IReport report;
                    EpmTuple pageAxisTuple;
                    IConnection currConnection;
                    bool hasNoRefreshYet;
                    bool dataFromReport = GetReportTupleAndConnection(container, range, out report,
                                                                      out pageAxisTuple, out currConnection, out hasNoRefreshYet);
                    if (dataFromReport)
                    {
                        BPC10Connection xlSvrConn = currConnection as BPC10Connection;
                        BPC10Application appli = xlSvrConn.GetActiveApplication() as BPC10Application;
                        // An empty application id is passed on when the active application is not
                        // of the expected type.
                        string applicationId = appli != null ? appli.ID : string.Empty;
                        string drillKey = null;

                        // A forced key skips both the key lookup and the selection dialog.
                        if (forcedDrillKey != null)
                        {
                            drillKey = forcedDrillKey;
                        }
                        else
                        {
                            List<string> drillKeys = GetDrillKeys(pageAxisTuple, xlSvrConn, appli);

                            // Zero keys give a warning and stop, one key is used directly, and
                            // more than one opens a selection dialog whose cancel ends the
                            // command; members carrying keys K1 and K2 give a dialog listing K1
                            // and K2.
                            switch (drillKeys.Count)
                            {
                                case 0:
                                    MessageBoxControler.Show(Resources.DrillThroughToTable_Warning_NoInfo,
                                                             Resources.Warning, MessageBoxButtons.OK,
                                                             MessageBoxIcon.Warning);
                                    return;
                                case 1:
                                    drillKey = drillKeys[0];
                                    break;
                                default:
                                    drillKey = SelectDrillThroughKey(drillKeys);
                                    if (drillKey == null)
                                    {
                                        return;
                                    }
                                    break;
                            }
                        }
                        // intoExcel writes the table to a new sheet; otherwise the page URL is
                        // opened in a browser window.
                        if (intoExcel)
                        {
                            DrillThroughToTableForExcel(xlSvrConn, applicationId, drillKey, pageAxisTuple);
                        }
                        else
                        {
                            // Asks the connection for a page URL for the chosen key and tuple, and
                            // opens it with the tracing headers.
                            string url = xlSvrConn.GetDrillThroughPageForURL(applicationId, drillKey, pageAxisTuple);
                            string headers = GetURLHeaders();
                            IeHelper.LaunchIeInNewWindow( url, null, xlSvrConn.FirefoxCompatibility, headers);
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
                        // Reached when the cell belongs to no report.
                        MessageBoxControler.Show(Resources.DrillThroughToTable_Warning_NoInfo, Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
            catch (Exception e)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne,e);
            }
        }

        /// <summary>
        /// Collects one key for each member of the tuple whose dimension defines a DRILLKEY
        /// property and whose value for the application is a non-empty string; a null tuple gives
        /// an empty list. Duplicates are kept, so two members with the same key count as two and
        /// lead to the selection dialog.
        /// </summary>
        private static List<string> GetDrillKeys(List<Member> tuple, BPC10Connection connection, BPC10Application application)
        {
            List<string> result = new List<string>();
            if (tuple != null)
            {
                foreach (var m in tuple)
                {
                    Property property = m.Dimension.FindProperty("DRILLKEY");
                    if (property != null)
                    {
                        if (m.GetPropertyValue(property, application) != null)
                        {
                            string drillKey = m.GetPropertyValue(property, application) as string;
                            if (!String.IsNullOrEmpty(drillKey))
                            {
                                result.Add(drillKey);
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns null when the dialog closes with anything but OK, which the caller treats as
        /// cancellation.
        /// </summary>
        private static string SelectDrillThroughKey(List<string> drillkeys)
        {
            using (var dlg = new SelectDrillThroughKeyDialog(drillkeys))
            {
                if (UIHelper.ShowDialog(dlg) != DialogResult.OK)
                {
                    return null;
                }
                return dlg.SelectedKey;
            }
        }

        /// <summary>
        /// Writes the drill-through page for the key into a new worksheet, or shows the server's
        /// message when the response carries custom application messages.
        /// </summary>
        private static void DrillThroughToTableForExcel(BPC10Connection connection, string applicationId, string drillKey, EpmTuple tuple)
        {
            ExcelData xldata = connection.GetDrillThroughPageForExcel(applicationId, drillKey, tuple);
            if (xldata.CustomApplicationMessages != null)
            {
                try
                {
                    // Only the description of the first error message is shown; if the expected
                    // message structure is missing, the exception is logged and a generic format
                    // error dialog appears instead.
                    cCustomApplicationMessage msg = xldata.CustomApplicationMessages.cErrorMessages[0].cCustomApplicationMessage;
                    string test = msg.description;

                    MessageBoxControler.Show(test, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (Exception ex)
                {
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
                    ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Resources.Error, new FormatException());
                }
            }
            else
            {
                // Columns and each data line are split on semicolons; the table starts at row 4,
                // column 2, and the title header sits two rows above, on row 2.
                char cSplit = ';';
                int TopLeftRow = 4;
                int TopLeftCol = 2;
                ExcelWriterHelper ExcelHelper = new ExcelWriterHelper();
                // Screen updating is blocked for the write and unblocked in the finally block even
                // when writing fails.
                ExcelHelper.blockScreen();
                try
                {
                    ExcelHelper.CreateNewWorksheet();

                    var columns = xldata.columns.Split(cSplit);
                    int nbCols = columns.Count();

                    var datas = xldata.datas;
                    int nbLines = datas.Count();

                    ExcelHelper.createHeaders(TopLeftRow - 2, TopLeftCol, xldata.title, nbCols, true, System.Drawing.Color.White, System.Drawing.Color.Silver, 15);

                    // Row 0 holds the column names and the data lines follow, so the array has one
                    // row more than there are lines; columns 'A;B' with 3 lines give a 4 by 2
                    // array written from row 4, column 2.
                    object[,] dataArray = new object[nbLines + 1, nbCols];
                    for (int c = 0; c < nbCols; c++)
                    {
                        dataArray[0, c] = columns[c];
                    }

                    for (int l = 0; l < nbLines; l++)
                    {
                        var line = datas[l].Split(cSplit);
                        // A line with fewer fields than columns leaves its trailing cells null; a
                        // line with more fields than columns goes past the array bounds and
                        // throws.
                        for (int c = 0; c < line.Count(); c++)
                        {
                            dataArray[l + 1, c] = line[c];
                        }
                    }

                    ExcelHelper.fillCells(TopLeftRow, TopLeftCol, nbLines + 1, nbCols, dataArray);
                    ExcelHelper.AddHeaderStyle(TopLeftRow, TopLeftCol, nbCols);
                    ExcelHelper.AddBorders(TopLeftRow, TopLeftCol, nbLines + 1, nbCols);
                    // Auto-fit runs from the first table column to column nbCols + TopLeftCol.
                    ExcelHelper.AutoFitColumns(TopLeftCol, nbCols + TopLeftCol);
                }
                finally
                {
                    ExcelHelper.unblockScreen();
                }
            }
        }

        #endregion Drillthrough to Hyperion Table

    }
}
