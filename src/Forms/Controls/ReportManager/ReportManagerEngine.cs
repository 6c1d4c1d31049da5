using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Forms;

using FPMXLClient.UILayer.Controls;
using FPMXLClient.ReportManagement;
using FPMXLClient.Office;
using FPMXLClient.OlapUtilities;
using FPMXLClient.Common;
using HierarchyUsage = FPMXLClient.ReportManagement.HierarchyUsage;

/// <summary>
/// Forms of FPMXLClient.
/// <summary>
namespace FPMXLClient.Forms.Controls.ReportManager
{
    /// <summary>
    /// ReportManagerEngine implements the core functionality of the ReportManager Form.
    /// <summary>
    public partial class ReportManagerEngine
    { // public class ReportManagerEngine

        /// <summary>
        /// Gets or sets the OwnerOfColumnHeader
        /// If this Property is not null and its ColumnHeaderFixed is set to true nothing will be changed in the ColumnHeaders. 
        /// In fact it means that ColumnHeaders are driven by this Property
        /// </summary>
        public IDynamicReport ColumnHeaderOwner
        {
            get
            {
                return _columnHeaderOwner;
            }
            set
            {
                _columnHeaderOwner = value;

                if (aft != null)
                    aft(this, null);
            }
        }

        /// <summary>
        /// Gets if this report is a slave report (PageHeader, RowHeader or ColumnHeader
        /// are driven by other sheets)
        /// </summary>
        public bool IsSlaveReport
        {
            get
            {
                return (PageHeaderOwner != null ||
                   RowHeaderOwner != null ||
                   ColumnHeaderOwner != null);
            }
        }

        /// <summary>
        /// Sets the page header DataGridView
        /// </summary>
        public ReportManagerHeaderDataGridView PageHeaderGridView
        {
            set
            {
                _pageHeaderGridView = value;
                if (_pageHeaderGridView != null)
                {
                    _pageHeaderGridView.SetUsage(HierarchyUsage.Page);
                    _pageHeaderGridView.CreateColumns();

                    
                    if(_parentForm != null)
                    {
                        _pageHeaderGridView.Columns["CellsDataColumn"].Visible = true;
                        _pageHeaderGridView.Columns["SelectedMemberDataColumn"].Visible = true;
                    }


                    //allow Drag&Drop in grid
                    _pageHeaderGridView.DragDrop += DimensionContainer_DragDrop;
                    _pageHeaderGridView.DragOver += DimensionContainer_DragOver;

                    //listen to the events thrown by _pageHeaderGridView
                    _pageHeaderGridView.PageHeaderCellChanged += _pageHeaderGridView_PageHeaderCellChanged;

                    _pageHeaderGridView.DraggedElementChanged += ElementContainer_DraggedElementChanged;

                    //allow the context menu of this report manager
                    _pageHeaderGridView.ContextMenuStrip = _contextMenuStrip;

                    //allow choose members from this grid view
                    _pageHeaderGridView.SelectMembers += PageHeaderGridView_SelectMembers;
                }
            }
        }

        void ElementContainer_DraggedElementChanged(object sender, FPMXLClient.UILayer.Classes.SelectMembersEventArgs e)
        {
            DraggedElement = e.ReportManagerElement;
        }


        void _pageHeaderGridView_PageHeaderCellChanged(object sender, FPMXLClient.UILayer.Classes.SelectMembersEventArgs e)
        {
            ChangeCell((ReportManagerElement)e.ReportManagerElement);
        }

