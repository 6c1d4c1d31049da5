/*
 * Drives expand and collapse of report members from Excel cells. Expand is the entry point: one
 * selected cell goes to ExpandMonoCell, and a multi-cell selection goes through GetZoomInMember
 * into a single ZoomIn call on one report. ExpandMonoCell parses the cell formula and loads the
 * report it names. It then either moves the page header or zooms on the member, and refreshes the
 * whole report, only the sub-report, or the sheet. For big-volume models,
 * IsExpandForNeighborMember, helped by ScanMemmberAfterOrBefore and SameColumnsInLeft, checks the
 * neighbouring axis tuples to decide whether the member's children are already shown.
 * FPMXlGlobals.ExpandedReportIdent is set during the work and read and cleared in Expand's finally
 * block, while flags such as IsOnCollapse and IsOnSubRefresh are raised only around specific
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Excel = Microsoft.Office.Interop.Excel;
using Office = Microsoft.Office.Interop.Excel;
using FPMXLClient.Logging;
using System.Diagnostics;
using FPMXLClient.Persistence;
using OfficeCommon = Microsoft.Office.Core;
using FPMXLClient.Connection;
using FPMXLClient.Office;
using FPMXLClient.ReportManagement;
using FPMXLClient.Actions;
using FPMXLClient.XLServices;
using FPMXLClient.OlapUtilities;
using FPMXLClient.Common;
using FPMXLClient.Common.CustomEventArgs;
using FPMXLClient.UILayer;
using FPMXLClient.UILayer.UI;
using System.Windows.Forms;

namespace FPMXLClient
{
    internal static partial class AddIn
    {
        /// <summary>
        /// Re-enters the range's own formula so Excel evaluates it again, with the sheet unlocked
        /// for the duration; a null range is still unlocked and relocked but nothing else changes.
        /// </summary>
        internal static void ExecuteEVBNV(Excel.Range range)
        {
            // The helper is created outside the try so the finally block can always relock,
            // including when Unlock itself throws.
            FPMXLClient.Office.EPMExcelLockHelper excelLockHelper = new FPMXLClient.Office.EPMExcelLockHelper();
            try
            {
                excelLockHelper.Unlock();

                if (range != null)
                {
                    // The flag is raised before the formula write so the evaluation triggered by
                    // that write sees it; nothing in this method sets it back to false.
                    TechnicalCategory.CanEvaluateWebEVFunctions = true;
                    // Assigning Formula to itself leaves the cell content unchanged but makes
                    // Excel re-enter and recalculate it.
                    range.Formula = range.Formula;
                }
            }
            finally
            {
                // Runs on every path out of the try, so a failing formula write does not leave the
                // sheet unlocked.
                excelLockHelper.Lock();
            }
        }

        /// <summary>
        /// Same steps as ExecuteEVBNV: unlock, raise the evaluation flag, re-enter the range
        /// formula, relock in finally.
        /// </summary>
        internal static void ExecuteOSCLD(Excel.Range range)
        {
            FPMXLClient.Office.EPMExcelLockHelper excelLockHelper = new FPMXLClient.Office.EPMExcelLockHelper();
            try
            {
                excelLockHelper.Unlock();

                if (range != null)
                {
                    TechnicalCategory.CanEvaluateWebEVFunctions = true;
                    range.Formula = range.Formula;
                }
            }
            finally
            {
                excelLockHelper.Lock();
            }
        }

        /// <summary>
        /// Hands the range straight to TechnicalCategory.EPMLinkCallBack, with no null check or
        /// locking of its own.
        /// </summary>
        internal static void ExecuteEVHOT(Excel.Range range)
        {
            TechnicalCategory.EPMLinkCallBack(range);
        }

        /// <summary>
        /// Returns true when the member in range should be expanded, and false when its children
        /// already sit next to it so the action is a collapse; ExpandMonoCell uses it for
        /// big-volume models. A missing input, an unknown member or an undetermined axis falls back
        /// to true.
        /// </summary>
        internal static bool IsExpandForNeighborMember(string idMember, Excel.Range range, IDynamicReport dynReport)
        {
            if (string.IsNullOrEmpty(idMember))
                return true;

            if (dynReport == null)
                return true;

            if (range == null)
                return true;

            var memberSelect = dynReport.OlapApplication.GetMemberFromUniqueName(idMember);

            if (memberSelect == null)
                return true;

            // A null result means the member could not be placed on either axis, which is treated
            // as an expand.
            bool? isOnAcross = dynReport.IsMemberOnAcrossAxis(range, memberSelect);

            if (!isOnAcross.HasValue)
                return true;

            // Whether totals come before their children sets the scan direction: across-axis
            // members use the left option, down-axis members the top option.
            bool totalBefore = isOnAcross.Value ?
                dynReport.ReportOptions.TotalAtTheLeft :
                dynReport.ReportOptions.TotalsAtTheTop;

            List<AxisTuple> tuples = isOnAcross.Value ?
                dynReport.AcrossAxis.ResultMembers :
                dynReport.DownAxis.ResultMembers;

            // Position of the clicked cell's tuple in the axis result list.
            int indexTupleMember = isOnAcross.Value ?
                dynReport.AcrossAxis.ResultMembers.IndexOf(dynReport.AcrossAxis.GetTupleAt(new Cell(range.Row, range.Column))) :
                dynReport.DownAxis.ResultMembers.IndexOf(dynReport.DownAxis.GetTupleAt(new Cell(range.Row, range.Column)));

            // Depth of the member inside its tuple. Across-axis members are stacked in rows, so
            // the row offset from the axis top-left gives it; down-axis members sit side by side,
            // so the column offset does. Example: an across axis whose top-left row is 4, clicked
            // at row 6, gives depth 2.
            int indexMember = isOnAcross.Value ?
                (range.Row - dynReport.AcrossAxis.TopLeft.m_row) :
                (range.Column - dynReport.DownAxis.TopLeft.m_column);

            bool? leftRight;
            // With totals first, children follow the parent, so the scan walks forward from the
            // next tuple. Otherwise children come before it, and the scan walks backward starting
            // at the clicked tuple itself, which yields null because its member is the reference
            // member. The first definite answer decides.
            if (totalBefore)
            {
                for (int i = indexTupleMember + 1; i < tuples.Count; i++)
                {
                    leftRight = ScanMemmberAfterOrBefore(i, tuples, indexMember, indexTupleMember, memberSelect, dynReport, totalBefore);
                    if (leftRight.HasValue)
                        return leftRight.Value;
                }
            }
            else
            {
                for (int i = indexTupleMember; i >= 0; i--)
                {
                    leftRight = ScanMemmberAfterOrBefore(i, tuples, indexMember, indexTupleMember, memberSelect, dynReport, totalBefore);
                    if (leftRight.HasValue)
                        return leftRight.Value;
                }
            }

            // No neighbour gave an answer, for instance because the clicked tuple is last in
            // forward order, so the member counts as not yet expanded.
            return true;
        }

        /// <summary>
        /// Checks neighbouring tuple i against the clicked tuple. True means not expanded, false
        /// means already expanded, and null means undecided so the caller moves on to the next
        /// tuple. Indexes past the list end the scan with true.
        /// </summary>
        private static bool? ScanMemmberAfterOrBefore(int i, List<AxisTuple> tuples, int indexMember, int indexTupleMember, Member referenceMember, IDynamicReport dynReport, bool totalBefore)
        {
            if ((indexTupleMember + 1) > tuples.Count)
                return true;

            if ((i + 1) > tuples.Count)
                return true;

            AxisTuple tuple = tuples[indexTupleMember];
            AxisTuple tupleGet = tuples[i];

            // A neighbour too short to hold a member at this depth cannot decide, so the scan
            // continues.
            if ((indexMember + 1) > tupleGet.AxisTupleMembers.Count)
                return null;

            Member member = tupleGet.AxisTupleMembers[indexMember];

            int referencedLevelNum = referenceMember.LevelNum;

            List<Member> membersList = new List<Member>();

            // The same member object at this depth means the neighbour differs only in deeper
            // positions, so it is skipped with null.
            if (!object.ReferenceEquals(referenceMember, member))
            {
                // Only a neighbour that shares every outer member before this depth can hold a
                // child of the reference member; any other neighbour ends the scan with true.
                if (SameColumnsInLeft(tuple, tupleGet, indexMember))
                {
                    // A neighbour at the same or a higher level cannot be a child. Example:
                    // reference level 2 with neighbour level 2 gives true, while neighbour level 3
                    // goes on to the server check.
                    if (referencedLevelNum >= member.LevelNum)
                        return true;
                    // Builds the expansion of the reference member and asks the connection for the
                    // static member list it resolves to; if the neighbour is in that list, the
                    // children are already shown and the answer is false.
                    var memberInfoCell = dynReport.GetMembersByExpand(referenceMember, totalBefore);
                    membersList = ConnectionManager.GetConnection(dynReport.OlapApplication).GetMembersToStaticSelection(new List<CellInfo>() { memberInfoCell }
                                                                                                                             , null
                                                                                                                             , referenceMember.Hierarchy
                                                                                                                             , dynReport.OlapApplication
                                                                                                                             , totalBefore
                                                                                                                             , false);

                    if (membersList.Contains(member))
                        return false;
                    else
                        return true;
                }

                return true;
            }

            return null;
        }

        /// <summary>
        /// True when both tuples hold the same member objects, compared by reference, at every
        /// position before the given index. Positions missing from either tuple are not compared,
        /// and an index of 0 always gives true. The loop does not stop at the first difference, but
        /// the result is the same.
        /// </summary>
        private static bool SameColumnsInLeft(AxisTuple referenceTuple, AxisTuple tuple, int indexTupleMember)
        {
            bool sameColumns = true;

            for (int i = 0; i < indexTupleMember; i++)
            {
                if (((referenceTuple.AxisTupleMembers.Count >= (i + 1))
                    && (tuple.AxisTupleMembers.Count >= (i + 1)))
                    && !object.ReferenceEquals(referenceTuple.AxisTupleMembers[i], tuple.AxisTupleMembers[i]))
                {
                    sameColumns = false;
                }
            }

            return sameColumns;
        }

        /// <summary>
        /// Finds the first tuple holding memberSelect by reference and reports that tuple's index
        /// and a member count, or -1 for both when absent. The member counter is not reset between
        /// tuples, so with tuples [A,B] and [C,D], selecting D gives 1 and 3.
        /// </summary>
        private static void GetIndexesOfMember(Member memberSelect, List<AxisTuple> tuples, out int indexTupleMember, out int indexMember)
        {
            int tupleMemberCount = 0;
            int memberCount = 0;
            bool found = false;
            foreach (AxisTuple tuple in tuples)
            {
                foreach (Member member in tuple.AxisTupleMembers)
                {
                    if (object.ReferenceEquals(member, memberSelect))
                    {
                        found = true;
                        break;
                    }
                    memberCount++;
                }
                if (found) break;
                tupleMemberCount++;
            }

            if (!found)
            {
                indexTupleMember = -1;
                indexMember = -1;
            }
            else
            {
                indexTupleMember = tupleMemberCount;
                indexMember = memberCount;
            }
        }

        /// <summary>
        /// Expands or collapses the member behind one cell. Analyzer formulas either move the page
        /// header or zoom the report and then refresh it; multi-member formulas can only change the
        /// page header. On a double-click the direction may come from the report state instead of
        /// the expand argument.
        /// </summary>
        internal static void ExpandMonoCell(bool expand, Excel.Range target, string formula, bool doubleClick)
        {
            using (PerformanceTrace trace = PerformanceTrace.StartMethodTrace(LevelLog.Debug, "ExpandMonoCell Expand/Collapse On a single Cell"))
            {

                IDynamicReport reportImpacted = null;
                // Captured up front; it supplies the sheet options persist helper and the document
                // passed to ActiveReportChanged at the end.
                IOfficeConnectionContainer oce = OfficeApplicationManager.OfficeApplication.GetActiveContainer();

                bool bRefreshImpactedReport = false;

                try
                {
                    // A null result means the formula is not a single analyzer function, which
                    // sends control to the multi-member branch.
                    FormulaParams fp = FormulaParams.ParseAnalyzerFunction(target.Worksheet, formula);

                    //Single analyzer function
                    if (fp != null)
                    {
                        List<string> reportIdentList = fp.GetReportIdentList();

                        if (reportIdentList != null && reportIdentList.Count > 0)
                        {
                            EPMReportManager reportManager = EPMExcelReportManagerRepository.GetReportManager(target.Worksheet);

                            // On Excel major version 12 or lower, a report flagged as needing a
                            // sheet scan has its sheet report reset before it is loaded.
                            if (ExcelWorkAround.GetIntVersion(target.Application) <= 12)
                            {
                                if (reportManager.GetDynamicReport(reportIdentList[0]).RequireSheetScanning())
                                    reportManager.GetDynamicReport(reportIdentList[0]).ResetSheetReport();
                            }

                            // Only the first report ident in the formula is used.
                            reportImpacted = reportManager.LoadReport(reportIdentList[0], true);

                            // Returning here still runs the finally block, which clears the
                            // report's expand and collapse flags.
                            if (EPMReportManager.HasRefreshRepport(reportImpacted) == false) return;

                            bool expandCollapseBigVolume = expand;

                            // For big-volume models the neighbour scan decides. On a double-click
                            // it sets the direction; on an explicit expand of an already expanded
                            // node it logs a warning and stops. An explicit collapse is not
                            // checked.
                            if (reportImpacted.OlapApplication.IsBigVolume)
                            {
                                expandCollapseBigVolume = IsExpandForNeighborMember(fp.fullName, target, reportImpacted);
                                if (doubleClick)
                                {
                                    expand = expandCollapseBigVolume;
                                }
                                else
                                {
                                    if (expand && !expandCollapseBigVolume)
                                    {
                                        LogTraceHelper.Warn(LoggingCategory.AnalyzerOne, string.Format("Node {0} already expanded", fp.caption));
                                        return;
                                    }
                                }
                            }

                            Member memberSelect = reportImpacted.OlapApplication.GetMemberInfo(fp.fullName, reportImpacted.OfficeDocument);

                            // Members on the page header are not zoomed; the header is moved
                            // instead.
                            if (reportImpacted.IsOnPageHeader(memberSelect))
                            {
                                // Without a double-click the header moves up to the parent,
                                // whatever the expand flag says; a level 0 member has no parent,
                                // so the user is warned.
                                if (!doubleClick)
                                {
                                    if (memberSelect.LevelNum == 0)
                                    {
                                        MessageBoxControler.Show(Common.Properties.Resources.IDS_COLLAPSE_NO_HIGHER_LEVEL_TO_COLLAPSE_TO,
                                                      null,
                                                      MessageBoxButtons.OK,
                                                      MessageBoxIcon.Warning);
                                    }
                                    else
                                    {
                                        Member memberSelectPageHeader = null;
                                        // Big-volume models load the parent from the server and
                                        // use it only when exactly one comes back; other models
                                        // use the in-memory Parent. With no parent the header is
                                        // left as it is.
                                        if (reportImpacted.OlapApplication.IsBigVolume)
                                        {
                                            List<Member> membersParent = ConnectionManager.GetConnection(reportImpacted.ConnectionDescriptor).LoadParentFromMember(memberSelect, null, true, reportImpacted.OlapApplication);

                                            if (membersParent.Count == 1)
                                            {
                                                memberSelectPageHeader = membersParent.First();
                                            }
                                        }
                                        else
                                        {
                                            memberSelectPageHeader = memberSelect.Parent as Member;
                                        }
                                        if (memberSelectPageHeader != null)
                                        {
                                            ChangePageHeader(target, reportImpacted, memberSelectPageHeader);
                                            bRefreshImpactedReport = true;
                                        }
                                    }
                                }
                                else
                                {
                                    // On a double-click ChangePageHeader chooses the new header
                                    // itself and reports whether it changed.
                                    if (ChangePageHeader(target, reportImpacted))
                                    {
                                        bRefreshImpactedReport = true;
                                    }
                                }

                                if (bRefreshImpactedReport)
                                {
                                    // A non-empty ExpandedReportIdent makes Expand's finally block
                                    // call FinalizeCancelRequest.
                                    FPMXlGlobals.ExpandedReportIdent = reportImpacted.ReportIdent;
                                }

                            }
                            else
                            {
                                // Zooming is allowed with no sorting info, with sorting turned
                                // off, or with sorting kept inside levels; any other sorting mode
                                // gets the warning in the else branch.
                                if (reportImpacted.SortingInfo == null || !reportImpacted.SortingInfo.UseSortingInfo || (reportImpacted.SortingInfo.UseSortingInfo && reportImpacted.SortingInfo.SortInsideLevel))
                                {

                                    Member member = memberSelect;

                                    // Scope of the refresh
                                    EPMReportManager rMan = EPMExcelReportManagerRepository.GetReportManager(target.Worksheet);

                                    // Options come from the active sheet of the active workbook
                                    // rather than from target.Worksheet; ws is also the sheet
                                    // whose range is recalculated after a sub-report refresh.
                                    Excel.Worksheet ws = OfficeApplicationManager.GetExcelActiveWorkbook().ActiveSheet as Excel.Worksheet;

                                    bool UseOptimizedRefreshOnExpandCollapse = false;

                                    if (ws != null)
                                    {
                                        FPMXLClient.Office.EPMExcelSheet sheetTmp = new EPMExcelSheet(ws);
                                        // When set, the refresh after the zoom runs through
                                        // RefreshSheetWithScan or a range refresh instead of the
                                        // report manager.
                                        UseOptimizedRefreshOnExpandCollapse = sheetTmp.GetSheetOptions().PerformRefreshSheetOnExpandCollapse;
                                    }

                                    // Anything that is not a plain or customized member cannot be
                                    // expanded further. An expand shows a bottom-reached warning,
                                    // while a collapse still goes through Zoom.
                                    if (member == null || (member.MemberType != MemberType.Member && member.MemberType != MemberType.CustomizedMember))
                                    {
                                        if (expand)
                                        {
                                            string caption = FPMXLClient.Common.Properties.Resources.IDSE_ERR_EXPAND_BOTTOM_ATTAINED;

                                            MessageBoxControler.Show(caption,
                                                            Common.Properties.Resources.Warning,
                                                            MessageBoxButtons.OK,
                                                            MessageBoxIcon.Warning);
                                        }
                                        else
                                        {
                                            try
                                            {
                                                EPMReportManager.LoadBoxShow(string.Format(FPMXLClient.Common.Properties.Resources.Expand_Worksheet_Step_DoExpand, target.Worksheet.Name, reportImpacted.NameWithVersion));
                                                // The third argument is true for a collapse. A null
                                                // result leaves bRefreshImpactedReport false;
                                                // shiftCollapse and isComplexModel steer the
                                                // local-collapse shortcut below.
                                                DynamicReport resultDynReport = ((DynamicReport)reportImpacted).Zoom(memberSelect, target, !expand, doubleClick, out bool shiftCollapse, out bool isComplexModel);

                                                if (resultDynReport != null)
                                                {
                                                    bRefreshImpactedReport = true;
                                                    FPMXlGlobals.ExpandedReportIdent = reportImpacted.ReportIdent;

                                                    // With CollapseWithoutQueryingServer set, a simple
                                                    // model and results already loaded, the results are
                                                    // trimmed locally and the reports rewritten. The
                                                    // method then returns without a server refresh.
                                                    // IsOnCollapse is raised only for this step and
                                                    // lowered in the inner finally.
                                                    if (FPMXlGlobals.CollapseWithoutQueryingServer && !isComplexModel && reportImpacted.ReportResults != null)
                                                    {
                                                        try
                                                        {
                                                            FPMXlGlobals.IsOnCollapse = true;
                                                            ((DynamicReport)reportImpacted).UpdateReportResultsBeforeRefreshingWithoutServerCall();
                                                            RewriteReports(true);
                                                            return;
                                                        }
                                                        finally
                                                        {
                                                            FPMXlGlobals.IsOnCollapse = false;
                                                        }
                                                    }
                                                }
                                            }
                                            finally
                                            {
                                                // Hides the progress box on every path, including
                                                // the early return above.
                                                EPMReportManager.LoadBoxHide();
                                            }

                                            // Reached whenever the shortcut did not apply, even if
                                            // Zoom returned null.
                                            if (UseOptimizedRefreshOnExpandCollapse)
                                                RefreshSheetWithScan();
                                            else
                                                rMan.RefreshReport(reportImpacted);
                                        }
                                    }
                                    else
                                    {
                                        DynamicReport resultDynReport = null;
                                        try
                                        {
                                            EPMReportManager.LoadBoxShow(string.Format(FPMXLClient.Common.Properties.Resources.Expand_Worksheet_Step_DoExpand, target.Worksheet.Name, reportImpacted.NameWithVersion));
                                            // Same zoom call as in the collapse branch; here the
                                            // local shortcut also needs shiftCollapse to be set by
                                            // Zoom.
                                            resultDynReport = ((DynamicReport)reportImpacted).Zoom(memberSelect, target, !expand, doubleClick, out bool shiftCollapse, out bool isComplexModel);
                                            if (resultDynReport != null)
                                            {
                                                bRefreshImpactedReport = true;
                                                FPMXlGlobals.ExpandedReportIdent = reportImpacted.ReportIdent;

                                                if (shiftCollapse && FPMXlGlobals.CollapseWithoutQueryingServer && !isComplexModel && reportImpacted.ReportResults != null)
                                                {
                                                    try
                                                    {
                                                        FPMXlGlobals.IsOnCollapse = true;
                                                        ((DynamicReport)reportImpacted).UpdateReportResultsBeforeRefreshingWithoutServerCall();
                                                        RewriteReports(true);
                                                        return;
                                                    }
                                                    finally
                                                    {
                                                        FPMXlGlobals.IsOnCollapse = false;
                                                    }
                                                }
                                            }
                                        }
                                        finally
                                        {
                                            EPMReportManager.LoadBoxHide();
                                        }

                                        // Stops when Zoom returned null; from here on
                                        // resultDynReport is non-null, because the flag is only
                                        // set together with a result.
                                        if (!bRefreshImpactedReport) return;

                                        // Sheet options are read through the container's persist
                                        // helper; two of them are switched off temporarily for the
                                        // sub-report refresh.
                                        IPersistHelper sheetOptsHelp = oce.GetPersistHelper("FPMExcelClientSheetOptions");
                                        SheetOptions sheetOptions = DocumentOptionsRepository.GetSheetOptions(sheetOptsHelp);

                                        SheetReport reportImpactedSheetReport = reportImpacted.GetSheetReport();

                                        bool subReportRefreshed = false;

                                        // Only the sub-report from Zoom is refreshed when four
                                        // things hold: the ExpandCollapse preference is on, the
                                        // user asked to refresh only expanded members or the model
                                        // is big-volume, a sheet report exists, and it has no
                                        // autofills or before/after insertions pending. Otherwise
                                        // a full refresh follows below.
                                        if (resultDynReport.IsSubReport && UserPreferenceHelperBase.ExpandCollapse)
                                        {
                                            if (UserPreferenceHelperBase.RefreshOnlyExpandedMembers || reportImpacted.OlapApplication.IsBigVolume)
                                            {
                                                if (reportImpactedSheetReport != null)
                                                {
                                                    if ((reportImpactedSheetReport.EPMAutoFills == null || reportImpactedSheetReport.EPMAutoFills.Count == 0)
                                                        && (reportImpactedSheetReport.InsertionBeforeAfterRequested == null || reportImpactedSheetReport.InsertionBeforeAfterRequested.Count == 0))
                                                    {
                                                        // Saved so the finally block restores them even if
                                                        // RefreshSubReport throws; IsOnSubRefresh is raised
                                                        // only for the duration of that call.
                                                        bool oldFasterRefreshValue = sheetOptions.ForceFasterRefresh;
                                                        bool oldBasicWriteValue = sheetOptions.UseBasicWrite;
                                                        FPMXlGlobals.IsOnSubRefresh = true;
                                                        try
                                                        {
                                                            sheetOptions.ForceFasterRefresh = false;
                                                            sheetOptions.UseBasicWrite = false;
                                                            rMan.RefreshSubReport(resultDynReport, reportImpacted);
                                                        }
                                                        finally
                                                        {
                                                            FPMXlGlobals.IsOnSubRefresh = false;
                                                            sheetOptions.ForceFasterRefresh = oldFasterRefreshValue;
                                                            sheetOptions.UseBasicWrite = oldBasicWriteValue;
                                                        }
                                                        //no refresh of complete sheet!
                                                        if (UseOptimizedRefreshOnExpandCollapse)
                                                        {
                                                            // Bounds of the sub-report area, used to recalculate
                                                            // only that block of cells instead of the whole
                                                            // sheet.
                                                            int rowBottom = EPMExcelHelper.GetRowBottom(resultDynReport);
                                                            int rowTop = EPMExcelHelper.GetRowTop(resultDynReport);
                                                            int colLeft = EPMExcelHelper.GetColumnLeft(resultDynReport);
                                                            int colRight = EPMExcelHelper.GetColumnRight(resultDynReport);
                                                            Excel.Range r = ws.Range[RangeUtil.GetRangeDesc(rowTop, colLeft, rowBottom, colRight)];
                                                            EPMExcelSheet sheett = new EPMExcelSheet(ws);
                                                            sheett.RefreshRange(r);
                                                        }

                                                        subReportRefreshed = true;
                                                    }
                                                }
                                            }
                                        }

                                        // Full refresh path, chosen by the same sheet option as in
                                        // the collapse branch.
                                        if (!subReportRefreshed)
                                        {
                                            if (UseOptimizedRefreshOnExpandCollapse)
                                                RefreshSheetWithScan();
                                            else
                                                rMan.RefreshReport(reportImpacted);
                                        }
                                    }
                                }
                                else
                                {
                                    MessageBoxControler.Show(Common.Properties.Resources.IDSE_ERR_EXPAND_SORTING_INSIDE_LEVEL,
                                                            Common.Properties.Resources.Warning,
                                                            MessageBoxButtons.OK,
                                                            MessageBoxIcon.Warning);
                                }
                            }

                        }
                    }
                    else //Multimember function
                    {
                        // Multi-member formulas name their reports either through a multi-member
                        // formula or, failing that, through a dynamic members function whose
                        // report list may be null.
                        List<string> reportIdents = null;

                        // AEW multimember

                        string listReport = FPMXLClient.ReportManagement.MultiMemberFormulaParam.GetReportList(formula);

                        if (listReport != null)
                        {
                            reportIdents = FormulaParams.GetReportIdentList(listReport);
                        }
                        else
                        {

                            // CS dynamic member
                            DynamicMembersFormulaParam cdCs = DynamicMembersFormulaParam.ParseDynamicMembersFunction(formula);
                            if (cdCs != null)
                            {
                                reportIdents = FormulaParams.GetReportIdentList(cdCs.ReportList ?? string.Empty);
                            }
                        }
                        if (reportIdents != null && reportIdents.Count > 0)
                        {
                            // Loads the first named report; this call leaves out the extra
                            // argument used for single analyzer functions.
                            reportImpacted = EPMExcelReportManagerRepository.GetReportManager(target.Worksheet).LoadReport(reportIdents[0]);

                            // On big-volume models only a double-click may change a multi-member
                            // header; other requests just show a warning.
                            if (reportImpacted.OlapApplication.IsBigVolume && doubleClick == false)
                            {
                                string caption = FPMXLClient.Common.Properties.Resources.IDS_COLLAPSE_ERR_HEADER_MULTI_MEMBER;

                                MessageBoxControler.Show(caption,
                                        null,
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Warning);
                            }
                            else
                            {
                                if (ChangePageHeader(target, reportImpacted))
                                {
                                    bRefreshImpactedReport = true;
                                    FPMXlGlobals.ExpandedReportIdent = reportImpacted.ReportIdent;
                                }
                            }
                        }
                    }

                    // Any successful header change or zoom makes this report the active one for
                    // the document.
                    if (bRefreshImpactedReport)
                    {
                        if (oce != null)
                        {
                            if (reportImpacted != null)
                            {
                                EPMExcelReportManagerRepository.ActiveReportChanged(oce.GetOfficeDocument(), reportImpacted.ReportIdent, true);
                            }
                        }
                    }
                }
                finally {
                    // Runs after every path, early returns included, so the report never stays
                    // flagged as being in a row or column expand or collapse.
                    if (reportImpacted != null)
                    {
                        reportImpacted.IsPerformingExpandOrCollapseOnRow = false;
                        reportImpacted.IsPerformingExpandOrCollapseOnCol = false;
                    }
                }
            }

        }

        /// <summary>
        /// Returns the member behind one cell of a multi-cell expand. It returns null when the cell
        /// is not a single analyzer function, names a report other than the one already chosen, is
        /// blocked by sorting, or sits on the page header.
        /// </summary>
        private static Member GetZoomInMember(string formula, Excel.Range target, ref IDynamicReport reportImpacted)
        {
            FormulaParams fp = FormulaParams.ParseAnalyzerFunction(target.Worksheet, formula);

            //Single analyzer function
            if (fp != null)
            {
                List<string> reportIdentList = fp.GetReportIdentList();
                if (reportIdentList != null && reportIdentList.Count > 0)
                {
                    var report = EPMExcelReportManagerRepository.GetReportManager(target.Worksheet).LoadReport(reportIdentList[0]);
                    // The first cell that names a report fixes reportImpacted for the whole
                    // selection; cells of any other report are ignored.
                    if (reportImpacted != null && !object.ReferenceEquals(reportImpacted, report))
                        return null;
                    // Assigned before the sorting and header checks, so a cell that is then
                    // rejected still fixes the report.
                    reportImpacted = report;
                    if (reportImpacted.SortingInfo == null || !reportImpacted.SortingInfo.UseSortingInfo || (reportImpacted.SortingInfo.UseSortingInfo && reportImpacted.SortingInfo.SortInsideLevel))
                    {
                        var memberSelect = reportImpacted.OlapApplication.GetMemberInfo(fp.fullName, reportImpacted.OfficeDocument);
                        if (!reportImpacted.IsOnPageHeader(memberSelect))
                        {
                            Member member = memberSelect;
                            if (member != null && member.MemberType != MemberType.PageHeaderMember)
                                return member;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Entry point for expand and collapse. One selected cell goes to ExpandMonoCell in either
        /// direction; a larger selection is only expanded, with one ZoomIn on the first report
        /// found. Progress box handlers are attached for the call and detached in finally.
        /// </summary>
        internal static void Expand(bool expand, Excel.Range target, bool doubleClick)
        {
            try
            {

                // The finally block removes new delegate instances; delegates with the same method
                // and target compare equal, so they match these.
                EPMReportManager.LoadingUIShow += new EventHandler<LoadBoxEventArgs>(LoadBox.Show);
                EPMReportManager.LoadingUIHide += new EventHandler<LoadBoxEventArgs>(LoadBox.Hide);

                bool selectedCellsIsOnlyOne = target.Count == 1;

                IOfficeConnectionContainer oce = OfficeApplicationManager.OfficeApplication.GetActiveContainer();

                EPMOfficeUndoManager undoMan = new EPMOfficeUndoManager(oce);

                if (selectedCellsIsOnlyOne)
                {
                    // Report state is saved for undo before the single-cell change.
                    undoMan.SaveReportsByOfficeDocument();

                    string formula = target.Formula as string;

                    ExpandMonoCell(expand, target, formula, doubleClick);
                }
                else
                {
                    // A collapse on a multi-cell selection does nothing.
                    if (!expand)
                        return;
                    using (PerformanceTrace trace = PerformanceTrace.StartMethodTrace(LevelLog.Debug, "ExpandMultiCell"))
                    {

                        //prepare cell worksheet selected range
                        List<KeyValuePair<Excel.Range, Member>> cellsToExpand = new List<KeyValuePair<Excel.Range, Member>>();
                        List<AreaPos> areasToExpand = new List<AreaPos>();
                        int ipos = 1;
                        IDynamicReport reportImpacted = null;

                        foreach (Excel.Range area in target.Areas)
                        {
                            // Area numbers start at 1 to match Excel's Areas collection, which is
                            // indexed with them below.
                            areasToExpand.Add(new AreaPos(area.Row, area.Column, ipos++));
                        }
                        // reverse order to avoid expand issue with IBacthStructureChanging
                        areasToExpand.Sort();
                        // Areas are handled in the reverse of the order AreaPos sorts them into.
                        areasToExpand.Reverse();

                        foreach (AreaPos areaPos in areasToExpand)
                        {
                            Excel.Range area = target.Areas[areaPos.AreaIndex];

                            if (area.Count == 1)
                            {
                                string formula = area.Formula as string;
                                Member member = GetZoomInMember(formula, area, ref reportImpacted);
                                if (member != null)
                                {
                                    // Add the cell to the list
                                    cellsToExpand.Add(new KeyValuePair<Excel.Range, Member>(area, member));
                                }
                            }
                            else
                            {
                                // For a block of cells, Formula returns a two-dimensional array
                                // indexed from 1 in both dimensions.
                                System.Array formulas = area.Formula as System.Array;
                                if (formulas != null && formulas.Rank == 2) // Should be, we know all formulas can take different members of a report, in two dimensions
                                {
                                    int Ubound1 = formulas.GetUpperBound(0);
                                    int Ubound2 = formulas.GetUpperBound(1);
                                    int startRow = area.Row;
                                    int startColumn = area.Column;
                                    int[] indices = new int[2];
                                    // Cells are walked from the last row and column back to the
                                    // first, so the list is built in reverse worksheet order. The
                                    // address offsets the area's top-left by index minus 1: an
                                    // area starting at row 5, column 2 maps i=3, j=1 to row 7,
                                    // column 2.
                                    for (int i = Ubound1; i >= 1; --i) // loop on rows
                                    {
                                        for (int j = Ubound2; j >= 1; --j) // loop on columns
                                        {
                                            indices[0] = i; //In Excel, dimension 0 designates Rows, and dimension 1 designates Columns
                                            indices[1] = j;
                                            string formula = formulas.GetValue(indices) as string; // Get formula
                                            Excel.Range cell = area.Worksheet.Range[RangeUtil.GetRangeDesc((long)(startRow + i - 1), (long)(startColumn + j - 1))];
                                            Member member = GetZoomInMember(formula, cell, ref reportImpacted);
                                            if (member != null)
                                            {
                                                // Add the cell to the list
                                                cellsToExpand.Add(new KeyValuePair<Excel.Range, Member>(cell, member));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Zoom if there is something to expand
                        if (cellsToExpand.Count > 0 && reportImpacted != null)
                        {
                            // All collected cells are zoomed in one call. On a false result it
                            // stops here, and since ExpandedReportIdent is still empty, the
                            // finally block skips FinalizeCancelRequest.
                            bool IsZoomInSuccess = reportImpacted.ZoomIn(cellsToExpand);

                            if (!IsZoomInSuccess) return;

                            FPMXlGlobals.ExpandedReportIdent = reportImpacted.ReportIdent;

                            Excel.Worksheet ws = target.Worksheet;
                            EPMExcelSheet sheetTmp = new EPMExcelSheet(ws);
                            bool UseOptimizedRefreshOnExpandCollapse = sheetTmp.GetSheetOptions().PerformRefreshSheetOnExpandCollapse;

                            // Undo state is saved only before a report-manager refresh, not before
                            // the sheet scan.
                            if (UseOptimizedRefreshOnExpandCollapse)
                                RefreshSheetWithScan();
                            else
                            {
                                undoMan.SaveReportsByOfficeDocument();
                                EPMExcelReportManagerRepository.GetReportManager(target.Worksheet).RefreshReport(reportImpacted);
                            }

                            EPMExcelReportManagerRepository.ActiveReportChanged(oce.GetOfficeDocument(), reportImpacted.ReportIdent, true);
                        }
                    }
                }
            }
            catch (Common.Exception.CustomApplicationServerErrorException ex)
            {
                // Only this server error code, compared case-insensitively, gets an information
                // dialog; every server error is rethrown.
                if (string.Compare(ex.Code, "UJXO_META_EXCEPTION_021", true) == 0)
                {
                    ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Information,
                                                       Common.Properties.Resources.Error,
                                                       ex);
                }

                throw;
            }
            catch (InvalidCSVException ex)
            {
                // The dialog is suppressed in silent connect or silent mode; the exception is
                // rethrown either way.
                if (FPMXlGlobals.SilentConnect == false && FPMXlGlobals.IsOnSilentMode == false)
                {
                    ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Information, Common.Properties.Resources.Error, ex);

                }

                throw;
            }
            catch(CantWriteBecauseOfOverwrittingException ex)
            {
                // Always logged, shown only outside the silent modes, then rethrown.
                LogTraceHelper.Error(LoggingCategory.AnalyzerOne, ex);
                if (FPMXlGlobals.SilentConnect == false && FPMXlGlobals.IsOnSilentMode == false)
                {
                    ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error,Common.Properties.Resources.IDS_ERROR_CANT_WRITE_REPORT_OVERWRITING,ex);
                }
                throw;
            }
            finally
            {
                // ExpandedReportIdent is set by whichever path changed a report; it is cleared
                // right after so the next call starts empty.
                if (!string.IsNullOrEmpty(FPMXlGlobals.ExpandedReportIdent))
                {
                    FinalizeCancelRequest(false,true);
                }

                FPMXlGlobals.ExpandedReportIdent = string.Empty;

                EPMReportManager.LoadingUIShow -= new EventHandler<LoadBoxEventArgs>(LoadBox.Show);
                EPMReportManager.LoadingUIHide -= new EventHandler<LoadBoxEventArgs>(LoadBox.Hide);
            }
        }
    }
}
