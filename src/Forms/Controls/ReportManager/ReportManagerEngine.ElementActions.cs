/*
 * Keeps the usage of report manager elements consistent across a dimension, its hierarchies or
 * metadata, and its named sets, and applies the layout rules for page, row and column headers.
 * Elements are looked up in _reportManagerElements by matching RpDimension and ElementType.
 * UpdateParentAndChilds pushes a changed usage down from a dimension or named set, or up from a
 * hierarchy, and locks sibling hierarchies when the application cannot mix them. The public rule
 * methods change an element's Cell or selected members and then refresh the layout. Moves exchange
 * cells before RefreshAll, ChangeCell validates a page header cell before RefreshPageHeader, and
 * SelectMembers reconciles LocalMembers before raising SelectedMembersChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.Connection.CPS;
using FPMXLClient.Forms.Controls.TaskPane;
using FPMXLClient.Forms.Services.Filter;
using FPMXLClient.Office;
using FPMXLClient.OlapUtilities;
using FPMXLClient.ReportManagement;
using FPMXLClient.RibbonUtilies.ViewModel;
using FPMXLClient.UILayer;
using FPMXLClient.UILayer.Classes;
using FPMXLClient.UILayer.DoubleInputDialog;
using FPMXLClient.UILayer.Forms;
using WPFUILayer.View.Factories;
using FPMXLClient.XLServices.Data;
using Excel = Microsoft.Office.Interop.Excel;
using OA = FPMXLClient.OlapUtilities;
using FPMXLClient.Common.Exception;
using WPFUILayer.Model.MemberSelection;
using WPFUILayer.ViewModel.Options;
using FPMXLClient.XLServices.Common;
using FPMXLClient.Forms.Annotation;
using FPMXLClient.Forms.Services;
using FPMXLClient.Forms.Wrappers;
using FPMXLClient.ReportManagement.ReportDefinition.Factory;
using Microsoft.Office.Interop.Excel;
using FPMXLClient.UILayer.UI.Forms;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Interop.Excel;
using HierarchyUsage = FPMXLClient.ReportManagement.HierarchyUsage;
using Range = Microsoft.Office.Interop.Excel.Range;

namespace FPMXLClient.Forms.Controls.ReportManager
{
    public partial class ReportManagerEngine
    {
        /// <summary>
        /// Returns the Dimension element that shares the named set's RpDimension. Returns null when
        /// the argument is not a named set or when no such dimension exists, so callers must check
        /// the result.
        /// </summary>
        private ReportManagerElement GetDimensionByNamedSet(ReportManagerElement namedSet)
        {
            if (namedSet == null || namedSet.Type != ElementType.NamedSet)
            {
                return null;
            }
            return _reportManagerElements.Where(p => p.RpDimension == namedSet.RpDimension && p.Type == ElementType.Dimension).FirstOrDefault();
        }

        /// <summary>
        /// Returns the Hierarchy and MetaData elements that share the dimension's RpDimension. A
        /// null or non-dimension argument gives an empty list rather than null, so callers can
        /// iterate the result without a check.
        /// </summary>
        private List<ReportManagerElement> GetHierarchiesByDimension(ReportManagerElement dimension)
        {
            if (dimension == null || dimension.Type != ElementType.Dimension)
            {
                return new List<ReportManagerElement>();
            }
            return _reportManagerElements.Where(p => p.RpDimension == dimension.RpDimension && (p.Type == ElementType.Hierarchy || p.Type == ElementType.MetaData)).ToList();
        }

        /// <summary>
        /// Propagates a usage change from one element to the elements related to it. Dimensions and
        /// named sets push their usage down to their hierarchies. Hierarchies and metadata
        /// recompute their dimension's usage instead. Variable filters and any other type leave the
        /// rest unchanged.
        /// </summary>
        private void UpdateParentAndChilds(ReportManagerElement element)
        {
            if (element == null)
            {
                return;
            }
            switch (element.Type)
            {
                case ElementType.Dimension:
                    List<ReportManagerElement> hierarchies = GetHierarchiesByDimension(element);
                    // Any real placement of the dimension marks its hierarchies as Metadata, while
                    // NoUse clears them. For example, a dimension moved to RowHeader sets each of
                    // its hierarchies to Metadata.
                    HierarchyUsage hierarchyUsage = (element.Usage == HierarchyUsage.NoUse) ? HierarchyUsage.NoUse : HierarchyUsage.Metadata;
                    foreach (ReportManagerElement hierarchy in hierarchies)
                    {
                        hierarchy.Usage = hierarchyUsage;
                    }
                    break;
                case ElementType.Hierarchy:
                case ElementType.MetaData:
                    UpdateParentAndChildsFromHierarchyElement(element);
                    break;
                case ElementType.NamedSet:
                    // A named set is treated like its dimension: the same NoUse/Metadata mapping
                    // is applied to the dimension's hierarchies and also to the dimension itself.
                    // Nothing changes when no dimension matches.
                    HierarchyUsage nsUsage = (element.Usage == HierarchyUsage.NoUse) ? HierarchyUsage.NoUse : HierarchyUsage.Metadata;
                    ReportManagerElement dim = GetDimensionByNamedSet(element);
                    if (dim != null)
                    {
                        List<ReportManagerElement> nsHierarchies = GetHierarchiesByDimension(dim);
                        foreach (ReportManagerElement hierarchy in nsHierarchies)
                        {
                            hierarchy.Usage = nsUsage;
                        }
                        dim.Usage = nsUsage;
                    }
                    break;
                case ElementType.VariableFilter:
                    break;
            }
        }

        /// <summary>
        /// Derives the dimension's usage from its hierarchies: UsedByHierarchy if any of them is
        /// placed, otherwise NoUse. Nothing happens when the element has no dimension.
        /// </summary>
        private void UpdateParentAndChildsFromHierarchyElement(ReportManagerElement element)
        {
            ReportManagerElement dimension = GetDimensionByHierarchie(element);
            if (dimension == null)
            {
                return;
            }

            var hierarchies = GetHierarchiesByDimension(dimension);
            // This query is lazy, so it reflects the usages as they are when Any runs, which is
            // before any sibling is locked.
            var hieracrhiesInUse = hierarchies.Where(p => p.Usage != HierarchyUsage.NoUse);

            dimension.Usage = (hieracrhiesInUse.Any() ? HierarchyUsage.UsedByHierarchy : HierarchyUsage.NoUse);

            // When hierarchies of one dimension cannot be mixed, siblings are locked or released
            // first, and the dimension usage is then recomputed. Worked case with three
            // hierarchies: placing one sets the other two to NoUseWithOtherMembers, so not all are
            // NoUse and the dimension becomes UsedByHierarchy. Setting it back to NoUse also
            // resets the siblings to NoUse, so the dimension becomes NoUse.
            if (!_canQueryWithSeveralHierarchiesFromOneDim)
            {
                LockUnlockOtherHierarchies(element, hierarchies);

                bool usageIsNoUse = hierarchies.All(h => h.Usage == HierarchyUsage.NoUse);
                dimension.Usage = usageIsNoUse ? HierarchyUsage.NoUse : HierarchyUsage.UsedByHierarchy;
            }
        }

        /// <summary>
        /// Sets every competing sibling in childs to NoUseWithOtherMembers while the element is
        /// placed, or back to NoUse when it is not. The element itself is skipped by reference.
        /// Navigation attribute hierarchies only compete with other navigation attributes, and
        /// other hierarchies only compete with non-navigation hierarchies.
        /// </summary>
        private void LockUnlockOtherHierarchies(ReportManagerElement element, List<ReportManagerElement> childs)
        {
            HierarchyUsage usage = (element.Usage == HierarchyUsage.NoUse) ? HierarchyUsage.NoUse : HierarchyUsage.NoUseWithOtherMembers;

            if (element.Hierarchy is NavigationAttributeHierarchy)
            {
                // If navigation attributes of one dimension cannot be mixed, every other
                // navigation attribute is affected. Otherwise only those with the same
                // BapiDimensionUnam are affected.
                if (!_canQueryWithSeveralNavigationAttributeFromOneDim)
                {
                    foreach (ReportManagerElement otherElement in childs.Where(e => e.Hierarchy is NavigationAttributeHierarchy && !object.ReferenceEquals(e, element)))
                    {
                        otherElement.Usage = usage;
                    }
                }
                else
                {
                    //testing on dimension
                    string bapiDimensionUnam = (element.Hierarchy as NavigationAttributeHierarchy).BapiDimensionUnam;
                    foreach (ReportManagerElement otherElement in childs.Where(e => e.Hierarchy is NavigationAttributeHierarchy && !object.ReferenceEquals(e, element)))
                    {
                        if (bapiDimensionUnam == (otherElement.Hierarchy as NavigationAttributeHierarchy).BapiDimensionUnam)
                        {
                            otherElement.Usage = usage;
                        }
                    }
                }
            }
            if (!_canQueryWithSeveralHierarchiesFromOneDim && !(element.Hierarchy is NavigationAttributeHierarchy))
            {
                foreach (ReportManagerElement otherElement in childs.Where(e => !(e.Hierarchy is NavigationAttributeHierarchy) && !object.ReferenceEquals(e, element)))
                {
                    otherElement.Usage = usage;
                }
            }
        }

        #region Rules
        /// <summary>
        /// Lets the user move a page header element to another cell. The call does nothing unless
        /// the element is a page header with a cell. The Excel window is activated and the parent
        /// form hidden while the cell is picked. The finally block always shows the parent form
        /// again, and any exception is reported in an error dialog.
        /// </summary>
        public void ChangeCell(ReportManagerElement item)
        {
            if (item == null ||
                item.Cell == null ||
                item.Usage != HierarchyUsage.PageHeader)
            {
                return;
            }

            try
            {
                SetActiveWindow(OfficeApplicationManager.GetExcelApplication().Hwnd);

                if (_parentForm != null)
                    _parentForm.Hide();

                Range rg;
                // The task pane engine takes the active cell directly. Other engines ask through
                // Excel's InputBox with type 8, which returns a Range, or false on cancel, so the
                // cast gives null.
                if (Name == TaskPaneEngineName)
                {
                    rg = OfficeApplicationManager.GetExcelApplication().ActiveCell;
                }
                else
                {
                    rg = OfficeApplicationManager.GetExcelApplication().InputBox(
                        FPMXLClient.Common.Properties.Resources.IDS_ENTER_CELL_DLG_TEXT, FPMXLClient.Common.Properties.Resources.IDS_ENTER_CELL_DLG_TITLE,
                        item.Cell.GetAddress(), 0, 0, string.Empty, string.Empty, 8) as Range;
                }

                if (rg == null)
                {
                    return;
                }
                // A multi-cell range only produces a warning here; processing carries on with a
                // Cell built from the whole range.
                if (rg.Count > 1)
                    MessageBoxControler.Show(FPMXLClient.Common.Properties.Resources.IDS_MORE_THAN_ONE_CELL_IN_RANGE, FPMXLClient.Common.Properties.Resources.IDSE_ERR_TITLE_WARNING, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                var newCell = new Cell(rg);
                if (!newCell.IsValid())
                {
                    MessageBoxControler.Show(FPMXLClient.Common.Properties.Resources.ReportManagerInvalidCellSelected, FPMXLClient.Common.Properties.Resources.IDSE_ERR_TITLE_WARNING, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                //test si une cellule existe
                ReportManagerElement otherPageHeader = PageHeaderHierarchies.Where(p => p != item && p.Cell.GetCol() == newCell.GetCol() && p.Cell.GetRow() == newCell.GetRow()).FirstOrDefault();
                if (otherPageHeader != null)
                {
                    string error = string.Format(FPMXLClient.Common.Properties.Resources.ReportManagerCellAlreadyUsedInPageHeader, newCell.GetAddress());
                    MessageBoxControler.Show(error, FPMXLClient.Common.Properties.Resources.IDSE_ERR_TITLE_WARNING, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }


                //test si au dessus d'un rowheader ou d'un colheader
                if (ColumnHeaderHierarchies.Count > 0)
                {
                    // Despite its name, maxRow holds the topmost row of the column headers. For
                    // example, if the top column header is on row 5, any cell on row 4 or below
                    // triggers the prompt. The user can then accept an automatic position or
                    // cancel the change.
                    int maxRow = ColumnHeaderHierarchies.Min(p => p.Cell.GetRow());
                    if (newCell.GetRow() >= maxRow - 1)
                    {
                        if (MessageBoxControler.Show(FPMXLClient.Common.Properties.Resources.IDS_REPORT_MANAGER_AUTO_POSITIONNING, FPMXLClient.Common.Properties.Resources.IDSE_ERR_TITLE_WARNING, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                        {
                            newCell = GetAutoPageHeaderPosition(item);

                        }
                        else
                        {
                            return;
                        }
                    }
                }


                item.Cell = newCell;
                RefreshPageHeader();
            }
            catch (Exception ex)
            {
                ErrorMessageHelper.ShowErrorDialog(ex);
            }
            finally
            {
                if (_parentForm != null)
                {

                    _parentForm.Focus();
                    _parentForm.Show();
                }
            }

        }

        /// <summary>
        /// Picks a free page header cell next to the existing page headers. The second
        /// OrderByDescending becomes the primary sort and keeps the row order only for ties, so rme
        /// is the rightmost page header, and the lowest on the sheet among equals. For example,
        /// with page headers at row 1 column 2 and row 2 column 3, the result is row 2 column 4. If
        /// item itself is rightmost, it keeps its cell. An empty list makes First throw, which
        /// ChangeCell's catch turns into an error dialog.
        /// </summary>
        private Cell GetAutoPageHeaderPosition(ReportManagerElement item)
        {
            if (item == null)
            {
                return null;
            }
            ReportManagerElement rme = PageHeaderHierarchies.OrderByDescending(p => p.Cell.GetRow()).OrderByDescending(p => p.Cell.GetCol()).First();
            if (rme != item)
            {
                return new Cell(rme.Cell.GetRow(), rme.Cell.GetCol() + 1);
            }
            return item.Cell;

        }

        /// <summary>
        /// Opens a member selector for the element and applies the result. Named sets only get a
        /// viewer, and nothing is written back for them. For other elements, the chosen members
        /// replace SelectedMembers, the local members of the metadata sorting are reconciled, and
        /// SelectedMembersChanged is raised with the hierarchy as sender.
        /// </summary>
        public void SelectMembers(ReportManagerElement element)
        {
            if (element == null)
            {
                return;
            }
            try
            {
                SetDisplayProperties(element);
                element.ReportOptions = _reportOptions;
                if (element.Type == ElementType.NamedSet)
                {
                    using (NamedSetViewerForm nsdm = new NamedSetViewerForm())
                    {
                        if (element.NamedSet != null)
                            nsdm.Init(element.NamedSet, element.DisplayProperty, element.Application);
                        UIHelper.ShowDialog(nsdm);
                    }
                }
                else
                {
                    // The local members present before the dialog are saved so they can be
                    // replaced or removed after it, since the dialog may replace
                    // MetaDataSortingInfo.
                    LocalMemberOfProperty beforeLocalMember = null;
                    LocalMemberOfProperty afterLocalMember = null;
                    if (element.MetaDataSortingInfo != null)
                    {
                        beforeLocalMember = element.MetaDataSortingInfo.BeforeLocalMember;
                        afterLocalMember = element.MetaDataSortingInfo.AfterLocalMember;
                    }

                    if (_connection.UseWpfMemberSelector)
                    {

                        MemberSelectorOptions options;

                        // Page headers get single-selection style options, dynamic when the
                        // provider supports it. Rows and columns get their own options.
                        if (element.Usage == HierarchyUsage.PageHeader)
                        {
                            if (ProviderSupport.HasCapability(_connection.GetProviderName(), ProviderCapability.PageHeaderDynamic))
                            {
                                options = MemberSelectorOptions.GetPageHeaderDynamicOptions(_connection, element.RpDimension);
                            }
                            else
                            {
                                options = MemberSelectorOptions.GetPageHeaderOptions(_connection);
                            }
                        }
                        else
                        {
                            options = MemberSelectorOptions.GetColumnRowOptions(_connection);
                        }

                        MemberSelectorFactory.DisplayPropertyChanged += MemberDialog_DisplayPropertyChanged;
                        List<CellInfo> resultat = MemberSelectorFactory.ShowDialog(_connection, _application, element, options, MemberCaptionCustomizationInfo, KeyDate);

                        // For big volume connections, members picked for a page header are added
                        // to the application explicitly.
                        if (element.Usage == HierarchyUsage.PageHeader && resultat != null && _connection.IsBigVolume)
                        {
                            foreach (var cellInfo in resultat)
                            {
                                var member = cellInfo.GetMember(_application);
                                if (member != null)
                                    _application.AddMember(member);
                            }
                        }

                        MemberSelectorFactory.DisplayPropertyChanged -= MemberDialog_DisplayPropertyChanged;
                        // A null result means the dialog was cancelled. The element is left
                        // untouched and no event is raised.
                        if (resultat == null)
                        {
                            return;
                        }
                        element.SelectedMembers.Clear();
                        element.SelectedMembers.AddRange(resultat);
                    }
                    else
                        if (!ShowMemberSelectorTreeView(element))
                        return;


                    LocalMemberOfProperty localMemberToInsert = null;
                    LocalMemberOfProperty localMemberToRemove = null;
                    // Pass 0 handles the "before" local member and pass 1 the "after" one. A new
                    // member reuses the ID of the old one and replaces it in LocalMembers, or gets
                    // a fresh ID and is added when there was none. An old member with no
                    // replacement is removed. When sorting info is missing or disabled,
                    // localMemberToInsert stays null, so both old members are removed.
                    for (int j = 0; j < 2; j++)
                    {
                        if (element.MetaDataSortingInfo != null && element.MetaDataSortingInfo.UseMetaDataSortingInfo)
                        {
                            localMemberToInsert = (j == 0 ? element.MetaDataSortingInfo.BeforeLocalMember : element.MetaDataSortingInfo.AfterLocalMember);
                        }
                        localMemberToRemove = (j == 0 ? beforeLocalMember : afterLocalMember);
                        if (localMemberToInsert != null)
                        {
                            if (localMemberToRemove != null)
                            {
                                localMemberToInsert.ID = localMemberToRemove.ID;
                                LocalMembers[localMemberToInsert.ID] = localMemberToInsert;
                            }
                            else
                            {
                                localMemberToInsert.ID = DynamicReport.GetNewLocalMemberIdent(LocalMembers.Values.ToList());
                                LocalMembers.Add(localMemberToInsert.ID, localMemberToInsert);
                            }
                        }
                        else
                        {
                            if (localMemberToRemove != null)
                            {
                                LocalMembers.Remove(localMemberToRemove.ID);
                            }
                        }
                    }

                    if (afp != null)
                    {
                        afp(element.Hierarchy, null);
                    }
                }
            }
            catch (Exception ex)
            {
                // The handler is detached here too, because an exception may occur after it was
                // attached. CustomApplicationServerErrorException and InvalidCSVException get no
                // error dialog here.
                MemberSelectorFactory.DisplayPropertyChanged -= MemberDialog_DisplayPropertyChanged;
                if (!(ex is CustomApplicationServerErrorException) && !(ex is InvalidCSVException))
                {
                    ErrorMessageHelper.ShowErrorDialog(ex);
                }
            }
        }

        /// <summary>
        /// Shows the tree-view selector prefilled with the element's current members. Returns false
        /// unless the user confirms with OK. On OK, the selected members and MetaDataSortingInfo
        /// are replaced from the dialog.
        /// </summary>
        private bool ShowMemberSelectorTreeView(ReportManagerElement element)
        {
            using (ReportManagerMemberSelectorDialog dg = new ReportManagerMemberSelectorDialog(_application, element.Usage, element, true, element.SelectedMembers.Count, KeyDate))
            {
                dg.MemberCaptionCustomizationInfo = MemberCaptionCustomizationInfo;

                dg.DisplayPropertyChanged += MemberDialog_DisplayPropertyChanged;
                foreach (CellInfo info in element.SelectedMembers)
                {
                    dg.MembersSelected.Add(MemberSelectorResultHelper.Build(info, MemberCaptionCustomizationInfo, element.DisplayProperty, _application));
                }

                DialogResult res = UIHelper.ShowDialog(dg, _parentForm);
                dg.DisplayPropertyChanged -= MemberDialog_DisplayPropertyChanged;

                if (res != DialogResult.OK)
                {
                    return false;
                }

                List<IMemberSelectorResult> resultCount = dg.MembersSelected.ToList();
                element.SelectedMembers.Clear();
                element.SelectedMembers.AddRange(resultCount.Select(msr => msr.CellInfo));
                element.MetaDataSortingInfo = dg.MetaDataSortingInfo;
            }
            return true;
        }

        /// <summary>
        /// Moves the element to the first position of its header list while keeping the set of
        /// cells in use. For example, with A, B, C, D on cells c1 to c4, the reversed lists make
        /// cellToInsert c1. Moving C gives B c3 and A c2, and C takes c1, so the order becomes C,
        /// A, B, D.
        /// </summary>
        public void MoveTop(ReportManagerElement element)
        {
            if (element == null)
            {
                return;
            }
            List<ReportManagerElement> all = GetListByUsage(element.Usage);
            if (all == null)
            {
                return;
            }
            List<Cell> allCells = new List<Cell>(all.Select(rme => rme.Cell).ToList());
            all.Reverse();
            allCells.Reverse();

            Cell cellToInsert = allCells.LastOrDefault();

            bool endReached = false;
            // Lists with fewer than two elements, or a null target cell, leave the layout
            // unchanged.
            if (all == null || all.Count == 0 || all.Count == 1 ||
                all.Count != allCells.Count || cellToInsert == null)
            {
                return;
            }
            for (int i = 0; i < all.Count; i++)
            {
                ReportManagerElement item = all[i];
                if (item == element)
                {
                    endReached = true;
                    continue;
                }
                if (endReached)
                {
                    item.Cell = allCells[i - 1];
                }
            }
            element.Cell = cellToInsert;
            RefreshAll(element, true);
        }

        /// <summary>
        /// Moves the element to the last position of its header list. For example, with A, B, C, D
        /// on cells c1 to c4, moving B shifts C to c2 and D to c3, and B takes c4, giving A, C, D,
        /// B.
        /// </summary>
        public void MoveBottom(ReportManagerElement element)
        {
            if (element == null)
            {
                return;
            }
            List<ReportManagerElement> all = GetListByUsage(element.Usage);
            if (all == null)
            {
                return;
            }
            List<Cell> allCells = new List<Cell>(all.Select(rme => rme.Cell).ToList());

            Cell cellToInsert = allCells.LastOrDefault();
            bool endReached = false;
            if (all == null || all.Count == 0 || all.Count == 1 ||
                all.Count != allCells.Count || cellToInsert == null)
            {
                return;
            }
            for (int i = 0; i < all.Count; i++)
            {
                ReportManagerElement item = all[i];
                if (item == element)
                {
                    endReached = true;
                    continue;
                }
                if (endReached)
                {
                    item.Cell = allCells[i - 1];
                }
            }
            element.Cell = cellToInsert;
            RefreshAll(element, true);
        }

        /// <summary>
        /// Returns the elements of one header area in display order: row headers left to right by
        /// column, and column headers top to bottom by row. Page headers come in their stored
        /// order. Any other usage returns null, which stops the callers.
        /// </summary>
        private List<ReportManagerElement> GetListByUsage(HierarchyUsage usage)
        {
            switch (usage)
            {
                case HierarchyUsage.PageHeader:
                    return PageHeaderHierarchies;
                case HierarchyUsage.RowHeader:
                    return RowHeaderHierarchies.OrderBy(p => p.Cell.GetCol()).ToList();
                case HierarchyUsage.ColumnHeader:
                    return ColumnHeaderHierarchies.OrderBy(p => p.Cell.GetRow()).ToList();
            }
            return null;
        }

        /// <summary>
        /// Exchanges cells with the previous element so the two swap places, then refreshes.
        /// Nothing happens when there is no previous element.
        /// </summary>
        public void MoveUp(ReportManagerElement element)
        {
            if (element == null)
            {
                return;
            }
            ReportManagerElement previous = GetPrevious(element);
            if (previous == null)
            {
                return;
            }
            Cell swap = element.Cell;
            element.Cell = previous.Cell;
            previous.Cell = swap;
            RefreshAll(element, true);
        }
        /// <summary>
        /// Exchanges cells with the next element so the two swap places, then refreshes. Nothing
        /// happens when there is no next element.
        /// </summary>
        public void MoveDown(ReportManagerElement element)
        {
            if (element == null)
            {
                return;
            }
            ReportManagerElement next = GetNext(element);
            if (next == null)
            {
                return;
            }
            Cell swap = element.Cell;
            element.Cell = next.Cell;
            next.Cell = swap;
            RefreshAll(element, true);
        }
        #endregion


    }
}
