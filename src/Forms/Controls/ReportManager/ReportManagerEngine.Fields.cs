using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using FPMXLClient.UILayer.Controls;
using FPMXLClient.ReportManagement;
using FPMXLClient.Connection;
using FPMXLClient.Office;
using FPMXLClient.OlapUtilities;
using FPMXLClient.Common;

namespace FPMXLClient.Forms.Controls.ReportManager
{
    /// <summary>
    /// ReportManagerEngine - state, construction, options and events.
    /// </summary>
    public partial class ReportManagerEngine
    {
        #region P/Invoke

        /// <summary>
        /// Gives the focus back to the Excel window before a cell is picked.
        /// </summary>
        [DllImport("user32")]
        private static extern int SetActiveWindow(int hwnd);

        #endregion

        #region Fields

        /// <summary>
        /// Name given to the engine of the task pane: it takes the active cell instead of asking for one.
        /// </summary>
        private const string TaskPaneEngineName = "TaskPaneEngine";

        private OlapApplication _application;
        private IConnection _connection;
        private EPMReportManager _multipleReportManager;
        private IOfficeApplication _officeApplication;
        private Form _parentForm;
        private string _reportIdent;

        private bool _hideHierarchies;
        private bool _canQueryWithSeveralHierarchiesFromOneDim;
        private bool _canQueryWithSeveralNavigationAttributeFromOneDim;
        private bool _sheetOptionsChangedEventRegistered;

        private List<ReportManagerElement> _reportManagerElements;
        private List<TreeNode> _reportManagerElementsNodes;

        private ReportManagerHeaderDataGridView _pageHeaderGridView;
        private ReportManagerHeaderDataGridView _rowHeaderGridView;
        private ReportManagerHeaderDataGridView _columnHeaderGridView;
        private DimensionTreeView _dimensionsTreeView;

        private ContextMenuStrip _contextMenuStrip;
        private ToolStripMenuItem _cmdselectMembers;
        private ToolStripMenuItem _cmdMoveToPageHeader;
        private ToolStripMenuItem _cmdMoveToRowHeader;
        private ToolStripMenuItem _cmdMoveToColumnHeader;
        private ToolStripMenuItem _cmdMoveToUnused;
        private ToolStripMenuItem _cmdMoveTop;
        private ToolStripMenuItem _cmdMoveUp;
        private ToolStripMenuItem _cmdMoveDown;
        private ToolStripMenuItem _cmdMoveBottom;
        private ToolStripMenuItem _cmdchangePageHeaderCell;

        private Cell _startMatrixCell;
        private Cell _defaultReportCell;
        private int _rowHeaderShift;
        private int _columnHeaderShift;

        private IDynamicReport _pageHeaderOwner;
        private IDynamicReport _rowHeaderOwner;
        private IDynamicReport _columnHeaderOwner;

        private ReportOptions _reportOptions;
        private SortingInfo _sortingInfo;
        private RankingInfo _rankingInfo;
        private FilteringInfo _filteringInfo;
        private ReadOnlyMembersFilteringInfo _readOnlyMembersFilteringInfo;
        private MemberCaptionCustomizationInfo _memberCaptionCustomizationInfo;
        private DynamicFilteringInfo _dynamicFilteringInfo;
        private Dictionary<Dimension, Property> _displayPropertyByDimensions;
        private Dictionary<string, LocalMember> _localMembers;

