/*
 * Backs the task pane that shows and edits the layout of the report under the current selection in
 * an Excel, Word or PowerPoint document. Initialize ties everything together: it resolves the
 * connection and OLAP application, either from the current report or from the active connection.
 * It then rebuilds a ReportManagerEngine from the report or from the active cell, and pushes the
 * engine's element order into ReportLayoutViewModel. Edits made in the pane move elements through
 * the engine. They then either rebuild the report at once through UpdateReport or, while layout
 * updates are deferred, only mark it as updatable. Static repository, connection and locking
 * events are detached while Initialize runs, and can be suspended and replayed through
 * SuspendEvents.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using System.Linq.Expressions;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.Extension;
using FPMXLClient.Forms.Controls.ReportManager;
using FPMXLClient.Helpers;
using FPMXLClient.Office;
using FPMXLClient.OlapUtilities;
using FPMXLClient.Persistence;
using FPMXLClient.ReportManagement;
using FPMXLClient.TaskPane.ReportManagement;
using FPMXLClient.Contracts.Variables;
using FPMXLClient.FeatureFactory;
using WPFUILayer.Enums;
using FPMXLClient.Office.Translations;
using FPMXLClient.UILayer;
using VisibilityEnum = System.Windows.Visibility;
using WPFUILayer.Helpers;
using WPFUILayer.Extension;
using WPFUILayer.ViewModel;
using WPFUILayer.ViewModel.Messaging;
using WPFUILayer.ViewModel.ReportManagement;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Interop.Word;
using FPMXLClient.Office.HotShapes;
using FPMXLClient.Logging;
using FPMXLClient.Connection.Commands;
using FPMXLClient.HypercubeFrame.OlapUtilities;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Cell = FPMXLClient.ReportManagement.Cell;
using IOfficeDocument = FPMXLClient.Common.IOfficeDocument;
using FPMXLClient.FindReplace;
using EPMXlClient;
using FPMXLClient.UILayer.UI;
using FPMXLClient.Migration;
using FPMXLClient.Actions.Data;
using FPMXLClient.DataManager.Data;
using FPMXLClient.BOEIntegration;
using HierarchyUsage = FPMXLClient.ReportManagement.HierarchyUsage;


namespace FPMXLClient.TaskPane
{
    /// <summary>
    /// The setters below treat a true result from SetProperty as "the value changed". Follow-up
    /// work such as Initialize or saving preferences runs only on a real change, never when the
    /// same value is assigned again.
    /// </summary>
    public class ActiveReportViewModel : EPMViewModelBase
    {
        /// <summary>
        /// Caches persisted user connections per connection descriptor. It uses the
        /// application-level comparer, so descriptors that are equal at that level share one entry.
        /// Initialize fills it lazily and stores only successful lookups, so a descriptor without a
        /// persisted connection is looked up again on the next Initialize.
        /// </summary>
        private readonly Dictionary<ConnectionDescriptor, IUserConnection> _mapPersistedUserConnection = new Dictionary<ConnectionDescriptor, IUserConnection>( ConnectionDescriptor.GetApplicationLevelEqualityComparer() );

        /// <summary>
        /// Reports of the current document. InitializeReports replaces this collection with a new
        /// instance each time instead of editing it. Cleanup clears it and sets it to null.
        /// </summary>
        private ObservableCollection<IDynamicReport> _connectedReports = new ObservableCollection<IDynamicReport>();
        /// <summary>
        /// Starts as an empty DynamicReport rather than null. The first InitializeReports call
        /// therefore sees a non-null selection.
        /// </summary>
        private IDynamicReport _selectedConnectedReport = new DynamicReport();

        private VisibilityEnum _switchVersioningDisplayVhVisibility = VisibilityEnum.Collapsed;
        private VisibilityEnum _highlightReportVisibility = VisibilityEnum.Collapsed;
        /// <summary>
        /// Created here and initialized in the constructor, before any report is known.
        /// </summary>
        private VariablesViewModel _variablesViewModel = new VariablesViewModel();

        /// <summary>
        /// Passed to the ReportLayoutViewModel created in the constructor, so both view models
        /// share the same token.
        /// </summary>
        public readonly string MessageToken;

        /// <summary>
        /// Rebuilt by every Initialize that resolves an application. It is null before the first
        /// such Initialize and after the connection is lost. IsInitialized, EngineApplication and
        /// most pane commands depend on it.
        /// </summary>
        private ReportManagerEngine _engine;
        /// <summary>
        /// One-shot flag that InitializeReports sets before it assigns SelectedConnectedReport
        /// itself. It stops that setter from moving the Office selection. The setter's finally
        /// block clears it.
        /// </summary>
        private bool _isConnectedReportSheetSelected;
        /// <summary>
        /// Together with _lastInitializedOfficeDoc, a snapshot of what the last Initialize
        /// resolved. ShouldInitialize compares the current state against it by reference.
        /// </summary>
        private IOlapApplication _lastInitializedApplication;
        private object _lastInitializedOfficeDoc;

        /// <summary>
        /// Backing field of Report. SetReport, UpdateReport, the delete and connection handlers and
        /// Cleanup write it directly, so those paths avoid the Initialize that the Report setter
        /// would trigger.
        /// </summary>
        private IDynamicReport _report;
        private string _connectionName;
        private ImageSource _switchVersioningDisplayVhImageSource;
        private ImageSource _highlightReportImageSource;
        private bool _isSwitchVersioningDisplayVh;
        private string _switchVersioningDisplayVhToolTip;
        private ReportLayoutViewModel _reportLayoutViewModel;
        private bool _isUpdatable;
        private bool _isDeferLayoutUpdate;
        private bool _isHotLink;
        private string _hotLinkText;
        private string _hotLinkToolTip;
        private bool _isLocked;
        private bool _isEvdre;

        private RelayCommand<bool> _switchVersioningDisplayCommand;
        private RelayCommand<DynamicReport> _highlightReportCommand;
        private RelayCommand _updateCommand;
        private RelayCommand _linkCommand;

        /// <summary>
        /// Order matters here: the layout view model must exist before IsLocked or Initialize can
        /// reach it. The deferral preference is applied last, when _engine is still null, so any
        /// change to it leaves IsUpdatable false.
        /// </summary>
        public ActiveReportViewModel(string messageToken)
        {
            MessageToken = messageToken;
            _reportLayoutViewModel = new ReportLayoutViewModel(messageToken);
            this.VariablesViewModel.Initialize();
            // The backing field starts as false, so assigning true counts as a change. It loads
            // the "version first" icon and tooltip and sets GroupHierarchiesByVersions to true.
            IsSwitchVersioningDisplayVh = true;
            HighlightReportImageSource = UIHelper.ToImageSource(Common.Properties.InvariantResources.highlightReport);
            // If the stored preference is true, the setter fires, writes the same value back and
            // saves preferences. If it is false, nothing changes and nothing is saved.
            IsDeferLayoutUpdate = UserPreferenceHelperBase.DeferLayoutUpdate;
        }

        /// <summary>
        /// Raised by UpdateReport with the new report as sender and null event args, before the
        /// pane reinitializes around that report.
        /// </summary>
        public event EventHandler ReportCreated;
        /// <summary>
        /// Raised by UpdateReport with the updated report as sender, only when
        /// EPMReportManager.HasRefreshRepport accepts it.
        /// </summary>
        public event EventHandler ReportUpdated;
        /// <summary>
        /// Raised near the end of each Initialize that completes without an exception, after the
        /// layout view model has been rebuilt.
        /// </summary>
        public event EventHandler<EventArgs> ResizeRequested;

        /// <summary>
        /// Kept in step with IsSwitchVersioningDisplayVh and passed to InitializeTreeView. Setting
        /// it directly does not change the icon or tooltip, and takes effect only on the next
        /// Initialize.
        /// </summary>
        public bool GroupHierarchiesByVersions
        {
            get;
            set;
        }


        #region Properties

        /// <summary>
        /// Assigning a different report runs a full Initialize, which rebuilds the engine and the
        /// layout. Assigning the same instance does nothing.
        /// </summary>
        public IDynamicReport Report
        {
            get
            {
                return _report;
            }
            set
            {
                if (SetProperty(() => Report, ref _report, value))
                {
                    Initialize();
                }
            }
        }

        /// <summary>
        /// Computed anew on every read; Initialize reads it several times in one pass. With a
        /// report and no BPF action running, it uses the report's own connection. Otherwise it
        /// falls back to the active connection, even when a report is set.
        /// </summary>
        public IConnection CurrentConnection
        {
            get
            {
                IConnection connection = null;
                if (Report != null && !FPMXlGlobals.RunBPFAction)
                {
                    try
                    {
                        // Also points the connection at the report's application name when the
                        // report has one. This way later calls on the connection act on that
                        // application.
                        connection = ConnectionManager.TryGetConnection(Report.ConnectionDescriptor);
                        if (connection != null && !string.IsNullOrEmpty(Report.ApplicationName))
                            connection.SetActiveApplicationName(Report.ApplicationName);
                    }
                    catch
                    {
                        // Any failure while looking up the report's connection is treated as "not
                        // connected". Callers then clear the pane rather than seeing the
                        // exception.
                        connection = null;
                    }
                }
                else if (ConnectionManager.HasActiveConnection())
                {
                    connection = ConnectionManager.GetActiveConnection();
                }
                return connection;
            }
        }

        /// <summary>
        /// Prefers the report's own OlapApplication. Unlike CurrentConnection, it uses
        /// GetConnection and ignores FPMXlGlobals.RunBPFAction. Any exception clears both
        /// connection and application, so the result is null.
        /// </summary>
        public IOlapApplication CurrentApplication
        {
            get
            {
                IConnection connection = null;
                IOlapApplication application = null;
                if (Report != null)
                {
                    try
                    {
                        connection = ConnectionManager.GetConnection(Report.ConnectionDescriptor);
                        application = Report.OlapApplication;
                    }
                    catch
                    {
                        connection = null;
                        application = null;
                    }
                }
                else if (ConnectionManager.HasActiveConnection())
                {
                    connection = ConnectionManager.GetActiveConnection();
                }

                // Falls back to the connection's active application only when there is an active
                // Office container. For example, a report without an OlapApplication and with an
                // active container gets connection.GetActiveApplication(); with no container the
                // result stays null.
                if (connection != null)
                {
                    IOfficeConnectionContainer container = OfficeApplicationManager.OfficeApplication.TryGetActiveContainer();
                    if (container != null && application == null)
                    {
                        application = connection.GetActiveApplication();
                    }
                }

                return application;
            }
        }

        /// <summary>
        /// The application that the current engine was built on. It can differ from
        /// CurrentApplication until the next Initialize.
        /// </summary>
        public IOlapApplication EngineApplication
        {
            get
            {
                return _engine == null ? null : _engine.Application;
            }
        }

        public string ConnectionName
        {
            get
            {
                return _connectionName;
            }
            set
            {
                SetProperty(() => ConnectionName, ref _connectionName, value);
            }
        }

        public ObservableCollection<IDynamicReport> ConnectedReports
        {
            get
            {
                return _connectedReports;
            }
            set
            {
                SetProperty(() => ConnectedReports, ref _connectedReports, value);
            }
        }

        /// <summary>
        /// When a report is picked in the pane's list, this setter moves the Office selection onto
        /// it. In Excel it selects the report's top-left data cell; in Word or PowerPoint it
        /// selects the first cell of the table tagged with the report's ReportIdent. A null value
        /// or the InitializeReports flag skips the selection step.
        /// </summary>
        public IDynamicReport SelectedConnectedReport
        {
            get
            {
                return _selectedConnectedReport;
            }
            set
            {
                if (SetProperty(() => SelectedConnectedReport, ref _selectedConnectedReport, value))
                {
                    try
                    {
                        // The flag is only consumed here, on a real change. If InitializeReports
                        // assigns an equal value, SetProperty returns false and the flag stays set
                        // until the next change.
                        if (SelectedConnectedReport != null && !_isConnectedReportSheetSelected)
                        {
                            IOfficeConnectionContainer container = OfficeApplicationManager.OfficeApplication.TryGetActiveContainer();
                            // With no active container there is nothing to select in. The finally
                            // block still clears the flag.
                            if (container == null)
                                return;

                            switch (OfficeApplicationManager.OfficeApplication.GetApplicationType())
                            {
                                case ApplicationType.Excel:
                                    // Needs both a sheet report and its worksheet. A report
                                    // without a sheet leaves the selection untouched.
                                    if (_selectedConnectedReport.GetSheetReport() == null || _selectedConnectedReport.GetSheetReport().Worksheet == null)
                                        break;

                                    // Selection starts at the report's first data cell, not at its
                                    // header. A null result leaves the selection as it is.
                                    Cell dataTopLeft = EPMExcelHelper.GetDataTopLeft(_selectedConnectedReport);

                                    if (dataTopLeft == null)
                                        break;

                                    EPMExcelHelper.SelectRangeFromSingleCell(dataTopLeft, _selectedConnectedReport.GetSheetReport().Worksheet);
                                    break;
                                case ApplicationType.Word:
                                    // Assumes the active container is an IOfficeDocument that
                                    // wraps a Word document. The cast throws otherwise.
                                    _Document doc = (_Document)((IOfficeDocument)OfficeApplicationManager.OfficeApplication.GetActiveContainer()).GetOfficeDocument();
                                    if (!EPMWordHelper.CheckIfTableExistsByReportIdent(((IReport)_selectedConnectedReport).ReportIdent, doc))
                                        break;

                                    Table selectedTable = EPMWordHelper.GetTableByReportIdent(((IReport)_selectedConnectedReport).ReportIdent, doc);
                                    if (selectedTable == null)
                                        return;

                                    // Word table cells are 1-based, so (1, 1) is the top-left cell
                                    // of the report's table.
                                    selectedTable.Cell(1, 1).Select();
                                    break;
                                case ApplicationType.PowerPoint:
                                    // PowerPoint follows the same steps as Word: find the table
                                    // tagged with the report's ReportIdent and select its first
                                    // cell.
                                    Microsoft.Office.Interop.PowerPoint._Presentation presentation = (Microsoft.Office.Interop.PowerPoint._Presentation)((IOfficeDocument)OfficeApplicationManager.OfficeApplication.GetActiveContainer()).GetOfficeDocument();
                                    if (!EPMPowerPointHelper.CheckIfTableExistsByReportIdent(((IReport)_selectedConnectedReport).ReportIdent, presentation))
                                        break;

                                    Microsoft.Office.Interop.PowerPoint.Table selectedTablePowerPoint = EPMPowerPointHelper.GetTableByReportIdent(((IReport)_selectedConnectedReport).ReportIdent, presentation);
                                    if (selectedTablePowerPoint == null)
                                        return;

                                    selectedTablePowerPoint.Cell(1, 1).Select();
                                    break;
                            }
                        }
                    }
                    finally
                    {
                        // Runs on every path after a real change, including the early returns
                        // above.
                        _isConnectedReportSheetSelected = false;
                    }
                }
            }
        }

        public ImageSource SwitchVersioningDisplayVhImageSource
        {
            get
            {
                return _switchVersioningDisplayVhImageSource;
            }
            set
            {
                SetProperty(() => SwitchVersioningDisplayVhImageSource, ref _switchVersioningDisplayVhImageSource, value);
            }
        }

        public ImageSource HighlightReportImageSource
        {
            get
            {
                return _highlightReportImageSource;
            }
            set
            {
                SetProperty(() => HighlightReportImageSource, ref _highlightReportImageSource, value);
            }
        }

        public VisibilityEnum SwitchVersioningDisplayVhVisibility
        {
            get
            {
                return _switchVersioningDisplayVhVisibility;
            }
            set
            {
                SetProperty(() => SwitchVersioningDisplayVhVisibility, ref _switchVersioningDisplayVhVisibility, value);
            }
        }

        /// <summary>
        /// True means versions are grouped first (VH), false means hierarchies first (HV). Only a
        /// real change swaps the icon and tooltip and sets GroupHierarchiesByVersions. The tree
        /// view is only rebuilt by the next Initialize, for example through
        /// SwitchVersioningDisplayCommand.
        /// </summary>
        public bool IsSwitchVersioningDisplayVh
        {
            get
            {
                return _isSwitchVersioningDisplayVh;
            }
            set
            {
                if (SetProperty<bool>(() => IsSwitchVersioningDisplayVh, ref _isSwitchVersioningDisplayVh, value))
                {
                    if (_isSwitchVersioningDisplayVh)
                    {
                        SwitchVersioningDisplayVhImageSource = UIHelper.ToImageSource(Common.Properties.InvariantResources.SwitchVersioningDisplayVH);
                        SwitchVersioningDisplayVhToolTip = Common.Properties.Resources.DisplayVersionFirstTooltip;
                        GroupHierarchiesByVersions = true;
                    }
                    else
                    {
                        SwitchVersioningDisplayVhImageSource = UIHelper.ToImageSource(Common.Properties.InvariantResources.SwitchVersioningDisplayHV);
                        SwitchVersioningDisplayVhToolTip = Common.Properties.Resources.DisplayHierarchyFirstTooltip;
                        GroupHierarchiesByVersions = false;
                    }
                }
            }
        }

        public string SwitchVersioningDisplayVhToolTip
        {
            get
            {
                return _switchVersioningDisplayVhToolTip;
            }
            set
            {
                SetProperty(() => SwitchVersioningDisplayVhToolTip, ref _switchVersioningDisplayVhToolTip, value);
            }
        }

        public VisibilityEnum HighlightReportVisibility
        {
            get
            {
                return _highlightReportVisibility;
            }
            set
            {
                SetProperty(() => HighlightReportVisibility, ref _highlightReportVisibility, value);
            }
        }

        public ReportLayoutViewModel ReportLayoutViewModel
        {
            get
            {
                return _reportLayoutViewModel;
            }
            set
            {
                SetProperty(() => ReportLayoutViewModel, ref _reportLayoutViewModel, value);
            }
        }

        public VariablesViewModel VariablesViewModel
        {
            get
            {
                return _variablesViewModel;
            }
            set
            {
                SetProperty(() => VariablesViewModel, ref _variablesViewModel, value);
            }
        }

        public bool IsUpdatable
        {
            get
            {
                return _isUpdatable;
            }
            set
            {
                SetProperty(() => IsUpdatable, ref _isUpdatable, value);
            }
        }

        /// <summary>
        /// When this is on, pane edits only enable the Update button through IsUpdatable. When it
        /// is off, each edit rebuilds the report at once. Every change is written to user
        /// preferences and saved. Initialize turns it off and back on around its work, so with
        /// deferral on, the preference is written and saved twice per Initialize.
        /// </summary>
        public bool IsDeferLayoutUpdate
        {
            get
            {
                return _isDeferLayoutUpdate;
            }
            set
            {
                if (SetProperty(() => IsDeferLayoutUpdate, ref _isDeferLayoutUpdate, value))
                {
                    // IsUpdatable is true only when an engine exists, it can create a report and
                    // deferral is on. For example, turning deferral off, or having no engine yet,
                    // always gives false.
                    IsUpdatable = _engine != null && _engine.IsReportCreatable && _isDeferLayoutUpdate;
                    UserPreferenceHelperBase.DeferLayoutUpdate = _isDeferLayoutUpdate;
                    UserPreferenceHelperBase.Save();
                }
            }
        }

        public bool IsHotLink
        {
            get
            {
                return _isHotLink;
            }
            set
            {
                SetProperty(() => IsHotLink, ref _isHotLink, value);
            }
        }

        public string HotLinkText
        {
            get
            {
                return _hotLinkText;
            }
            set
            {
                SetProperty(() => HotLinkText, ref _hotLinkText, value);
            }
        }

        public string HotLinkToolTip
        {
            get
            {
                return _hotLinkToolTip;
            }
            set
            {
                SetProperty(() => HotLinkToolTip, ref _hotLinkToolTip, value);
            }
        }

        /// <summary>
        /// Sheet protection is forwarded to the layout view model as IsSheetLocked, but only when
        /// the value changes.
        /// </summary>
        public bool IsLocked
        {
            get
            {
                return _isLocked;
            }
            set
            {
                if (SetProperty(() => IsLocked, ref _isLocked, value))
                {
                    ReportLayoutViewModel.IsSheetLocked = _isLocked;
                }
            }
        }

        public bool IsEvdre
        {
            get
            {
                return _isEvdre;
            }
            set
            {
                SetProperty(() => IsEvdre, ref _isEvdre, value);
            }
        }
        #endregion

        #region Commands

        /// <summary>
        /// The bool argument is not used. The command just reinitializes, so
        /// IsSwitchVersioningDisplayVh and thus GroupHierarchiesByVersions must already hold the
        /// new choice. The flag makes any HierarchyUsageChanged call during the rebuild only
        /// refresh IsUpdatable instead of rewriting the report.
        /// </summary>
        public ICommand SwitchVersioningDisplayCommand
        {
            get
            {
                return _switchVersioningDisplayCommand ?? (_switchVersioningDisplayCommand = new RelayCommand<bool>(
                                                                                             isSwitchVersioningDisplayVh =>
                                                                                               {
                                                                                                    try
                                                                                                    {
                                                                                                        _isSwitchingDisplayingOfTheHierarchies = true;

                                                                                                        Initialize();
                                                                                                    }
                                                                                                    finally
                                                                                                    {
                                                                                                        _isSwitchingDisplayingOfTheHierarchies = false;
                                                                                                    }
                                                                                                }));
            }
        }

        /// <summary>
        /// Excel only: asks EPMExcelReportHighlighter to highlight the axes of the given report on
        /// its worksheet. A null report, or one without a sheet report, is ignored.
        /// </summary>
        public ICommand HighlightReportCommand
        {
            get
            {
                return _highlightReportCommand ?? (_highlightReportCommand = new RelayCommand<DynamicReport>(
                                                                             report =>
                                                                             {
                                                                                 if (report == null || report.GetSheetReport() == null)
                                                                                     return;

                                                                                 EPMExcelReportHighlighter excelReportHighlighter = new EPMExcelReportHighlighter();
                                                                                 excelReportHighlighter.HighlightAxes(report, report.GetSheetReport().Worksheet);
                                                                             }));

            }
        }

        /// <summary>
        /// The manual Update button. It calls UpdateReport directly, whatever IsDeferLayoutUpdate
        /// says.
        /// </summary>
        public ICommand UpdateCommand
        {
            get
            {
                return _updateCommand ?? (_updateCommand = new RelayCommand(UpdateReport));
            }
        }


        /// <summary>
        /// Acts on the hot shape found by the last active-cell change. The members come from the
        /// current Excel active cell. A failure is logged and shown in an error dialog instead of
        /// being thrown.
        /// </summary>
        public ICommand LinkCommand
        {
            get
            {
                return _linkCommand ?? (_linkCommand = new RelayCommand(() =>
                {
                    if (_currentHotShape == null)
                        return;

                    try
                    {
                        ShapesManager.HotLinkActionFromTaskPane(Report, _currentHotShape, ExcelReportHotShapesWriter.GetMembers(Report, _currentHotShape, OfficeApplicationManager.GetExcelApplication().ActiveCell));
                    }
                    catch (Exception ex)
                    {
                        LogTraceHelper.Error(LoggingCategory.AnalyzerOneEVFunctions, ex);
                        ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Common.Properties.Resources.IDS_ADDIN_EVHOT_ERROR, ex.Message);
                    }
                }));
            }
        }

        #endregion


        #region Public - Methods

        /// <summary>
        /// The pane counts as initialized once any engine has been built, even if the current
        /// report is null.
        /// </summary>
        internal bool IsInitialized()
        {
            return _engine != null;
        }

        /// <summary>
        /// Sets the backing field without property change notification and without the Report
        /// setter's automatic Initialize. The caller chooses whether Initialize runs now or later.
        /// </summary>
        public void SetReport( bool withInitialize, IDynamicReport report )
        {
            _report = report;
            if (withInitialize)
            {
                Initialize();
            }
        }

        /// <summary>
        /// Determines if the task pane initialization is needed.
        /// </summary>
        /// <returns>True if the task pane should be initialized, false otherwise.</returns>
        public bool ShouldInitialize(IDynamicReport newReport)
        {
            // Initialization is needed if the engine had not been initialized before.
            if (!IsInitialized())
            {
                // Before the first engine exists, every request needs a full initialization.
                return true;
            }

            // Both null means a plain sheet is selected, so the decision rests on the connection
            // and document rather than on a report.
            if (newReport == null && Report == null)
            {
                // A sheet is selected.

                // Check if no connection or another application is used for the sheet
                IOlapApplication newApplication = CurrentConnection == null ? null : CurrentApplication;
                // Compared by reference. For example, switching to a sheet of another workbook
                // bound to a different application instance triggers a new Initialize. Losing the
                // connection turns newApplication to null and does the same.
                if (_lastInitializedApplication != newApplication)
                {
                    return true;
                }

                // Check if the client document is different (when using 2 office documents)
                IOfficeConnectionContainer newOfficeDoc = OfficeApplicationManager.OfficeApplication.TryGetActiveContainer();
                // Compares the underlying Office document object with the one recorded by the last
                // Initialize. With no active container this compares against null.
                return _lastInitializedOfficeDoc != (newOfficeDoc == null ? null : newOfficeDoc.GetOfficeDocument());
            }
            else
            {
                // A report is selected.
                return newReport != Report;
            }
        }

        /// <summary>
        /// Initializes the Task pane header and the report elements of the task pane.
        /// </summary>
        public void Initialize()
        {
            // Skips all Office and connection access when the designer instantiates the view
            // model.
            if (IsInDesignMode)
                return;

            // Tells DisposeSuspendEvents that a full initialization already ran, so nothing needs
            // to be replayed.
            _initializedCalledWhileEventsSuspended = true;
            bool wasDeferLayoutUpdate = IsDeferLayoutUpdate;
            // Besides stopping report writes, this sets IsUpdatable to false. For example, with
            // deferral on, the finally block sets it back to true, which recomputes IsUpdatable
            // from the new engine's IsReportCreatable.
            IsDeferLayoutUpdate = false; // Do not update the report while initializing
            IOlapApplication newApplication = null;
            IOfficeConnectionContainer newOfficeDoc = null;

            try
            {
                // Unregister activation events to avoid an initialization loop
                UnregisterEvents();

                // The old engine is detached and emptied first. Otherwise ResetContent and Clean
                // would raise SelectedMembersChanged into UpdateReport.
                if (_engine != null)
                {
                    // Unregister form event while re-initializing
                    _engine.SelectedMembersChanged -= _engine_SelectedMembersChanged;
                    _engine.ResetContent();
                    _engine.Clean();
                }

                // Initialize available Reports created with a previous connection. Need to be done before OfficeConnectionAdapter.Initialize
                InitializeReports();
                // Read once here, but CurrentConnection is evaluated again below for the
                // descriptor. Both calls go through the same lookup.
                IConnection conn = CurrentConnection;
                newApplication = conn == null ? null : CurrentApplication;

                if (conn != null)
                {
                    newOfficeDoc = OfficeApplicationManager.OfficeApplication.TryGetActiveContainer();

                    // Get user connection limited to this user.
                    IUserConnection userConnection;
                    // The cast assumes the connection's descriptor is a concrete
                    // ConnectionDescriptor, which is the key type of the cache.
                    ConnectionDescriptor cd = (ConnectionDescriptor)CurrentConnection.ConnectionDescriptor;
                    // A failed lookup is not cached, so a connection persisted later is still
                    // found on a later Initialize.
                    if (!_mapPersistedUserConnection.ContainsKey(cd))
                    {
                        userConnection = UserConnectionManager.Instance.TryGetPersistedUserConnection(cd);
                        if (userConnection != null)
                            _mapPersistedUserConnection.Add(cd, userConnection);
                    }
                    else
                    {
                        userConnection = _mapPersistedUserConnection[cd];
                    }

                    // The query display name comes from the report's variable container when there
                    // is one. It refines the task pane name; otherwise null is passed.
                    String queryText = Report != null && Report.OlapApplication != null &&
                                       Report.OlapApplication.VariableContainer != null
                                                ? Report.OlapApplication.VariableContainer.QueryDisplayName
                                                : null;
                    // Without a report or a persisted user connection, the placeholder in
                    // ReportConnectedOn is filled with an empty string.
                    string estConnName = Report != null && userConnection != null
                                                ? userConnection.GetTaskPaneName(UserConnectionManager.Instance, queryText)
                                                : string.Empty;

                    // Formats the "connected on" text shown in the pane header.
                    ConnectionName = string.Format(Common.Properties.Resources.ReportConnectedOn, estConnName);
                }
                else
                {
                    // Without a connection the header text is empty.
                    ConnectionName = string.Empty;
                }

                if (newApplication != null && conn != null)
                {
                    // The tree view is built from the application before the engine exists. The
                    // second argument is passed as null, and the version flags come from the
                    // connection and the current grouping choice.
                    ReportLayoutViewModel.InitializeTreeView(newApplication, null,
                                                             conn.HasHierarchiesWithVersions,
                                                             GroupHierarchiesByVersions,
                                                             Report);
                }

                // Without a connection or an active container the layout is cleaned. _engine keeps
                // the instance cleaned above, so IsInitialized stays true.
                if (conn == null || newOfficeDoc == null)
                {
                    ReportLayoutViewModel.Cleanup();
                }
                else
                {
                    // use the existing Olapapplication of selected reports or Get active application
                    if (newApplication == null)
                    {
                        // With no report application, the connection's active application is used,
                        // so a plain sheet still gets a working engine.
                        newApplication = conn.GetActiveApplication();
                    }

                    if (newApplication != null)
                    {
                        // Update visibility of Switch button
                        SwitchVersioningDisplayVhVisibility = conn.HasHierarchiesWithVersions
                                                              ? VisibilityEnum.Visible
                                                              : VisibilityEnum.Collapsed;
                        // Defaults to (1, 1) when no Excel application or active cell exists. In
                        // Excel, the active cell becomes the engine's starting cell.
                        Cell addressActiveCell = new Cell(1, 1);
                        if (OfficeApplicationManager.GetExcelApplication() != null)
                        {
                            Microsoft.Office.Interop.Excel.Range activeRange =
                                OfficeApplicationManager.GetExcelApplication().ActiveCell;
                            if (activeRange != null)
                            {
                                addressActiveCell = new Cell(activeRange);
                            }
                        }

                        // The cast requires the concrete OlapApplication type. Any other
                        // IOlapApplication implementation throws InvalidCastException here.
                        _engine = new ReportManagerEngine(addressActiveCell, (OlapApplication)newApplication);
                        _engine.Name = "TaskPaneEngine";

                        // The engine works on the same element objects that the layout view model
                        // shows, so moves in the engine and in the pane refer to the same
                        // elements.
                        _engine.ReportManagerElements = ReportLayoutViewModel.ReportManagerElements();
                        if (_report != null)
                        {
                            // A selected report fills the engine with that report's layout.
                            // Otherwise the engine starts empty.
                            _engine.InitFromReport(_report);
                        }
                        else
                        {
                            _engine.ResetContent();
                        }

                        // Update Contents Only after instanciating the engine
                        _engine.SelectedMembersChanged += _engine_SelectedMembersChanged;

                        // The axis containers are refreshed first, so that FirstOrDefault below
                        // sees the elements that the engine just loaded.
                        ReportLayoutViewModel.UpdateAxeContainers();

                        // Each axis is ordered by walking the engine's chain from that axis's
                        // first container. An empty axis gives a null container and thus an empty
                        // list.
                        ReportLayoutViewModel.UpdateOrder(
                            GetReportManagementOrdered(ReportLayoutViewModel.PageHeaderElementContainers.FirstOrDefault()));
                        ReportLayoutViewModel.UpdateOrder(
                            GetReportManagementOrdered(ReportLayoutViewModel.RowElementContainers.FirstOrDefault()));
                        ReportLayoutViewModel.UpdateOrder(
                            GetReportManagementOrdered(ReportLayoutViewModel.ColumnElementContainers.FirstOrDefault()));
                        ReportLayoutViewModel.UpdateLayout();
                        // Refreshes the shown elements once after loading, with null as the
                        // argument.
                        ReportLayoutViewModel.UpdateContainerElementsOnSelectedElementsChanged(null);
                    }
                }

                // Register activation events again
                RegisterEvents();

                // Asks the host to resize the pane after its content was rebuilt.
                if (ResizeRequested != null)
                {
                    ResizeRequested(this, new EventArgs());
                }

                EnableSwitchAxes();
                EnableHighLight();

                // Sheet protection is read again, because the selection may now be on another
                // sheet.
                CheckSheetLocking();
            }
            finally
            {
                // Recorded even if Initialize throws, so ShouldInitialize compares against the
                // state this attempt resolved. The deferral setting is restored in the same way,
                // which recomputes IsUpdatable.
                _lastInitializedApplication = newApplication;
                _lastInitializedOfficeDoc = newOfficeDoc == null ? null : newOfficeDoc.GetOfficeDocument();
                IsDeferLayoutUpdate = wasDeferLayoutUpdate;
            }
        }

        /// <summary>
        /// True only while SwitchVersioningDisplayCommand runs Initialize. HierarchyUsageChanged
        /// reads it to skip report rewrites.
        /// </summary>
        private bool _isSwitchingDisplayingOfTheHierarchies;

        /// <summary>
        /// Suspends all events until the disposed method is called, typically by
        /// wrapping in a using-clause, eg:
        ///
        /// using(viewModel.SuspendEvents())
        /// {
        ///     foo();
        /// }
        ///
        /// During suspended events, the initialize method will still be called, so
        /// don't perform potentialy expensive work here. Postponed until the end of
        /// the using-clause.
        ///
        /// Also, logging is low (verbose) here since this is common during idle CPU
        /// time.
        /// </summary>
        /// <returns>Disposable object to teardown the context.</returns>
        public IDisposable SuspendEvents()
        {
            // Resets the three flags that record what happened during suspension. They are read
            // when the returned handle is disposed.
            _initializedCalledWhileEventsSuspended = false;
            _hasActiveReportCellChangedWhileEventsSuspended = false;
            _hasLockingRequestWhileEventsSuspended = false;

            //unregister the event listners
            UnregisterEvents();

            EPMExcelReportManagerRepository.ActiveReportCellChangedEvent += EPMExcelReportManagerRepository_ActiveReportCellChangedEventWhileEventsSuspended;
            OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().LockingRequested += LockingRequestedWhileEventsSuspended;

            // Disposing the handle detaches the two recorders and replays what they noted.
            // Connection changes and report deletions during suspension are not recorded.
            return new Disposable(() => DisposeSuspendEvents());
        }

        /// <summary>
        /// Unregister events and check for changes during the suspend event
        /// phase.
        /// </summary>
        private void DisposeSuspendEvents()
        {
            //Unregister while events.
            EPMExcelReportManagerRepository.ActiveReportCellChangedEvent -= EPMExcelReportManagerRepository_ActiveReportCellChangedEventWhileEventsSuspended;
            // The recorders are removed before anything else, so replaying cannot set the flags
            // again.
            OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().LockingRequested -= LockingRequestedWhileEventsSuspended;

            //register as the initialized was executed in between.
            if (_initializedCalledWhileEventsSuspended)
            {
                //Log: Silly really, since it was yet again processesed.
                Tracer.Verbose(LoggingCategory.AnalyzerOne, "Pane delayed update - Set report already called.");
                // Initialize already registered the events and rebuilt the pane, so there is
                // nothing to replay.
                return;
            }

            //terminate when no connection
            if (CurrentConnection == null)
            {
                Tracer.Verbose(LoggingCategory.AnalyzerOne, "Pane delayed update - No active connection.");
                // With no connection, the connection-changed handler tears the engine down. Events
                // are left unregistered.
                ConnectionManager_ActiveConnecionChangedEvent(null, null);
                return;
            }

            //update task pane if visible.
            if (!OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().VerticalTaskPaneIsVisible)
            {
                // While the pane is hidden, events stay unregistered until a later Initialize
                // registers them again.
                return;
            }

            //register events before further processing in case processing triggers events.
            RegisterEvents();

            // Locking request
            if (_hasLockingRequestWhileEventsSuspended)
            {
                Tracer.Verbose(LoggingCategory.AnalyzerOne, "Pane delayed update - Handling delayed locking request.");
                // One sheet-protection check covers any number of locking requests made during
                // suspension.
                CheckSheetLocking();
            }

            // ActiveReportCellChanged
            if (_hasActiveReportCellChangedWhileEventsSuspended && IsHotLink &&
                OfficeApplicationManager.OfficeApplication.GetApplicationType() == ApplicationType.Excel)
            {
                Tracer.Verbose(LoggingCategory.AnalyzerOne, "Pane delayed update - Handling delayed active cell change.");
                // Replayed only when the pane already shows a hot link and the host is Excel. The
                // current active cell is passed as the sender, just as the repository would.
                EPMExcelReportManagerRepository_ActiveReportCellChangedEvent(OfficeApplicationManager.GetExcelApplication().ActiveCell, null);
            }
        }
        /// <summary>
        /// Set by Initialize and cleared by SuspendEvents. The other two flags are set only by the
        /// suspension recorders.
        /// </summary>
        private bool _initializedCalledWhileEventsSuspended;
        private bool _hasActiveReportCellChangedWhileEventsSuspended;
        private bool _hasLockingRequestWhileEventsSuspended;

        /// <summary>
        /// Registers multiple events relevant for this component.
        /// </summary>
        public override void RegisterEvents()
        {
            // Ecent Handler for ReportManager Repository events
            EPMExcelReportManagerRepository.ActiveReportCellChangedEvent += EPMExcelReportManagerRepository_ActiveReportCellChangedEvent;
            // Each call adds a subscription. Calling it twice without UnregisterEvents in between
            // runs each handler twice, which is why Initialize unregisters first.
            EPMExcelReportManagerRepository.ReportDeletedEvent += EPMExcelReportManagerRepository_ReportDeletedEvent;

            // Event for Connection
            ConnectionManager.ActiveConnectionChanged += ConnectionManager_ActiveConnecionChangedEvent;

            // Event for sheet locking
            OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().LockingRequested += OnLockingRequested;
        }

        /// <summary>
        /// Unregisters the events registered by this component.
        /// </summary>
        public override void UnregisterEvents()
        {
            // Removes the same four handlers that RegisterEvents adds. Removing a handler that is
            // not attached has no effect.
            OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().LockingRequested -= OnLockingRequested;
            EPMExcelReportManagerRepository.ActiveReportCellChangedEvent -=EPMExcelReportManagerRepository_ActiveReportCellChangedEvent;
            EPMExcelReportManagerRepository.ReportDeletedEvent -= EPMExcelReportManagerRepository_ReportDeletedEvent;
            ConnectionManager.ActiveConnectionChanged -= ConnectionManager_ActiveConnecionChangedEvent;
        }

        /// <summary>
        /// Inializes the list of active reports from the current Excel sheet.
        /// Or Clears the list when no Excel sheet ist active.
        /// </summary>
        private void InitializeReports()
        {
            // The deleted-report handler is detached while the list is rebuilt and attached again
            // at the end, whatever its state was before.
            EPMExcelReportManagerRepository.ReportDeletedEvent -= EPMExcelReportManagerRepository_ReportDeletedEvent;

            if (CurrentConnection != null &&
                OfficeApplicationManager.GetCurrentDocument() != null)
            {
                EPMReportManager reportContainer = EPMExcelReportManagerRepository.GetReportManager(OfficeApplicationManager.GetCurrentDocument());
                // A new collection instance each time, built from all connected reports of the
                // current document.
                ConnectedReports = new ObservableCollection<IDynamicReport>(reportContainer.GetAllConnectedReports());

                // Set the SelectedConnectedReport to make it current if a report changed ( e.g. undo or redo executions or a new
                // report was inserted )
                if (Report == null && SelectedConnectedReport != null)
                    SelectedConnectedReport = null;
                else if ((Report != null && SelectedConnectedReport == null)
                      || (Report != null && SelectedConnectedReport != null && Report.ReportIdent != SelectedConnectedReport.ReportIdent))
                {
                    // Syncs the list to the report under the selection. For example, after an undo
                    // the list may hold another report than Report, so selecting it here must not
                    // move the Office selection.
                    _isConnectedReportSheetSelected = true;
                    SelectedConnectedReport = Report;
                }
            }
            else
            {
                ConnectedReports = new ObservableCollection<IDynamicReport>();
            }

            // Hot links are only tracked in Excel. Other hosts always hide the link.
            if (OfficeApplicationManager.OfficeApplication.GetApplicationType() == ApplicationType.Excel)
            {
                try
                {
                    // Any failure while reading the hot shapes, such as a missing list, just hides
                    // the link.
                    IsHotLink = Report != null &&
                                Report.HotShapeList.Count > 0;
                }
                catch (Exception )
                {
                    IsHotLink = false;
                }

                if (IsHotLink)
                {
                    // Fills the link text and tooltip for the current active cell straight away,
                    // instead of waiting for the next cell change.
                    EPMExcelReportManagerRepository_ActiveReportCellChangedEvent(OfficeApplicationManager.GetExcelApplication().ActiveCell, null);
                }
            }
            else
            {
                IsHotLink = false;
            }


            // Button visibility depends on the report and on the list just rebuilt.
            EnableSwitchAxes();
            EnableHighLight();

            // Attached again after the list is consistent, so a deletion cannot arrive while it is
            // half rebuilt.
            EPMExcelReportManagerRepository.ReportDeletedEvent += EPMExcelReportManagerRepository_ReportDeletedEvent;
        }

        public override void Cleanup()
        {
            // Runs the base cleanup first, then detaches the same handlers as UnregisterEvents.
            base.Cleanup();

            // Ecent Handler for ReportManager Repository events
            EPMExcelReportManagerRepository.ActiveReportCellChangedEvent -= EPMExcelReportManagerRepository_ActiveReportCellChangedEvent;
            EPMExcelReportManagerRepository.ReportDeletedEvent -= EPMExcelReportManagerRepository_ReportDeletedEvent;

            // Event for Connection
            ConnectionManager.ActiveConnectionChanged -= ConnectionManager_ActiveConnecionChangedEvent;

            // Event for sheet locking
            OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().LockingRequested -= OnLockingRequested;

            // Cleared before the connection handler runs. CurrentConnection then falls back to the
            // active connection, so the engine is torn down only when no connection is active at
            // all.
            _report = null;
            ConnectionManager_ActiveConnecionChangedEvent(null, null);
            // The connection handler may call InitializeReports, which attaches this handler
            // again, so it is detached once more here.
            EPMExcelReportManagerRepository.ReportDeletedEvent -= EPMExcelReportManagerRepository_ReportDeletedEvent;

            // After this, ConnectedReports returns null until InitializeReports assigns a new
            // collection.
            if (_connectedReports != null)
            {
                _connectedReports.Clear();
                _connectedReports = null;
            }

            // Also clears the last-initialized snapshot, so ShouldInitialize sees a change on the
            // next call.
            _selectedConnectedReport = null;
            _lastInitializedOfficeDoc = null;
            _lastInitializedApplication = null;
        }

        /// <summary>
        /// activate flipping button according to report.
        /// </summary>
        private void EnableSwitchAxes()
        {
            // The axis switch button is shown only for a plain report with an engine. Reports with
            // slave reports, or with an axis owned by another report (DownAxisOwner or
            // AcrossAxisOwner), hide it.
            bool hasSlaveReports = false;
            bool isVirtualAsAxes = false;

            if (_report != null && OfficeApplicationManager.GetCurrentDocument() != null)
            {
                EPMReportManager reportContainer = EPMExcelReportManagerRepository.GetReportManager(OfficeApplicationManager.GetCurrentDocument());
                // The second argument is passed as true, and the report manager decides what
                // counts as a slave report.
                hasSlaveReports = reportContainer.HasSlaveReports(_report, true);
                isVirtualAsAxes = !string.IsNullOrEmpty(_report.DownAxisOwner) ||
                                  !string.IsNullOrEmpty(_report.AcrossAxisOwner);
            }

            // Enable if only some report is selected
            // If : ( Reference / Virtual ) Axes Stored
            //    : ( SlaveReport )
            // Disable Others
            if (_engine == null || _report == null || hasSlaveReports || isVirtualAsAxes)
            {
                // For example, with no engine yet or no selected report, the button is collapsed.
                ReportLayoutViewModel.SwitchAxesVisibility = VisibilityEnum.Collapsed;
                return;
            }

            ReportLayoutViewModel.SwitchAxesVisibility = VisibilityEnum.Visible;
            return;
        }

        /// <summary>
        /// Activate Highlight according to the report.
        /// </summary>
        private void EnableHighLight()
        {
            // Highlighting is offered whenever a report is selected, with no further checks.
            if (_report != null)
            {
                HighlightReportVisibility = VisibilityEnum.Visible;
                return;
            }

            HighlightReportVisibility = VisibilityEnum.Collapsed;
        }

        /// <summary>
        /// Open the MemberSelector for the given ElementContainerViewModel.
        /// </summary>
        /// <param name="elementContainerViewModel">ElementContainerViewModel for which to open the member selector.</param>
        public void OpenMemberSelector(ElementContainerViewModel elementContainerViewModel)
        {
            // Null containers or elements are ignored. A non-null element still requires an
            // existing engine.
            if (elementContainerViewModel != null && elementContainerViewModel.ReportManagerElement != null)
            {
                _engine.SelectMembers(elementContainerViewModel.ReportManagerElement);
            }
        }

        /// <summary>
        /// Forwards to the engine, which must already exist. The axis and index are passed
        /// unchanged.
        /// </summary>
        public bool ShowMemberSelector(bool rowAxis, int dimensionInde)
        {
            return _engine.ShowMemberSelector(rowAxis, dimensionInde);
        }

        /// <summary>
        /// Event handler for changes of selected members.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">EventArgs for the event.</param>
        private void _engine_SelectedMembersChanged(object sender, EventArgs e)
        {
            // Immediate mode writes the report. Deferred mode only refreshes the pane's element
            // display.
            if (!IsDeferLayoutUpdate)
            {
                UpdateReport();
            }
            else
            {
                ReportLayoutViewModel.UpdateContainerElementsOnSelectedElementsChanged();
            }
        }

        /// <summary>
        /// Updates the structure of the report depending on the changes made by the user inside the task pane.
        /// </summary>
        /// <param name="elementContainerViewModel">Report element that the user was interacting with.</param>
        /// <param name="usage">Destination the report element was moved to.</param>
        public void HierarchyUsageChanged(ElementContainerViewModel elementContainerViewModel, HierarchyUsage usage, int? targetIndex)
        {
            // If this is the the first element to be added to a task page that previously contained no element,
            // make sure that the TopLeft cell correspondes to the current Excel selection.
            if (_report == null && OfficeApplicationManager.GetExcelApplication() != null)
            {
                // The empty-pane case only applies in Excel, where the active cell anchors a new
                // report.
                Microsoft.Office.Interop.Excel.Range activeRange = OfficeApplicationManager.GetExcelApplication().ActiveCell;
                Cell addressActiveCell = new Cell(activeRange);

                // The containers are counted before the move is applied. Fewer than two in total
                // means at most one element was placed so far, so the report's start and default
                // cells follow the active cell.
                if ( ( ReportLayoutViewModel.PageHeaderElementContainers.Count +
                       ReportLayoutViewModel.RowElementContainers.Count +
                       ReportLayoutViewModel.ColumnElementContainers.Count ) < 2) 
                {
                    _engine.StartMatrixCell = addressActiveCell;

                    _engine.DefaultReportCell = addressActiveCell;
                }
            }
            // The engine applies the move first. The layout is refreshed from it afterwards.
            _engine.MoveReportElement(elementContainerViewModel.ReportManagerElement, usage);

            if (targetIndex != null)
            {
                // A given target index is reached by single up or down steps, see MoveToPosition.
                MoveToPosition(elementContainerViewModel, targetIndex.Value);
            }

            ReportLayoutViewModel.UpdateContainerElementsLayout();

            // Deferral and a running versioning switch only refresh whether the report can be
            // created. Otherwise the report is rewritten at once.
            if (IsDeferLayoutUpdate || _isSwitchingDisplayingOfTheHierarchies)
            {
                IsUpdatable = _engine.IsReportCreatable;
            }
            else
            {
                UpdateReport();
            }

            // The report may have been created or changed, so button visibility is checked again.
            EnableSwitchAxes();
            EnableHighLight();
        }

        /// <summary>
        /// Moves one step per call and recurses with the tracked position, so the recursion depth
        /// equals the distance moved.
        /// </summary>
        private void MoveToPosition(ElementContainerViewModel elementContainerViewModel, int targetOrder, int? currentOrder = null)
        {
            // Look up the current position of the element when it is not known yet
            if (currentOrder == null)
            {
                // Finds the element's index in its axis order. -1 means the element is not in the
                // chain.
                currentOrder = GetReportManagementOrdered(elementContainerViewModel).IndexOf(elementContainerViewModel.ReportManagerElement);
            }
            
            // Not found or reached
            if (currentOrder == -1 || currentOrder == targetOrder)
                return;

            // need to move up
            if (targetOrder < currentOrder)
            {
                // For example, from position 3 to target 1: MoveUp gives 2, MoveUp again gives 1,
                // and the next call stops. That is two engine moves.
                _engine.MoveUp(elementContainerViewModel.ReportManagerElement);
                currentOrder = currentOrder - 1;
                MoveToPosition(elementContainerViewModel, targetOrder, currentOrder);
            }
            else if (targetOrder > currentOrder)
            {
                _engine.MoveDown(elementContainerViewModel.ReportManagerElement);
                currentOrder = currentOrder + 1;
                MoveToPosition(elementContainerViewModel, targetOrder, currentOrder);
            }
        }

        /// <summary>
        /// Updates the report based on the structure of the <see cref="ReportManagerEngine"/>.
        /// </summary>
        private void UpdateReport()
        {
            // The loading box and message handlers are attached only for this update. The finally
            // block detaches them on every path, including early returns.
            try
            {
                EPMReportManager.LoadingUIShow      += LoadBox.Show;
                EPMReportManager.LoadingUIHide      += LoadBox.Hide;
                MessageManager.MessageRequested     += AddIn.MessageRequested;

                // The progress box is shown before any work. The finally block hides it on every
                // exit.
                LoadBox.Show(Common.Properties.Resources.IDS_PROCESS_PROGRESS, true);

                // Saving report manager state
                IOfficeConnectionContainer container = OfficeApplicationManager.OfficeApplication.GetActiveContainer();
                EPMOfficeUndoManager undoManager = new EPMOfficeUndoManager(container);

                // The current reports are saved before any change, so a cancelled refresh can
                // restore them in the finally block.
                undoManager.SaveReportsByOfficeDocument();

                // Nothing is written when the engine cannot form a report, for example when
                // required elements are missing.
                if (_engine.IsReportCreatable == false)
                {
                    return;
                }

                if (_report == null)
                {
                    // build a new report
                    // get the report
                    _report = _engine.BuildReport();

                    if (_report != null)
                    {
                        // A report that was not refreshed is dropped, so the pane keeps treating
                        // the sheet as having no report.
                        if (!EPMReportManager.HasRefreshRepport(_report))
                        {
                            _report = null;
                            return;
                        }

                        // Raised before the pane reinitializes around the new report.
                        if (ReportCreated != null)
                            ReportCreated(this._report, null); // trigger event if registered

                        // re-initialize ourselves with the new report.
                        Initialize();
                    }
                }
                else
                {
                    // get the report manager of the document
                    EPMReportManager reportManager = EPMExcelReportManagerRepository.GetReportManager(OfficeApplicationManager.OfficeApplication.GetActiveContainer());

                    //process Range Print command:
                    if( reportManager != null )
                    {
                        // Print areas are processed before the update and updated after it, when
                        // the document has a report manager.
                        reportManager.ProcessPrintAreas();
                    }
                    // use engine to update the report
                    _engine.UpdateReport(_report);

                    // A rejected refresh ends here, with no ReportUpdated event and no print area
                    // update.
                    if (!EPMReportManager.HasRefreshRepport(_report))
                    {
                        return;
                    }

                    if (ReportUpdated != null)
                        ReportUpdated(this._report, null); // trigger event if registered

                    //process Range Print command:
                    if ( reportManager != null)
                    {
                        reportManager.UpdatePrintAreas();
                    }

                    EnableSwitchAxes();
                    EnableHighLight();
                }

                // Refreshes the shown elements after a rewrite. It is skipped by the early returns
                // above.
                ReportLayoutViewModel.UpdateContainerElementsOnSelectedElementsChanged();
            }
            finally
            {
                // Runs whatever happened above, including exceptions and early returns.
                LoadBox.Hide();

                EPMReportManager.LoadingUIShow   -= LoadBox.Show;
                EPMReportManager.LoadingUIHide   -= LoadBox.Hide;
                MessageManager.MessageRequested  -= AddIn.MessageRequested;

                // If a refresh cancel is pending, the reports are rolled back to the versions
                // saved at the start. The cancel is marked handled, and an active report change is
                // forced so the pane is rebuilt.
                if (CancelRequestManager.Pending(CancelActionType.Refresh))
                {
                    IOfficeConnectionContainer container = OfficeApplicationManager.OfficeApplication.GetActiveContainer();
                    EPMReportManager reportContainer = EPMExcelReportManagerRepository.GetReportManager(container);
                    EPMOfficeUndoManager undoManager = new EPMOfficeUndoManager(container);

                    // The versions saved before this update, one per report in the document.
                    List<IDynamicReport> lastVersionOfReports = undoManager.RetreiveLastVersionOfReports();

                    foreach (IDynamicReport report in lastVersionOfReports)
                        reportContainer.UpdateConnectedReport(report);

                    CancelRequestManager.Handle(CancelActionType.Refresh);

                    // force layout active report changed events
                    EPMExcelReportManagerRepository.ActiveReportChanged(container.GetOfficeDocument(), OfficeApplicationManager.ActiveReportID, true);
                }
            }
        }

        /// <summary>
        /// switch horizontal and vertical axes. This can change also the report layout
        /// </summary>
        /// <returns>switch if possible</returns>
        internal bool SwitchAxes()
        {
            // Returns false without an engine. With an engine, it returns the engine's own result.
            bool ret = false;

            if (_engine != null)
            {
                // The engine swaps the axes first. The report is then rewritten and the pane
                // rebuilt from it, even under deferral.
                ret = _engine.SwitchAxes();

                this.UpdateReport();
                this.Initialize();
            }

            return ret;
        }

        /// <summary>
        /// Handles the HotLink data Pane Controller - All the functionality with the events will be executed from here.
        /// </summary>
        private void EPMExcelReportManagerRepository_ActiveReportCellChangedEvent(object sender, EventArgs e)
        {
            // The repository passes the selected Range as the sender. No report, a non-Range
            // sender or a multi-cell range hides the link.
            Microsoft.Office.Interop.Excel.Range range = sender as Microsoft.Office.Interop.Excel.Range;
            if (Report == null ||
                range == null ||
                range.Count != 1)
            {
                // More than one hot link/selected cell after methods usage ( e.g. mass changes/paste/delete ) 
                IsHotLink = false;
                return;
            }

            ExcelReportHotShapesWriter excelReportHotShapesWriter = new ExcelReportHotShapesWriter(Report);
            // Looks up the hot shape under the single selected cell. It is kept for LinkCommand.
            _currentHotShape = excelReportHotShapesWriter.GetHotShapeToExecute(range);
            IsHotLink = _currentHotShape != null; // Reset Link
            if (_currentHotShape == null)
            {
                return;
            }

            // Text and tooltip are updated only when a hot shape was found. Otherwise they keep
            // their last values while the link is hidden.
            HotLinkText = excelReportHotShapesWriter.GetHotShapeTypeName(_currentHotShape);
            HotLinkToolTip =_currentHotShape.FilePath;
        }
        
        /// <summary>
        /// Written only by the active-cell handler and read by LinkCommand.
        /// </summary>
        private HotShape _currentHotShape = null;

        /// <summary>
        ///  Handles the ReportManagerRepository event for when a report is deleted from the sheet..
        ///  Items in the reportlayout control are removed and the UpdateCommand command is executed.
        /// </summary>
        /// <param name="sender">Report/sheet that has been deleted.</param>
        /// <param name="e">Arguments passed.</param>
        private void EPMExcelReportManagerRepository_ReportDeletedEvent(object sender, EventArgs e)
        {
            //remove the report if the display report was deleted:
            if (_report != null)
            {
                // Check to see if the sheet / connected report set exists
                if (OfficeApplicationManager.GetCurrentDocument() != null)
                {
                    // The report is kept when no document is current or when the document still
                    // holds its ReportIdent.
                    EPMReportManager reportContainer = EPMExcelReportManagerRepository.GetReportManager(OfficeApplicationManager.GetCurrentDocument());
                    if (!reportContainer.HasReport(_report.ReportIdent))
                    {
                        _report = null;
                    }
                }
            }
            // Always rebuilds the list, even when the displayed report survived the deletion.
            InitializeReports();
        }

        /// <summary>
        /// Records an active cell change that happened while the events were suspended.
        /// </summary>
        private void EPMExcelReportManagerRepository_ActiveReportCellChangedEventWhileEventsSuspended(object sender, EventArgs e)
        {
            Tracer.Verbose(LoggingCategory.AnalyzerOne, "Pane delayed update - Active cell change while events are suspended.");
            // Only records the change. DisposeSuspendEvents replays it under its own conditions.
            _hasActiveReportCellChangedWhileEventsSuspended = true;
        }

        /// <summary>
        /// Records a locking request that happened while the events were suspended.
        /// </summary>
        private void LockingRequestedWhileEventsSuspended(object sender, EventArgs e)
        {
            Tracer.Verbose(LoggingCategory.AnalyzerOne, "Pane delayed update - Locking change while events are suspended.");
            // Only records the request. DisposeSuspendEvents then runs a single sheet-protection
            // check.
            _hasLockingRequestWhileEventsSuspended = true;
        }

        /// <summary>
        /// Handles the event for when the connection to the underlying data source changes.
        /// </summary>
        private void ConnectionManager_ActiveConnecionChangedEvent(object sender, EventArgs e)
        {
            // Acts only when no connection is left. Any other change of the active connection is
            // ignored here.
            IConnection conn = CurrentConnection;

            if (conn == null)
            {
                // Clearing the field first matters: CurrentConnection and InitializeReports then
                // treat the sheet as having no report.
                _report = null;

                if (_engine != null)
                {
                    // The engine is detached before Clean, so its cleanup cannot trigger
                    // UpdateReport.
                    _engine.SelectedMembersChanged -= _engine_SelectedMembersChanged;
                    _engine.Clean();
                    _engine = null;

                    // Terminate is routed through ThreadHelper.ExecuteOnUIThread, because it acts
                    // on the WPF layout.
                    WPFUILayer.Helpers.ThreadHelper.ExecuteOnUIThread(() =>
                    {
                        _reportLayoutViewModel.Terminate();
                    });
                }

                // Locking requests are no longer tracked until RegisterEvents runs again.
                OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().LockingRequested -= OnLockingRequested;

                // Rebuilds the list without a connection, which gives an empty collection and
                // hides the link.
                InitializeReports();
            }
        }

        public void CheckSheetLocking()
        {
            // do nothing If Sheet is temporary Unlocked.
            if (FPMXlGlobals.IsTemporaryUnlocked)
            {
                // While the sheet is temporarily unlocked, IsLocked keeps its last value.
                return;
            }

            // Reads the protection state of the current sheet. The IsLocked setter forwards it to
            // the layout.
            IsLocked = EPMExcelLockHelper.CurrSheetProtected();
        }

        /// <summary>
        /// Event handler for sheet locking requests.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Parameter of the event.</param>
        private void OnLockingRequested(object sender, EventArgs e)
        {
            CheckSheetLocking();
        }

        internal void UpdateEvdreState(bool isEvedre)
        {
            IsEvdre = isEvedre;
        }

        /// <summary>
        /// Each move is applied in the engine, then the axis order is read back from it and the
        /// layout refreshed. An unlisted move type changes nothing, but still reaches
        /// UpdateReportIfPossible.
        /// </summary>
        internal void UpdateOrder(ElementContainerViewModel elementContainerViewModel, NavigationMoveType navigationMoveType)
        {
            if (elementContainerViewModel != null)
            {
                switch (navigationMoveType)
                {
                    case NavigationMoveType.Top:
                        _engine.MoveTop(elementContainerViewModel.ReportManagerElement);
                        ReportLayoutViewModel.UpdateOrder(GetReportManagementOrdered(elementContainerViewModel));
                        ReportLayoutViewModel.UpdateLayout();
                        break;
                    case NavigationMoveType.Bottom:
                        _engine.MoveBottom(elementContainerViewModel.ReportManagerElement);
                        ReportLayoutViewModel.UpdateOrder(GetReportManagementOrdered(elementContainerViewModel));
                        ReportLayoutViewModel.UpdateLayout();
                        break;
                    case NavigationMoveType.Up:
                        _engine.MoveUp(elementContainerViewModel.ReportManagerElement);
                        ReportLayoutViewModel.UpdateOrder(GetReportManagementOrdered(elementContainerViewModel));
                        ReportLayoutViewModel.UpdateLayout();
                        break;
                    case NavigationMoveType.Down:
                        _engine.MoveDown(elementContainerViewModel.ReportManagerElement);
                        ReportLayoutViewModel.UpdateOrder(GetReportManagementOrdered(elementContainerViewModel));
                        ReportLayoutViewModel.UpdateLayout();
                        break;
                }

                // Rewrites the report at once, or only refreshes IsUpdatable under deferral.
                UpdateReportIfPossible();
            }
        }

        /// <summary>
        /// Refreshes only the shown order of the element's axis. The engine is not changed and no
        /// report update runs.
        /// </summary>
        internal void UpdateOrder(ElementContainerViewModel elementContainerViewModel)
        {
            if (elementContainerViewModel != null)
            {
                ReportLayoutViewModel.UpdateOrder(GetReportManagementOrdered(elementContainerViewModel));
                ReportLayoutViewModel.UpdateLayout();
            }
        }

        /// <summary>
        /// Without an engine this does nothing. Otherwise it follows the same deferral rule as
        /// HierarchyUsageChanged.
        /// </summary>
        internal void UpdateReportIfPossible()
        {
            if (_engine == null)
                return;

            if (IsDeferLayoutUpdate)
            {
                IsUpdatable = _engine.IsReportCreatable;
            }
            else
            {
                UpdateReport();
            }
        }

        /// <summary>
        /// Walks the engine's chain from whatever GetTop returns for the element, following GetNext
        /// until null. For example, if GetTop gives A and GetNext yields B, C and then null, the
        /// result is [A, B, C]. Without an engine or element the list is empty.
        /// </summary>
        public List<ReportManagerElement> GetReportManagementOrdered(ElementContainerViewModel elementContainerViewModel)
        {
            List<ReportManagerElement> reportManagerElements = new List<ReportManagerElement>();

            if (elementContainerViewModel != null && _engine != null)
            {
                ReportManagerElement reportManagerElement = _engine.GetTop(elementContainerViewModel.ReportManagerElement);

                if (reportManagerElement != null)
                {
                    while (reportManagerElement != null)
                    {
                        reportManagerElements.Add(reportManagerElement);
                        ReportManagerElement next = _engine.GetNext(reportManagerElement);
                        reportManagerElement = next;
                    }
                }
            }

            return reportManagerElements;
        }

        /// <summary>
        /// Moves the element's cell in the engine and rewrites the report at once, ignoring
        /// deferral. Without an engine it does nothing.
        /// </summary>
        internal void ChangeCell(ElementContainerViewModel elementContainerViewModel)
        {
            if (_engine == null)
                return;

            _engine.ChangeCell(elementContainerViewModel.ReportManagerElement);
            UpdateReport();
        }

        #endregion

        /// <summary>
        /// Runs the same replay as disposing the handle from SuspendEvents. Calling both runs the
        /// replay twice.
        /// </summary>
        private void EndSuspendEvents()
        {
            this.DisposeSuspendEvents();
        }
    }
}