        /// <summary>
        /// Sets the row header DataGridView
        /// </summary>
        public ReportManagerHeaderDataGridView RowHeaderGridView
        {
            set
            {
                _rowHeaderGridView = value;

                if (_rowHeaderGridView != null)
                {
                    _rowHeaderGridView.SetUsage(HierarchyUsage.Row);
                    _rowHeaderGridView.CreateColumns();

                    //allow Drag&Drop in grid
                    _rowHeaderGridView.DragDrop += DimensionContainer_DragDrop;
                    _rowHeaderGridView.DragOver += DimensionContainer_DragOver;
                    _rowHeaderGridView.DraggedElementChanged += ElementContainer_DraggedElementChanged;

                    //allow the context menu of this report manager
                    _rowHeaderGridView.ContextMenuStrip = _contextMenuStrip;

                    _rowHeaderGridView.SelectMembers += PageHeaderGridView_SelectMembers;
                }
            }
        }

        /// <summary>
        /// Sets the column header DataGridView
        /// </summary>
        public ReportManagerHeaderDataGridView ColumnHeaderGridView
        {
            set
            {
                _columnHeaderGridView = value;
                if (_columnHeaderGridView != null)
                {
                    _columnHeaderGridView.SetUsage(HierarchyUsage.Column);
                    _columnHeaderGridView.CreateColumns();

                    //allow Drag&Drop in grid
                    _columnHeaderGridView.DragDrop += DimensionContainer_DragDrop;
                    _columnHeaderGridView.DragOver += DimensionContainer_DragOver;
                    _columnHeaderGridView.DraggedElementChanged += ElementContainer_DraggedElementChanged;

                    //allow the context menu of this report manager
                    _columnHeaderGridView.ContextMenuStrip = _contextMenuStrip;

                    _columnHeaderGridView.SelectMembers += PageHeaderGridView_SelectMembers;
                }
            }
        }


        /// <summary>
        /// Sets the DimensionsTree TreeView
        /// </summary>
        public DimensionTreeView DimensionsTreeView
        {
            set
            {
                _dimensionsTreeView = value;

                _dimensionsTreeView.DragDropReportElement += DimensionContainer_DragDrop;
                _dimensionsTreeView.DragOver += _dimensionsTreeView_DragOver;
                _dimensionsTreeView.DraggedElementChanged += ElementContainer_DraggedElementChanged;

                _dimensionsTreeView.ContextMenuStrip = _contextMenuStrip;

            }
        }

        /// <summary>
        /// Gets or sets the rowHeaderShift property
        /// </summary>
        public int RowHeaderShift
        {
            get
            {
                return _rowHeaderShift;
            }
            set
            {
                //Act
                MoveStartMatrixIfNeedByRowShift(value);

                _rowHeaderShift = value;

                RefreshRowHeader();
                RefreshColumnHeader();

            }
        }

        /// <summary>
        /// Gets or sets the columnHeaderShift property
        /// </summary>
        public int ColumnHeaderShift
        {
            get
            {
                return _columnHeaderShift;
            }
            set
            {
                //Act
                MoveStartMatrixIfNeedByColumnShift(value);

                _columnHeaderShift = value;

                RefreshRowHeader();
                RefreshColumnHeader();

            }
        }

        /// <summary>
        /// Gets or sets the StartMatrixCell property
        /// </summary>
        public Cell StartMatrixCell
        {
            get
            {
                return _startMatrixCell;
            }
            set
            {
                _startMatrixCell = value;

                //Invoke event
                if (afq != null)
                    afq(this, null);
            }
        }


        /// <summary>
        /// Gets the filtered collection of the managed ReportManagerElement based on their usage
        /// </summary>
        public List<ReportManagerElement> PageHeaderHierarchies
        {
            get
            {
                if (_reportManagerElements == null)
                    return null;

                // return only Pageheaders and OnlyPageHeaders
                return _reportManagerElements
                    .Where(p => (p.Usage == HierarchyUsage.Page || p.Usage == HierarchyUsage.OnlyPage))
                    .OrderBy(p => p.Cell.GetCol())
                    .OrderBy(p => p.Cell.GetRow()).ToList();
            }
        }

