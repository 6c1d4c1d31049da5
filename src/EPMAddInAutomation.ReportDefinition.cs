/*
 * Automation entry points that reposition or trim a dynamic report on an Excel worksheet and
 * export its definition as XML. The layout methods share one flow: PreInitialize, fetch the report
 * with GetReport, clone it, edit the clone's axes, run CheckReportValidity, make the clone the
 * active report and push it through the sheet's EPMReportManager with UpdateConnectedReport. If an
 * edit fails, the original report is pushed back, and the error is logged and rethrown as
 * InvalidArgException or FPMXLClientException. The two GetReportDefinition methods pick a report,
 * fill a ReportDefinition object from its axes and serialize it with XmlSerializer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Office.Interop.Excel;
using CurrentViewUtilities = FPMXLClient.OlapUtilities.CurrentViewUtilities;

namespace FPMXLClient
{
    using FPMXLClient.Common;
    using FPMXLClient.Common.Properties;
    using FPMXLClient.Logging;
    using FPMXLClient.OlapUtilities;
    using FPMXLClient.Office;
    using FPMXLClient.ReportManagement;
    using FPMXLClient.ReportManagement.ReportDefinition;
    using Dimension = FPMXLClient.OlapUtilities.Dimension;
    using Member = FPMXLClient.OlapUtilities.Member;

    public partial class EPMAddInAutomation : _EPMAddInAutomation, _EPMAddInAutomation_old, _EPMAddInAutomation_8001_SP10, IEPMAutomation, IEPMExecuteAPI, IEPMActiveX, System.Reflection.IReflect
        {
        /// <summary>
        /// Removes the specified member from the column axis
        /// </summary>
        /// <param name="memberUniqueNames">the member identifier</param>
        /// <param name="sheet">The Excel worksheet</param>        
        /// <param name="reportId">the report id</param>
        /// <param name="dynamicRelation">the dynamic relation of the row we want to remove. Valid values are any values of <see cref="OlapUtilities.DynamicExpansionType"/></param>
        public void RemoveMemberFromColumnAxis(Microsoft.Office.Interop.Excel.Worksheet sheet, string reportId, string memberUniqueNames, int dynamicRelation)
            {
            // There are two catch levels. The inner one restores the report. This outer one also
            // covers failures in PreInitialize, GetReport and the argument lookup, keeps
            // InvalidArgException as its own type and wraps anything else in FPMXLClientException.
            try
                {
                PreInitialize();
                IDynamicReport report = GetReport(sheet, reportId);
                // When the column axis has an owner set, as in a shared report, the call returns
                // silently and changes nothing.
                if (!string.IsNullOrEmpty(report.AcrossAxisOwner))
                    {
                    return;
                    }

                // Removal is only allowed in non shared report
                DynamicExpansionType dynamicExpansionType = (DynamicExpansionType)dynamicRelation;

                // Get all the needed infos
                Dimension dimension = null;
                // These locals are passed by ref to GetMemberFromRawInfos and then to
                // GetCellInfoIndex, whose branch for the expansion type decides which of them are
                // compared.
                Hierarchy hierarchy = null;
                Property property = null;
                Member member = null;
                string valueLow = string.Empty;
                string valueHigh = string.Empty;
                string comparaisonOperator = string.Empty;

                // memberUniqueNames is also passed by ref, so the lookup may rewrite it. On a
                // false result an error is logged and the call returns without throwing, leaving
                // the report untouched.
                if (!GetMemberFromRawInfos(report, dynamicExpansionType, ref memberUniqueNames, ref member, ref dimension, ref hierarchy, ref property, ref comparaisonOperator, ref valueLow, ref valueHigh))
                    {
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, Resources.Error_Invalid_Args);                    
                    return;
                    }

                // The report manager is resolved before the inner try so that the catch block can
                // push the original report back.
                EPMExcelSheet epmSheet = new EPMExcelSheet(sheet);
                EPMReportManager repManager = EPMExcelReportManagerRepository.GetReportManager(epmSheet);
                try
                    {
                    // All edits go to a clone, so the original stays intact as the fallback used
                    // in the catch. If the clone is not a DynamicReport, the as-cast yields null
                    // and nothing is updated.
                    DynamicReport tmpReport = report.Clone() as DynamicReport;
                    if (tmpReport != null)
                        {
                        // ReportOptions is reassigned from the original report before the axis is
                        // rebuilt.
                        tmpReport.ReportOptions = report.ReportOptions;
                        // The column axis is read as one list of CellInfo per hierarchy. These
                        // lists are edited in place and later fed back to InitFromDimSelection.
                        List<List<CellInfo>> hierarchyCellInfos = tmpReport.AcrossAxis.GetMembersByHierarchy();
                        // listIndex stays -1 when no hierarchy holds a matching cell. count tracks
                        // the position of the hierarchy being searched.
                        int listIndex = -1;
                        int count = 0;
                        foreach (List<CellInfo> cellInfo in hierarchyCellInfos)
                            {
                            // Only the first match is removed: the loop breaks at the first
                            // hierarchy that has one, so any duplicates further along stay in
                            // place.
                            int cellInfoIndex = GetCellInfoIndex(dynamicExpansionType, cellInfo, member, report, property, dimension, comparaisonOperator, valueLow, valueHigh, hierarchy);
                            if (cellInfoIndex >= 0)
                                {
                                listIndex = count;
                                cellInfo.RemoveAt(cellInfoIndex);
                                break;
                                }

                            count++;
                            }

                        // Remove the entire hierarchy if it is no more referenced  
                        if (listIndex >= 0 && hierarchyCellInfos[listIndex].Count == 0)
                            {
                            // When the removed cell was the last one of its hierarchy, the empty
                            // list is dropped and the axis origin is moved with Down(), since the
                            // axis now has one hierarchy fewer. Example: with two hierarchies and
                            // a single cell in the first, removing that cell leaves one list.
                            hierarchyCellInfos.RemoveAt(listIndex);
                            tmpReport.AcrossAxis.TopLeft = tmpReport.AcrossAxis.TopLeft.Down();
                            }

                        // A column axis with no hierarchy left is refused. The exception reaches
                        // the catch below, which restores the original report.
                        if (hierarchyCellInfos.Count == 0)
                            {
                            throw new Exception("Can not remove all members of a column axis");
                            }

                        // The axis is cleared and rebuilt from the edited lists, and ResultMembers
                        // is then taken from the original axis.
                        tmpReport.AcrossAxis.Clear();
                        tmpReport.AcrossAxis.InitFromDimSelection(hierarchyCellInfos);
                        tmpReport.AcrossAxis.ResultMembers = report.AcrossAxis.ResultMembers;
                        // Validation runs before the update, so an invalid layout throws into the
                        // catch and the original report is restored instead.
                        tmpReport.CheckReportValidity();
                        OfficeApplicationManager.ActiveReportID = tmpReport.ReportIdent;
                        repManager.UpdateConnectedReport(tmpReport);
                        }
                    }
                catch (Exception e)
                    {
                    // Restores the unmodified report, then rethrows. InvalidArgException keeps its
                    // type; the check is on the exact type, so subclasses are wrapped. Everything
                    // else becomes FPMXLClientException with the same message.
                    repManager.UpdateConnectedReport(report);
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                    if (e.GetType() == typeof(InvalidArgException))
                        {
                        throw new InvalidArgException(e.Message);
                        }
                    else
                        {
                        throw new FPMXLClientException(e.Message);
                        }
                    }
                }
            catch (Exception e)
                {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                if (e.GetType() == typeof(InvalidArgException))
                    {
                    throw new InvalidArgException(e.Message);
                    }
                else
                    {
                    throw new FPMXLClientException(e.Message);
                    }
                }
            }

        /// <summary>
        /// Returns the position, within one hierarchy's list, of the cell that matches the
        /// requested member or attribute filter, or -1 from FindIndex when none matches. Every
        /// branch requires DynamicProperty to equal the expansion type.
        /// </summary>
        private static int GetCellInfoIndex(DynamicExpansionType expansionType, List<CellInfo> hierarchyCellInfos, Member member, IDynamicReport report, Property property, Dimension dimension, string comparaisonOperator, string propertyValueLow, string propertyValueHigh, Hierarchy hierarchy)
            {
            int cellInfoIndex = -1;

            if (expansionType == DynamicExpansionType.DynMbrHorz)
                {
                // Horizontal member expansion: the dimension and member codes must match.
                // Hierarchy IDs are compared when both sides have a hierarchy; otherwise both must
                // have none. The cell's member is looked up from the report's OLAP application
                // again for each comparison.
                cellInfoIndex = hierarchyCellInfos.FindIndex(p => p.DynamicProperty == expansionType && member != null && p.Dimension.Code == member.Dimension.Code && p.GetMember(report.OlapApplication).Code == member.Code
                                                                 && ((p.GetMember(report.OlapApplication).Hierarchy != null) && (member.Hierarchy != null) ? p.GetMember(report.OlapApplication).Hierarchy.ID == member.Hierarchy.ID : p.GetMember(report.OlapApplication).Hierarchy == null && member != null && member.Hierarchy == null));
                }
            else if (expansionType == DynamicExpansionType.DynAttribHorz)
                {
                // Horizontal attribute expansion: only PropertyCellInfo cells qualify, and one of
                // their filtering rules must match the property name, dimension ID, operator and
                // both bounds exactly. Hierarchy IDs are compared when both are set. A cell with a
                // hierarchy still matches a null argument, but a cell without a hierarchy matches
                // only a null argument.
                cellInfoIndex = hierarchyCellInfos.FindIndex(p => p.DynamicProperty == expansionType && property != null && p.Dimension.Code == dimension.Code
                                                                 && p is PropertyCellInfo
                                                                 && ((PropertyCellInfo)p).filteringRules.Any(r => r.PropertyId == property.Name && r.DimName == dimension.ID && r.Operator == comparaisonOperator && r.LowValue == propertyValueLow && r.HighValue == propertyValueHigh)
                                                                 && (((PropertyCellInfo)p).hierarchy != null && hierarchy != null ? ((PropertyCellInfo)p).hierarchy.ID == hierarchy.ID : hierarchy == null));
                }
            else
                {
                // Any other expansion type is matched on dimension and member code only, with no
                // hierarchy check.
                cellInfoIndex = hierarchyCellInfos.FindIndex(p => p.DynamicProperty == expansionType && member != null && p.Dimension.Code == member.Dimension.Code && p.GetMember(report.OlapApplication).Code == member.Code);
                }

            return cellInfoIndex;
            }

        #region ChangeAxis
        /// <summary>
        ///  Sets the shift of a report
        /// </summary>
        /// <param name="sheet">The Excel worksheet</param>
        /// <param name="reportId">The Id of the report that we do a zoom in</param>
        /// <param name="isRow">true if it's a row shift</param>
        /// <param name="value">The value of the shift</param>
        public void SetShift(Worksheet sheet, string reportId, bool isRow, int value)
            {
            // The outer catch logs again and turns every failure, including the
            // FPMXLClientException thrown by the inner catch, into InvalidArgException.
            try
                {
                // A zero shift does nothing and returns before any report is loaded.
                if (value == 0)
                    {
                    return;
                    }

                PreInitialize();
                IDynamicReport dynReport = GetReport(sheet, reportId);
                EPMExcelSheet officeSheet = new EPMExcelSheet(sheet);
                EPMReportManager reportManager = EPMExcelReportManagerRepository.GetReportManager(officeSheet);
                try
                    {
                    // BasicClone gives the working copy, and the original dynReport is kept for
                    // the rollback in the catch.
                    DynamicReport tmpReport = dynReport.BasicClone(true, true, true);
                    tmpReport.ReportOptions = dynReport.ReportOptions;

                    if (isRow)
                        {
                        // Row shift: a report whose column axis has an owner is left unchanged.
                        if (!string.IsNullOrEmpty(tmpReport.AcrossAxisOwner))
                            {
                            return;
                            }

                        // When the row axis has an owner, only a non-negative offset is accepted,
                        // and the axes are not moved.
                        if (!string.IsNullOrEmpty(tmpReport.DownAxisOwner))
                            {
                            if (value < 0)
                                {
                                // Shift can not be negative while downartis is on the right
                                return;
                                }

                            tmpReport.OffsetRow = value;
                            }
                        else
                            {
                            // Confict occurs when shifting in two differents axis at the same time. We have to ensure that we never
                            // have an negative cell coordinates.

                            // If we shift report to the left, we check that we don't have negative column coordinate 
                            // otherwise, we translate all report.
                            int newDownAxisLeft;
                            // minColumn is the first valid sheet column, and axis left edges are
                            // clamped to it.
                            int minColumn = 1;
                            int oldDownAxisTop = tmpReport.DownAxis.Top;
                            if (value < 0)
                                {
                                // For a negative shift the row axis is placed past the data's
                                // right edge: with GetDataRight 10 and value -2, the new left is
                                // 12.
                                newDownAxisLeft = (EPMExcelHelper.GetDataRight(tmpReport)) - value;
                                }
                            else
                                {
                                // For a positive shift the row axis goes value columns left of the
                                // column axis. Example: column axis left 3 and value 5 give -2, so
                                // the column axis moves right by 3 to column 6 and the row axis
                                // starts at column 1.
                                newDownAxisLeft = (tmpReport.AcrossAxis.Left) - value;

                                if (newDownAxisLeft < minColumn)
                                    {
                                    // Avoid negative coordinate.
                                    int diff = minColumn - newDownAxisLeft;
                                    tmpReport.AcrossAxis.TopLeft = new Cell(tmpReport.AcrossAxis.Top, tmpReport.AcrossAxis.Left + diff);
                                    newDownAxisLeft = minColumn;
                                    }
                                }

                            // Only the left edge of the row axis changes; its top row is kept.
                            tmpReport.DownAxis.TopLeft = new Cell(oldDownAxisTop, newDownAxisLeft);
                            }

                        // OffsetRow is stored whichever branch ran.
                        tmpReport.OffsetRow = value;
                        }
                    else
                        {
                        // Column shift: values below 1 are ignored, so negative column shifts are
                        // never applied.
                        if (value < 1)
                            {
                            return;
                            }

                        // A row axis with an owner blocks column shifting completely.
                        if (!string.IsNullOrEmpty(tmpReport.DownAxisOwner))
                            {
                            // Shift can not be setting if downartis is on the right
                            return;
                            }

                        if (!string.IsNullOrEmpty(tmpReport.AcrossAxisOwner))
                            {
                            // Shift in a shared report
                            tmpReport.OffsetColumn = value;
                            }
                        else
                            {
                            // Confict occurs when shifting in two differents axis at the same time. We have to ensure that we never
                            // have an negative cell coordinates.

                            // If we shift report down, we check that we don't have negative column coordinate 
                            // otherwise, we translate all report.
                            int acrossAxisTop = tmpReport.DownAxis.Top - value;
                            // The column axis must stay at least two rows below the topmost filter
                            // cell, or at row 1 or below when there are no filters.
                            int minFilterRow = 1;
                            if (tmpReport.FilterAxis.Count > 0)
                                {
                                minFilterRow = tmpReport.FilterAxis.Min(p => p.Cell.GetRow()) + 2;
                                }

                            // Example: row axis top 5 and value 4 give 1. With a filter on row 1
                            // the minimum is 3, so the row axis moves down by 2 to row 7 and the
                            // column axis is placed on row 3.
                            if (acrossAxisTop < minFilterRow)
                                {
                                int diff = minFilterRow - acrossAxisTop;

                                // We have to make a translation of all axes
                                tmpReport.DownAxis.TopLeft = new Cell(tmpReport.DownAxis.Top + diff, tmpReport.DownAxis.Left);
                                acrossAxisTop = minFilterRow;
                                }

                            // The column axis keeps its column; only its top row is recomputed.
                            int acrossAxisLeft = tmpReport.AcrossAxis.Left;
                            tmpReport.AcrossAxis.TopLeft = new Cell(acrossAxisTop, acrossAxisLeft);
                            }

                        tmpReport.OffsetColumn = value;
                        }

                    // Validation comes before activation and the update, so a rejected layout is
                    // rolled back by the catch.
                    tmpReport.CheckReportValidity();
                    OfficeApplicationManager.ActiveReportID = tmpReport.ReportIdent;
                    reportManager.UpdateConnectedReport(tmpReport);
                    }
                catch (Exception e)
                    {
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                    // Pushes the untouched original back before rethrowing.
                    reportManager.UpdateConnectedReport(dynReport);
                    if (e.GetType() == typeof(InvalidArgException))
                        {
                        throw new InvalidArgException(e.Message);
                        }
                    else
                        {
                        throw new FPMXLClientException(e.Message);
                        }
                    }
                }
            catch (Exception e)
                {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                // A second, informational entry joins the label, the generic error text and the
                // exception message with line breaks.
                LogTraceHelper.Info(LoggingCategory.AnalyzerOneAutomation, "{0}{1}{2}{1}{3}", "Error", Environment.NewLine, Resources.UnknownError, e.Message);
                throw new InvalidArgException(e.Message);
                }
            }
        #endregion

        /// <summary>
        /// Moves the data area of the report so that it starts at the given cell
        /// </summary>        
        /// <param name="sheet">The Excel worksheet</param>
        /// <param name="reportId">The Id of the report</param>
        /// <param name="range">The cell where the data area must start</param>
        public void SetDataCell(Worksheet sheet, string reportId, Range range)
            {
            try
                {
                // A null range, an invalid cell, a shared report or a target too close to the
                // filters all make the call return silently with no change.
                if (range == null)
                    {
                    return;
                    }

                // Init action
                PreInitialize();
                Cell cellToSet = new Cell(range);
                if (!cellToSet.IsValid())
                    {
                    return;
                    }

                IDynamicReport dynReport = GetReport(sheet, reportId);
                EPMExcelSheet officeSheet = new EPMExcelSheet(sheet);
                EPMReportManager reportManager = EPMExcelReportManagerRepository.GetReportManager(officeSheet);
                // The direct cast means a report that is not a DynamicReport throws
                // InvalidCastException, which the outer catch wraps as FPMXLClientException.
                if (((DynamicReport)dynReport).IsSharing)
                    {
                    // Report can not be shared
                    return;
                    }
    
                try
                    {
                    IDynamicReport tmpReport = dynReport.Clone() as DynamicReport;
                    tmpReport.ReportOptions = dynReport.ReportOptions;
                    int minColumn = 1;
                    int minRow = 1;
                    if (tmpReport.FilterAxis.Count > 0)
                        {
                        // The data area must start at least three rows below the topmost filter
                        // cell: with filters on row 2, the first allowed row is 5.
                        minRow = tmpReport.FilterAxis.Min(p => p.Cell.GetRow()) + 3;
                        }

                    // First check that the new position comply with the report layout
                    if (cellToSet.GetRow() < minRow ||
                        cellToSet.GetCol() < minColumn)
                        {
                        return;
                        }

                    Cell dataLeft;
                    // Where the data area starts depends on the layout. With the row axis on the
                    // right, it is the column axis origin; otherwise it is the column axis top
                    // combined with the row axis left.
                    if (tmpReport.IsDownAxisOnTheRight())
                        {
                        dataLeft = tmpReport.AcrossAxis.TopLeft;
                        }
                    else
                        {
                        dataLeft = new Cell(tmpReport.AcrossAxis.Top, tmpReport.DownAxis.Left);
                        }

                    // Both axes are moved by the same offset, so their relative layout is kept.
                    // Example: data at row 5, column 3 and a target at row 8, column 4 give
                    // offsets -3 and -1, moving each axis down 3 rows and right 1 column.
                    int offsetRow = dataLeft.GetRow() - cellToSet.GetRow();
                    int offsetColumn = dataLeft.GetCol() - cellToSet.GetCol();
                    tmpReport.AcrossAxis.TopLeft = new Cell(tmpReport.AcrossAxis.Top - offsetRow, tmpReport.AcrossAxis.Left - offsetColumn);
                    tmpReport.DownAxis.TopLeft = new Cell(tmpReport.DownAxis.Top - offsetRow, tmpReport.DownAxis.Left - offsetColumn);
                    tmpReport.CheckReportValidity();
                    OfficeApplicationManager.ActiveReportID = tmpReport.ReportIdent;
                    reportManager.UpdateConnectedReport(tmpReport);
                    }
                catch (Exception e)
                    {
                    // On failure the original report is pushed back, then the exception is logged
                    // and rethrown.
                    reportManager.UpdateConnectedReport(dynReport);
                    LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                    if (e.GetType() == typeof(InvalidArgException))
                        {
                        throw new InvalidArgException(e.Message);
                        }
                    else
                        {
                        throw new FPMXLClientException(e.Message);
                        }
                    }
                }
            catch (Exception e)
                {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                if (e.GetType() == typeof(InvalidArgException))
                    {
                    throw new InvalidArgException(e.Message);
                    }
                else
                    {
                    throw new FPMXLClientException(e.Message);
                    }
                }
            }

        #region ToolsExtensibility

        /// <summary>
        /// Converts the COM object to a array list of string (meant to be used for the array of cube names, or the array of description names, etc). 
        /// </summary>
        /// <param name="comObject">
        /// The com object.
        /// </param>
        /// <returns>
        /// The list of string.
        /// </returns>
        [System.Runtime.InteropServices.ComVisible(false)]
        private static List<string> LoadComObjectIntoStringList(object comObject)
        {
            // Calling GetType on a null comObject throws NullReferenceException, so callers must
            // pass a non-null value.
            Type comObjectType = comObject.GetType();
            // System.String[*] is the runtime type of a one-dimensional string array with a
            // non-zero lower bound, such as a COM safe array with lower bound 1. Any other type,
            // including an ordinary string[], yields an empty list.
            Type arrayType = Type.GetType("System.String[*]");
            List<string> stringList = new List<string>();
            if (comObjectType == arrayType)
            {
                Object[] arguments = new Object[1];
                // Length and GetValue are called through reflection because such an array cannot
                // be cast to string[].
                int length = (int)comObjectType.InvokeMember("Length", System.Reflection.BindingFlags.GetProperty, null, comObject, null);
                for (int i = 0; i < length; i++)
                {
                    // Indices run from 1 to Length, which assumes the array's lower bound is 1: a
                    // length of 3 reads elements 1, 2 and 3.
                    arguments[0] = i + 1;
                    stringList.Add((string)comObjectType.InvokeMember("GetValue", System.Reflection.BindingFlags.InvokeMethod, null, comObject, arguments));
                }
            }

            return stringList;
        }

        #endregion

        #region Automation (execute)

        /// <summary>
        /// Droppes a tuple of the report based on their memberUniqueNames
        /// </summary>
        /// <param name="memberUniqueNames">member identifier list</param>
        /// <param name="sheet">The Excel worksheet</param>        
        /// <param name="reportId">The Id of the report that we do a zoom in</param>
        public void RemoveRowTuple(Microsoft.Office.Interop.Excel.Worksheet sheet, string reportId, Object memberUniqueNames)
            {
            try
                {
                // The undo manager saves the reports of the active container before PreInitialize
                // and before the tuple is removed, so the state before the removal is captured.
                IOfficeConnectionContainer fullyConnectedContainer = OfficeApplicationManager.OfficeApplication.GetActiveContainer();
                EPMOfficeUndoManager undoManager = new EPMOfficeUndoManager(fullyConnectedContainer);
                undoManager.SaveReportsByOfficeDocument();
                PreInitialize();
                // RemoveTuple does the work. Errors are logged and rethrown: InvalidArgException
                // by its exact type, everything else as FPMXLClientException.
                RemoveTuple(sheet, reportId, memberUniqueNames, true);
                }
            catch (Exception e)
                {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                if (e.GetType() == typeof(InvalidArgException))
                    {
                    throw new InvalidArgException(e.Message);
                    }
                else
                    {
                    throw new FPMXLClientException(e.Message);
                    }
                }
            }

        #endregion

        /// <summary>
        /// Gets the full report definition of a report
        /// </summary>
        /// <param name="sheet">The Excel worksheet</param>
        /// <param name="reportId">TheIdentifier of the report</param>
        /// <param name="tupleMode">Should return in tuple mode</param>
        /// <returns>The XML of the report.</returns>
        public string GetReportDefinition(Microsoft.Office.Interop.Excel.Worksheet sheet, string reportId, bool tupleMode)
            {
            try
                {
                // If current doc is open in DAO, there is no excel object.
                if (OfficeApplicationManager.GetExcelApplication() == null
                   && OfficeApplicationManager.GetExcelActiveWorkbook() != null)
                    {
                    // When there is no Excel application but there is an active workbook, the
                    // method returns an empty string rather than an error.
                    return string.Empty;
                    }

                // A null sheet falls back to the active sheet of the active workbook for the
                // report manager lookup.
                _Worksheet excelWorksheet = sheet ?? OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet as _Worksheet;
                string thereportId = reportId;
                EPMReportManager repManager = EPMExcelReportManagerRepository.GetReportManager(excelWorksheet);
                // A missing or unknown id falls back to the sheet's active report, and a sheet
                // with no reports gives an empty string.
                if (string.IsNullOrEmpty(reportId) || !repManager.HasReport(reportId))
                    {
                    if (repManager.GetReportList().Count > 0)
                        {
                        thereportId = repManager.GetActiveReportIdentifier();
                        }
                    else
                        {
                        return string.Empty;
                        }
                    }

                IDynamicReport report = GetReport(sheet, thereportId);
                ReportDefinition reportDef = new ReportDefinition();
                reportDef.reportName = report.Name;

                // Axes are added in a fixed order: GetAxisDefinition(true, ...) first, then false,
                // then the filter axis only when it has entries. The casts require reportAxesType
                // to be a List of ReportAxis.
                reportDef.reportAxes = new ReportDefinition.reportAxesType();
                ((List<ReportAxis>)reportDef.reportAxes).Add(report.GetAxisDefinition(true, tupleMode));
                ((List<ReportAxis>)reportDef.reportAxes).Add(report.GetAxisDefinition(false, tupleMode));
                if (report.FilterAxis != null
                    && report.FilterAxis.Count > 0)
                    {
                    ((List<ReportAxis>)reportDef.reportAxes).Add(report.GetFilterAxisDefinition());
                    }

                // An XmlWriter over a StringBuilder writes a UTF-16 declaration, and the using
                // block flushes the writer before the text is read.
                System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(ReportDefinition));
                StringBuilder sb = new StringBuilder();
                using (System.Xml.XmlWriter XML = System.Xml.XmlWriter.Create(sb))
                    {
                    serializer.Serialize(XML, reportDef);
                    }

                return sb.ToString();
                }
            catch (Exception e)
                {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                // The bare throw keeps the original exception and its stack trace, whereas the
                // layout methods wrap it.
                throw;
                }
            }

        /// <summary>
        /// Gets the report definition2. Used by the managed code automation API.
        /// </summary>
        /// <param name="sheet">The sheet.</param>
        /// <param name="reportId">The report id.</param>
        /// <param name="tupleMode">if set to <c>true</c> [tuple mode].</param>
        /// <returns>The report definition</returns>
        public static string GetReportDefinition2(_Worksheet sheet, string reportId, bool tupleMode)
            {
            // Selects the report and exports its axes the same way as GetReportDefinition, but it
            // is static, has no fallback for a null sheet, and also writes current views, excluded
            // members and custom members.
            try
                {
                // If current doc is open in DAO, there is no excel object.
                if (OfficeApplicationManager.GetExcelApplication() == null
                   && OfficeApplicationManager.GetExcelActiveWorkbook() != null)
                    {
                    return string.Empty;
                    }

                string thereportId = reportId;
                EPMReportManager repManager = EPMExcelReportManagerRepository.GetReportManager(sheet);
                if (string.IsNullOrEmpty(reportId) || !repManager.HasReport(reportId))
                    {
                    if (repManager.GetReportList().Count > 0)
                        {
                        thereportId = repManager.GetActiveReportIdentifier();
                        }
                    else
                        {
                        return string.Empty;
                        }
                    }

                IDynamicReport report = GetReport2(sheet, thereportId, false);
                ReportDefinition reportDef = new ReportDefinition();
                reportDef.reportName = report.Name;

                reportDef.reportAxes = new ReportDefinition.reportAxesType();
                ((List<ReportAxis>)reportDef.reportAxes).Add(report.GetAxisDefinition(true, tupleMode));
                ((List<ReportAxis>)reportDef.reportAxes).Add(report.GetAxisDefinition(false, tupleMode));
                if (report.FilterAxis != null
                    && report.FilterAxis.Count > 0)
                    {
                    ((List<ReportAxis>)reportDef.reportAxes).Add(report.GetFilterAxisDefinition());
                    }

                // Report with overriden members is on dynamic mode so we have to export currentView
                reportDef.currentViews = new ReportDefinition.currentViewsType();
                // Writes one CurrentView per dimension of the report's OLAP application, holding
                // the member selected at member level. GetCurrentViewMember must return a member,
                // because its ID is read directly.
                foreach (Dimension dimension in report.OlapApplication.GetDimensionList())
                    {
                    Member selectedMember = dimension.GetCurrentViewMember(CurrentViewUtilities.CurrentViewLevel.Member,
                                                                           report.OlapApplication);
                    ((List<CurrentView>)reportDef.currentViews).Add(new CurrentView() { dimensionName = dimension.ID, selection = selectedMember.ID });
                    }

                // Exclusion blocks are written only when dynamic filtering has at least one
                // filter. Each filter becomes one ExcludeMember that lists its members' IDs in
                // order.
                if (report.DynamicFilteringInfo != null && report.DynamicFilteringInfo.Filters.Count > 0)
                    {
                    reportDef.excludeMembers = new ReportDefinition.excludeMembersType();
                    report.DynamicFilteringInfo.Filters.ForEach(filter =>
                        {
                        var excludeSet = new ExcludeMember();
                        filter.Members.ForEach(m => ((List<DimMember>)excludeSet).Add(new DimMember() { member = m.ID }));

                        ((List<ExcludeMember>)reportDef.excludeMembers).Add(excludeSet);
                        });
                    }

                // Add custom members additional informations            
                IOlapApplication olapApplication = report.OlapApplication;
                // Custom members are read through the sheet and exported with dimension ID,
                // hierarchy ID, name, caption and expression. The element is omitted when the list
                // is null or empty.
                if (olapApplication != null)
                    {
                    EPMExcelSheet officeSheet = new EPMExcelSheet(sheet);
                    List<FPMXLClient.OlapUtilities.CustomMember> customMembers = olapApplication.GetAllCustomMembers(officeSheet);
                    if (customMembers != null && customMembers.Count > 0)
                        {
                        reportDef.customMembers = new ReportDefinition.customMembersType();
                        customMembers.ForEach(customMember => ((List<FPMXLClient.ReportManagement.ReportDefinition.CustomMember>)reportDef.customMembers).Add(new FPMXLClient.ReportManagement.ReportDefinition.CustomMember() { dimension = customMember.Dimension.ID, hierarchy = customMember.Hierarchy.ID, name = customMember.Name, caption = customMember.Caption, expression = customMember.Expression }));
                        }
                    }

                System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(ReportDefinition));
                StringBuilder sb = new StringBuilder();
                using (System.Xml.XmlWriter XML = System.Xml.XmlWriter.Create(sb))
                    {
                    serializer.Serialize(XML, reportDef);
                    }

                return sb.ToString();
                }
            catch (Exception e)
                {
                LogTraceHelper.Error(LoggingCategory.AnalyzerOneAutomation, e);
                // Errors are logged and rethrown unchanged.
                throw;
                }
            }
        }
    }
