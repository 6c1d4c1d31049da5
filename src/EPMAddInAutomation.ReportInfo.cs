/*
 * Exposes read-only report queries on Excel worksheets for automation callers. Each public method
 * calls PreInitialize, finds a report through the sheet's EPMReportManager (mostly via the private
 * GetReport overloads), reads one value and returns it. Failures are logged and rethrown: only an
 * exception whose exact type is InvalidArgException stays that type, and every other exception
 * becomes an FPMXLClientException; both carry just the original message. The axis-member and
 * dimension-count methods try the report's live result members first. If those are empty, they try
 * the stored sheet report, and then a report loaded with scanning enabled.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.Logging;
using FPMXLClient.Office;
using FPMXLClient.ReportManagement;
using Microsoft.Office.Interop.Excel;

namespace FPMXLClient
{
    public partial class EPMAddInAutomation : _EPMAddInAutomation, _EPMAddInAutomation_old, _EPMAddInAutomation_8001_SP10, IEPMAutomation, IEPMExecuteAPI, IEPMActiveX, IReflect
    {
        /// <summary>
        /// Returns the hierarchy ID of a member named in a connection's OLAP application. The
        /// document context is the active sheet of Excel's active workbook, not a sheet chosen by
        /// the caller.
        /// </summary>
        public string GetMemberHierarchy(string connectionString, string memberName)
        {
            string queryHierarchy = string.Empty;
            try
            {
                // Runs before any other work in this method, as it does in every public method
                // here.
                PreInitialize();
                // Turns the caller's connection string into a descriptor; that descriptor then
                // selects the OLAP application through EPMExcelClientHelper.
                ConnectionDescriptor connection = GetConnectionDescriptor(connectionString);
                FPMXLClient.OlapUtilities.OlapApplication olapApplication = FPMXLClient.EPMExcelClientHelper.GetApplication(connection);
                FPMXLClient.OlapUtilities.Member member = olapApplication.GetMemberInfo(memberName, new FPMXLClient.Common.OfficeDocumentBasicImpl(FPMXLClient.Office.OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet));
                // The caller receives the hierarchy ID, not the member's own name or ID.
                queryHierarchy = member.Hierarchy.ID;
            }
            catch (System.Exception exception)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, exception);
                // The comparison is on the exact runtime type, so a subclass of
                // InvalidArgException falls through and is rethrown as FPMXLClientException.
                if (exception.GetType() == typeof(FPMXLClient.Common.InvalidArgException))
                {
                    // A new exception is built from the message alone, so the caller gets neither
                    // the inner exception nor the original stack.
                    throw new InvalidArgException(exception.Message);
                }
                throw new FPMXLClientException(exception.Message);
            }

            return queryHierarchy;
        }

        /// <summary>
        /// Returns the identifier of the sheet's active report. It returns an empty string when the
        /// report manager reports no active report.
        /// </summary>
        public string GetActiveReportName(Microsoft.Office.Interop.Excel.Worksheet sheet)
        {
            string report = string.Empty;
            try
            {
                PreInitialize();
                // Wraps the interop sheet so the repository can hand back the report manager for
                // that sheet.
                EPMExcelSheet epmSheet = new EPMExcelSheet(sheet);
                EPMReportManager manager = EPMExcelReportManagerRepository.GetReportManager(epmSheet);
                IDynamicReport idynReport = manager.GetActiveReport();
                // Returns early from inside the try; a missing active report is a normal result,
                // not an error.
                if (idynReport == null) return string.Empty;
                report = idynReport.ReportIdent;
            }
            catch (System.Exception exception)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, exception);
                if (exception.GetType() == typeof (FPMXLClient.Common.InvalidArgException))
                {
                    throw new InvalidArgException(exception.Message);
                }
                throw new FPMXLClientException(exception.Message);
            }

            return report;
        }

        /// <summary>
        /// Lists the identifiers of every report the sheet's manager knows about. It returns an
        /// empty array if the list is empty.
        /// </summary>
        public string[] GetAllReportNames(Microsoft.Office.Interop.Excel.Worksheet sheet)
        {
            string[] reports = new string[0];
            try
            {
                PreInitialize();
                EPMExcelSheet epmSheet = new EPMExcelSheet(sheet);
                EPMReportManager manager = EPMExcelReportManagerRepository.GetReportManager(epmSheet);
                // Copies the manager's report list into an array, so later changes to the list do
                // not reach the caller.
                reports = manager.GetReportList().ToArray();
            }
            catch (System.Exception exception)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, exception);
                if (exception.GetType() == typeof (FPMXLClient.Common.InvalidArgException))
                {
                    throw new InvalidArgException(exception.Message);
                }
                throw new FPMXLClientException(exception.Message);
            }

            return reports;
        }

        /// <summary>
        /// Returns the column-axis member IDs as one flat array, tuple by tuple. For example, 3
        /// tuples of 2 dimensions each give 6 IDs: t1d1, t1d2, t2d1, t2d2, t3d1, t3d2. It returns
        /// an empty array when no source has across-axis result members.
        /// </summary>
        public string[] GetColumnAxisMembers(Microsoft.Office.Interop.Excel.Worksheet sheet, string ReportID)
        {
            List<string> axisColumn = null;
            try
            {
                PreInitialize();
                IDynamicReport report = GetReport(sheet, ReportID);
                // The first source is the live result members of the report loaded without
                // scanning.
                if (report.AcrossAxis.ResultMembers != null && report.AcrossAxis.ResultMembers.Count > 0)
                {
                    // The capacity is tuple count times the first tuple's NbDims, as in 3 × 2 = 6.
                    // It is only a sizing hint, so tuples with a different width still fit.
                    axisColumn = new List<string>(report.AcrossAxis.ResultMembers.Count * report.AcrossAxis.ResultMembers.First().NbDims);
                    foreach (AxisTuple axisTuple in report.AcrossAxis.ResultMembers)
                    {
                        axisColumn.AddRange(axisTuple.AxisTupleMembers.Select(p => p.ID));
                    }
                }
                else
                {
                    // Second source: the sheet report already attached to the loaded report.
                    SheetReport storedReport = report.GetSheetReport();
                    // If the stored sheet report is missing or has no across-axis members, a third
                    // source is tried: the report loaded again with scanning enabled.
                    if (storedReport == null ||
                        storedReport.AcrossAxis == null ||
                        storedReport.AcrossAxis.ResultMembers == null ||
                        storedReport.AcrossAxis.ResultMembers.Count == 0)
                    {
                        EPMExcelSheet epmSheet = new EPMExcelSheet(sheet);
                        EPMReportManager manager = EPMExcelReportManagerRepository.GetReportManager(epmSheet);
                        // The true argument is the useScan flag that the private GetReport passes
                        // on to LoadReport.
                        storedReport = manager.LoadReport(ReportID, true).GetSheetReport();
                    }
                    // Checks again, because the rescanned report may also have no across-axis
                    // members. In that case axisColumn stays null.
                    if (storedReport != null &&
                        storedReport.AcrossAxis != null &&
                        storedReport.AcrossAxis.ResultMembers != null &&
                        storedReport.AcrossAxis.ResultMembers.Count > 0)
                    {
                        axisColumn = new List<string>(storedReport.AcrossAxis.ResultMembers.Count*storedReport.AcrossAxis.ResultMembers.First().NbDims);
                        foreach (AxisTuple axisTuple in storedReport.AcrossAxis.ResultMembers)
                        {
                            axisColumn.AddRange(axisTuple.AxisTupleMembers.Select(p => p.ID));
                        }
                    }
                }
            }
            catch (System.Exception exception)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, exception);
                if (exception.GetType() == typeof (FPMXLClient.Common.InvalidArgException))
                {
                    throw new InvalidArgException(exception.Message);
                }
                throw new FPMXLClientException(exception.Message);
            }

            // A null list means no source had members, so an empty array is returned rather than
            // null.
            return (axisColumn == null) ? new List<string>(0).ToArray() : axisColumn.ToArray();
        }

        /// <summary>
        /// Returns the IDs of every member in every filter-axis header, flattened in header order.
        /// </summary>
        public string[] GetPageAxisMembers(Microsoft.Office.Interop.Excel.Worksheet sheet, string ReportID)
        {
            List<string> filterAxis = null;
            try
            {
                PreInitialize();
                IDynamicReport report = GetReport(sheet, ReportID);
                // The capacity is the header count; a header with several members simply grows the
                // list past it.
                filterAxis = new List<string>(report.FilterAxis.Count);
                foreach (Header header in report.FilterAxis)
                {
                    filterAxis.AddRange(header.Members.Select(p => p.ID));
                }
            }
            catch (System.Exception exception)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, exception);
                if (exception.GetType() == typeof (FPMXLClient.Common.InvalidArgException))
                {
                    throw new InvalidArgException(exception.Message);
                }
                throw new FPMXLClientException(exception.Message);
            }
            // Unlike the column and row variants, nothing here checks for null. If no exception
            // was thrown, the list was created above.
            return filterAxis.ToArray();
        }

        /// <summary>
        /// Returns the across-axis dimension count, read from the first result tuple. It uses the
        /// same three-source fallback as GetColumnAxisMembers and returns 0 when no source has
        /// tuples.
        /// </summary>
        public int GetColumnAxisDimensionCount(Microsoft.Office.Interop.Excel.Worksheet sheet, string ReportID)
        {
            int dims = 0;
            try
            {
                PreInitialize();
                IDynamicReport report = GetReport(sheet, ReportID);
                if (report.AcrossAxis.ResultMembers != null && report.AcrossAxis.ResultMembers.Count > 0)
                {
                    // Only tuple 0 is read; its NbDims stands for the whole axis.
                    dims = report.AcrossAxis.ResultMembers[0].NbDims;
                }
                else
                {
                    SheetReport storedReport = report.GetSheetReport();
                    if (storedReport == null ||
                        storedReport.AcrossAxis == null ||
                        storedReport.AcrossAxis.ResultMembers == null ||
                        storedReport.AcrossAxis.ResultMembers.Count == 0)
                    {
                        EPMExcelSheet epmSheet = new EPMExcelSheet(sheet);
                        EPMReportManager manager = EPMExcelReportManagerRepository.GetReportManager(epmSheet);
                        // Reloads with scanning, the same way the member query does, so the two
                        // methods agree on which report they read.
                        storedReport = manager.LoadReport(ReportID, true).GetSheetReport();
                    }
                    if (storedReport != null &&
                        storedReport.AcrossAxis != null &&
                        storedReport.AcrossAxis.ResultMembers != null &&
                        storedReport.AcrossAxis.ResultMembers.Count > 0)
                    {
                        // Reached only after the rescanned report has at least one across-axis
                        // tuple; otherwise dims stays 0.
                        dims = storedReport.AcrossAxis.ResultMembers[0].NbDims;
                    }
                }
            }
            catch (System.Exception exception)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, exception);
                if (exception.GetType() == typeof(FPMXLClient.Common.InvalidArgException))
                {
                    throw new InvalidArgException(exception.Message);
                }
                throw new FPMXLClientException(exception.Message);
            }
            return dims;
        }

        /// <summary>
        /// Down-axis twin of GetColumnAxisMembers. It uses the same three-source fallback and
        /// flattening, wrapped in a performance trace.
        /// </summary>
        public string[] GetRowAxisMembers(Microsoft.Office.Interop.Excel.Worksheet sheet, string ReportID)
        {
            // The using block disposes the trace whether the method returns or the catch block
            // throws.
            using (var trace = PerformanceTrace.StartTrace("GetRowAxisMembers"))
            {
                List<string> axisRow = null;
                try
                {
                    PreInitialize();
                    IDynamicReport report = GetReport(sheet, ReportID);
                    if (report.DownAxis.ResultMembers != null && report.DownAxis.ResultMembers.Count > 0)
                    {
                        // Capacity example: 4 row tuples of 3 dimensions give room for 12 IDs.
                        axisRow = new List<string>(report.DownAxis.ResultMembers.Count * report.DownAxis.ResultMembers.First().NbDims);
                        foreach (AxisTuple axisTuple in report.DownAxis.ResultMembers)
                        {
                            axisRow.AddRange(axisTuple.AxisTupleMembers.Select(p => p.ID));
                        }
                    }
                    else
                    {
                        // Falls back to the stored sheet report's down axis when the live one is
                        // empty.
                        SheetReport storedReport = report.GetSheetReport();
                        if (storedReport == null ||
                            storedReport.DownAxis == null ||
                            storedReport.DownAxis.ResultMembers == null ||
                            storedReport.DownAxis.ResultMembers.Count == 0)
                        {
                            EPMExcelSheet epmSheet = new EPMExcelSheet(sheet);
                            EPMReportManager manager = EPMExcelReportManagerRepository.GetReportManager(epmSheet);
                            // Third source: the report loaded again with scanning enabled.
                            storedReport = manager.LoadReport(ReportID, true).GetSheetReport();
                        }
                        if (storedReport != null &&
                            storedReport.DownAxis != null &&
                            storedReport.DownAxis.ResultMembers != null &&
                            storedReport.DownAxis.ResultMembers.Count > 0)
                        {
                            axisRow = new List<string>(storedReport.DownAxis.ResultMembers.Count * storedReport.DownAxis.ResultMembers.First().NbDims);
                            foreach (AxisTuple axisTuple in storedReport.DownAxis.ResultMembers)
                            {
                                axisRow.AddRange(axisTuple.AxisTupleMembers.Select(p => p.ID));
                            }
                        }
                    }
                }
                catch (System.Exception exception)
                {
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, exception);
                    if (exception.GetType() == typeof (FPMXLClient.Common.InvalidArgException))
                    {
                        throw new InvalidArgException(exception.Message);
                    }
                    throw new FPMXLClientException(exception.Message);
                }

                // Returns an empty array when neither the live nor the stored down axis had
                // members.
                return (axisRow == null) ? new List<string>(0).ToArray() : axisRow.ToArray();
            }
        }

        /// <summary>
        /// Returns the down-axis dimension count from the first result tuple. It falls back the
        /// same way GetColumnAxisDimensionCount does and returns 0 when no source has tuples.
        /// </summary>
        public int GetRowAxisDimensionCount(Microsoft.Office.Interop.Excel.Worksheet sheet, string ReportID)
        {
            int dims = 0;
            try
            {
                PreInitialize();
                IDynamicReport report = GetReport(sheet, ReportID);
                if (report.DownAxis.ResultMembers != null && report.DownAxis.ResultMembers.Count > 0)
                {
                    // The first live tuple's NbDims is taken as the row-axis dimension count.
                    dims = report.DownAxis.ResultMembers[0].NbDims;
                }
                else
                {
                    SheetReport storedReport = report.GetSheetReport();
                    if (storedReport == null ||
                        storedReport.DownAxis == null ||
                        storedReport.DownAxis.ResultMembers == null ||
                        storedReport.DownAxis.ResultMembers.Count == 0)
                    {
                        EPMExcelSheet epmSheet = new EPMExcelSheet(sheet);
                        EPMReportManager manager = EPMExcelReportManagerRepository.GetReportManager(epmSheet);
                        // Loads the report again with useScan true when the stored sheet report
                        // has no down-axis members.
                        storedReport = manager.LoadReport(ReportID, true).GetSheetReport();
                    }
                    if (storedReport != null &&
                        storedReport.DownAxis != null &&
                        storedReport.DownAxis.ResultMembers != null &&
                        storedReport.DownAxis.ResultMembers.Count > 0)
                    {
                        dims = storedReport.DownAxis.ResultMembers[0].NbDims;
                    }
                }
            }
            catch (System.Exception exception)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, exception);
                if (exception.GetType() == typeof(FPMXLClient.Common.InvalidArgException))
                {
                    throw new InvalidArgException(exception.Message);
                }
                throw new FPMXLClientException(exception.Message);
            }
            return dims;
        }

        /// <summary>
        /// Lists the sheet report's unrecognized cells after a fresh scan. Each entry is formatted
        /// by returnType: 1 gives the formula's caption, 2 gives the cell's absolute address, and
        /// any other value gives the formula's fullName.
        /// </summary>
        public string[] GetUnrecognizedMembers(Microsoft.Office.Interop.Excel.Worksheet sheet, string ReportID, int returnType)
        {
            string[] members = new string[0];
            try
            {
                PreInitialize();
                // Loads the report without scanning only so that its cached sheet report can be
                // reset.
                IDynamicReport report = GetReport(sheet, ReportID);
                // Clears the cached sheet report so the next load rebuilds it, including its
                // unrecognized ranges. Without this step the scan could read stale results.
                report.ResetSheetReport();
                //scan the entire workbook
                report = GetReport(sheet, ReportID, true);
                // The unrecognized ranges are read from the sheet report of the scanned report.
                SheetReport sheetReport = report.GetSheetReport();
                // A null range means no unrecognized cells, and the empty array set at the start
                // is returned.
                if (sheetReport.UnrecognizedRange != null)
                {
                    // Iterating an Excel Range goes through it cell by cell, so each unrecognized
                    // cell adds one entry.
                    foreach (Microsoft.Office.Interop.Excel.Range range in sheetReport.UnrecognizedRange)
                    {
                        // A Formula that is not a string becomes null through the as cast before
                        // it reaches the parser.
                        FormulaParams formula = FormulaParams.ParseAnalyzerFunction(sheet, range.Formula as string, ReportID);
                        string currentMember = string.Empty;
                        switch (returnType)
                        {
                            case 1: //return as report caption
                                currentMember = formula.caption;
                                break;
                            case 2: //return Address
                                // get_Address(true, true) makes both the row and the column
                                // absolute, so A1 comes back as $A$1.
                                currentMember = range.get_Address(true, true);
                                break;
                            default: //return as MDX statement
                                currentMember = formula.fullName;
                                break;
                        }
                        // The array goes in by ref so the helper can replace it as entries are
                        // added.
                        ArrayHelper.AddValue(ref members, currentMember);
                    }
                }
            }
            catch (System.Exception exception)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, exception);
                if (exception.GetType() == typeof (FPMXLClient.Common.InvalidArgException))
                {
                    throw new InvalidArgException(exception.Message);
                }
                throw new FPMXLClientException(exception.Message);
            }
            return members;
        }

        /// <summary>
        /// Returns the report's row offset when isRow is true and its column offset otherwise.
        /// </summary>
        public int GetShift(Microsoft.Office.Interop.Excel.Worksheet sheet, string ReportID, bool isRow)
        {
            int shift = 0;
            try
            {
                PreInitialize();
                IDynamicReport report = GetReport(sheet, ReportID);
                shift = isRow ? report.OffsetRow : report.OffsetColumn;
            }
            catch (System.Exception exception)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, exception);
                if (exception.GetType() == typeof(FPMXLClient.Common.InvalidArgException))
                {
                    throw new InvalidArgException(exception.Message);
                }
                throw new FPMXLClientException(exception.Message);
            }
            return shift;
        }

        /// <summary>
        /// Returns the address of the top-left cell of the report's data area, as worked out by
        /// EPMExcelHelper from the loaded report.
        /// </summary>
        public string GetDataTopLeftCell(Microsoft.Office.Interop.Excel.Worksheet sheet, string ReportID)
        {
            string dataTopLeft = string.Empty;
            try
            {
                PreInitialize();
                IDynamicReport report = GetReport(sheet, ReportID);
                // GetAddress turns the helper's cell into the string that is returned.
                dataTopLeft = EPMExcelHelper.GetDataTopLeft(report).GetAddress();
            }
            catch (System.Exception exception)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, exception);
                if (exception.GetType() == typeof(FPMXLClient.Common.InvalidArgException))
                {
                    throw new InvalidArgException(exception.Message);
                }
                throw new FPMXLClientException(exception.Message);
            }
            return dataTopLeft;
        }

        /// <summary>
        /// Returns the address of the bottom-right cell of the report's data area, using the
        /// helper's right-down computation.
        /// </summary>
        public string GetDataBottomRightCell(Microsoft.Office.Interop.Excel.Worksheet sheet, string ReportID)
        {
            string dataBottomRight = string.Empty;
            try
            {
                PreInitialize();
                IDynamicReport report = GetReport(sheet, ReportID);
                dataBottomRight = EPMExcelHelper.GetDataRightDown(report).GetAddress();
            }
            catch (System.Exception exception)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, exception);
                if (exception.GetType() == typeof(FPMXLClient.Common.InvalidArgException))
                {
                    throw new InvalidArgException(exception.Message);
                }
                throw new FPMXLClientException(exception.Message);
            }
            return dataBottomRight;
        }

        /// <summary>
        /// Returns the report's page-axis owner value unchanged.
        /// </summary>
        public string GetPageAxisOwner(Microsoft.Office.Interop.Excel.Worksheet sheet, string ReportID)
        {
            string pageAxisOwner = string.Empty;
            try
            {
                PreInitialize();
                IDynamicReport report = GetReport(sheet, ReportID);
                pageAxisOwner = report.PageAxisOwner;
            }
            catch (System.Exception exception)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, exception);
                if (exception.GetType() == typeof(FPMXLClient.Common.InvalidArgException))
                {
                    throw new InvalidArgException(exception.Message);
                }
                throw new FPMXLClientException(exception.Message);
            }
            return pageAxisOwner;
        }

        /// <summary>
        /// Returns the report's text form from its connection, but only for connections of class
        /// CONN_CLASS_HPS. For every other class it returns an empty string.
        /// </summary>
        public string GetMdxRequest(Microsoft.Office.Interop.Excel.Worksheet sheet, string ReportID)
        {
            string mdxRequest = string.Empty;
            try
            {
                PreInitialize();
                IDynamicReport report = GetReport(sheet, ReportID);
                // The connection is looked up from the report's own OLAP application, not from a
                // connection string.
                IConnection connection = ConnectionManager.GetConnection(report.OlapApplication);
                ConnectionDescriptor connectionDescriptor = connection.GetConnectionDescriptor();
                // Any connection class other than CONN_CLASS_HPS skips this step, and the empty
                // string set at the start is returned.
                if (connectionDescriptor.ConnClass == ConnectionClass.CONN_CLASS_HPS)
                {
                    mdxRequest = connection.GetStringRepresentation(report);
                }
            }
            catch (System.Exception exception)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, exception);
                if (exception.GetType() == typeof(FPMXLClient.Common.InvalidArgException))
                {
                    throw new InvalidArgException(exception.Message);
                }
                throw new FPMXLClientException(exception.Message);
            }
            return mdxRequest;
        }

        /// <summary>
        /// Returns the report's across-axis owner, which is the column axis here.
        /// </summary>
        public string GetColumnAxisOwner(Microsoft.Office.Interop.Excel.Worksheet sheet, string ReportID)
        {
            string columnAxis = string.Empty;
            try
            {
                PreInitialize();
                IDynamicReport report = GetReport(sheet, ReportID);
                // The column axis maps to AcrossAxisOwner, just as rows map to DownAxisOwner
                // below.
                columnAxis = report.AcrossAxisOwner;
            }
            catch (System.Exception exception)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, exception);
                if (exception.GetType() == typeof(FPMXLClient.Common.InvalidArgException))
                {
                    throw new InvalidArgException(exception.Message);
                }
                throw new FPMXLClientException(exception.Message);
            }
            return columnAxis;
        }

        /// <summary>
        /// Returns the report's down-axis owner, which is the row axis here.
        /// </summary>
        public string GetRowAxisOwner(Microsoft.Office.Interop.Excel.Worksheet sheet, string ReportID)
        {
            string rowAxis = string.Empty;
            try
            {
                PreInitialize();
                IDynamicReport report = GetReport(sheet, ReportID);
                rowAxis = report.DownAxisOwner;
            }
            catch (System.Exception exception)
            {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, exception);
                if (exception.GetType() == typeof(FPMXLClient.Common.InvalidArgException))
                {
                    throw new InvalidArgException(exception.Message);
                }
                throw new FPMXLClientException(exception.Message);
            }
            return rowAxis;
        }

        /// <summary>
        /// Shortcut overload that loads the report without scanning. Every public report query here
        /// uses it, except the rescan in GetUnrecognizedMembers.
        /// </summary>
        [ComVisible(false)]
        private static IDynamicReport GetReport(Microsoft.Office.Interop.Excel.Worksheet sheet, string ReportID)
        {
            return EPMAddInAutomation.GetReport(sheet, ReportID, false);
        }

        /// <summary>
        /// Checks the arguments and loads the identified report through the sheet's manager;
        /// useScan is passed straight to LoadReport. A null sheet or a null ReportID throws
        /// InvalidArgException, which the public callers' catch blocks rethrow as
        /// InvalidArgException. An empty ReportID is not rejected here.
        /// </summary>
        [ComVisible(false)]
        private static IDynamicReport GetReport(Microsoft.Office.Interop.Excel.Worksheet sheet, string ReportID, bool useScan)
        {
            if (sheet == null)
            {
                // The message names the bad argument; callers receive only this text.
                throw new InvalidArgException("Sheet");
            }
            if (ReportID == null)
            {
                throw new InvalidArgException("Report Ident");
            }
            // Each call builds a new wrapper; the repository looks up the manager for that wrapped
            // sheet.
            EPMExcelSheet epmSheet = new EPMExcelSheet(sheet);
            EPMReportManager manager = EPMExcelReportManagerRepository.GetReportManager(epmSheet);

            return manager.LoadReport(ReportID, useScan);
        }

        /// <summary>
        /// Same checks and loading as GetReport with useScan, but it takes the _Worksheet interface
        /// instead of Worksheet.
        /// </summary>
        [ComVisible(false)]
        private static IDynamicReport GetReport2(Microsoft.Office.Interop.Excel._Worksheet sheet, string ReportID, bool useScan)
        {
            if (sheet == null)
            {
                throw new InvalidArgException("Sheet");
            }
            if (ReportID == null)
            {
                throw new InvalidArgException("Report Ident");
            }
            // EPMExcelSheet is built here from a _Worksheet rather than a Worksheet.
            var epmSheet = new EPMExcelSheet(sheet);
            EPMReportManager manager = EPMExcelReportManagerRepository.GetReportManager(epmSheet);

            // Returns whatever LoadReport gives for this identifier and scan flag.
            return manager.LoadReport(ReportID, useScan);
        }
    }
}