        /// <summary>
        /// Gets the filtered collection of the managed ReportManagerElement based on their usage
        /// </summary>
        public List<ReportManagerElement> ColumnHeaderHierarchies
        {
            get
            {
                if (_reportManagerElements == null)
                    return null;

                // return only ColumnHeader and OnlyColumnHeader
                return _reportManagerElements.Where(p => (p.Usage == HierarchyUsage.Column || p.Usage == HierarchyUsage.OnlyColumn)).ToList();
            }
        }

        /// <summary>
        /// Gets the filtered collection of the managed ReportManagerElement based on their usage
        /// </summary>
        public List<ReportManagerElement> RowHeaderHierarchies
        {
            get
            {
                if (_reportManagerElements == null)
                    return null;

                // return only RowHeader and OnlyRowHeader
                return _reportManagerElements.Where(p => (p.Usage == HierarchyUsage.Row || p.Usage == HierarchyUsage.OnlyRow)).ToList();
            }
        }


        /// <summary>
        ///  Simple accessor to the list of the managed ReportManagerElements from remote controls
        /// </summary>
        public List<ReportManagerElement> ReportManagerElements
        {
            private get
            {
                return _reportManagerElements;
            }
            set
            {
                _reportManagerElements = value;
            }
        }


        /// <summary>
        /// Simple setter for updating the list of ListNodes which is attached to each entry of the list of the ReportManagerElements
        /// </summary>
        public List<TreeNode> ReportManagerElementsNodes
        {
            set
            {
                _reportManagerElementsNodes = value;
            }
        }


        /// <summary>
        /// Gets whether the number of RowHeaderHierarchy greater than 0
        /// and the number of the ColumnHeaderHierarchy greater than 0
        /// </summary>
        public bool IsReportCreatable
        {
            get
            {
                return ColumnHeaderHierarchies.Count > 0 && RowHeaderHierarchies.Count > 0;
            }
        }

        /// <summary>
        /// Gets whether the RowHeaderShift > 0
        /// </summary>
        public bool IsLeftToRight
        {
            get
            {
                return RowHeaderShift > 0;
            }
        }


        /// <summary>
        /// Get the EPMReportManager instance
        /// </summary>
        public EPMReportManager MultipleReportManager
        {
            get
            {
                return _multipleReportManager;
            }
        }

        /// <summary>
        /// Gets the hide heirarchies property which determines if there is a data in the sheet or not
        /// </summary>
        public bool HideHierarchies
        {
            get
            {
                return _hideHierarchies;
            }

            private set
            {
                _hideHierarchies = value;

            }
        }

        /// <summary>
        /// Get the IOfficeDocument instance
        /// </summary>
        public IOfficeDocument OfficeDocument
        {
            get
            {
                if (_multipleReportManager.PersistHelper != null)
                    return _multipleReportManager.PersistHelper.UnderlyingObject;
                else
                    return null;

            }
        }

        /// <summary>
        /// Gets the IOlapApplication instance
        /// </summary>
        public IOlapApplication Application
        {
            get
            {
                return _application;
            }
        }

        /// <summary>
        /// Gets a Cell ("A1"), where the main report should be attended if no StartMatrix is specified
        /// </summary>
        public Cell DefaultReportCell
        {
            get
            {
                return _defaultReportCell;
            }
            set
            {
                _defaultReportCell = value;
            }
        }




