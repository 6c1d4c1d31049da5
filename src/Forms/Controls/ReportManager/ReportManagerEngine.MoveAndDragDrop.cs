/*
 * Moves report dimensions between the page header, row header, column header and unused areas, and
 * handles drag-and-drop between the header grids and the dimension tree. A move goes through
 * MoveReportElement to one of the MoveTo* methods, which shift the start of the matrix when a new
 * area needs room, set the element's Cell and Usage, and finish with RefreshAll. A drop on a
 * header grid first tries SwitchItems to reorder elements within that grid; only when that does
 * not apply is the element moved and then placed at the drop point. Moves that touch the column
 * headers can ask the user to confirm dropping the sorting, ranking and filtering criteria.
 * SwitchAxes swaps the row and column headers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Threading;
using MSHierarchyUsage = FPMXLClient.OlapUtilities.HierarchyUsage;
using HierarchyUsage = FPMXLClient.ReportManagement.HierarchyUsage;
using ReportManagerDimensionTreeView = FPMXLClient.UILayer.Controls.ReportManagerDimensionTreeView;
using ReportManagerHeaderDataGridView = FPMXLClient.UILayer.Controls.ReportManagerHeaderDataGridView;
using FPMXLClient.OlapUtilities.SAP;

using FPMXLClient;
using FPMXLClient.RibbonReader;
using FPMXLClient.DataManager;
using FPMXLClient.DataManager.Data;
using FPMXLClient.Common;
using FPMXLClient.Common.Properties;
using FPMXLClient.Common.Contracts;
using FPMXLClient.Common.Contracts.ExtensionPoints;
using FPMXLClient.Common.ExtensionPoints;
using FPMXLClient.OlapUtilities;
using FPMXLClient.Connection;
using FPMXLClient.Books;
using FPMXLClient.Persistence;
using FPMXLClient.Forms.Controls.ReportManager;
using FPMXLClient.UtilityObjects;
using FPMXLClient.ReportManagement;
using FPMXLClient.Connection.Firefly;
using ReportManager = FPMXLClient.Forms.ReportManager;


namespace FPMXLClient.Forms.Controls.ReportManager
{
    /// <summary>
    /// The report manager
    /// </summary>
    public partial class ReportManagerEngine
    {
        #region "Utility"

        /// <summary>
        /// Displayement of the matrix depends on the usage of the first dimension
        /// </summary>
        /// <param name="usage"></param>
        private void MoveStartMatrixIfNeed(HierarchyUsage usage)
        {
            // Computes how far the matrix must move so that the area named by the usage fits in
            // front of it; the amount goes to MoveStartMatrix even when it is zero or negative.
            Cell startCell;
            int row, col, rowMax;
            switch (usage)
            {
                
                case HierarchyUsage.PAGEHEADER:
                    startCell = GetNextPageHeaderCell();
                    // Topmost column header row, or, with no column headers, the row where they
                    // would start: the start row minus the column header shift, plus one.
                    row = ColumnHeaderHierarchies.Count > 0 ? ColumnHeaderHierarchies.Min(p => p.Cell.GetRow()) : (StartMatrixCell.GetRow() - _columnHeaderShift + 1);
                    // Keeps exactly two rows from the next page header cell to the column headers:
                    // next cell at row 3 and headers at row 4 give 2 - (4 - 3) = 1, so the headers
                    // end up at row 5.
                    MoveStartMatrix(Direction.Down, 2 - (row - startCell.GetRow()));
                    break;

                case HierarchyUsage.ROW:
                    // The row header columns are moved only in left-to-right layout; otherwise
                    // nothing is moved for this usage.
                    if (IsLeftToRight)
                    {
                        col = RowHeaderHierarchies.Count > 0 ? RowHeaderHierarchies.Min(p => p.Cell.GetCol()) : (StartMatrixCell.GetCol() - _rowHeaderShift + 1);
                        // Moves the matrix so that the leftmost row header lands in column 2: a
                        // leftmost column of 1 gives a move of 1.
                        MoveStartMatrix(Direction.Right, 2 - col);
                    }
                    break;

                case HierarchyUsage.COLUMN:
                    row = ColumnHeaderHierarchies.Count > 0 ? ColumnHeaderHierarchies.Min(p => p.Cell.GetRow()) : (StartMatrixCell.GetRow() - _columnHeaderShift + 1);
                    if (PageHeaderHierarchies.Count > 0)
                    {
                        rowMax = PageHeaderHierarchies.Max(p => p.Cell.GetRow());
                        // Puts the first column header three rows below the last page header: last
                        // page header at row 2 and headers at row 4 give 3 - (4 - 2) = 1, so the
                        // headers move to row 5.
                        MoveStartMatrix(Direction.Down, 3 - (row - rowMax));
                    } 
                    else
                    {
                        // Without page headers the first column header is moved to row 2.
                        MoveStartMatrix(Direction.Down, 2 - row);
                    }

                    break;
            }
        }

        /// <summary>
        /// Moves the element to the area given by the usage
        /// </summary>
        /// <param name="element"></param>
        /// <param name="usage"></param>
        public void MoveReportElement(ReportManagerElement element, HierarchyUsage usage)
        {
            // Any usage other than the four areas handled here throws.
            switch (usage)
            {
                case HierarchyUsage.PAGEHEADER:
                    MoveToPageHeader(element);
                    break;

                case HierarchyUsage.ROW:
                    MoveToRowHeader(element);
                    break;

                case HierarchyUsage.COLUMN:
                    MoveToColumnHeader(element);
                    break;

                case HierarchyUsage.NONE:
                    MoveToUnused(element);
                    break;

                default:
                    throw new Exception("Usage");
            }
        }

        private void MoveToPageHeader(ReportManagerElement element)
        {
            // A null element is ignored, as it is in every MoveTo* method.
            if (element == null)
            {
                return;
            }

            // Checks every selected member before anything is changed. An "all" selection, a blank
            // or a property link cancels the whole move with an error. An "all" selection with any
            // expansion choice other than leaves or members cancels it without a message.
            foreach (CellInfo cellInfo in element.SelectedMembers)
            {
                if (cellInfo is AllCellInfo)
                {
                    AllCellInfo allCellInfo = (AllCellInfo)cellInfo;
                    if (allCellInfo.AllExpansionChoice == AllExpansionChoice.AllLeaves)
                    {
                        MessageBoxControler.Show(Resources.MOVE_TO_PAGE_AXIS_ALL_LEAVES, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    if (allCellInfo.AllExpansionChoice == AllExpansionChoice.AllMembers)
                    {
                        MessageBoxControler.Show(Resources.MOVE_TO_PAGE_AXIS_ALL_MEMBERS, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    return;
                }

                if (cellInfo is BlankCellInfo)
                {
                    MessageBoxControler.Show(Resources.MOVE_TO_PAGE_AXIS_BLANK, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                if (cellInfo is DimensionPropertyLinkCellInfo)
                {
                    MessageBoxControler.Show(Resources.MOVE_TO_PAGE_AXIS_PROPERTYLINK, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // On big volume connections each member of the selection is also added to the
                // application, if it resolves.
                if (_connection.IsBigVolume)
                {
                    Member member = cellInfo.GetMember(_application);
                    if (member != null)
                    {
                        _application.AddMember(member);
                    }
                }
            }

            // The matrix is shifted first, then the next page header cell is fetched again for the
            // element, after the shift.
            MoveStartMatrixIfNeed(HierarchyUsage.PAGEHEADER);
            element.Cell = GetNextPageHeaderCell();
            element.Usage = HierarchyUsage.PAGEHEADER;

            bool isFireflyApplication = element.Application.IsFireflyApplication;
            // Walks backwards so that RemoveAt does not skip the entry after a removed one.
            // Property selections are kept only for Firefly applications and only when compatible.
            // All other selections lose their dynamic expansion, because a page axis shows a
            // single member.
            for (int index = element.SelectedMembers.Count - 1; index >= 0; index--)
            {
                CellInfo selectedMember = element.SelectedMembers[index];
                if (selectedMember is PropertyCellInfo)
                {
                    if (!isFireflyApplication || !FireflySelectionHelper.PropertySelectionIsCompatible(selectedMember as PropertyCellInfo, element.Application, null))
                    {
                        element.SelectedMembers.RemoveAt(index);
                    }
                }
                else
                {
                    selectedMember.ClearDynamicity(false);
                }
            }

            // If every selection was removed, the element falls back to its default member with
            // Self expansion, so a page header never has an empty selection.
            if (element.SelectedMembers.Count == 0)
            {
                element.SelectDefaultMember(DynamicExpansionType.Self);
            }

            RefreshAll(element, true);
        }

        private void MoveToUnused(ReportManagerElement element)
        {
            if (element == null)
            {
                return;
            }

            // Clearing the cell and setting usage NONE is enough for the refresh to show the
            // element in the unused tree.
            element.Cell = null;
            element.Usage = HierarchyUsage.NONE;
            RefreshAll(element, true);
        }

        private void MoveToColumnHeader(ReportManagerElement element)
        {
            if (element == null)
            {
                return;
            }

            // Unlike the page header path, no cell is computed here: Cell is set to null and only
            // Usage is set.
            MoveStartMatrixIfNeed(HierarchyUsage.COLUMN);
            element.Cell = null;
            element.Usage = HierarchyUsage.COLUMN;
            RefreshAll(element, true);
        }

        private void MoveToRowHeader(ReportManagerElement element)
        {
            if (element == null)
            {
                return;
            }

            MoveStartMatrixIfNeed(HierarchyUsage.ROW);
            element.Cell = null;
            element.Usage = HierarchyUsage.ROW;
            RefreshAll(element, true);
        }

        private void MoveStartMatrixIfNeedByColumnShift(int newShift)
        {
            // Only a larger shift needs room; an equal or smaller one leaves the matrix where it
            // is.
            if (newShift <= ColumnHeaderShift) return;

            // First row available after the page headers: the last page header row plus 2, or row
            // 1 when there are none.
            int pageHeaderStartIndex = (PageHeaderHierarchies.Count > 0 ? PageHeaderHierarchies.Max(p => p.Cell.GetRow()) + 2 : 1);

            int verticalMoveIndex;
            if (ColumnHeaderHierarchies != null && ColumnHeaderHierarchies.Count > 0)
            {
                // Moves the headers so that their top row, raised by the growth of the shift,
                // lands on that first row. Page headers ending at row 3 give a start of 5; headers
                // at row 6 with the shift going from 1 to 3 give 5 - (6 - 2) = 1.
                verticalMoveIndex = pageHeaderStartIndex - (ColumnHeaderHierarchies.Min(p => p.Cell.GetRow()) - (newShift - ColumnHeaderShift));
            }
            else
            {
                // With no column headers the start matrix row is used: start 1, matrix row 2 and
                // new shift 3 give 1 - 2 + 3 - 1 = 1.
                verticalMoveIndex = pageHeaderStartIndex - StartMatrixCell.GetRow() + newShift - 1;
            }
            MoveStartMatrix(Direction.Down, verticalMoveIndex);
        }

        private void MoveStartMatrixIfNeedByRowShift(int newShift)
        {
            if (newShift <= RowHeaderShift) return;

            int horizontalMoveIndex;

            // When a negative shift turns positive, the distance counts one column per row header
            // plus the new shift, minus the start column: no headers, new shift 2 and start column
            // 1 give 1.
            if ((RowHeaderShift < 0) && (newShift > 0))
            {
                int rowHeaderDimensionIndex = (RowHeaderHierarchies != null ? RowHeaderHierarchies.Count : 0);
                horizontalMoveIndex = rowHeaderDimensionIndex + newShift - StartMatrixCell.GetCol();
            }
            else if (RowHeaderHierarchies != null && RowHeaderHierarchies.Count > 0)
            {
                // Brings the leftmost row header, moved left by the growth of the shift, to column
                // 1: leftmost column 2 with the shift going from 1 to 3 gives 1 - (2 - 2) = 1.
                horizontalMoveIndex = 1 - (RowHeaderHierarchies.Min(p => p.Cell.GetCol()) - (newShift - RowHeaderShift));
            }
            else
            {
                // Reduces to newShift - StartMatrixCell column: shift 3 with the matrix at column
                // 2 gives 1.
                horizontalMoveIndex = 1 - StartMatrixCell.GetCol() + newShift - 1;
            }
            MoveStartMatrix(Direction.Right, horizontalMoveIndex);
        }

        #endregion

        #region Event Handlers

            #region DragOver

        private void DimensionContainer_DragOver(object sender, DragEventArgs e)
        {
            // The drop is refused when nothing is being dragged or the target is not a header
            // grid.
            ReportManagerElement draggedElement = DraggedElement;
            ReportManagerHeaderDataGridView usageDataGridView = sender as ReportManagerHeaderDataGridView;

            if (draggedElement == null || usageDataGridView == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            // Reordering within the same row or column grid is always allowed. A page header
            // dropped on the page header grid still goes through the usage check below.
            if (draggedElement.Usage == usageDataGridView.Usage && draggedElement.Usage != HierarchyUsage.PAGEHEADER)
            {
                e.Effect = DragDropEffects.Move;
                return;
            }

            if (!IsElementDragableToUsage(draggedElement, usageDataGridView.Usage))
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            e.Effect = DragDropEffects.Move;
        }

        private void _dimensionsTreeView_DragOver(object sender, DragEventArgs e)
        {
            ReportManagerElement draggedElement = DraggedElement;

            if (draggedElement == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            // Dropping on the tree means moving to the unused area, so it uses the same check as
            // usage NONE.
            if (IsElementDragableToUsage(draggedElement, HierarchyUsage.NONE))
            {
                e.Effect = DragDropEffects.Move;
                return;
            }

            e.Effect = DragDropEffects.None;
        }

            #endregion

            #region DragDrop

        /// <summary>
        /// This method is called by the two specific drag and drop events (DataGridView rightClicks or treeview drag and drop)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DoDimensionContainerDragDrop(object sender, DragEventArgs e)
        {
            ReportManagerElement draggedElement = DraggedElement;

            if (draggedElement == null)
            {
                return;
            }

            //Store the usage of the element before move it
            HierarchyUsage draggedElementOldUsage = draggedElement.Usage;

            //Get the target usage
            HierarchyUsage targetUsage;
            ReportManagerHeaderDataGridView usageDataGridView = null;
            // The tree view passes a different sender, so usageDataGridView stays null for it and
            // the final SwitchItems call does nothing.
            if (sender is ReportManagerHeaderDataGridView) // if it is a move into a area DataGridView
            {
                usageDataGridView = sender as ReportManagerHeaderDataGridView;
                targetUsage = usageDataGridView.Usage;

                // Swap or move the element
                if (SwitchItems(usageDataGridView, draggedElement, e))
                {
                    // SwitchItems returns true when the drop was handled as a reorder within the
                    // same grid, so no move is needed.
                    return;
                }

                // Repeats the drag-over check, because the drop handler can still be reached for a
                // usage that was refused.
                if ( ! IsElementDragableToUsage(draggedElement, targetUsage))
                {
                    return;
                }

                // In effect the user is asked whenever the target is the column area or the
                // element comes from it; answering No cancels the drop.
                if ((targetUsage == HierarchyUsage.COLUMN || draggedElementOldUsage == HierarchyUsage.COLUMN && (targetUsage != HierarchyUsage.NONE || targetUsage != HierarchyUsage.PAGEHEADER || targetUsage != HierarchyUsage.ROW)) && ClearCriteriaMessageBox())
                {
                    return;
                }
            }
            else
            {
                // Leaving the column area for the tree also changes the column headers, so the
                // same confirmation is needed.
                if (draggedElementOldUsage == HierarchyUsage.COLUMN && ClearCriteriaMessageBox())
                {               
                    return;
                }
                //If we are in the tree view, it it not a switch but just a move
                targetUsage = HierarchyUsage.NONE;
            }

            // After the move the element's usage equals the grid's usage, so SwitchItems can now
            // place it at the drop point. For a tree drop it returns at once because the grid is
            // null.
            MoveReportElement(draggedElement, targetUsage);
            this.SwitchItems(usageDataGridView, draggedElement, e); // rearrange grid
        }

        private void DimensionContainer_DragDrop(object sender, DragEventArgs e)
        {
            // afv is invoked before the drop and afw after it, each with this and null, whenever
            // it is not null.
            if (afv != null) afv(this, null);

            DoDimensionContainerDragDrop(sender, e);

            if (afw != null) afw(this, null);
        }

        /// <summary>
        /// Returns true when the user declines, so callers cancel. It asks only when column headers
        /// exist and a by-name sort, a by-name ranking or any valid filter is in use; &amp;&amp;
        /// binds tighter than || here.
        /// </summary>
        private bool ClearCriteriaMessageBox()
        {
            if (ColumnHeaderHierarchies.Count > 0)
            {
                if (SortingInfo.UseSortingInfo && SortingInfo.IsValid() && SortingInfo.StaticSorting == STATIC_SORTING.BY_NAME
                    || RankingInfo.UseRankingInfo && RankingInfo.IsValid() && RankingInfo.StaticRanking == STATIC_SORTING.BY_NAME
                    || FilteringInfo.UseFilteringInfo && FilteringInfo.IsValid())
                {
                    if (MessageBoxControler.Show("The column headers are about to change. This may cause the invalidation of sorting, ranking and filtering criteria. Do you want to continue ?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                    {
                        return true;
                    }
                    // Accepting clears the criteria before the move, so they are not applied to
                    // the changed headers.
                    ResetAndRefreshSortingRankingFiltering();
                }
            }
            return false;
        }

        public void ResetAndRefreshSortingRankingFiltering()
        {
            // Each criterion in use is reset. afo is invoked only when at least one was reset.
            bool needRefresh = false;
            if (SortingInfo.UseSortingInfo)
            {
                needRefresh = true;
                SortingInfo.Reset();
            }

            if (RankingInfo.UseRankingInfo)
            {
                needRefresh = true;
                RankingInfo.Reset();
            }

            if (FilteringInfo.UseFilteringInfo)
            {
                needRefresh = true;
                FilteringInfo.Reset();
            }

            if(needRefresh && afo != null) afo(this, null);
        }

            #endregion

            #endregion

        #region Refresh Operations
        
        /// <summary>
        /// Refresh the header columns. But take attention that it doesn't refresh the datatable properties or the report.
        /// You have to call EndActionForAction to refresh the whole.
        /// This function is useful for moving operations for which we don't want to refresh all properties but only headers.
        /// </summary>
        public void RefreshHeaders()
        {
            // Page, row and column headers are refreshed in that order, without the shifts, tree
            // or display properties that RefreshAll also updates.
            RefreshPageHeader();
            RefreshRowHeader();
            RefreshColumnHeader();
        }
  
        /// <summary>
        /// Refresh all the element. Should be called after every operations that needs a total rebinding.
        /// For example Heading changing, Dimension choice... But is not supposed to be called when we only move
        /// headers from a to another.
        /// The whole table will then be refreshed. Meaning that new request to the server will be performed
        /// </summary>
        /// <param name="element"></param>
        /// <param name="hierarchyUsageCanHaveChanged"></param>
        public void RefreshAll(ReportManagerElement element, bool hierarchyUsageCanHaveChanged)
        {
            RefreshAll(element, hierarchyUsageCanHaveChanged, false);
        }

        private void RefreshAll(ReportManagerElement element, bool hierarchyUsageCanHaveChanged, bool fromResetContent)
        {
            // Parent and child links are updated first, then the shifts, before the headers are
            // rebuilt from them.
            UpdateParentAndChilds(element);

            RefreshShitfs();
            RefreshPageHeader();
            RefreshRowHeader();
            RefreshColumnHeader();
            RefreshTreeView();

            // A refresh coming from a content reset skips the display properties.
            if (!fromResetContent)
            {
                RefreshDisplayProperties();
            }
            
            // afn is invoked only when the caller says the usage may have changed.
            if (hierarchyUsageCanHaveChanged && afn != null) afn(this, null);
        }

        #endregion

        #region Switch Elements with drag and drop

        /// <summary>
        /// Switch two DataGridVIew items with drag and drop.
        /// Need to be called in case we performed a drag and drop operation in a report manager area. If the drag and drop is only
        /// performed in an area the elements are reordered in this area. In the other case 
        /// (we move from a grid to another), this function needs to be called after the element has been moved to the other grid
        /// to rearrange it.
        /// </summary>
        /// <param name="targetGridView">The target DataGridView</param>
        /// <param name="draggedItem">The item to place in the targetted grid. </param>
        /// <param name="e">Event args from the DragDrop. Needed to know where the client dropped the element.</param>
        /// <returns></returns>
        private bool SwitchItems(ReportManagerHeaderDataGridView targetGridView, ReportManagerElement draggedItem, DragEventArgs e)
        {

            // Returns false when no grid or no element is given, and when the usages differ, so
            // the caller goes on with a real move.
            if (targetGridView == null || draggedItem == null)
            {
                return false;
            }

            //Only interested By Column and Row and strict equal usage.
            if ((targetGridView.Usage != HierarchyUsage.ROW && targetGridView.Usage != HierarchyUsage.COLUMN) || draggedItem.Usage != targetGridView.Usage)
            {
                return false;
            }

            // DragEventArgs gives screen coordinates; they are converted to grid coordinates
            // before the hit test.
            System.Drawing.Point clientPoint = ((Control)targetGridView).PointToClient(new System.Drawing.Point(e.X, e.Y));

            var hit = targetGridView.HitTest(clientPoint.X, clientPoint.Y);

            if (hit.Type == DataGridViewHitTestType.Cell)
            {
                // Dropping on an empty row or on the element itself counts as handled, with
                // nothing changed.
                ReportManagerElement itemToSwitch = targetGridView.Rows[hit.RowIndex].DataBoundItem as ReportManagerElement;

                //We move the element at the +- same place it is already
                if (null == itemToSwitch || itemToSwitch == draggedItem)
                {
                    return true;
                }

                var columnHeader = targetGridView.Usage == HierarchyUsage.COLUMN;
                // Works on the headers in display order, by row for column headers and by column
                // for row headers. The first cell is kept as the anchor for renumbering.
                var selectionHeaders = columnHeader ? ColumnHeaderHierarchies.OrderBy(g => g.Cell.m_row).ToList() : RowHeaderHierarchies.OrderBy(g => g.Cell.m_column).ToList();
                var firstCell = selectionHeaders.First().Cell;
                int indexSource = selectionHeaders.FindIndex(element => element == draggedItem);
                int indexTarget = selectionHeaders.FindIndex(element => element == itemToSwitch);

                System.Drawing.Rectangle visibleRect = targetGridView.GetCellDisplayRectangle(hit.ColumnIndex, hit.RowIndex, false);

                //Depending on if we move from up to down or the opposite we put it before or after the other element
                if (clientPoint.Y > (visibleRect.Top + visibleRect.Height / 2))
                {
                    indexTarget++;
                }

                // Equal indexes mean no change: dragging B (1) to the lower half of A (0) gives a
                // target of 1.
                if (indexSource == indexTarget)
                {
                    return true;
                }

                // Inserting before removing keeps the target index valid when moving forward.
                // [A,B,C] with A dropped on the lower half of B: source 0, target 2; Insert gives
                // [A,B,A,C] and RemoveAt(0) gives [B,A,C]. Moving back removes first: C dropped on
                // the upper half of A gives [C,A,B].
                if (indexSource < indexTarget)
                {
                    selectionHeaders.Insert(indexTarget, draggedItem);
                    selectionHeaders.RemoveAt(indexSource);
                }
                else
                {
                    selectionHeaders.RemoveAt(indexSource);
                    selectionHeaders.Insert(indexTarget, draggedItem);
                }

                // Renumbers every header into consecutive cells from the anchor: downward in rows
                // for column headers, rightward in columns for row headers.
                for (int indexHeader = 0; indexHeader < selectionHeaders.Count; indexHeader++)
                {
                    if (columnHeader)
                    {
                        selectionHeaders[indexHeader].Cell = new FPMXLClient.ReportManagement.Cell(firstCell.m_row + indexHeader, firstCell.m_column);
                    }
                    else
                    {
                        selectionHeaders[indexHeader].Cell = new FPMXLClient.ReportManagement.Cell(firstCell.m_row, firstCell.m_column + indexHeader);
                    } 
                }                                           
            }
            else if (hit.Type == DataGridViewHitTestType.None)
            {
                // remove the cell information if dropped outside of datagrid
                draggedItem.Cell = null;
            }
            else
            {
                // Drops on column headers or other parts of the grid are treated as handled, with
                // nothing changed.
                return true;
            }

            // refresh the datagrid view according to the type that has been changed
            switch(targetGridView.Usage)
            {
                // Only the grid that was reordered is refreshed, then afn is invoked, without a
                // full RefreshAll.
                case HierarchyUsage.COLUMN: 
                    RefreshColumnHeader();
                    break;
                case HierarchyUsage.ROW: 
                    RefreshRowHeader();
                    break;
                default:
                    break;
            }

            if (null != afn) afn(this, null);
            return true;
        }
        #endregion

        #region Switch rows and column in the report manager

        /// <summary>
        /// This method switches the hierarchies of the columns and row axes 
        /// </summary>
        public bool SwitchAxes()
        {
            // Sorting or ranking in use needs confirmation; anything but Yes cancels and returns
            // false before anything changes.
            if (SortingInfo.UseSortingInfo || RankingInfo.UseRankingInfo)
            {
                if (MessageBoxControler.Show(Resources.SwitchAxes_ConfirmLooseSortingRankingFiltering, Resources.SwitchAxes_Confirm, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                    return false;
            }

            // Returns false when there are no elements.
            if (_reportManagerElements == null || _reportManagerElements.Count == 0)
            {
                return false;
            }
            // LINQ OrderBy is stable, so the second sort makes column the main key and keeps row
            // order among equal columns. The lists are copied before the moves change the areas.
            var tempRowHeaderList = new List<ReportManagerElement>(RowHeaderHierarchies.OrderBy(t=>t.Cell.GetRow()).OrderBy(u=>u.Cell.GetCol()));
            var tempColumnHeaderList = new List<ReportManagerElement>(ColumnHeaderHierarchies.OrderBy(t => t.Cell.GetRow()).OrderBy(u => u.Cell.GetCol()));

            // Remove all elements from the manager
            RowHeaderHierarchies.ForEach(p => MoveToUnused(p));
            // Both axes are emptied before refilling, so no element is in two areas at once.
            ColumnHeaderHierarchies.ForEach(p => MoveToUnused(p));

            // Move Row to column
            for(int index = 0; index < tempRowHeaderList.Count; index++)
            {
                // Single throws unless the element is in the collection exactly once; the empty
                // catch skips that element and the loop goes on.
                try
                {
                    var dimcube = tempRowHeaderList[index];
                    var item = _reportManagerElements.Single(p => p == dimcube);
                    MoveToColumnHeader(item);
                }
                catch (Exception)
                {
                }
            }
            // Move Column to Row
            for (int index = 0; index < tempColumnHeaderList.Count; index++)
            {
                try
                {
                    var dimcube = tempColumnHeaderList[index];
                    var item = _reportManagerElements.Single(p => p == dimcube);
                    MoveToRowHeader(item);
                }
                catch (Exception)
                {
                }
            }

            // Reset all the Sorting/Ranking/Filtering data.
            SortingInfo.Reset();
            // Sorting and ranking are reset, while the filter is switched to the other axis rather
            // than cleared.
            RankingInfo.Reset();
            FilteringInfo.Switch();

            // switch the calculated members

            foreach (LocalMemberOfAxis member in LocalMembers.Values.OfType<LocalMemberOfAxis>())
            {
                // Local axis members follow the swap by toggling their column flag.
                member.IsOnColumn = !member.IsOnColumn;
            }
            
            return true;
        }

        #endregion

        #region Show Member selector

        /// <summary>
        /// Display member selector for the dimension defined by the given axe than
        /// the index of this dimension within this axe.
        /// </summary>
        /// <param name="rowAxis">Row axe if true, column axe otherwise</param>
        /// <param name="dimensionIndex">Index of the dimension within the axe</param>
        /// <returns>True if ok, false otherwise</returns>
        public bool ShowMemberSelector(bool rowAxis, int dimensionIndex)
        {
            // A negative index, or any exception from the selector, makes this return false.
            try
            {
                if (rowAxis)
                {
                    List<ReportManagerElement> lst = RowHeaderHierarchies;
                    // An index past the end of the axis returns false without opening the
                    // selector.
                    if (lst != null && dimensionIndex < lst.Count)
                    {
                        SelectMembers(RowHeaderHierarchies[dimensionIndex]);
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    List<ReportManagerElement> lst =ColumnHeaderHierarchies;
                    if (lst != null && dimensionIndex < lst.Count)
                    {
                        SelectMembers(ColumnHeaderHierarchies[dimensionIndex]);
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        #endregion

        #region Utility

        /// <summary>
        /// Gives the smaller column of the two cells.
        /// </summary>
        private int GetMinCol(Cell c1, Cell c2)
        {
            return Math.Min(c1.GetCol(), c2.GetCol());
        }

        #endregion
    }
}
