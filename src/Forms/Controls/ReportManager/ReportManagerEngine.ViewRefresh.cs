/*
 * Keeps the report manager's views in step with its element model. Each element has a usage
 * (unused, page, row, column, prompt, data and others) and, on a header axis, a worksheet cell.
 * The refresh methods recolor the dimension tree by usage, restack the cells of row and column
 * header elements into a contiguous run next to the start cell, and rebind the header grids in
 * cell order. The drag and context menu code decides which axis moves are allowed by combining
 * each hierarchy's axis support, the axis owner properties and dependency checks run through
 * _multipleReportManager.
 */
namespace FPMXLClient.Forms.Controls.ReportManager
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;

    using FPMXLClient;
    using FPMXLClient.UILayer.Controls;
    using FPMXLClient.UILayer;
    using FPMXLClient.XLServices;
    using FPMXLClient.Office;
    using FPMXLClient.OlapUtilities;
    using FPMXLClient.ReportManagement;
    using FPMXLClient.Common;
    using HierarchyUsage = FPMXLClient.ReportManagement.HierarchyUsage;
    using Control = System.Windows.Forms.Control;

    #endregion

    /// <summary>
    /// ReportManager - Engine
    /// </summary>
    public partial class ReportManagerEngine
    {
        /// <summary>
        /// One shared italic 7-point sans-serif font, created once and reused for every attribute
        /// hierarchy node that RefreshTreeView restyles.
        /// </summary>
        private static readonly System.Drawing.Font _attributeHierarchyNodeFont =
            new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 7, System.Drawing.FontStyle.Italic);
        /// <summary>
        /// MemberDialog_DisplayPropertyChanged
        /// </summary>
        void MemberDialog_DisplayPropertyChanged(object sender, DisplayPropertyChangedEventArgs e)
        {
            // Stores the chosen property for the dimension before any refresh, so the
            // per-dimension refresh at the end reads the new value.
            DisplayPropertyByDimensions[e.Dimension] = e.Property;

            // Raised with null event args, and only when something is subscribed.
            if (afu != null)
                afu(this, null);

            // Only elements of the changed dimension are refreshed, not every dimension in the
            // map.
            RefreshDisplayProperties(e.Dimension);
        }

        /// <summary>
        /// Методы обновления визуальных компонент
        /// </summary>
        #region Refresh Methods

        /// <summary>
        /// Обновить дерево измерений
        /// </summary>
        public void RefreshTreeView()
        {
            // The lookup helpers query _reportManagerElementsNodes, so nothing is recolored until
            // the tree nodes exist.
            if (_reportManagerElementsNodes!=null)
            foreach (var item in _reportManagerElements)
            {
                // Each element is matched to its node by its kind; any type other than dimension,
                // hierarchy or version main node is looked up as a named set.
                TreeNode foundTreeNode = null;

                if (item.Type == ElementType.Dimension)
                {
                    foundTreeNode = GetTreeNodeByDimension(item.RpDimension);
                }
                else if (item.Type == ElementType.Hierarchy)
                {
                    foundTreeNode = GetTreeNodeByHierarchy(item.Hierarchy);
                }
                else if (item.Type == ElementType.HierarchyVersionMainNode)
                {
                    foundTreeNode = GetTreeNodeByHierarchyVersionMainNode(item.Hierarchy);
                }
                else
                {
                    foundTreeNode = GetTreeNodeByNamedSet(item.NamedSet);
                }

                // Elements with no node in the tree are skipped without error.
                if (foundTreeNode != null)
                {
                    switch (item.Usage)
                    {
                        // An unused element gets its kind's plain icon: 0 for a dimension, 1 for a
                        // hierarchy or version main node, 5 for a named set. Any other type keeps
                        // its current image.
                        case HierarchyUsage.Unused:
                            switch (item.Type)
                            {
                                case ElementType.Dimension:
                                    foundTreeNode.ImageIndex = 0;
                                    break;
                                case ElementType.Hierarchy:
                                case ElementType.HierarchyVersionMainNode:
                                    foundTreeNode.ImageIndex = 1;
                                    break;
                                case ElementType.NamedSet:
                                    foundTreeNode.ImageIndex = 5;
                                    break;
                            }
                            break;

                        // The prompt usages share image 3.
                        case HierarchyUsage.Prompt:
                        case HierarchyUsage.RowPrompt:
                        case HierarchyUsage.ColumnPrompt:

                            foundTreeNode.ImageIndex = 3;
                            break;

                        // Data, Row and Column usages share image 4.
                        case HierarchyUsage.Data:
                        case HierarchyUsage.Row:
                        case HierarchyUsage.Column:

                            foundTreeNode.ImageIndex = 4;
                            break;
                        

                        // Every usage not listed above, such as PageHeader, RowHeader and
                        // ColumnHeader, gets image 2.
                        default:
                            foundTreeNode.ImageIndex = 2;
                            break;

                    }

                    // Only hierarchies of the NavigationAttributeHierarchy type get the small
                    // italic font.
                    NavigationAttributeHierarchy attributeHierarchy = item.Hierarchy as NavigationAttributeHierarchy;

                    if (attributeHierarchy != null)
                    {
                        foundTreeNode.NodeFont = _attributeHierarchyNodeFont;
                    }

                    // Unused elements are drawn in normal text color and used ones in gray. The
                    // selected image is set to the same index so the icon does not change when the
                    // node is selected.
                    foundTreeNode.ForeColor = item.Usage == HierarchyUsage.Unused ? System.Drawing.SystemColors.WindowText : System.Drawing.SystemColors.GrayText;
                    foundTreeNode.SelectedImageIndex = foundTreeNode.ImageIndex;
                }
            }
        }

        /// <summary>
        /// Rebinds the page header grid to the current page elements, and does nothing before that
        /// grid exists.
        /// </summary>
        private void RefreshPageHeader()
        {
            if (_pageHeaderGridView == null)
                return;

            _pageHeaderGridView.DataSource = PageHeaderHierarchies;
        }


        /// <summary>
        /// Refreshes every dimension that has a display property recorded, one dimension at a time.
        /// </summary>
        private void RefreshDisplayProperties()
        {
            foreach (var item in DisplayPropertyByDimensions)
            {
               RefreshDisplayProperties(item.Key);
            }
        }

        /// <summary>
        /// Applies SetDisplayProperties to each element of the given dimension. The static Equals
        /// also matches elements whose RpDimension and dim are both null, and ToList copies the
        /// matches first, so the loop does not enumerate the live collection.
        /// </summary>
        private void RefreshDisplayProperties(Dimension dim)
        {
            if (ReportManagerElements != null)
                ReportManagerElements.Where(p => p != null && Equals(p.RpDimension, dim)).
                        ToList().ForEach(SetDisplayProperties);               
        }
        
        /// <summary>
        /// Gives every column header element a cell, restacks them upward from the row above the
        /// start cell, then shows them in the grid from top to bottom.
        /// </summary>
        private void RefreshColumnHeader()
        {
            if (ColumnHeaderHierarchies != null)
            {
                // Becomes true when any element had no cell, which moves the restack up by one
                // row.
                bool mrmIsCorrupted = false;

                Cell oldCell = null;

                // Each element with no cell is placed at the base row (start row minus the column
                // shift) in the start column, and the search repeats until none is left.
                var element = ColumnHeaderHierarchies.Where(p => p.Cell == null).FirstOrDefault();

                while (element != null)
                {
                    int row = _startMatrixCell.GetRow() - _columnHeaderShift;
                    int col = _startMatrixCell.GetCol();

                    oldCell = new Cell(row, col);
                    element.Cell = oldCell;

                    mrmIsCorrupted = true;

                    element = ColumnHeaderHierarchies.Where(p => p.Cell == null).FirstOrDefault();
                }

                // The rest are sorted from the lowest row upward and packed into consecutive rows.
                // For example, with start row 10 and shift 2, cells in rows 8, 7 and 5 become 8, 7
                // and 6; if one element had been placed at row 8, the others become 7, 6 and 5.
                List<ReportManagerElement> elementsToFix = ColumnHeaderHierarchies.Where(p=>p.Cell != oldCell).OrderByDescending(p => p.Cell.GetRow()).ToList();

                for (int i = 0; i < elementsToFix.Count; i++)
                {
                    int row = mrmIsCorrupted ? _startMatrixCell.GetRow() - _columnHeaderShift - 1 - i : _startMatrixCell.GetRow() - _columnHeaderShift - i;
                    int col = _startMatrixCell.GetCol();

                    elementsToFix[i].Cell = new Cell(row, col);
                }
            }

            if (_columnHeaderGridView != null)
            {
                if (ColumnHeaderHierarchies != null)
                {
                    // This sort needs every Cell to be set, which the loop above ensures whenever
                    // the list exists.
                    _columnHeaderGridView.DataSource = ColumnHeaderHierarchies.OrderBy(p => p.Cell.GetRow()).ToList();
                }
                else
                {
                    _columnHeaderGridView.DataSource = null;
                }
            }
        }

        /// <summary>
        /// Copies the current row and column shifts into their numeric controls, skipping any
        /// control that has not been created.
        /// </summary>
        private void RefreshShitfs()
        {
            if (NudRowShift != null)
            {
                NudRowShift.Value = _rowHeaderShift;
            }
            if (NudColumnShift != null)
            {
                NudColumnShift.Value = _columnHeaderShift;
            }
        }


        /// <summary>
        /// Works like RefreshColumnHeader but along columns: header elements are packed sideways
        /// from the start column minus the row shift, in the direction given by IsLeftToRight.
        /// </summary>
        private void RefreshRowHeader()
        {
            if (RowHeaderHierarchies != null)
            {
                bool mrmIsCorrupted = false;

                Cell oldCell = null;
                // Elements with no cell are placed at the base column in the start row, and marked
                // so the restack leaves that column to them.
                var element = RowHeaderHierarchies.Where(p => p.Cell == null).FirstOrDefault();
                while (element != null)
                {
                    int col = _startMatrixCell.GetCol() - _rowHeaderShift;
                    int row = _startMatrixCell.GetRow();

                    oldCell = new Cell(row,col);
                    element.Cell = oldCell;

                    mrmIsCorrupted = true;

                    element = RowHeaderHierarchies.Where(p => p.Cell == null).FirstOrDefault();
                }

                List<ReportManagerElement> elementsToFix;

                // Left to right, headers grow leftward from the base column, so they are sorted by
                // descending column. Otherwise they grow rightward and are sorted by ascending
                // column.
                if (IsLeftToRight)
                {
                    elementsToFix = RowHeaderHierarchies.Where(p => p.Cell != oldCell).OrderByDescending(p => p.Cell.GetCol()).ToList();
                }
                else
                {
                    elementsToFix = RowHeaderHierarchies.Where(p => p.Cell != oldCell).OrderBy(p => p.Cell.GetCol()).ToList();
                }

                for (int i = 0; i < elementsToFix.Count; i++)
                {
                    int col;
                    if (mrmIsCorrupted)
                    {
                        // With start column 5 and shift 1, the base column is 4. Left to right,
                        // the others take 3, 2 and so on, or 4, 3 and so on when no element lacked
                        // a cell. Otherwise they take 5, 6 and so on, or 4, 5 and so on.
                        col = IsLeftToRight ? _startMatrixCell.GetCol() - _rowHeaderShift - 1 - i : _startMatrixCell.GetCol() - _rowHeaderShift + 1 + i;
                    }
                    else
                    {
                        col = IsLeftToRight ? _startMatrixCell.GetCol() - _rowHeaderShift - i : _startMatrixCell.GetCol() - _rowHeaderShift + i;
                    }

                    int row = _startMatrixCell.GetRow();

                    elementsToFix[i].Cell = new Cell(row, col);
                }
            }

            if (_rowHeaderGridView != null)
            {
                if (RowHeaderHierarchies != null)
                {
                    // The grid always lists row headers by ascending column, whichever direction
                    // the headers grow.
                    _rowHeaderGridView.DataSource = RowHeaderHierarchies.OrderBy(p => p.Cell.GetCol()).ToList();
                }
                else
                {
                    _rowHeaderGridView.DataSource = null;
                }
            }
        }

        /// <summary>
        /// Получить ячейку для вставки новой оси? верхняя тянется по длине нулевого элемента вверх, а левая только вверх
        /// </summary>
        /// <returns></returns>
        private Cell GetNextPageHeaderCell()
        {
            // With no page elements the next page header goes at the default report cell.
            if (PageHeaderHierarchies.Count <= 0)
                return _defaultReportCell;

            // The new header goes in the row just below the lowest valid page header. With no
            // valid cell the fallback is one row above the default row, so the result falls back
            // to the default row.
            int maxRow = PageHeaderHierarchies.Where(p => p.Cell.IsValid()).Select(p => p.Cell.GetRow()).DefaultIfEmpty(_defaultReportCell.GetRow() - 1).Max();
            if (PageHeaderHierarchies.Any(p => p.Cell.IsValid()))
            {
                // Keeps the column of the first element with a valid cell, so page headers stay in
                // one column. For example, valid rows 3 and 4 in column 2 give cell (5, 2).
                return new Cell(maxRow + 1, PageHeaderHierarchies.First(p => p.Cell.IsValid()).Cell.GetCol());
            }
            return new Cell(maxRow + 1, _defaultReportCell.GetCol());
        }


        /// <summary>
        /// Returns the lowest valid page header row, or the default report row when there are no
        /// page elements or none has a valid cell.
        /// </summary>
        private int GetLastPageHeaderRow()
        {
            if (PageHeaderHierarchies.Count <= 0)
                return _defaultReportCell.GetRow();
            return PageHeaderHierarchies.Where(p => p.Cell.IsValid()).Select(p => p.Cell.GetRow()).DefaultIfEmpty(_defaultReportCell.GetRow()).Max();
        }

        #endregion
      
        #region Treeview, Headers routines
              
        /// <summary>
        /// Each tree lookup reads the ReportManagerElement kept in a node's Tag, and returns the
        /// first node matching both the key and the element type, or null.
        /// </summary>
        private TreeNode GetTreeNodeByDimension(Dimension dimens)
        {
            return _reportManagerElementsNodes.Where(p => (p.Tag as ReportManagerElement).RpDimension == dimens
                && (p.Tag as ReportManagerElement).Type == ElementType.Dimension).FirstOrDefault();
        }

        private TreeNode GetTreeNodeByHierarchy(Hierarchy hierarchy)
        {
            return _reportManagerElementsNodes.Where(p => (p.Tag as ReportManagerElement).Hierarchy == hierarchy
                && (p.Tag as ReportManagerElement).Type == ElementType.Hierarchy).FirstOrDefault();
        }

        private TreeNode GetTreeNodeByHierarchy(Hierarchy hierarchy, bool isMainVersionNode)
        {
            return _reportManagerElementsNodes.Where(p => (p.Tag as ReportManagerElement).Hierarchy == hierarchy
                && (p.Tag as ReportManagerElement).Type == ElementType.Hierarchy).FirstOrDefault();
        }

        private TreeNode GetTreeNodeByHierarchyVersionMainNode(Hierarchy hierarchy)
        {
            return _reportManagerElementsNodes.Where(p => (p.Tag as ReportManagerElement).Hierarchy == hierarchy
                && (p.Tag as ReportManagerElement).Type == ElementType.HierarchyVersionMainNode).FirstOrDefault();
        }

        private TreeNode GetTreeNodeByNamedSet(NamedSet namedSet)
        {
            return _reportManagerElementsNodes.Where(p => (p.Tag as ReportManagerElement).NamedSet == namedSet
                && (p.Tag as ReportManagerElement).Type == ElementType.NamedSet).FirstOrDefault();
        }

        /// <summary>
        /// Returns the dimension element that owns a hierarchy or version main node element. For
        /// null or any other element type it returns null.
        /// </summary>
        private ReportManagerElement GetDimensionByHierarchie(ReportManagerElement hierarchie)
        {
            if (hierarchie == null)
                return null;

            if (hierarchie.Type != ElementType.Hierarchy
                && hierarchie.Type != ElementType.HierarchyVersionMainNode)
                return null;

            return _reportManagerElements.Where(p => p.RpDimension == hierarchie.RpDimension && p.Type == ElementType.Dimension).FirstOrDefault();
        }

        /// <summary>
        /// Decides whether an element may move to a header axis or back to unused. The context menu
        /// uses it to enable its move items for grid rows.
        /// </summary>
        public bool IsElementDragableToUsage(ReportManagerElement element, HierarchyUsage newUsage)
        {
            if (element == null)
            {
                return false;
            }

            // Moving to the usage the element already has is refused.
            if (element.Usage == newUsage)
            {
                return false;
            }

            if (element.Type == ElementType.HierarchyVersionMainNode)
            {
                return false;
            }

            // When hierarchies are hidden only dimensions and named sets can move; otherwise only
            // hierarchies and named sets can.
            if (_hideHierarchies && element.Type != ElementType.Dimension && element.Type != ElementType.NamedSet)
            {
                return false;
            }

            if (!_hideHierarchies && element.Type != ElementType.Hierarchy && element.Type != ElementType.NamedSet)
            {
                return false;
            }

            HierarchyUsage othersUsageFirstElement;
            HierarchyUsage otherUsageSecondElement;

            switch (newUsage)
            {
                // Unused
                case HierarchyUsage.Unused:
                    // Moving back to unused is allowed whenever the element passed the checks
                    // above.
                    return true;
                // Page
                case HierarchyUsage.PageHeader:
                    // For each target axis the two other axes are recorded, so the dependency
                    // checks below look only at the axes the element is not going to.
                    othersUsageFirstElement = HierarchyUsage.ColumnHeader;
                    otherUsageSecondElement = HierarchyUsage.RowHeader;

                    if (element.Type == ElementType.Hierarchy)
                    {
                        // A hierarchy must support the page axis; dimension and named set elements
                        // skip this check.
                        if (!element.Hierarchy.PageAxisSupported)
                        {
                            return false;
                        }
                    }

                    // The page axis is refused while PageHeaderOwner is set or while the office
                    // application reports the page header as unavailable.
                    if (PageHeaderOwner != null || !_officeApplication.IsPageHeaderAvailable())
                    {
                        return false;
                    }

                    break;
                // Row
                case HierarchyUsage.RowHeader:
                    othersUsageFirstElement = HierarchyUsage.ColumnHeader;
                    otherUsageSecondElement = HierarchyUsage.PageHeader;

                    if (element.Type == ElementType.Hierarchy)
                    {
                        if (!element.Hierarchy.RowAxisSupported)
                        {
                            return false;
                        }
                    }

                    // The row axis is refused while RowHeaderOwner is set.
                    if (RowHeaderOwner != null)
                    {
                        return false;
                    }

                    break;
                // Column
                case HierarchyUsage.ColumnHeader:
                    othersUsageFirstElement = HierarchyUsage.PageHeader;
                    otherUsageSecondElement = HierarchyUsage.RowHeader;

                    if (element.Type == ElementType.Hierarchy)
                    {
                        if (!element.Hierarchy.ColumnAxisSupported)
                        {
                            return false;
                        }
                    }

                    // The column axis is refused while ColumnHeaderOwner is set.
                    if (ColumnHeaderOwner != null)
                    {
                        return false;
                    }

                    break;

                // Any other target usage, such as prompt or data, is refused.
                default:
                    return false;
            }



            // Нельзя перенести в дименшн или иерархию, если в других осях
            // есть её зависимости
            if (_multipleReportManager.IsDimensionUsedByDependantsInAxis(element.RpDimension, _reportIdent, othersUsageFirstElement))
                return false;

            // Dependency checks cover both the element's dimension and its hierarchy in each of
            // the two other axes of this report; any match refuses the move.
            if (_multipleReportManager.IsDimensionUsedByDependantsInAxis(element.RpDimension, _reportIdent, otherUsageSecondElement))
                return false;

            if (_multipleReportManager.IsHierarchyUsedByDependantsInAxis(element.Hierarchy, _reportIdent, othersUsageFirstElement))
                return false;

            if (_multipleReportManager.IsHierarchyUsedByDependantsInAxis(element.Hierarchy, _reportIdent, otherUsageSecondElement))
                return false;

            if (ColumnHeaderOwner != null && newUsage == HierarchyUsage.ColumnHeader && PageHeaderOwner != null)
            {
                var topLimit = _multipleReportManager.GetReportTopLimit(PageHeaderOwner.ReportIdent);
                return ColumnHeaderHierarchies.Count <= PageHeaderOwner.DownAxis.TopLeft.GetRow() - PageHeaderOwner.OffsetColumn - topLimit;
            }
            else if (RowHeaderOwner != null && newUsage == HierarchyUsage.RowHeader && PageHeaderOwner != null)
            {
                var topLimit = _multipleReportManager.GetReportTopLimit(PageHeaderOwner.ReportIdent);
                return RowHeaderHierarchies.Count <= PageHeaderOwner.AcrossAxis.TopLeft.GetCol() - PageHeaderOwner.OffsetRow - 1;
            }

            return true;
        }

        /// <summary>
        /// Removes the row highlight and clears the active menu flag that the opening handler set
        /// on a header grid.
        /// </summary>
        private void _contextMenuStrip_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            ContextMenuStrip cms = sender as ContextMenuStrip;

            if (cms == null)
                return;

            ReportManagerHeaderDataGridView gridView = cms.SourceControl as ReportManagerHeaderDataGridView;

            if (gridView != null)
            {
                gridView.UnhighlightRow(gridView.SelectedRowIndex);
                gridView.IsContextMenuStripActive = false;
            }
        }

        /// <summary>
        /// Clearing the selection first means a menu that is cancelled leaves no element selected.
        /// </summary>
        private void _contextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            CurrentSelectedElement = null;
            ContextMenuStrip cms = sender as ContextMenuStrip;

            if (cms == null)
                return;

            DimensionTreeView CurrentControl = cms.SourceControl as DimensionTreeView;

            if (CurrentControl != null)
            {
                // Nothing is selected in the tree, so no menu is shown.
                if (CurrentControl.SelectedElement == null)
                {
                    e.Cancel = true;
                    return;
                }

                // From the tree only the move targets are offered; ordering, member selection,
                // separators and ChangeCell are hidden.
                GetToolStripItemByName(cms, "MoveToPage").Enabled = IsElementDragableFromTreeViewToUsage(CurrentControl.SelectedElement, HierarchyUsage.PageHeader);
                GetToolStripItemByName(cms, "MoveToRow").Enabled = IsElementDragableFromTreeViewToUsage(CurrentControl.SelectedElement, HierarchyUsage.RowHeader);
                GetToolStripItemByName(cms, "MoveToColumn").Enabled = IsElementDragableFromTreeViewToUsage(CurrentControl.SelectedElement, HierarchyUsage.ColumnHeader);
                GetToolStripItemByName(cms, "MoveToUnused").Enabled = IsElementDragableFromTreeViewToUsage(CurrentControl.SelectedElement, HierarchyUsage.Unused);

                GetToolStripItemByName(cms, "MoveUp").Visible = false;
                GetToolStripItemByName(cms, "MoveDown").Visible = false;
                GetToolStripItemByName(cms, "MoveTop").Visible = false;
                GetToolStripItemByName(cms, "MoveBottom").Visible = false;
                GetToolStripItemByName(cms, "SelectMembers").Visible = false;
                GetToolStripItemByName(cms, "Separator1").Visible = false;
                GetToolStripItemByName(cms, "Separator2").Visible = false;
                GetToolStripItemByName(cms, "ChangeCell").Visible = false;

                CurrentSelectedElement = CurrentControl.SelectedElement;
            }

            ReportManagerHeaderDataGridView CurrentView = cms.SourceControl as ReportManagerHeaderDataGridView;

            if (CurrentView != null)
            {
                // A grid opens the menu only when it has a selected row.
                if (CurrentView.SelectedElement == null)
                {
                    e.Cancel = true;
                    return;
                }

                GetToolStripItemByName(cms, "MoveToPage").Enabled = IsElementDragableToUsage(CurrentView.SelectedElement, HierarchyUsage.PageHeader);
                GetToolStripItemByName(cms, "MoveToRow").Enabled = IsElementDragableToUsage(CurrentView.SelectedElement, HierarchyUsage.RowHeader);
                GetToolStripItemByName(cms, "MoveToColumn").Enabled = IsElementDragableToUsage(CurrentView.SelectedElement, HierarchyUsage.ColumnHeader);
                GetToolStripItemByName(cms, "MoveToUnused").Enabled = IsElementDragableToUsage(CurrentView.SelectedElement, HierarchyUsage.Unused);

                // Ordering items are hidden in the page header grid. Elsewhere Up and Down are
                // enabled only when a neighbour exists.
                GetToolStripItemByName(cms, "MoveUp").Visible = !(CurrentView.Usage == HierarchyUsage.PageHeader);
                GetToolStripItemByName(cms, "MoveUp").Enabled = (GetPrevious(CurrentView.SelectedElement) != null);

                GetToolStripItemByName(cms, "MoveDown").Visible = !(CurrentView.Usage == HierarchyUsage.PageHeader);
                GetToolStripItemByName(cms, "MoveDown").Enabled = (GetNext(CurrentView.SelectedElement) != null);

                GetToolStripItemByName(cms, "MoveTop").Visible = !(CurrentView.Usage == HierarchyUsage.PageHeader);
                ReportManagerElement topElement = GetTop(CurrentView.SelectedElement);
                // Top and Bottom are enabled only when the selected element is not already at that
                // end.
                GetToolStripItemByName(cms, "MoveTop").Enabled = ((topElement != null) && topElement != CurrentView.SelectedElement);

                GetToolStripItemByName(cms, "MoveBottom").Visible = !(CurrentView.Usage == HierarchyUsage.PageHeader);
                ReportManagerElement bottomElement = GetBottom(CurrentView.SelectedElement);
                GetToolStripItemByName(cms, "MoveBottom").Enabled = ((bottomElement != null) && bottomElement != CurrentView.SelectedElement);

                GetToolStripItemByName(cms, "SelectMembers").Visible = true;

                GetToolStripItemByName(cms, "Separator1").Visible = true;
                GetToolStripItemByName(cms, "Separator2").Visible = true;
                // ChangeCell is shown only for the page header grid, and only when a parent form
                // is set.
                GetToolStripItemByName(cms, "ChangeCell").Visible = _parentForm != null && CurrentView.Usage == HierarchyUsage.PageHeader;
                
                CurrentSelectedElement = CurrentView.SelectedElement;
                // The highlight and active flag stay set until the closing handler clears them.
                CurrentView.HighlightRow(CurrentView.SelectedRowIndex);
                CurrentView.IsContextMenuStripActive = true;
            }

            // A menu whose source is neither the tree nor a header grid is cancelled.
            e.Cancel = (CurrentControl == null && CurrentView == null);;
        }

        /// <summary>
        /// Raises the handler with EventArgs.Empty and the given sender when one is subscribed.
        /// Derived classes can override it.
        /// </summary>
        protected virtual void OnSelectedMemberChanged(object sender)
        {
            if (afp != null)
                afp(sender, EventArgs.Empty);
        }

        #endregion
    }
}