        /// <summary>
        /// Initializes the report manager contextmenustrip       
        /// </summary>
        private void IntializeContextMenu()
        {
            //Create the context menu at runtime
            _contextMenuStrip = new ContextMenuStrip();
            _contextMenuStrip.Opening += _contextMenuStrip_Opening;
            _contextMenuStrip.Closing += _contextMenuStrip_Closing;

            //Create the menu entry to select Members from PageHeaderElement
            _cmdselectMembers = new System.Windows.Forms.ToolStripMenuItem(FPMXLClient.Common.Properties.Resources.IDS_REPORT_MANAGER_SELECTMEMBERS);
            _cmdselectMembers.Name = "SelectMembers";
            _cmdselectMembers.Click += SelectMembers_Click;
            _contextMenuStrip.Items.Add(_cmdselectMembers);

            //Add seperator
            var sp1 = new ToolStripSeparator();
            sp1.Name = "Separator1";
            _contextMenuStrip.Items.Add(sp1);

            //Create the menu entry to move an element to the PageHeader container
            _cmdMoveToPageHeader = new System.Windows.Forms.ToolStripMenuItem(FPMXLClient.Common.Properties.Resources.IDS_REPORT_MANAGER_MOVETOPAGEHEADER);
            _cmdMoveToPageHeader.Name = "MoveToPage";
            _cmdMoveToPageHeader.Click += MoveToPageHeader_Click;
            _contextMenuStrip.Items.Add(_cmdMoveToPageHeader);

            //Create the menu entry to move an element to the RowHeader container
            _cmdMoveToRowHeader = new System.Windows.Forms.ToolStripMenuItem(FPMXLClient.Common.Properties.Resources.IDS_REPORT_MANAGER_MOVETOROWHEADER);
            _cmdMoveToRowHeader.Name = "MoveToRow";
            _cmdMoveToRowHeader.Click += MoveToRowHeader_Click;
            _contextMenuStrip.Items.Add(_cmdMoveToRowHeader);

            //Create the menu entry to move an element to the ColumnHeader container
            _cmdMoveToColumnHeader = new System.Windows.Forms.ToolStripMenuItem(FPMXLClient.Common.Properties.Resources.IDS_REPORT_MANAGER_MOVETOCOLUMNHEADER);
            _cmdMoveToColumnHeader.Name = "MoveToColumn";
            _cmdMoveToColumnHeader.Click += MoveToColumnHeader_Click;
            _contextMenuStrip.Items.Add(_cmdMoveToColumnHeader);

            //Create the menu entry to move PageHeaderElement to Unused container
            _cmdMoveToUnused = new System.Windows.Forms.ToolStripMenuItem(FPMXLClient.Common.Properties.Resources.IDS_REPORT_MANAGER_MOVETOUNUSED);
            _cmdMoveToUnused.Name = "MoveToUnused";
            _cmdMoveToUnused.Click += MoveToUnused_Click;
            _contextMenuStrip.Items.Add(_cmdMoveToUnused);

            //Add seperator
            var sp2 = new ToolStripSeparator();
            sp2.Name = "Separator2";
            _contextMenuStrip.Items.Add(sp2);

            //Create the menu entry to move PageHeaderElement to Top inside a container
            _cmdMoveTop = new System.Windows.Forms.ToolStripMenuItem(FPMXLClient.Common.Properties.Resources.IDS_REPORT_MANAGER_MOVETOP);
            _cmdMoveTop.Name = "MoveTop";
            _cmdMoveTop.Click += MoveTop_Click;
            _contextMenuStrip.Items.Add(_cmdMoveTop);

            //Create the menu entry to move PageHeaderElement up inside a container
            _cmdMoveUp = new System.Windows.Forms.ToolStripMenuItem(FPMXLClient.Common.Properties.Resources.IDS_REPORT_MANAGER_MOVEUP);
            _cmdMoveUp.Name = "MoveUp";
            _cmdMoveUp.Click += MoveUp_Click;
            _contextMenuStrip.Items.Add(_cmdMoveUp);

            //Create the menu entry to move PageHeaderElement down inside a container
            _cmdMoveDown = new System.Windows.Forms.ToolStripMenuItem(FPMXLClient.Common.Properties.Resources.IDS_REPORT_MANAGER_MOVEDOWN);
            _cmdMoveDown.Name = "MoveDown";
            _cmdMoveDown.Click += MoveDown_Click;
            _contextMenuStrip.Items.Add(_cmdMoveDown);

            //Create the menu entry to move PageHeaderElement to bottom inside a container
            _cmdMoveBottom = new System.Windows.Forms.ToolStripMenuItem(FPMXLClient.Common.Properties.Resources.IDS_REPORT_MANAGER_MOVEBOTTOM);
            _cmdMoveBottom.Name = "MoveBottom";
            _cmdMoveBottom.Click += MoveBottom_Click;
            _contextMenuStrip.Items.Add(_cmdMoveBottom);

            //Create the menu entry to change a cell for attaching a specified element in single cell or in a matrix
            _cmdchangePageHeaderCell = new System.Windows.Forms.ToolStripMenuItem(FPMXLClient.Common.Properties.Resources.IDS_REPORT_MANAGER_CHANGECELL);
            _cmdchangePageHeaderCell.Name = "ChangeCell";
            _cmdchangePageHeaderCell.Click += ChangePageHeaderCell_Click;
            _contextMenuStrip.Items.Add(_cmdchangePageHeaderCell);
        }

