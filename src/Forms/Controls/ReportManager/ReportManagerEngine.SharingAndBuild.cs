/*
 * Shares report axes between dynamic reports and builds a new DynamicReport from the manager's
 * current state. ChangeColumnHeaderShared and ChangeRowHeaderShared follow the same steps: load
 * the sharing report if it is not on the sheet, reject the change if both axes would sit on
 * another report, reset or clear the affected usages, ask the user about conflicting dimensions,
 * then copy the headers, refresh and record the new owner. A cancelled warning hands control to
 * ChangePageHeaderShared so the page header follows the surviving owner. BuildReport copies the
 * manager's settings into a new report and, for each axis, either reuses the owning report's axis
 * or builds one from the local ReportManagerElement list. MoveStartMatrix shifts StartMatrixCell
 * within bounds set by the header counts and shifts, refreshing the headers only when the cell
 * moved.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FPMXLClient;
using FPMXLClient.Actions;
using FPMXLClient.Common;
using FPMXLClient.Common.Properties;
using FPMXLClient.Connection;
using FPMXLClient.Forms.Actions;
using FPMXLClient.Office;
using FPMXLClient.OlapUtilities;
using FPMXLClient.Persistence;
using FPMXLClient.ReportManagement;
using FPMXLClient.RibbonUtilies;
using FPMXLClient.RibbonUtilies.Attributes;
using FPMXLClient.UILayer.Classes;
using FPMXLClient.UILayer.Classes.ControlUI.ExplorerCtrl;
using Microsoft.Office.Interop.Excel;


using FPMXLClient.UILayer.ViewModel;
using FPMXLClient.UILayer.ViewModel.DataModelToDesignModelConvertors;
using FPMXLClient.UILayer.ViewModel.ExplorerManagement;
using FPMXLClient.UILayer.ViewModel.ExplorerManagement.NodeAdapters;
using FPMXLClient.UILayer.ViewModel.ExplorerManagement.Protocols;
using FPMXLClient.UILayer.ViewModel.ExplorerManagement.Types;
using FPMXLClient.UILayer.ViewModel.ReportBuilding;
using FPMXLClient.UILayer.ViewModel.ReportBuilding.Converters;
using FPMXLClient.UILayer.ViewModel.ReportBuilding.Types;
using HierarchyUsage = FPMXLClient.ReportManagement.HierarchyUsage;

namespace FPMXLClient.Forms.Controls.ReportManager
{
    public partial class ReportManagerEngine
    {
        /// <summary>
        /// Returns true when nothing conflicts or the user accepts the conflict. The sharing
        /// report's axis content for `usage` is intersected with the local elements placed on any
        /// usage other than ReportBody, `usage` and `associatedUsage`, since those usages are about
        /// to be replaced.
        /// </summary>
        private bool IsWarningAccepted(IDynamicReport sharingReport, HierarchyUsage usage, HierarchyUsage associatedUsage)
        {
            // A null sharing report means the axis is becoming local, so there is nothing to clash
            // with.
            if (sharingReport == null)
            {
                return true;
            }
            // With hierarchies hidden the overlap is checked per dimension; otherwise it is
            // checked per hierarchy, so two hierarchies of one dimension do not conflict.
            if (_hideHierarchies)
            {
                List<Dimension> reportDim = _multipleReportManager.GetDimensionsUsedByReportInAxis(sharingReport.ReportIdent, usage);
                List<Dimension> intersect =
                    reportDim.Intersect(_reportManagerElements.Where(p => p.Usage != HierarchyUsage.ReportBody &&
                                                                          p.Usage != usage && p.Usage != associatedUsage)
                                            .Select(p => p.RpDimension)).ToList();
                if (intersect.Count > 0)
                {
                    // OK lets the caller continue with the shared headers; Cancel makes the caller
                    // keep its current owner.
                    return MessageBoxControler.Show(
                        Resources.IDS_REPORT_MANAGER_AlreadyUsedByReport,
                        Resources.IDSE_ERR_TITLE_WARNING, MessageBoxButtons.OKCancel,
                        MessageBoxIcon.Question) == DialogResult.OK;
                }
            }
            else
            {
                List<Hierarchy> reportHier = _multipleReportManager.GetHierarchiesUsedByReportInAxis(
                    sharingReport.ReportIdent, usage);
                List<Hierarchy> intersect = reportHier.Intersect(_reportManagerElements.Where(p =>
                    p.Usage != HierarchyUsage.ReportBody &&
                    p.Usage != usage && p.Usage != associatedUsage).Select(p => p.Hierarchy)).ToList();
                if (intersect.Count > 0)
                {
                    return MessageBoxControler.Show(
                        Resources.IDS_REPORT_MANAGER_AlreadyUsedByReport,
                        Resources.IDSE_ERR_TITLE_WARNING, MessageBoxButtons.OKCancel,
                        MessageBoxIcon.Question) == DialogResult.OK;
                }
            }

            return true;
        }

        /// <summary>
        /// Handles the case where sharing is switched off: returns false for a real sharing report
        /// and does nothing; for null, moves the elements of `associatedUsage` back to the report
        /// body, refreshes, and returns true so the caller clears its owner.
        /// </summary>
        private bool IsResetingSharing(DynamicReport sharingReport, HierarchyUsage associatedUsage)
        {
            if (sharingReport != null)
            {
                return false;
            }

            ClearDimensionsAndHierarchiesInUsage(associatedUsage);
            RefreshAll(null, true);
            return true;
        }

        /// <summary>
        /// Sends every element placed on `usage` back to ReportBody and forgets its cell.
        /// </summary>
        private void ClearDimensionsAndHierarchiesInUsage(HierarchyUsage usage)
        {
            // The matches are materialized first so the set of elements is fixed before the loop
            // changes the very Usage the filter tests.
            List<ReportManagerElement> elements = _reportManagerElements.Where(p => p.Usage == usage).ToList();
            foreach (ReportManagerElement element in elements)
            {
                element.Usage = HierarchyUsage.ReportBody;
                element.Cell = null;
                UpdateParentAndChilds(element);
            }
        }

        /// <summary>
        /// Copies each cached display property into the report; existing keys are overwritten and
        /// keys missing from the cache are left as they are.
        /// </summary>
        private void UpdateDisplayProperties(IDynamicReport report)
        {
            foreach (KeyValuePair<Dimension, Property> pair in DisplayPropertyByDimensions)
            {
                report.DisplayPropertiesByDimension[pair.Key] = pair.Value;
            }
        }


        /// <summary>
        /// Finds the element's dimension from RpDimension, or from the hierarchy's parent when
        /// RpDimension is null, loads that dimension's preferences into the cache on first use, and
        /// falls back to the dimension's default display property when the cache still has no
        /// entry.
        /// </summary>
        private void SetDisplayProperties(ReportManagerElement element)
        {
            Dimension dimension = element.RpDimension != null
                                      ? element.RpDimension as Dimension
                                      : element.Hierarchy.Parent as Dimension;


            if (!DisplayPropertyByDimensions.ContainsKey(dimension))
            {
                InitDisplayPropertiesFromDimensionPreferences(dimension.ID);
            }

            element.DisplayProperty = DisplayPropertyByDimensions.ContainsKey(dimension)
                                          ? DisplayPropertyByDimensions[dimension]
                                          : dimension.DefaultDisplayProperty;
        }


        /// <summary>
        /// Forwards member selection from the page header grid to SelectMembers.
        /// </summary>
        private void PageHeaderGridView_SelectMembers(object sender, SelectMembersEventArgs e)
        {
            SelectMembers(e.ReportManagerElement);
        }

        /// <summary>
        /// Prepares _reportOptions for editing: a new report (null) reads the sheet options stored
        /// in the active container, while an existing report gets a clone of its options.
        /// </summary>
        private void InitializeReportOptions(IDynamicReport report)
        {
            // The flag keeps the handler from being attached more than once when this is called
            // again.
            if (!_sheetOptionsChangedEventRegistered)
            {
                SheetOptions.SheetOptionsChanged += SheetOptionsChanged;
                _sheetOptionsChangedEventRegistered = true;
            }

            if (report == null)
            {
                IOfficeConnectionContainer container = OfficeApplicationManager.OfficeApplication.GetActiveContainer();
                IPersistHelper helper = container.GetPersistHelper("FPMExcelClientSheetOptions");
                SheetOptions sheetOptions = DocumentOptionsRepository.GetSheetOptions(helper);
                _reportOptions = new ReportOptions(sheetOptions);
            }
            else
            {
                _reportOptions = SerializeHelper.Clone(report.ReportOptions);

                // After cloning, SheetOptions is pointed back at the report's own SheetOptions
                // object, the one the SheetOptionsChanged handler compares against.
                _reportOptions.SheetOptions = report.ReportOptions.SheetOptions;
            }
        }

        /// <summary>
        /// Adopts changed sheet options only when both persist helpers wrap the same underlying
        /// object, i.e. the change belongs to the sheet these options came from; changes from other
        /// sheets are ignored.
        /// </summary>
        private void SheetOptionsChanged(object sender, EventArgs e)
        {
            SheetOptions changedSheetOptions = (SheetOptions)sender;

            if (changedSheetOptions != null && changedSheetOptions._persistHelper != null && _reportOptions != null &&
                _reportOptions.SheetOptions != null && _reportOptions.SheetOptions._persistHelper != null &&
                _reportOptions.SheetOptions._persistHelper.UnderlyingObject
                == changedSheetOptions._persistHelper.UnderlyingObject)
            {
                _reportOptions.SheetOptions = changedSheetOptions;
            }
        }


        /// <summary>
        /// Makes the page header follow `sharingReport`. `isChangingByRowHeader` only matters when
        /// `sharingReport` is null: true falls back to ColumnHeaderOwner, false to RowHeaderOwner,
        /// and null means no fallback.
        /// </summary>
        private void ChangePageHeaderShared(IDynamicReport sharingReport, bool? isChangingByRowHeader)
        {
            if (PageHeaderOwner == sharingReport)
            {
                return;
            }

            const HierarchyUsage pageHeaderUsage = HierarchyUsage.PageHeaderDimension;
            const HierarchyUsage associatedUsage = HierarchyUsage.RowHeaderDimension;
            IDynamicReport declaringOwner = sharingReport;
            // Example: if ChangeRowHeaderShared is cancelled while RowHeaderOwner is null and
            // ColumnHeaderOwner is report A, it calls this with (null, true) and the page header
            // is taken from A.
            if (isChangingByRowHeader.HasValue && isChangingByRowHeader.Value && ColumnHeaderOwner != null &&
                sharingReport == null)
            {
                declaringOwner = ColumnHeaderOwner;
            }
            else if (isChangingByRowHeader.HasValue && !isChangingByRowHeader.Value && RowHeaderOwner != null &&
                     sharingReport == null)
            {
                declaringOwner = RowHeaderOwner;
            }

            // Both usages are cleared before the warning, so after a Cancel they remain empty.
            ClearDimensionsAndHierarchiesInUsage(associatedUsage);
            ClearDimensionsAndHierarchiesInUsage(pageHeaderUsage);
            if (!IsWarningAccepted(declaringOwner, associatedUsage, pageHeaderUsage))
            {
                // Reassigning the same value runs the property setter again without changing the
                // owner.
                PageHeaderOwner = PageHeaderOwner;
                return;
            }

            // Page headers are added from the chosen owner, which may still be null, before the
            // refresh and before the owner is recorded.
            AddPageHeadersFromReport(declaringOwner, true);
            RefreshAll(null, true);
            PageHeaderOwner = declaringOwner;
        }

        /// <summary>
        /// Returns true and warns when both axes would already be used by another report; a missing
        /// owner is passed as an empty identifier.
        /// </summary>
        private bool IsOverAnotherReport(IDynamicReport colOwner, IDynamicReport rowOwner)
        {
            string reportIdentR = rowOwner != null ? rowOwner.ReportIdent : string.Empty;
            string reportIdentC = colOwner != null ? colOwner.ReportIdent : string.Empty;

            if (MultipleReportManager.AreBothAxisUsedByAnotherReport(reportIdentC, reportIdentR))
            {
                MessageBoxControler.Show(Resources.IDS_REPORT_MANAGER_REPORTOVERLAYING,
                    Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Public entry with no fallback owner, so a null report leaves the page header unshared.
        /// </summary>
        public void ChangePageHeaderShared(DynamicReport sharingReport)
        {
            ChangePageHeaderShared(sharingReport, null);
        }

        public void ChangeColumnHeaderShared(DynamicReport sharingReport)
        {
            // A report that is not yet attached to the sheet is loaded through the document's
            // report manager before its axes are read.
            if (sharingReport != null && sharingReport.GetSheetReport() == null)
            {
                EPMReportManager epmReportManager =
                    EPMExcelReportManagerRepository.GetReportManager(
                        OfficeApplicationManager.GetCurrentDocument());

                epmReportManager.LoadReport(sharingReport.ReportIdent);
            }

            // Selecting the current owner again is a no-op.
            if (ColumnHeaderOwner == sharingReport)
            {
                return;
            }

            // The candidate column owner is checked together with the current row owner.
            if (IsOverAnotherReport(sharingReport, RowHeaderOwner))
            {
                ColumnHeaderOwner = ColumnHeaderOwner;
                return;
            }

            // Column sharing governs the ReportHeader usage and the PageAxeRow usage next to it.
            HierarchyUsage usageColumn = HierarchyUsage.ReportHeader;
            HierarchyUsage usageRow = HierarchyUsage.PageAxeRow;

            // With a null report only ReportHeader elements are returned to the body, and the
            // owner is dropped.
            if (IsResetingSharing(sharingReport, usageColumn))
            {
                ColumnHeaderOwner = null;
                return;
            }

            ClearDimensionsAndHierarchiesInUsage(usageRow);
            ClearDimensionsAndHierarchiesInUsage(usageColumn);

            //Check for warning in case where both row header and column header are built from the same dimension (in different hierarchies)
            if (!IsWarningAccepted(sharingReport, usageRow, usageColumn))
            {
                // On Cancel the owner stays, and the page header is rebuilt from it, or from
                // RowHeaderOwner if it is null.
                ColumnHeaderOwner = ColumnHeaderOwner;
                ChangePageHeaderShared(ColumnHeaderOwner, false);
                return;
            }

            // The owner is recorded only after the headers are copied and the view refreshed.
            AddColumnHeadersFromReport(sharingReport, true);
            RefreshAll(null, true);

            ColumnHeaderOwner = sharingReport;
        }

        /// <summary>
        /// Mirrors ChangeColumnHeaderShared for the row axis, whose usages are BreakPageAxeRow and
        /// PageAxeColumn.
        /// </summary>
        public void ChangeRowHeaderShared(DynamicReport sharingReport)
        {
            if (sharingReport != null && sharingReport.GetSheetReport() == null)
            {
                EPMReportManager epmReportManager =
                    EPMExcelReportManagerRepository.GetReportManager(
                        OfficeApplicationManager.GetCurrentDocument());

                epmReportManager.LoadReport(sharingReport.ReportIdent);
            }

            if (RowHeaderOwner == sharingReport)
            {
                return;
            }

            // The current column owner is checked together with the candidate row owner.
            if (IsOverAnotherReport(ColumnHeaderOwner, sharingReport))
            {
                RowHeaderOwner = RowHeaderOwner;
                return;
            }

            HierarchyUsage usageRow = HierarchyUsage.BreakPageAxeRow;
            HierarchyUsage usageColumn = HierarchyUsage.PageAxeColumn;


            // With a null report only BreakPageAxeRow elements are returned to the body, and the
            // owner is dropped.
            if (IsResetingSharing(sharingReport, usageRow))
            {
                RowHeaderOwner = null;
                return;
            }

            ClearDimensionsAndHierarchiesInUsage(usageColumn);
            ClearDimensionsAndHierarchiesInUsage(usageRow);

            //Check for warning in case where both row header and column header are built from the same dimension (in different hierarchies)
            if (!IsWarningAccepted(sharingReport, usageColumn, usageRow))
            {
                // On Cancel the owner stays, and the page header is rebuilt from it, or from
                // ColumnHeaderOwner if it is null.
                RowHeaderOwner = RowHeaderOwner;
                ChangePageHeaderShared(RowHeaderOwner, true);
                return;
            }

            AddRowHeadersFromReport(sharingReport, true);
            RefreshAll(null, true);

            RowHeaderOwner = sharingReport;
        }

        /// <summary>
        /// Moves the start cell by one cell.
        /// </summary>
        public void MoveStartMatrix(Direction direction)
        {
            MoveStartMatrix(direction, 1);
        }


        /// <summary>
        /// Moves StartMatrixCell by `nbCells`; zero or negative counts do nothing. Up and Left are
        /// bounded, Down and Right are not.
        /// </summary>
        private void MoveStartMatrix(Direction direction, int nbCells)
        {
            if (nbCells <= 0)
            {
                return;
            }

            bool isChanged = false;

            switch (direction)
            {
                // Up must leave room above for the column header rows and, with page headers, for
                // the rows down to the last page header plus one. Example: no page headers,
                // ColumnHeaderShift 1 and two column hierarchies give a floor of 3, so row 4 may
                // move up one but row 3 may not.
                case Direction.Up:
                    //updates start matrix cell

                    bool canUp =
                        PageHeaderHierarchies.Count == 0
                            ? StartMatrixCell.GetRow() - nbCells >= ColumnHeaderShift + ColumnHeaderHierarchies.Count
                            : StartMatrixCell.GetRow() - nbCells >= GetLastPageHeaderRow() + ColumnHeaderShift +
                              ColumnHeaderHierarchies.Count + 1;

                    if (canUp)
                    {
                        Cell c = new Cell(StartMatrixCell.GetRow() - nbCells, StartMatrixCell.GetCol());
                        StartMatrixCell = c;
                        isChanged = true;
                    }

                    break;
                case Direction.Down:
                    //updates start matrix cell

                    {
                        Cell c = new Cell(StartMatrixCell.GetRow() + nbCells, StartMatrixCell.GetCol());
                        StartMatrixCell = c;
                        isChanged = true;
                    }

                    break;
                case Direction.Left:
                    //updates start matrix cell
                    bool canLeft;
                    // Left to right, the column must stay at or right of RowHeaderShift plus the
                    // row header count; otherwise it only has to stay above zero.
                    if (IsLeftToRight)
                    {
                        canLeft = StartMatrixCell.GetCol() - nbCells >= RowHeaderShift + RowHeaderHierarchies.Count;
                    }
                    else
                    {
                        canLeft = StartMatrixCell.GetCol() - nbCells > 0;
                    }

                    if (canLeft)
                    {
                        Cell c = new Cell(StartMatrixCell.GetRow(), StartMatrixCell.GetCol() - nbCells);
                        StartMatrixCell = c;
                        isChanged = true;
                    }

                    break;
                case Direction.Right:
                    //updates start matrix cell

                    {
                        Cell c = new Cell(StartMatrixCell.GetRow(), StartMatrixCell.GetCol() + nbCells);
                        StartMatrixCell = c;
                        isChanged = true;
                    }

                    break;
            }

            // A refused move leaves the cell and the view untouched.
            if (!isChanged)
            {
                return;
            }

            //updates UI
            RefreshRowHeader();
            // Only the row and column headers are refreshed here; the page header is not.
            RefreshColumnHeader();
        }

        /// <summary>
        /// Creates a new report on the active container with a free identifier and copies the
        /// manager's filtering, sorting, options and owners into it. Each axis is shared from its
        /// owner or built from local elements, then display properties are applied, the
        /// independence warnings are checked, and the report is saved first when the global flag
        /// asks for it.
        /// </summary>
        public DynamicReport BuildReport()
        {
            IOfficeConnectionContainer container = OfficeApplicationManager.OfficeApplication.GetActiveContainer();
            // The descriptor is rebuilt from the connection's persisted name, so changing its APP
            // property below does not touch the live connection's descriptor.
            ConnectionDescriptor connectionDescriptor =
                ConnectionDescriptor.BuildFromName(_connection.GetConnectionDescriptor().GetPersistName());

            IPersistHelper helper = container.GetPersistHelper(null);
            string reportIdentifier = MultipleReportManager.GetFreeReportIdentifier();
            // APP is overwritten only when it names another application than the one being edited.
            if (connectionDescriptor.GetApplicationName() != _application.ApplicationName)
            {
                connectionDescriptor.SetProperty(ConnectionProperty.APP, _application.ApplicationName);
            }

            DynamicReport report = new DynamicReport(helper, connectionDescriptor,
                                                     reportIdentifier,
                                                     _application);
            report.Name = ReportName;
            report.KeyDate = KeyDate;
            report.SortingInfo = SortingInfo;
            report.RankingInfo = RankingInfo;
            report.FilteringInfo = FilteringInfo;
            report.LocalMembers = LocalMembers;
            report.ReadOnlyDataFilteringInfo = readOnlyMembersFilteringInfo;
            report.MemberCaptionCustomizationInfo = MemberCaptionCustomizationInfo;
            report.DynamicFilteringInfo = DynamicFilteringInfo;
            report.InserteableMembersFilteringInfo = InserteableMembersFilteringInfo;
            report.ReportOptions = GetReportOptionsWithSheet(helper);
            // An axis that is not shared stores an empty owner identifier.
            report.PageAxisOwner = PageHeaderOwner != null ? PageHeaderOwner.ReportIdent : string.Empty;
            report.DownAxisOwner = RowHeaderOwner != null ? RowHeaderOwner.ReportIdent : string.Empty;
            report.AcrossAxisOwner = ColumnHeaderOwner != null ? ColumnHeaderOwner.ReportIdent : string.Empty;


            //Build page
            if (PageHeaderOwner == null)
            {
                // The filter axis is rebuilt from scratch, one header per page element.
                report.FilterAxis.Clear();
                foreach (ReportManagerElement element in PageHeaderHierarchies)
                {
                    if (element.Type == ElementType.NamedSet)
                    {
                        // A named set uses only its first selected entry.
                        NamedSetCellInfo info = element.SelectedMembers.FirstOrDefault() as NamedSetCellInfo;
                        Header header = new Header(info, element.Cell, report);
                        report.FilterAxis.Add(header);
                    }
                    else if (connectionDescriptor.IsFireFly() && Header.IsDynamicSelection(element.SelectedMembers))
                    {
                        // For FireFly connections a dynamic selection is kept whole in a single
                        // header.
                        Header header = new Header(element.SelectedMembers, element.Cell, report);
                        report.FilterAxis.Add(header);
                    }
                    else if (element.SelectedMembers.Count <= 1)
                    {
                        // Zero members adds no header, and neither does one member that does not
                        // resolve in the application; one resolved member becomes a Member header
                        // that keeps its current-view flag.
                        if (element.SelectedMembers.Count == 1 && element.SelectedMembers[0].GetMember(_application) != null)
                        {
                            CellInfo info = new CellInfo(element.SelectedMembers[0].GetMember(_application),
                                                         DynamicExpansionType.Member)
                                                {
                                                    IsCurrentView = element.SelectedMembers[0].IsCurrentView
                                                };
                            report.FilterAxis.Add(new Header(info, element.Cell, report));
                        }
                    }
                    else
                    {
                        // Several members share one header; members that do not resolve are
                        // skipped and current view is always off.
                        MultiMemberCellInfo info = new MultiMemberCellInfo();
                        info.IsCurrentView = false;
                        for (int i = 0; i < element.SelectedMembers.Count; i++)
                        {
                            if (element.SelectedMembers[i].GetMember(_application) != null)
                            {
                                info.Members.Add(element.SelectedMembers[i].GetMember(_application));
                            }
                        }
                        Header header = new Header(info, element.Cell, report);
                        report.FilterAxis.Add(header);
                    }
                }
            }
            else
            {
                // A shared page axis is taken from the owner instead of built.
                report.FilterAxis = PageHeaderOwner.FilterAxis;
            }


            //Build RowAxis
            if (RowHeaderOwner == null)
            {
                //Create RowAxis Members and Sorting lists
                List<MetaDataSortingInfo> metaDataSortingInfos = new List<MetaDataSortingInfo>();
                List<List<CellInfo>> dimSelection = new List<List<CellInfo>>();

                // OrderBy is stable, so the second OrderBy sorts by column and keeps row order
                // within a column. Example: cells (5,1), (3,2), (4,1) come out as (4,1), (5,1),
                // (3,2).
                foreach (
                    ReportManagerElement element in
                        RowHeaderHierarchies.OrderBy(t => t.Cell.GetRow()).OrderBy(t => t.Cell.GetCol()))
                {
                    dimSelection.Add(element.SelectedMembers);
                    metaDataSortingInfos.Add(element.MetaDataSortingInfo);
                }

                // Member selections and sorting infos are added in the same order, so they stay
                // paired by index.
                report.DownAxis.InitFromDimSelection(dimSelection);

                // The top-left is the first element of that order: lowest column, then lowest row.
                // ElementAt(0) throws if there are no row header elements.
                Cell topLeft =
                    RowHeaderHierarchies.OrderBy(t => t.Cell.GetRow()).OrderBy(u => u.Cell.GetCol()).ElementAt(0).Cell;
                report.DownAxis.TopLeft = topLeft;

                report.DownAxis.MetaDataSortingInfos = metaDataSortingInfos;
            }
            else
            {
                report.DownAxis = RowHeaderOwner.DownAxis;
            }


            //Build ColumnAxis
            if (ColumnHeaderOwner == null)
            {
                List<MetaDataSortingInfo> metaDataSortingInfos = new List<MetaDataSortingInfo>();
                List<List<CellInfo>> dimSelection = new List<List<CellInfo>>();

                // Uses the same column-then-row ordering as the row axis.
                foreach (
                    ReportManagerElement element in
                        ColumnHeaderHierarchies.OrderBy(t => t.Cell.GetRow()).OrderBy(u => u.Cell.GetCol()))
                {
                    dimSelection.Add(element.SelectedMembers);
                    metaDataSortingInfos.Add(element.MetaDataSortingInfo);
                }
                report.AcrossAxis.InitFromDimSelection(dimSelection);

                // ElementAt(0) throws if there are no column header elements.
                Cell topLeft =
                    ColumnHeaderHierarchies.OrderBy(t => t.Cell.GetRow()).OrderBy(u => u.Cell.GetCol()).ElementAt(
                        0).Cell;
                report.AcrossAxis.TopLeft = topLeft;

                report.AcrossAxis.MetaDataSortingInfos = metaDataSortingInfos;
            }
            else
            {
                report.AcrossAxis = ColumnHeaderOwner.AcrossAxis;
            }

            report.OffsetRow = RowHeaderShift;
            report.OffsetColumn = ColumnHeaderShift;

            UpdateDisplayProperties(report);
            CheckAppEnvIndependent(report);

            // Saving happens only when the global flag is true; otherwise the caller gets an
            // unsaved report.
            if (FPMXlGlobals.ForceReportPersistencyBeforeRefresh == true)
            {
                report.Save();
            }

            return report;
        }

        /// <summary>
        /// Runs two separate checks that can each show a warning; both require the connection to
        /// support the mode, the option to be set on the report and DoNotStoreModelWarning to be
        /// true.
        /// </summary>
        private static void CheckAppEnvIndependent(IDynamicReport report)
        {
            // The application-independent warning is skipped when the report uses only
            // current-view members.
            if (report.ConnectionDescriptor.SupportApplicationIndependant &&
                UserPreferenceHelperBase.DoNotStoreModelWarning &&
                report.ReportOptions.IsApplicationIndependant &&
                !report.IsUsingOnlyCurrentViewMembers())
            {
                ShowEnvironmentIndependentWarning(Resources.ApplicationIndependantInStaticReportWarning);
            }

            if (report.ConnectionDescriptor.SupportEnvironmentIndependant() &&
                UserPreferenceHelperBase.DoNotStoreModelWarning &&
                report.ReportOptions.IsEnvironmentIndependant)
            {
                ShowEnvironmentIndependentWarning(Resources.EnvironmentIndependantInStaticReportWarning);
            }
        }

        /// <summary>
        /// Sends the warning through MessageManager; when the user answers, the answer is stored
        /// inverted in DoNotStoreModelWarning and saved, so a true answer stops both checks from
        /// warning again. With no answer the preference is left as it was.
        /// </summary>
        private static void ShowEnvironmentIndependentWarning(string message)
        {
            var args = new BooleanWarningMessageEventArgs(Resources.Warning,
                                                             message,
                                                             Common.MessageType.WarningShowDoNotStoreFilters);
            MessageManager.ProcessMessage(null, args);
            if (args.Result != null)
            {
                UserPreferenceHelperBase.DoNotStoreModelWarning = !args.Result.Value;
                UserPreferenceHelperBase.Save();
            }
        }
    }
}
