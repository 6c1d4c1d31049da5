/*
 * Backs a report layout pane. It holds a tree of element containers for the connection's
 * hierarchies and three axis lists (page header, row, column), each shown through a
 * CollectionViewSource sorted ascending by Order. InitializeTreeView must run first: it stores the
 * application, clears the axis lists in place and builds the tree, and UpdateAxeContainers then
 * copies each tree element into the axis list that matches its usage. The IsOver flags track the
 * drag state, and Drop moves a container between the tree and the axes and then announces the
 * move. Most commands only send NavigationActionParameter or PaneActionParameter messages through
 * Messenger.Default, scoped by _messageToken, while the move commands call Drop directly and then
 * refresh every container's layout.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using FPMXLClient.Common;
using FPMXLClient.Common.Properties;
using FPMXLClient.Context;
using FPMXLClient.Context.Data;
using FPMXLClient.OlapUtilities;
using FPMXLClient.ReportManagement;
using FPMXLClient.ViewModel.TaskPane;
using FPMXLClient.Connection;
using System.Linq.Expressions;
using GalaSoft.MvvmLight.Command;
using WPFUILayer.DragDrop;
using WPFUILayer.Helpers;
using WPFUILayer.ViewModel.Messaging;
using WPFUILayer.ViewModel.ReportManagement;
using GalaSoft.MvvmLight.Messaging;
using FPMXLClient.Persistence;
using HierarchyUsage = FPMXLClient.ReportManagement.HierarchyUsage;

#endregion

namespace FPMXLClient.TaskPane.ReportManagement
{
    /// <summary>
    /// Report layout viewmodel
    /// </summary>
    public class ReportLayoutViewModel : PaneTabItemViewModelBase
    {
        #region Private Members
        /// <summary>
        /// Defaults to true and is overwritten by InitializeTreeView; it is a plain field whose
        /// setter raises no change notification.
        /// </summary>
        private Boolean _groupHierarchiesByVersions = true;

        private ImageSource _switchAxesImageSource;
        /// <summary>
        /// Starts collapsed and is only changed through the public setter, which goes through
        /// SetProperty.
        /// </summary>
        private Visibility _switchAxesVisibility = Visibility.Collapsed;

        /// <summary>
        /// Contains the "virtual" layout root ElementContainer
        /// Contains the actual element containers underneath.
        /// </summary>
        private ObservableCollection<ElementContainerViewModel> _elementContainers = new ObservableCollection<ElementContainerViewModel>();
        /// <summary>
        /// The axis lists are cleared in place by InitializeTreeView and Cleanup rather than
        /// replaced, so the CollectionViewSources built in the constructor keep pointing at the
        /// same instances; a collection assigned through the setters would not be picked up by
        /// those sources, which still hold the old instance.
        /// </summary>
        private ObservableCollection<ElementContainerViewModel> _pageHeaderElementContainers = new ObservableCollection<ElementContainerViewModel>();
        private ObservableCollection<ElementContainerViewModel> _rowElementContainers = new ObservableCollection<ElementContainerViewModel>();
        private ObservableCollection<ElementContainerViewModel> _columnElementContainers = new ObservableCollection<ElementContainerViewModel>();

        /// <summary>
        /// Set to true by InitializeTreeView; otherwise only changed through the public setter.
        /// </summary>
        private bool _allowDrop;
        private bool _expandAll;
        private bool _isSheetLocked;

        /// <summary>
        /// Drag-over flags for the four drop regions; UpdateOveredType sets at most one of them and
        /// GetCurrentDropType turns them into a DropType.
        /// </summary>
        private bool _isOverDimension;
        private bool _isOverPageHeader;
        private bool _isOverRow;
        private bool _isOverColumn;
        #endregion
        #region Public Members
        /// <summary>
        /// Passed as the token to every Messenger.Default.Send in this class, so only recipients
        /// registered with the same token receive this pane's messages.
        /// </summary>
        public string _messageToken;

        /// <summary>
        /// Set by InitializeTreeView and cleared by Terminate;
        /// UpdateContainerElementsOnSelectedElementsChanged does nothing while it is null.
        /// </summary>
        protected IOlapApplication _Application;

        /// <summary>
        /// Taken from the connection's HideHierarchies setting in InitializeTreeView; combined with
        /// ForceHideHierarchy, it decides whether hierarchies are hidden when the tree is built.
        /// </summary>
        protected bool _hideHierarchies;

        protected List<ReportManagerElement> _ReportManagerElements;
        #endregion

        public AdornerLayer ReportAdornerLayer { get; set; }
        public DraggedAdorner DraggedAdorner { get; set; }

        /// <summary>
        /// Read from the global setting on every get, so it has no backing field and raises no
        /// change notification.
        /// </summary>
        public bool IsVirtualizing { get { return FPMXlGlobals.UseVirtualizedTreeViewInWpfMemberSelector; } }

        public override string Title
        {
            get
            {
                return Resources.ReportTabPageTitle;
            }
        }

        public bool GroupHierarchiesByVersions
        {
            get { return _groupHierarchiesByVersions; }
            set { _groupHierarchiesByVersions = value; }
        }

        public ImageSource SwitchAxesImageSource
        {
            get { return _switchAxesImageSource; }
            set
            {
                SetProperty(nameof(SwitchAxesImageSource), ref _switchAxesImageSource, value);
            }
        }

        #region Public Properties
        /// <summary>
        /// ForceHideHierarchy adds to the connection's hide setting in InitializeTreeView;
        /// ForcedDynamicExpansionType, when not null, wins over the connection in
        /// GetDefaultExpansionType.
        /// </summary>
        public bool ForceHideHierarchy { get; set; }
        public DynamicExpansionType? ForcedDynamicExpansionType { get; set; }
        /// <summary>
        /// Root list of the tree. InitializeTreeView replaces it with a new collection through this
        /// setter, so bindings are told about the swap, unlike the axis lists, which are only
        /// cleared and filled.
        /// </summary>
        public ObservableCollection<ElementContainerViewModel> ElementContainers
        {
            get
            {
                return this._elementContainers;
            }
            set
            {
                this.SetProperty<ObservableCollection<ElementContainerViewModel>>("ElementContainers", ref this._elementContainers, value);
            }
        }

        public ObservableCollection<ElementContainerViewModel> PageHeaderElementContainers
        {
            get
            {
                return _pageHeaderElementContainers;
            }
            set
            {
                SetProperty(nameof(PageHeaderElementContainers), ref _pageHeaderElementContainers, value);
            }
        }
        /// <summary>
        /// The three sorted views are created only outside design mode, and Drop, UpdateLayout and
        /// the axis refresh helpers read their View property.
        /// </summary>
        public CollectionViewSource PageHeaderElementContainersCollectionViewSource { get; set; }

        public ObservableCollection<ElementContainerViewModel> RowElementContainers
        {
            get
            {
                return _rowElementContainers;
            }
            set
            {
                SetProperty(nameof(RowElementContainers), ref _rowElementContainers, value);
            }
        }
        public CollectionViewSource RowElementContainersCollectionViewSource { get; set; }

        public ObservableCollection<ElementContainerViewModel> ColumnElementContainers
        {
            get
            {
                return _columnElementContainers;
            }
            set
            {
                SetProperty(nameof(ColumnElementContainers), ref _columnElementContainers, value);
            }
        }
        public CollectionViewSource ColumnElementContainersCollectionViewSource { get; set; }

        public Visibility SwitchAxesVisibility
        {
            get
            {
                return _switchAxesVisibility;
            }
            set
            {
                SetProperty(nameof(SwitchAxesVisibility), ref _switchAxesVisibility, value);
            }
        }

        public bool AllowDrop
        {
            get
            {
                return _allowDrop;
            }
            set
            {
                SetProperty(nameof(AllowDrop), ref _allowDrop, value);
            }
        }

        public bool ExpandAll
        {
            get
            {
                return _expandAll;
            }
            set
            {
                SetProperty(nameof(ExpandAll), ref _expandAll, value);
            }
        }

        public bool IsSheetLocked
        {
            get
            {
                return _isSheetLocked;
            }
            set
            {
                SetProperty(nameof(IsSheetLocked), ref _isSheetLocked, value);
            }
        }

        public bool IsOverDimension
        {
            get
            {
                return _isOverDimension;
            }
            set
            {
                SetProperty(() => IsOverDimension, ref _isOverDimension, value);
            }
        }

        public bool IsOverPageHeader
        {
            get
            {
                return _isOverPageHeader;
            }
            set
            {
                SetProperty(() => IsOverPageHeader, ref _isOverPageHeader, value);
            }
        }

        public bool IsOverRow
        {
            get
            {
                return _isOverRow;
            }
            set
            {
                SetProperty(() => IsOverRow, ref _isOverRow, value);
            }
        }

        public bool IsOverColumn
        {
            get
            {
                return _isOverColumn;
            }
            set
            {
                SetProperty(() => IsOverColumn, ref _isOverColumn, value);
            }
        }

        /// <summary>
        /// Commands are created on first get and then cached. This one sends an OpenSelector
        /// message for the container and cannot execute with a null parameter.
        /// </summary>
        private RelayCommand<ElementContainerViewModel> _selectHierarchyCommand;
        public ICommand SelectHierarchyCommand
        {
            get
            {
                if (_selectHierarchyCommand == null)
                {
                    _selectHierarchyCommand = new RelayCommand<ElementContainerViewModel>(
                        (elementContainerViewModel) => Messenger.Default.Send(new NavigationActionParameter(NavigationActionType.OpenSelector, elementContainerViewModel), _messageToken),
                        (elementContainerViewModel) => elementContainerViewModel != null);
                }
                return _selectHierarchyCommand;
            }
        }

        private RelayCommand _switchAxesCommand;
        public ICommand SwitchAxesCommand
        {
            get
            {
                if (_switchAxesCommand == null)
                {
                    // Only sends a pane message; the axis swap itself is done by whichever
                    // recipient handles SwitchAxesOnReportLayoutExpanded with this token.
                    _switchAxesCommand = new RelayCommand(() => Messenger.Default.Send(new PaneActionParameter(PaneActionType.SwitchAxesOnReportLayoutExpanded), _messageToken));
                }
                return _switchAxesCommand;
            }
        }

        private RelayCommand<ElementContainerViewModel> _selectMembersCommand;
        public ICommand SelectMembersCommand
        {
            get
            {
                if (_selectMembersCommand == null)
                {
                    // Sends the same OpenSelector message as SelectHierarchyCommand but has no
                    // canExecute check, so it stays enabled even for a null parameter.
                    _selectMembersCommand = new RelayCommand<ElementContainerViewModel>(
                        (elementContainerViewModel) => Messenger.Default.Send(new NavigationActionParameter(NavigationActionType.OpenSelector, elementContainerViewModel), _messageToken));
                }
                return _selectMembersCommand;
            }
        }

        private RelayCommand<ElementContainerViewModel> _moveDimensionToPageHeaderCommand;
        public ICommand MoveDimensionToPageHeaderCommand
        {
            get
            {
                if (_moveDimensionToPageHeaderCommand == null)
                {
                    // The source DropType comes from the element's current usage, so Drop knows
                    // which axis list to take it out of. Drop then adds it to the page header, and
                    // the layout pass updates every container. The command is disabled for null or
                    // locked containers; Drop and UpdateAxeContainers lock every container placed
                    // on an axis.
                    _moveDimensionToPageHeaderCommand = new RelayCommand<ElementContainerViewModel>((elementContainerViewModel) =>
                        {
                            var dragSource = elementContainerViewModel.ReportManagerElement.Usage.ToHierarchyUsage();
                            Drop(dragSource, DropType.PageHeader, elementContainerViewModel, null);
                            UpdateContainerElementsLayout();
                        },
                        (elementContainerViewModel) => elementContainerViewModel != null && !elementContainerViewModel.IsLocked);
                }
                return _moveDimensionToPageHeaderCommand;
            }
        }

        private RelayCommand<ElementContainerViewModel> _moveDimensionToRowCommand;
        public ICommand MoveDimensionToRowCommand
        {
            get
            {
                if (_moveDimensionToRowCommand == null)
                {
                    // Row counterpart of MoveDimensionToPageHeaderCommand, with the same check
                    // that excludes null and locked containers.
                    _moveDimensionToRowCommand = new RelayCommand<ElementContainerViewModel>((elementContainerViewModel) =>
                        {
                            var dragSource = elementContainerViewModel.ReportManagerElement.Usage.ToHierarchyUsage();
                            Drop(dragSource, DropType.Row, elementContainerViewModel, null);
                            UpdateContainerElementsLayout();
                        },
                        (elementContainerViewModel) => elementContainerViewModel != null && !elementContainerViewModel.IsLocked);
                }
                return _moveDimensionToRowCommand;
            }
        }

        private RelayCommand<ElementContainerViewModel> _moveDimensionToColumnCommand;
        public ICommand MoveDimensionToColumnCommand
        {
            get
            {
                if (_moveDimensionToColumnCommand == null)
                {
                    // Column counterpart of MoveDimensionToPageHeaderCommand, with the same check
                    // that excludes null and locked containers.
                    _moveDimensionToColumnCommand = new RelayCommand<ElementContainerViewModel>((elementContainerViewModel) =>
                        {
                            var dragSource = elementContainerViewModel.ReportManagerElement.Usage.ToHierarchyUsage();
                            Drop(dragSource, DropType.Column, elementContainerViewModel, null);
                            UpdateContainerElementsLayout();
                        },
                        (elementContainerViewModel) => elementContainerViewModel != null && !elementContainerViewModel.IsLocked);
                }
                return _moveDimensionToColumnCommand;
            }
        }

        private RelayCommand<ElementContainerViewModel> _moveToPageHeaderCommand;
        public ICommand MoveToPageHeaderCommand
        {
            get
            {
                if (_moveToPageHeaderCommand == null)
                {
                    // Unlike the MoveDimension variants, this has no canExecute check, so it also
                    // works on containers already on an axis. A move within the page header with
                    // no target order is an append, which Drop refuses when the container is
                    // already last.
                    _moveToPageHeaderCommand = new RelayCommand<ElementContainerViewModel>((elementContainerViewModel) =>
                        {
                            var dragSource = elementContainerViewModel.ReportManagerElement.Usage.ToHierarchyUsage();
                            Drop(dragSource, DropType.PageHeader, elementContainerViewModel, null);
                            UpdateContainerElementsLayout();
                        });
                }
                return _moveToPageHeaderCommand;
            }
        }

        private RelayCommand<ElementContainerViewModel> _moveToRowCommand;
        public ICommand MoveToRowCommand
        {
            get
            {
                if (_moveToRowCommand == null)
                {
                    // Row counterpart of MoveToPageHeaderCommand, also without a canExecute check.
                    _moveToRowCommand = new RelayCommand<ElementContainerViewModel>((elementContainerViewModel) =>
                        {
                            var dragSource = elementContainerViewModel.ReportManagerElement.Usage.ToHierarchyUsage();
                            Drop(dragSource, DropType.Row, elementContainerViewModel, null);
                            UpdateContainerElementsLayout();
                        });
                }
                return _moveToRowCommand;
            }
        }

        private RelayCommand<ElementContainerViewModel> _moveToColumnCommand;
        public ICommand MoveToColumnCommand
        {
            get
            {
                if (_moveToColumnCommand == null)
                {
                    // Column counterpart of MoveToPageHeaderCommand, also without a canExecute
                    // check.
                    _moveToColumnCommand = new RelayCommand<ElementContainerViewModel>((elementContainerViewModel) =>
                    {
                            var dragSource = elementContainerViewModel.ReportManagerElement.Usage.ToHierarchyUsage();
                            Drop(dragSource, DropType.Column, elementContainerViewModel, null);
                            UpdateContainerElementsLayout();
                    });
                }
                return _moveToColumnCommand;
            }
        }

        private RelayCommand<ElementContainerViewModel> _removeCommand;
        public ICommand RemoveCommand
        {
            get
            {
                if (_removeCommand == null)
                {
                    // Removal is a drop onto the dimension tree: Drop resets the usage to None,
                    // unlocks the container, sets its Order to -1 and takes it off its axis. A
                    // container whose usage is already None is left unchanged.
                    _removeCommand = new RelayCommand<ElementContainerViewModel>((elementContainerViewModel) =>
                        {
                            var dragSource = elementContainerViewModel.ReportManagerElement.Usage.ToHierarchyUsage();
                            Drop(dragSource, DropType.Dimension, elementContainerViewModel, null);
                            UpdateContainerElementsLayout();
                        });
                }
                return _removeCommand;
            }
        }

        /// <summary>
        /// Gets the move top command.
        /// </summary>
        private RelayCommand<ElementContainerViewModel> _moveTopCommand;
        /// <summary>
        /// The move commands only send a Move message with the direction; nothing is reordered
        /// here. Top is disabled for a null container or one at Order 0, the first position.
        /// </summary>
        public ICommand MoveTopCommand
        {
            get
            {
                if (_moveTopCommand == null)
                {
                    _moveTopCommand = new RelayCommand<ElementContainerViewModel>(
                        (elementContainerViewModel) => Messenger.Default.Send(new NavigationActionParameter(NavigationActionType.Move, elementContainerViewModel, NavigationMoveType.Top), _messageToken), 
                        (elementContainerViewModel) => elementContainerViewModel != null ? elementContainerViewModel.Order != 0 : false);
                }
                return _moveTopCommand;
            }
        }


        private RelayCommand<ElementContainerViewModel> _moveUpCommand;
        /// <summary>
        /// Gets the move up command.
        /// </summary>
        public ICommand MoveUpCommand
        {
            get
            {
                if (_moveUpCommand == null)
                {
                    // Same guard as MoveTopCommand: a container at Order 0 cannot move up.
                    _moveUpCommand = new RelayCommand<ElementContainerViewModel>(
                        (elementContainerViewModel) => Messenger.Default.Send(new NavigationActionParameter(NavigationActionType.Move, elementContainerViewModel, NavigationMoveType.Up), _messageToken),
                        (elementContainerViewModel) => elementContainerViewModel != null ? elementContainerViewModel.Order != 0 : false);
                }
                return _moveUpCommand;
            }
        }

        private RelayCommand<ElementContainerViewModel> _moveDownCommand;
        /// <summary>
        /// Gets the move down command.
        /// </summary>
        public ICommand MoveDownCommand
        {
            get
            {
                if (_moveDownCommand == null)
                {
                    // No canExecute check, so Down stays enabled even for the last container or a
                    // null parameter.
                    _moveDownCommand = new RelayCommand<ElementContainerViewModel>(
                        (elementContainerViewModel) => Messenger.Default.Send(new NavigationActionParameter(NavigationActionType.Move, elementContainerViewModel, NavigationMoveType.Down), _messageToken));
                }
                return _moveDownCommand;
            }
        }

        /// <summary>
        /// Gets the move bottom command.
        /// </summary>
        private RelayCommand<ElementContainerViewModel> _moveBottomCommand;
        public ICommand MoveBottomCommand
        {
            get
            {
                if (_moveBottomCommand == null)
                {
                    // Like MoveDownCommand, always enabled.
                    _moveBottomCommand = new RelayCommand<ElementContainerViewModel>(
                        (elementContainerViewModel) => Messenger.Default.Send(new NavigationActionParameter(NavigationActionType.Move, elementContainerViewModel, NavigationMoveType.Bottom), _messageToken));
                }
                return _moveBottomCommand;
            }
        }

        private RelayCommand<ElementContainerViewModel> _changeCellCommand;
        public ICommand ChangeCellCommand
        {
            get
            {
                if (_changeCellCommand == null)
                {
                    // Forwards a cell change for the container as a CellChanged message; no state
                    // in this class changes.
                    _changeCellCommand = new RelayCommand<ElementContainerViewModel>(
                        (elementContainerViewModel) => Messenger.Default.Send(new NavigationActionParameter(NavigationActionType.CellChanged, elementContainerViewModel), _messageToken));
                }
                return _changeCellCommand;
            }
        }
        #endregion
        #region Constructors

        /// <summary>
        /// The token is stored before anything else, so commands created later use it. In design
        /// mode only the token is set; the image, the forced settings and the sorted views are
        /// skipped.
        /// </summary>
        public ReportLayoutViewModel(string messageToken)
        {
            _messageToken = messageToken;

            if(!IsInDesignMode)
            {
                ForcedDynamicExpansionType = null;
                ForceHideHierarchy = false;
                SwitchAxesImageSource = UIHelper.ToImageSource(InvariantResources.SwapAxes);

                // Each view sorts its live axis list ascending by Order, so display position
                // follows Order rather than insertion order: a container added last with Order 0
                // is shown first.
                PageHeaderElementContainersCollectionViewSource = new CollectionViewSource();
                PageHeaderElementContainersCollectionViewSource.Source = PageHeaderElementContainers;
                PageHeaderElementContainersCollectionViewSource.SortDescriptions.Add(new SortDescription("Order", ListSortDirection.Ascending));

                RowElementContainersCollectionViewSource = new CollectionViewSource();
                RowElementContainersCollectionViewSource.Source = RowElementContainers;
                RowElementContainersCollectionViewSource.SortDescriptions.Add(new SortDescription("Order", ListSortDirection.Ascending));

                ColumnElementContainersCollectionViewSource = new CollectionViewSource();
                ColumnElementContainersCollectionViewSource.Source = ColumnElementContainers;
                ColumnElementContainersCollectionViewSource.SortDescriptions.Add(new SortDescription("Order", ListSortDirection.Ascending));
            }
        }

        #endregion
        #region Public Methods

        public virtual void InitializeTreeView(IOlapApplication application, List<Dimension> dimensionsToExclude, bool switchDisplayOfHierarchies, bool groupHierarchiesByVersions, IDynamicReport report)
        {
            // Throws a plain Exception whose message is the parameter name, before any state is
            // changed.
            if (application == null)
            {
                throw new Exception("application");
            }
            _Application = application;
            var targetConnection = ConnectionManager.GetConnection(application);
            GroupHierarchiesByVersions = groupHierarchiesByVersions;
            AllowDrop = true;
            _hideHierarchies = targetConnection.HideHierarchies();
            // The axis lists are emptied in place so the sorted views from the constructor stay
            // attached; the tree list is emptied here and then replaced below.
            ElementContainers.Clear();
            PageHeaderElementContainers.Clear();
            RowElementContainers.Clear();
            ColumnElementContainers.Clear();
            // The tree starts expanded unless the user preference asks for it collapsed, and the
            // same value is passed to the builder.
            ExpandAll = !UserPreferenceHelperBase.CollapseTreeviewByDefault;

            // Grouping mode: with switchDisplayOfHierarchies false the result is InAnyCases
            // whatever the grouping flag; with it true, groupHierarchiesByVersions true gives
            // ToSwitch and false gives NotToSwitch. Hierarchies are hidden when either the
            // connection or ForceHideHierarchy asks for it.
            var elementContainers = ElementContainerViewModel.BuildElementContainers(application, dimensionsToExclude, switchDisplayOfHierarchies ? groupHierarchiesByVersions ? GroupHierarchiesByVersionsType.ToSwitch : GroupHierarchiesByVersionsType.NotToSwitch : GroupHierarchiesByVersionsType.InAnyCases,
                targetConnection, _hideHierarchies || ForceHideHierarchy, ExpandAll, String.Empty);
            // Assigned through the property so bindings see the new collection; the axis lists
            // stay empty until UpdateAxeContainers fills them.
            ElementContainers = new ObservableCollection<ElementContainerViewModel>(elementContainers);
        }

        public override void Cleanup()
        {
            // Base cleanup runs first, then the four lists are emptied in place; the null checks
            // cover fields that the public setters can set to null.
            base.Cleanup();
            if(_elementContainers != null)
            {
                _elementContainers.Clear();
            }
            if(_pageHeaderElementContainers != null)
            {
                _pageHeaderElementContainers.Clear();
            }
            if(_rowElementContainers != null)
            {
                _rowElementContainers.Clear();
            }
            if(_columnElementContainers != null)
            {
                _columnElementContainers.Clear();
            }
        }

        public void Terminate()
        {
            // Afterwards _Application is null, so UpdateContainerElementsOnSelectedElementsChanged
            // does nothing until InitializeTreeView runs again.
            Cleanup();
            _Application = null;
        }

        /// <summary>
        /// Return the right DynamicExpansionType based on the OlapConnection
        /// </summary>
        protected DynamicExpansionType GetDefaultExpansionType(IConnection connection)
        {
            // A forced type wins even when the connection is null; only without a forced type is a
            // null connection rejected with InvalidArgException.
            if (ForcedDynamicExpansionType != null) return ForcedDynamicExpansionType.Value;
            if (connection == null) throw new InvalidArgException("Invalid Connection");
            return connection.GetDefaultExpansion();
        }
        #endregion

        #region drop
        public void Drop(DropType sourceType, DropType targetType, ElementContainerViewModel elementContainerViewModel, int? targetOrder)
        {
            // Stays None in the Dimension case, so the Drop message for a removal carries None. A
            // targetType with no case, such as None, skips the switch and only refreshes the
            // views.
            var hierarchyUsage = HierarchyUsage.None;

            switch(targetType)
            {
                case DropType.Dimension:
                    // Only an element currently on an axis is removed. Order -1 marks it as
                    // outside every axis, and its usage is reset before the list removal and the
                    // message.
                    if(elementContainerViewModel.ReportManagerElement.Usage != HierarchyUsage.None)
                    {
                        elementContainerViewModel.ReportManagerElement.Usage = HierarchyUsage.None;
                        elementContainerViewModel.IsLocked = false;
                        elementContainerViewModel.Order = -1;
                        DropSourceDelete(sourceType, elementContainerViewModel);
                        Messenger.Default.Send(new NavigationActionParameter(NavigationActionType.Drop, elementContainerViewModel, hierarchyUsage), _messageToken);
                    }
                    break;
                case DropType.PageHeader:
                    // A refused move returns before the final refresh. While the live list
                    // changes, the view is pointed at a snapshot copy, so it does not react to the
                    // separate remove and add. The finally block restores the live list even if a
                    // step throws.
                    if(ElementCanBeDraggedToOrder(elementContainerViewModel, PageHeaderElementContainers, targetOrder))
                    {
                        PageHeaderElementContainersCollectionViewSource.Source = new ObservableCollection<ElementContainerViewModel>(PageHeaderElementContainers.ToList());
                        try
                        {
                            hierarchyUsage = HierarchyUsage.PageHeader;
                            // Locking marks the container as placed. Its Usage is not changed
                            // here; the new usage travels only in the message, together with
                            // TargetOrder, which is null for an append.
                            elementContainerViewModel.IsLocked = true;
                            DropSourceDelete(sourceType, elementContainerViewModel);
                            PageHeaderElementContainers.Add(elementContainerViewModel);
                            Messenger.Default.Send(new NavigationActionParameter(NavigationActionType.Drop, elementContainerViewModel, hierarchyUsage) { TargetOrder = targetOrder }, _messageToken);
                        }
                        finally
                        {
                            PageHeaderElementContainersCollectionViewSource.Source = PageHeaderElementContainers;
                        }
                    }
                    else
                    {
                        return;
                    }
                    break;
                case DropType.Row:
                    // Same steps as the page header case, on the row list and its view.
                    if(ElementCanBeDraggedToOrder(elementContainerViewModel, RowElementContainers, targetOrder))
                    {
                        RowElementContainersCollectionViewSource.Source = new ObservableCollection<ElementContainerViewModel>(RowElementContainers.ToList());
                        try
                        {
                            hierarchyUsage = HierarchyUsage.Row;
                            elementContainerViewModel.IsLocked = true;
                            DropSourceDelete(sourceType, elementContainerViewModel);
                            RowElementContainers.Add(elementContainerViewModel);
                            Messenger.Default.Send(new NavigationActionParameter(NavigationActionType.Drop, elementContainerViewModel, hierarchyUsage) { TargetOrder = targetOrder }, _messageToken);
                        }
                        finally
                        {
                            RowElementContainersCollectionViewSource.Source = RowElementContainers;
                        }
                    }
                    else
                    {
                        return;
                    }
                    break;
                case DropType.Column:
                    // Same steps as the page header case, on the column list and its view.
                    if (ElementCanBeDraggedToOrder(elementContainerViewModel, ColumnElementContainers, targetOrder))
                    {
                        ColumnElementContainersCollectionViewSource.Source = new ObservableCollection<ElementContainerViewModel>(ColumnElementContainers.ToList());
                        try
                        {
                            hierarchyUsage = HierarchyUsage.Column;
                            elementContainerViewModel.IsLocked = true;
                            DropSourceDelete(sourceType, elementContainerViewModel);
                            ColumnElementContainers.Add(elementContainerViewModel);
                            Messenger.Default.Send(new NavigationActionParameter(NavigationActionType.Drop, elementContainerViewModel, hierarchyUsage) { TargetOrder = targetOrder }, _messageToken);
                        }
                        finally
                        {
                            ColumnElementContainersCollectionViewSource.Source = ColumnElementContainers;
                        }
                    }
                    else
                    {
                        return;
                    }
                    break;
            }
            // All three views are refreshed because a move can touch two axes: the one left and
            // the one entered.
            PageHeaderElementContainersCollectionViewSource.View.Refresh();
            RowElementContainersCollectionViewSource.View.Refresh();
            ColumnElementContainersCollectionViewSource.View.Refresh();
        }
        #endregion
        #region Helpers
        /// <summary>
        /// Decides whether a drop onto an axis would change anything. A container not yet in the
        /// list can always be dropped. Without a target order the drop appends, so it is refused
        /// when the container is already last: with 3 items and Order 2, 2 == 3 - 1 gives false.
        /// With a target order, only a drop onto the container's own Order is refused; any other
        /// value is allowed, even one past the end of the list.
        /// </summary>
        private bool ElementCanBeDraggedToOrder(ElementContainerViewModel element, ObservableCollection<ElementContainerViewModel> elements, int? targetOrder)
        {
            if (!elements.Contains(element))
            {
                return true;
            }
            if(!targetOrder.HasValue)
            {
                if (element.Order == elements.Count - 1)
                {
                    return false;
                }
                return true;
            }
            else
            {
                if (targetOrder.Value == element.Order)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Only containers on the three axes are touched; tree containers on no axis keep their
        /// AllowOpening value. Update is called after each change so the container applies it.
        /// </summary>
        public void UpdateOpeningPersmisions(bool allowOpening)
        {
            foreach (var elementContainerViewModel in PageHeaderElementContainers)
            {
                elementContainerViewModel.AllowOpening = allowOpening;
                elementContainerViewModel.Update();
            }
            foreach (var elementContainerViewModel in RowElementContainers)
            {
                elementContainerViewModel.AllowOpening = allowOpening;
                elementContainerViewModel.Update();
            }
            foreach (var elementContainerViewModel in ColumnElementContainers)
            {
                elementContainerViewModel.AllowOpening = allowOpening;
                elementContainerViewModel.Update();
            }
        }

        /// <summary>
        /// Takes the container off the axis it is leaving. A drag from the dimension tree removes
        /// nothing, since tree items stay in the tree; only a change notification for
        /// ElementContainers is raised. Any other type, such as None, does nothing.
        /// </summary>
        public void DropSourceDelete(DropType sourceType, ElementContainerViewModel elementContainerViewModel)
        {
            switch(sourceType)
            {
                case DropType.Dimension:
                    RaisePropertyChanged(nameof(ElementContainers));
                    break;
                case DropType.PageHeader:
                    if (PageHeaderElementContainers.Contains(elementContainerViewModel))
                    {
                        PageHeaderElementContainers.Remove(elementContainerViewModel);
                    }
                    break;
                case DropType.Row:
                    if (RowElementContainers.Contains(elementContainerViewModel))
                    {
                        RowElementContainers.Remove(elementContainerViewModel);
                    }
                    break;
                case DropType.Column:
                    if (ColumnElementContainers.Contains(elementContainerViewModel))
                    {
                        ColumnElementContainers.Remove(elementContainerViewModel);
                    }
                    break;
            }
        }

        /// <summary>
        /// Collects the report manager elements of every top-level container, in tree order, into a
        /// new list; GetReportManagerElements decides what each container contributes.
        /// </summary>
        public List<ReportManagerElement> ReportManagerElements()
        {
            var lst = new List<ReportManagerElement>();
            foreach (var elementContainerViewModel in ElementContainers)
            {
                lst.AddRange(elementContainerViewModel.GetReportManagerElements());
            }
            return lst;
        }

        /// <summary>
        /// These three checks treat the System variant of each usage as the same axis and return
        /// false for a null element.
        /// </summary>
        public bool IsPageHeaderElement(ReportManagerElement reportManagerElement)
        {
            return reportManagerElement != null && (reportManagerElement.Usage == HierarchyUsage.PageHeader || reportManagerElement.Usage == HierarchyUsage.PageHeaderSystem);
        }

        public bool IsColumnElement(ReportManagerElement reportManagerElement)
        {
            return reportManagerElement != null && (reportManagerElement.Usage == HierarchyUsage.Column || reportManagerElement.Usage == HierarchyUsage.ColumnSystem);
        }

        public bool IsRowElement(ReportManagerElement reportManagerElement)
        {
            return reportManagerElement != null && (reportManagerElement.Usage == HierarchyUsage.Row || reportManagerElement.Usage == HierarchyUsage.RowSystem);
        }

        /// <summary>
        /// Checks the flags in a fixed priority: dimension tree, then page header, row and column.
        /// With no flag set it returns None.
        /// </summary>
        internal DropType GetCurrentDropType()
        {
            if(IsOverDimension)
            {
                return DropType.Dimension;
            }
            if(IsOverPageHeader)
            {
                return DropType.PageHeader;
            }
            if(IsOverRow)
            {
                return DropType.Row;
            }
            if(IsOverColumn)
            {
                return DropType.Column;
            }
            return DropType.None;
        }

        /// <summary>
        /// Resets all four flags, then sets at most one. Only None, PageHeader, Row and Column map
        /// to a flag; a System usage such as RowSystem leaves all four false, so GetCurrentDropType
        /// then returns None.
        /// </summary>
        internal void UpdateOveredType(HierarchyUsage usage)
        {
            IsOverDimension = false;
            IsOverPageHeader = false;
            IsOverRow = false;
            IsOverColumn = false;

            if(usage == HierarchyUsage.None)
            {
                IsOverDimension = true;
            }
            if(usage == HierarchyUsage.PageHeader)
            {
                IsOverPageHeader = true;
            }
            if(usage == HierarchyUsage.Row)
            {
                IsOverRow = true;
            }
            if(usage == HierarchyUsage.Column)
            {
                IsOverColumn = true;
            }
        }


        internal void UpdateAxeContainers()
        {
            // Top-level containers are walked in Order, and TraverseRecursively also covers their
            // descendants; each container is placed by its usage. The axis lists are appended to
            // without being cleared first, after which the change notifications and view refreshes
            // run once.
            foreach (var elementContainerViewModel in ElementContainerViewModel.TraverseRecursively(ElementContainers.OrderBy((ec) => ec.Order)))
            {
                UpdateAxeContainers(elementContainerViewModel);
            }
            RaisePropertyAfterAxeContainersUpdate();
        }

        private void RaisePropertyAfterAxeContainersUpdate()
        {
            RaisePropertyChanged(nameof(PageHeaderElementContainers));
            RaisePropertyChanged(nameof(RowElementContainers));
            RaisePropertyChanged(nameof(ColumnElementContainers));
            PageHeaderElementContainersCollectionViewSource.View.Refresh();
            RowElementContainersCollectionViewSource.View.Refresh();
            ColumnElementContainersCollectionViewSource.View.Refresh();
        }

        /// <summary>
        /// Adds the container to each axis list that matches its usage, System variants included,
        /// and locks it if it was added to any. A container with no axis usage is unlocked, which
        /// also clears any earlier lock. Update runs last so the container reflects its new lock
        /// state.
        /// </summary>
        private void UpdateAxeContainers(ElementContainerViewModel elementContainerViewModel)
        {
            var isElementLocked = false;
            if (IsPageHeaderElement(elementContainerViewModel.ReportManagerElement))
            {
                PageHeaderElementContainers.Add(elementContainerViewModel);
                isElementLocked = true;
            }
            if (IsRowElement(elementContainerViewModel.ReportManagerElement))
            {
                RowElementContainers.Add(elementContainerViewModel);
                isElementLocked = true;
            }
            if (IsColumnElement(elementContainerViewModel.ReportManagerElement))
            {
                ColumnElementContainers.Add(elementContainerViewModel);
                isElementLocked = true;
            }
            elementContainerViewModel.IsLocked = isElementLocked;
            elementContainerViewModel.Update();
        }

        internal void UpdateContainerElementsOnSelectedElementsChanged(List<ElementContainerViewModel> elementContainerViewModels = null)
        {
            // Does nothing before InitializeTreeView or after Terminate. The connection is fetched
            // once and shared by all containers.
            if (_Application == null) return;

            // Without an argument only the top-level containers are passed; unlike
            // UpdateContainerElementsLayout, this method does not recurse into children.
            var containerViewModels = elementContainerViewModels ?? ElementContainers.ToList();
            var connection = ConnectionManager.GetConnection(_Application);
            foreach (var elementContainerViewModel in containerViewModels)
            {
                elementContainerViewModel.UpdatesOnSelectedElementsChanged(connection);
            }
        }

        internal void UpdateContainerElementsLayout(List<ElementContainerViewModel> elementContainerViewModels = null)
        {
            // Depth-first: each container is updated before its children, which are copied with
            // ToList before recursing. Without an argument the walk starts from the top-level tree
            // containers.
            var containerViewModels = elementContainerViewModels ?? ElementContainers.ToList();
            foreach (var elementContainerViewModel in containerViewModels)
            {
                elementContainerViewModel.Update();
                if(elementContainerViewModel.Childrens.Count > 0)
                {
                    UpdateContainerElementsLayout(elementContainerViewModel.Childrens.ToList());
                }
            }
        }

        /// <summary>
        /// True when any of the four drop-region flags is set.
        /// </summary>
        internal bool IsOveredRegion()
        {
            return IsOverColumn || IsOverDimension || IsOverPageHeader || IsOverRow;
        }

        /// <summary>
        /// Raises change notifications for all four lists and re-sorts the three axis views; WPF
        /// sorted views do not re-sort on their own when an item's Order changes in place.
        /// </summary>
        internal void UpdateLayout()
        {
            RaisePropertyChanged(nameof(ElementContainers));
            RaisePropertyChanged(nameof(PageHeaderElementContainers));
            RaisePropertyChanged(nameof(RowElementContainers));
            RaisePropertyChanged(nameof(ColumnElementContainers));
            PageHeaderElementContainersCollectionViewSource.View.Refresh();
            RowElementContainersCollectionViewSource.View.Refresh();
            ColumnElementContainersCollectionViewSource.View.Refresh();
        }
        /// <summary>
        /// Renumbers Order for one axis from a list of its elements. The first element's usage
        /// picks the list: PageHeader and Row pick their own, and anything else, System variants
        /// included, picks columns. Orders are assigned from 0 in list order, so [B, A] gives B 0
        /// and A 1. Every element must match a container in that list, or First throws
        /// InvalidOperationException. The views are not refreshed here; UpdateLayout does that.
        /// </summary>
        internal void UpdateOrder(List<ReportManagerElement> reportManagerElements)
        {
            if (!reportManagerElements.IsNullOrEmpty())
            {
                var hierarchyUsage = reportManagerElements.First().Usage;
                var elementContainerViewModels = hierarchyUsage == HierarchyUsage.PageHeader ? PageHeaderElementContainers.ToList() : hierarchyUsage == HierarchyUsage.Row ? RowElementContainers.ToList() : ColumnElementContainers.ToList();
                int order = 0;
                foreach (var reportManagerElement in reportManagerElements)
                {
                    elementContainerViewModels.First(ecvm => ecvm.ReportManagerElement.Equals(reportManagerElement)).Order = order;
                    order++;
                }
            }
        }
        #endregion
    }
}