        /// <summary>
        /// Event triggered by the ChangePageHeaderCell_Click		
        /// </summary>       
        private void ChangePageHeaderCell_Click(object sender, EventArgs e)
        {
            ChangeCell(CurrentSelectedElement);
        }

        /// <summary>
        /// Event triggered by the SelectMembers_Click		
        /// </summary>       
        private void SelectMembers_Click(object sender, EventArgs e)
        {
            SelectMembers(CurrentSelectedElement);
        }

        /// <summary>
        /// Event triggered by the MoveBottom_Click		
        /// </summary>       
        private void MoveBottom_Click(object sender, EventArgs e)
        {
            MoveBottom(CurrentSelectedElement);
        }

        /// <summary>
        /// Event triggered by the MoveTop_Click		
        /// </summary>       
        private void MoveTop_Click(object sender, EventArgs e)
        {
            MoveTop(CurrentSelectedElement);
        }

        /// <summary>
        /// Event triggered by the MoveUp_Click		
        /// </summary>       
        private void MoveUp_Click(object sender, EventArgs e)
        {
            MoveUp(CurrentSelectedElement);
        }

        /// <summary>
        /// Event triggered by the MoveDown_Click		
        /// </summary>       
        private void MoveDown_Click(object sender, EventArgs e)
        {
            MoveDown(CurrentSelectedElement);
        }

        /// <summary>
        /// Event triggered by the MoveToUnused_Click		
        /// </summary>       
        private void MoveToUnused_Click(object sender, EventArgs e)
        {
            MoveToUnused(CurrentSelectedElement);
        }

        /// <summary>
        /// Event triggered by the MoveToPageHeader_Click		
        /// </summary>       
        private void MoveToPageHeader_Click(object sender, EventArgs e)
        {
            MoveToPageHeader(CurrentSelectedElement);
        }

        /// <summary>
        /// Event triggered by the MoveToColumnHeader_Click		
        /// </summary>       
        private void MoveToColumnHeader_Click(object sender, EventArgs e)
        {
            MoveToColumnHeader(CurrentSelectedElement);
        }

        /// <summary>
        /// Event triggered by the MoveToRowHeader_Click		
        /// </summary>       
        private void MoveToRowHeader_Click(object sender, EventArgs e)
        {
            MoveToRowHeader(CurrentSelectedElement);
        }

        /// <summary>
        /// Gets the item of a specified strip 	by its name
        /// </summary>       
        private System.Windows.Forms.ToolStripItem GetToolStripItemByName(System.Windows.Forms.ContextMenuStrip strip, string name)
        {
            return strip.Items.Cast<System.Windows.Forms.ToolStripItem>().Where(p => p.Name == name).FirstOrDefault();
        }