        private EventHandler afn;
        private EventHandler afo;
        private EventHandler afp;
        private EventHandler afq;
        private EventHandler afr;
        private EventHandler afs;
        private EventHandler aft;
        private EventHandler afu;
        private EventHandler afv;
        private EventHandler afw;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates the engine of a report whose default cell (and first start matrix cell) is the given cell.
        /// </summary>
        public ReportManagerEngine(Cell defaultReportCell, IOlapApplication application)
        {
            _application = application as OlapApplication;
            _connection = ConnectionManager.GetConnection(application);
            _multipleReportManager = EPMExcelReportManagerRepository.GetReportManager(OfficeApplicationManager.GetCurrentDocument());
            _officeApplication = OfficeApplicationManager.OfficeApplication;

            _defaultReportCell = defaultReportCell;
            _startMatrixCell = defaultReportCell;
            _rowHeaderShift = 1;
            _columnHeaderShift = 1;

            HideHierarchies = _connection != null && _connection.HideHierarchies();
            _canQueryWithSeveralHierarchiesFromOneDim = application.CanMixHierarchyMembers;
            _canQueryWithSeveralNavigationAttributeFromOneDim = application.CanMixHierarchyMembers;

            _displayPropertyByDimensions = new Dictionary<Dimension, Property>();
            _localMembers = new Dictionary<string, LocalMember>();
            _sortingInfo = new SortingInfo(application, OfficeDocument);
            _rankingInfo = new RankingInfo(application, OfficeDocument);
            _filteringInfo = new FilteringInfo(OfficeDocument);
            _filteringInfo.Application = application;
            _readOnlyMembersFilteringInfo = new ReadOnlyMembersFilteringInfo(application);
            _memberCaptionCustomizationInfo = new MemberCaptionCustomizationInfo();

            IntializeContextMenu();
            InitializeReportOptions(null);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the name of the engine (TaskPaneEngineName for the task pane).
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the name of the report.
        /// </summary>
        public string ReportName { get; set; }

        /// <summary>
        /// Gets or sets the key date of the report.
        /// </summary>
        public string KeyDate { get; set; }

        /// <summary>
        /// Gets or sets the element being dragged between the tree and the grids.
        /// </summary>
        public ReportManagerElement DraggedElement { get; set; }

        /// <summary>
        /// Gets or sets the element the context menu acts on.
        /// </summary>
        public ReportManagerElement CurrentSelectedElement { get; set; }

        /// <summary>
        /// Gets or sets the control that shows the row header shift.
        /// </summary>
        public NumericUpDown NudRowShift { get; set; }

        /// <summary>
        /// Gets or sets the control that shows the column header shift.
        /// </summary>
        public NumericUpDown NudColumnShift { get; set; }

        /// <summary>
        /// Gets or sets the report whose page header this report shares.
        /// </summary>
        public IDynamicReport PageHeaderOwner
        {
            get
            {
                return _pageHeaderOwner;
            }
            set
            {
                _pageHeaderOwner = value;

                if (afr != null)
                    afr(this, null);
            }
        }

        /// <summary>
        /// Gets or sets the report whose row header this report shares.
        /// </summary>
        public IDynamicReport RowHeaderOwner
        {
            get
            {
                return _rowHeaderOwner;
            }
            set
            {
                _rowHeaderOwner = value;

                if (afs != null)
                    afs(this, null);
            }
        }

        public ReportOptions ReportOptions
        {
            get { return _reportOptions; }
            set { _reportOptions = value; }
        }

        public SortingInfo SortingInfo
        {
            get { return _sortingInfo; }
            set { _sortingInfo = value; }
        }

        public RankingInfo RankingInfo
        {
            get { return _rankingInfo; }
            set { _rankingInfo = value; }
        }

        public FilteringInfo FilteringInfo
        {
            get { return _filteringInfo; }
            set { _filteringInfo = value; }
        }

        public ReadOnlyMembersFilteringInfo readOnlyMembersFilteringInfo
        {
            get { return _readOnlyMembersFilteringInfo; }
            set { _readOnlyMembersFilteringInfo = value; }
        }

        public MemberCaptionCustomizationInfo MemberCaptionCustomizationInfo
        {
            get { return _memberCaptionCustomizationInfo; }
            set { _memberCaptionCustomizationInfo = value; }
        }

        public DynamicFilteringInfo DynamicFilteringInfo
        {
            get { return _dynamicFilteringInfo; }
            set { _dynamicFilteringInfo = value; }
        }

        public InserteableMembersFilteringInfo InserteableMembersFilteringInfo { get; set; }

        public Dictionary<Dimension, Property> DisplayPropertyByDimensions
        {
            get { return _displayPropertyByDimensions; }
            set { _displayPropertyByDimensions = value; }
        }

        public Dictionary<string, LocalMember> LocalMembers
        {
            get { return _localMembers; }
            set { _localMembers = value; }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised when elements may have changed of usage (moved, switched).
        /// </summary>
        public event EventHandler HierarchyUsageChanged { add { afn += value; } remove { afn -= value; } }

        /// <summary>
        /// Raised when sorting, ranking and filtering were reset.
        /// </summary>
        public event EventHandler FilteringSortingRankingDeactivated { add { afo += value; } remove { afo -= value; } }

        /// <summary>
        /// Raised when the selected members of an element changed.
        /// </summary>
        public event EventHandler SelectedMembersChanged { add { afp += value; } remove { afp -= value; } }

        /// <summary>
        /// Raised when the start matrix cell changed.
        /// </summary>
        public event EventHandler StartMatrixCellChanged { add { afq += value; } remove { afq -= value; } }

        public event EventHandler PageHeaderOwnerChanged { add { afr += value; } remove { afr -= value; } }

        public event EventHandler RowHeaderOwnerChanged { add { afs += value; } remove { afs -= value; } }

        public event EventHandler ColumnHeaderOwnerChanged { add { aft += value; } remove { aft -= value; } }

        /// <summary>
        /// Raised when the display property of a dimension was changed from a member selector.
        /// </summary>
        public event EventHandler DisplayPropertyByDimensionChanged { add { afu += value; } remove { afu -= value; } }

        /// <summary>
        /// Raised before a drop, so that the layout can defer its updates.
        /// </summary>
        public event EventHandler ForceDeferLayoutUpdateRequested { add { afv += value; } remove { afv -= value; } }

        /// <summary>
        /// Raised after a drop, so that the layout can update again.
        /// </summary>
        public event EventHandler RestoreDeferLayoutUpdateRequested { add { afw += value; } remove { afw -= value; } }

        #endregion
    }
}