        /// <summary>
        /// Gets the element right from a Element from a list which always be a container or an element of the TreeView
        /// </summary>       
        public ReportManagerElement GetNext(ReportManagerElement element)
        {
            if (element == null)
                return null;

            if (element.Usage == HierarchyUsage.Page)
            {
                //Get the index of the selected container
                int index = PageHeaderHierarchies.IndexOf(element);
                //If container is not last, inert to the next
                if (index < PageHeaderHierarchies.Count - 1)
                    return PageHeaderHierarchies[index + 1];
            }
            else if (element.Usage == HierarchyUsage.Row)
            {
                List<ReportManagerElement> col = RowHeaderHierarchies.OrderBy(p => p.Cell.GetCol()).ToList();
                //Get the index of the selected container
                int index = col.IndexOf(element);
                //If container is not last, inert to the next
                if (index < col.Count - 1)
                    return col[index + 1];
            }
            else if (element.Usage == HierarchyUsage.Column)
            {
                List<ReportManagerElement> col = ColumnHeaderHierarchies.OrderBy(p => p.Cell.GetRow()).ToList();
                //Get the index of the selected container
                int index = col.IndexOf(element);
                //If container is not last, inert to the next
               if (index < col.Count - 1)
                   return col[index + 1];
            }

            return null;
        }

        /// <summary>
        /// Gets the element top from a Element from a list which always be a container or an element of the TreeView
        /// </summary>
        public ReportManagerElement GetTop(ReportManagerElement element)
        {
            if (element == null)
                return null;

            if (element.Usage == HierarchyUsage.Page)
                return PageHeaderHierarchies.FirstOrDefault();
            else if (element.Usage == HierarchyUsage.Row)
                return RowHeaderHierarchies.OrderBy(p => p.Cell.GetCol()).ToList().FirstOrDefault();
            else if (element.Usage == HierarchyUsage.Column)
                return ColumnHeaderHierarchies.OrderBy(p => p.Cell.GetRow()).ToList().FirstOrDefault();
            else
                return null;
        }
    
        /// <summary>
        /// Gets the element bottom from a Element from a list which always be a container or an element of the TreeView
        /// </summary>
        private ReportManagerElement GetBottom(ReportManagerElement element)
        {
            if (element == null)
                return null;
            if (element.Usage == HierarchyUsage.Page)
                return PageHeaderHierarchies.LastOrDefault();
            else if (element.Usage == HierarchyUsage.Row)
                return RowHeaderHierarchies.OrderBy(p => p.Cell.GetCol()).ToList().LastOrDefault();
            else if (element.Usage == HierarchyUsage.Column)
                return ColumnHeaderHierarchies.OrderBy(p => p.Cell.GetRow()).ToList().LastOrDefault();
            else
                return null;
        }

        /// <summary>
        /// Gets the element left from a Element from a list which always be a container or an element of the TreeView
        /// </summary>
        private ReportManagerElement GetPrevious(ReportManagerElement element)
        {
            if (element == null)
                return null;

            if (element.Usage == HierarchyUsage.Page)
            {
                //Get the index of the selected container
                int index = PageHeaderHierarchies.IndexOf(element);
                //If container is not first, inert to the previous
                if (index > 0)
                    return PageHeaderHierarchies[index - 1];
            }
            else if (element.Usage == HierarchyUsage.Row)
            {
                List<ReportManagerElement> col = RowHeaderHierarchies.OrderBy(p => p.Cell.GetCol()).ToList();
                //Get the index of the selected container
                int index = col.IndexOf(element);
                //If container is not first, inert to the previous
                if (index > 0)
                    return col[index - 1];
            }
            else if (element.Usage == HierarchyUsage.Column)
            {
                List<ReportManagerElement> col = ColumnHeaderHierarchies.OrderBy(p => p.Cell.GetRow()).ToList();
                //Get the index of the selected container
                int index = col.IndexOf(element);
                //If container is not first, inert to the previous
                if (index > 0)
                    return col[index - 1];
            }

            return null;
        }

        /// <summary>
        /// Gets whether a TreeViewElement is dragable from a container
        /// </summary>
        public bool IsElementDragableFromTreeViewToUsage(ReportManagerElement element, HierarchyUsage newUsage)
        {
            if (element.Usage != HierarchyUsage.NoUsage)
                return false;

            return IsElementDragableToUsage(element, newUsage);
        }
    }
}
