/*
 * View model for a modal dialog in which the user picks a query from a catalog connection on tab
 * 0, or a workbook file on tab 1. Each change to the search text starts a delayed background
 * search, keyed "SearchQueries", whose result replaces Queries. On a non-HANA connection, an empty
 * search instead shows the favorites for this connection, newest execution first. Picking a query
 * derives a key and a display name, and the display name is checked against existing variable
 * containers. The OK command is enabled by the current tab together with those values, the error
 * state or the file browser's validity events. Closing the dialog stores the tab and layout
 * preferences.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.Connection.Favorite;
using FPMXLClient.DataManager.UI.Forms;
using FPMXLClient.Logging;
using FPMXLClient.OlapUtilities;
using FPMXLClient.OlapUtilities.Variables;
using FPMXLClient.Persistence;
using FPMXLClient.Persistence.Favorite.Interfaces;
using FPMXLClient.UILayer.Classes;
using FPMXLClient.UILayer.DataManagerUI.Controls.Browser;
using FPMXLClient.ViewModel.Interface;
using FPMXLClient.ViewModel.QuerySelector;
using FPMXLClient.XLServices.Data.Files.Model;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using WPFUILayer.Helpers;
using WPFUILayer.View.Converters;
using WPFUILayer.ViewModel.Base;
using Resources = WPFUILayer.Properties.Resources;

namespace FPMXLClient.ViewModel
{
    public class CatalogViewModel : EpmModalDialogViewModelBase, ICatalogViewModel
    {
        /// <summary>
        /// Query corresponds to tab index 0; CatalogType maps every other index to Workbook.
        /// </summary>
        public enum CatalogTypeEnum
        {
            Query,
            Workbook
        }

        #region Private Properties

        /// <summary>
        /// Fixed by the constructor; it is combined with CanManageFiles to decide whether the
        /// workbook tab is available.
        /// </summary>
        private readonly bool _showWorkbookSelection;
        private bool _isSearchRunning;
        private RelayCommand _clearCommand;
        private ICommand _findQueriesCommand;
        private ICommand _mouseDoubleClickCommand;
        private ICommand _addFavoritesCommand;
        private RelayCommand _okCommand;
        private RelayCommand _cancelCommand;
        private string _executionResult;
        /// <summary>
        /// Stays null until the first read of SelectedTabIndex, which fills in 0.
        /// </summary>
        private int? _selectedTabIndex;
        private string _searchText = "";
        private CatalogViewQueryModel _selectedQuery;
        private string _selectedQueryKey;
        private string _selectedQueryName;
        private ObservableCollection<CatalogViewQueryModel> _queries;
        private IConnectionManager _connectionManager;
        /// <summary>
        /// Starts true, so OK on the workbook tab is enabled until the file browser raises
        /// SelectionIsNotValid.
        /// </summary>
        private bool _isSelectedFileOk = true;
        /// <summary>
        /// Nullable so the enabled state is computed once, on first read, rather than in the
        /// constructor.
        /// </summary>
        private bool? _isCatalogViewWorkbookSelectionTabEnabled;
        private WindowsFormsHost _fileBrowser;
        private FileBrowserUserControl _fileBrowserUserControl;
        /// <summary>
        /// Seeded from the stored preference and written back in OnClosing.
        /// </summary>
        private bool _useDefaultLayout = UserPreferenceHelperBase.UseDefaultQueryLayout;

        #endregion

        #region Properties

        /// <summary>
        /// Constant key, so every instance of this dialog shares the same persisted size entry.
        /// </summary>
        public override string PersistSizeKey
        {
            get { return "CatalogView"; }
        }

        public ICommand ClearCommand
        {
            get
            {
                // Clearing goes through the SearchText setter, so the empty text also triggers
                // FindQueries, which shows favorites on non-HANA connections.
                return _clearCommand ?? (_clearCommand = new RelayCommand(() => SearchText = ""));
            }
        }

        public ICommand FindQueriesCommand
        {
            get { return _findQueriesCommand; }
            set
            {
                _findQueriesCommand = value;
                RaisePropertyChanged("FindQueriesCommand");
            }
        }

        public ICommand MouseDoubleClickCommand
        {
            get { return _mouseDoubleClickCommand; }
            set
            {
                _mouseDoubleClickCommand = value;
                RaisePropertyChanged("MouseDoubleClickCommand");
            }
        }

        public ICommand AddFavoritesCommand
        {
            get { return _addFavoritesCommand; }
            set
            {
                _addFavoritesCommand = value;
                RaisePropertyChanged("AddFavoritesCommand");
            }
        }

        public ICommand OkCommand
        {
            get
            {
                // Created once; the action sets DialogResult, records the execution on a matching
                // favorite, then closes the dialog.
                return _okCommand ??
                       (_okCommand = new RelayCommand(() =>
                       {
                           DialogResult = DialogResult.OK;
                           if (SelectedQuery != null)
                           {
                               // Favorites are matched on Key to QueryName and Name to
                               // Description, the same pairing AddFavorite uses when it builds a
                               // FavoriteQuery.
                               var favorite = FavoriteQueries.FirstOrDefault(f => f.Key == SelectedQuery.QueryName && f.Name == SelectedQuery.Description);
                               var favoriteQuery = favorite as FavoriteQuery;
                               if (favoriteQuery != null)
                               {
                                   // Updating the latest execution affects the newest-first
                                   // ordering that GetFavoriteQueriesViewModels applies the next
                                   // time favorites are shown.
                                   favoriteQuery.UpdateLatestExecution(Connection);
                               }
                           }
                           OnRequestClose();
                       },
                                                     () =>
                                                     {
                                                         // On tab 0, OK needs a non-empty key and name and an
                                                         // empty Error, so a name already used by a variable
                                                         // container keeps OK disabled. On tab 1, only the
                                                         // last validity event matters. Any other index
                                                         // disables OK.
                                                         return (SelectedTabIndex == 0 && !String.IsNullOrEmpty(_selectedQueryKey) && !String.IsNullOrEmpty(_selectedQueryName) && String.IsNullOrEmpty(Error))
                                                                || (SelectedTabIndex == 1 && _isSelectedFileOk);
                                                     }));
            }
        }

        /// <summary>
        /// Handler for the file browser's SelectionCommited event; it goes through CanExecute, so
        /// committing a selection cannot close the dialog while OK is disabled.
        /// </summary>
        private void ExecuteOkCommand(object sender, EventArgs e)
        {
            if (OkCommand.CanExecute(null))
            {
                OkCommand.Execute(null);
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                // Cancel has no CanExecute condition; it always sets DialogResult.Cancel and
                // requests close.
                return _cancelCommand ??
                       (_cancelCommand = new RelayCommand(() =>
                       {
                           DialogResult = DialogResult.Cancel;
                           OnRequestClose();
                       }));
            }
        }

        public string ExecutionResult
        {
            get { return _executionResult; }
            set
            {
                _executionResult = value;
                RaisePropertyChanged("ExecutionResult");
            }
        }

        public bool IsSearchRunning
        {
            get { return _isSearchRunning; }
            set
            {
                _isSearchRunning = value;
                RaisePropertyChanged("IsSearchRunning");
            }
        }

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                // Null is stored untrimmed and, like an empty string, counts as an empty search in
                // FindQueries.
                if (value != null)
                {
                    value = value.Trim();
                }

                _searchText = value;
                RaisePropertyChanged("SearchText");

                // Every assignment searches without startNow, so typing is passed to
                // ThreadHelper's delayed-action mechanism instead of searching once per keystroke.
                FindQueries(_searchText);
            }
        }

        public CatalogTypeEnum CatalogType
        {
            get
            {
                if (SelectedTabIndex == 0)
                    return CatalogTypeEnum.Query;
                else
                    return CatalogTypeEnum.Workbook;
            }
        }

        public int SelectedTabIndex
        {
            get
            {
                // Reading the index before it was ever set yields the query tab.
                if (!_selectedTabIndex.HasValue)
                {
                    _selectedTabIndex = 0;
                }

                return _selectedTabIndex.Value;
            }
            set
            {
                _selectedTabIndex = value;
                RaisePropertyChanged("SelectedTabIndex");
                (OkCommand as RelayCommand).RaiseCanExecuteChanged();
            }
        }

        public ICatalogConnection Connection { get; set; }

        public CatalogViewQueryModel SelectedQuery
        {
            get { return _selectedQuery; }
            set
            {
                _selectedQuery = value;
                RaisePropertyChanged("SelectedQuery");
                // A non-null selection derives the key from QueryName and the display name from
                // GetQueryName, with the HANA flag taken from the connection when it is a
                // FireflyConnection.
                if (value != null)
                {
                    SelectedQueryKey = value.QueryName;
                    var isForHana = false;
                    var clientConnection = Connection as FireflyConnection;
                    if (clientConnection != null)
                    {
                        isForHana = clientConnection.IsForHana;
                    }
                    SelectedQueryName = GetQueryName(SelectedQuery, isForHana);
                }
                else
                {
                    // Clearing both values puts SelectedQueryName into its empty-name error state
                    // and leaves OK disabled.
                    SelectedQueryKey = String.Empty;
                    SelectedQueryName = String.Empty;
                }
            }
        }

        public string SelectedQueryKey
        {
            get
            {
                // The getter has a side effect: while ExecutionResult is non-null, every read of
                // the key records an error on this property.
                if (ExecutionResult != null)
                {
                    SetError(() => SelectedQueryKey, Resources.VariablePromptQueryNameDontExist);
                }
                return _selectedQueryKey;
            }
            set
            {
                // Assigning a key resets ExecutionResult and the key error first, which undoes the
                // getter's side effect.
                ExecutionResult = null;
                CleanError(() => SelectedQueryKey);
                _selectedQueryKey = value;
                RaisePropertyChanged("SelectedQueryKey");
            }
        }

        public string SelectedQueryName
        {
            get { return _selectedQueryName; }
            set
            {
                // The validation below runs only when SetProperty reports that the value changed.
                if (SetProperty(() => SelectedQueryName, ref _selectedQueryName, value))
                {
                    // Three outcomes: an empty name is invalid, a name already used by a variable
                    // container is flagged as existing, and any other name clears the error.
                    if (string.IsNullOrEmpty(_selectedQueryName))
                    {
                        SetError(() => SelectedQueryName, Resources.VariablePrompt_InvalidValue);
                    }
                    else if (VariableContainerList.Instance.GetVariableContainerByQueryDisplayName(_selectedQueryName) != null)
                    {
                        SetError(() => SelectedQueryName, Resources.VariablePromptQueryNameExist);
                        RaisePropertyChanged(() => SelectedQueryName);
                    }
                    else
                    {
                        CleanError(() => SelectedQueryName);
                        RaisePropertyChanged(() => SelectedQueryName);
                    }
                    if (SelectedQuery != null)
                    {
                        // Writes the edited name back into the selected model, so the chosen
                        // display name stays with that query.
                        SelectedQuery.QueryDisplayName = _selectedQueryName;
                    }
                }
            }
        }

        public ObservableCollection<CatalogViewQueryModel> Queries
        {
            get { return _queries; }
            set
            {
                _queries = value;
                RaisePropertyChanged("Queries");
            }
        }

        protected IList<IFavorite> FavoriteQueries
        {
            get
            {
                // Read afresh on every access from the list for this connection descriptor,
                // restricted to the query selector view.
                var favoriteList = FavoriteList.GetInstance(Connection.ConnectionDescriptor);
                return favoriteList.GetFavoriteForView(ViewName.QuerySelector);
            }
        }

        public ObservableCollection<CatalogViewQueryModel> GetFavoriteQueriesViewModels()
        {
            // Keeps only favorites whose connection name matches the current connection, orders
            // them newest LatestExecution first, and marks each model as a favorite.
            var favoriteQueriesViewModels = FavoriteQueries.Where(queries => queries.ConnectionName == UserPreferenceHelper.GetConnectionName(Connection.ConnectionDescriptor))
                .OrderByDescending(queries => queries.LatestExecution).Select(queries => CatalogViewQueryModel.Create(queries.Key, queries.Name, true));
            return new ObservableCollection<CatalogViewQueryModel>(favoriteQueriesViewModels);
        }

        public bool QueryDefaultOptionVisible
        {
            // The default-layout option is hidden for HANA connections.
            get { return Connection.ConnectionDescriptor.ConnClass != ConnectionClass.Hana; }
        }

        internal IConnectionManager ConnectionManager
        {
            // Resolved lazily from ContextObject; the internal setter lets another manager be
            // supplied instead.
            get { return _connectionManager ?? (_connectionManager = ContextObject.Get<IConnectionManager>()); }
            set { _connectionManager = value; }
        }

        public bool IsCatalogViewWorkbookSelectionTabEnabled
        {
            get
            {
                if (!_isCatalogViewWorkbookSelectionTabEnabled.HasValue)
                {
                    // The workbook tab needs both the constructor flag and file-management rights
                    // on the connection.
                    _isCatalogViewWorkbookSelectionTabEnabled = _showWorkbookSelection && ConnectionManager.CanManageFiles(Connection);
                    if (_isCatalogViewWorkbookSelectionTabEnabled.GetValueOrDefault() && UserPreferenceHelperBase.ShowWorkbookTabWhenQuerySelectorOpens)
                    {
                        // Side effect of the first read: when the preference asks for it, the
                        // dialog opens on the workbook tab, which also re-evaluates OK.
                        SelectedTabIndex = 1;
                    }
                }
                return _isCatalogViewWorkbookSelectionTabEnabled.Value;
            }

            set
            {
                _isCatalogViewWorkbookSelectionTabEnabled = value;
                RaisePropertyChanged("IsCatalogViewWorkbookSelectionTabEnabled");
            }
        }

        public bool IsQuerySelection
        {
            get { return CatalogType == CatalogTypeEnum.Query; }
        }

        public bool IsWorkbookSelection
        {
            get { return CatalogType == CatalogTypeEnum.Workbook; }
        }

        public WindowsFormsHost FileBrowser
        {
            get
            {
                // The host is created once around FileBrowserUserControl, whose value can be null
                // when the workbook tab is disabled.
                return _fileBrowser ?? (_fileBrowser = new WindowsFormsHost
                    {
                        Child = FileBrowserUserControl
                    });
            }
        }

        public FileInfo[] SelectedFiles
        {
            get { return FileBrowserUserControl.SelectedFiles; }
        }

        public BPC10FolderPath FolderPath
        {
            get
            {
                // Null-checked, unlike SelectedFiles, which reads the control directly.
                return FileBrowserUserControl != null ? FileBrowserUserControl.FolderPath : null;
            }
        }

        public FileBrowserUserControl FileBrowserUserControl
        {
            get
            {
                try
                {
                    // The control is only built and cached while the workbook tab is enabled;
                    // otherwise the cached field is returned as it stands, which is null unless
                    // assigned.
                    if (IsCatalogViewWorkbookSelectionTabEnabled)
                    {
                        if (_fileBrowserUserControl == null)
                        {
                            var fileBrowserUserControl = new FileBrowserUserControl { BackColor = Color.White };
                            fileBrowserUserControl.AddFilters(BrowserFilter.GetBrowserListFromOfficeApplication());
                            fileBrowserUserControl.DialogType = FILE_BROWSER_DIALOG_TYPE.OPENSAVEFILE;
                            // These three subscriptions tie the browser's validity and commit
                            // events to the OK command's state and execution.
                            fileBrowserUserControl.SelectionIsValid += FileBrowserOnSelectionIsValid;
                            fileBrowserUserControl.SelectionIsNotValid += FileBrowserOnSelectionIsNotValid;
                            fileBrowserUserControl.SelectionCommited += ExecuteOkCommand;

                            // Teams are only fetched when the connection implements
                            // ITeamManagement; otherwise Initialize receives null.
                            var teams = Connection as ITeamManagement;
                            List<BPC10Team> allTeams = null;
                            if (teams != null)
                                allTeams = teams.GetCurrentTeams(true, true, true, false);
                            fileBrowserUserControl.Initialize(Connection, allTeams, BPC10Module.Reporting, BPC10SubModule.ReportingAdministration, null);
                            _fileBrowserUserControl = fileBrowserUserControl;
                        }
                    }
                    return _fileBrowserUserControl;
                }
                catch (Exception ex)
                {
                    // On any failure, the tab is disabled and the error logged, and a new
                    // unconfigured control is returned without being cached. Later reads see the
                    // tab disabled and return the cached field.
                    IsCatalogViewWorkbookSelectionTabEnabled = false;
                    Logger.Error(LoggingCategory.AnalyzerOne, ex);
                    return new FileBrowserUserControl();
                }
            }

            set { _fileBrowserUserControl = value; }
        }

        public bool UseDefaultLayout
        {
            get
            {
                return _useDefaultLayout;
            }

            set
            {
                // The value reaches the stored preferences only when OnClosing runs.
                SetProperty(() => UseDefaultLayout, ref _useDefaultLayout, value);
            }
        }

        #endregion

        #region CTR

        /// <summary>
        /// Initializes a new instance of <see cref="CatalogViewModel"/> class.
        /// </summary>
        public CatalogViewModel(ICatalogConnection connection, bool showWorkbookSelection)
        {
            // Connection is required because the favorites and search code dereferences it without
            // null checks.
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            FindQueriesCommand = new RelayCommand<String>(ForceStartFindQueries);
            AddFavoritesCommand = new RelayCommand<CatalogViewQueryModel>(AddFavorite);
            MouseDoubleClickCommand = new RelayCommand(HandleDoubleClick);

            Connection = connection;
            _showWorkbookSelection = showWorkbookSelection;

            // The initial forced empty search shows favorites on non-HANA connections. On HANA it
            // lists everything, because FindQueriesBackground turns "" into "*".
            ForceStartFindQueries(string.Empty);
        }

        #endregion CTR

        #region Overrides

        protected void ForceStartFindQueries(string searchTerm)
        {
            FindQueries(searchTerm, true);
        }

        protected void FindQueries(string searchTerm, bool startNow = false)
        {
            // An empty term on a non-HANA connection skips the server search, cancels any pending
            // one and shows favorites instead.
            if (String.IsNullOrEmpty(searchTerm) && !Connection.ConnectionDescriptor.IsHana())
            {
                ClearSearch();
                Queries = GetFavoriteQueriesViewModels();
                return;
            }
            
            // The key "SearchQueries" is shared with ClearSearch's cancel call. The first lambda
            // searches, the second publishes the result and the third reports errors; startNow is
            // true only from ForceStartFindQueries.
            ThreadHelper.InputDelayedActionStart("SearchQueries", searchTerm, (searchText) =>
            {
                IsSearchRunning = true;
                return FindQueriesBackground(searchText);
            },
            result =>
            {
                IsSearchRunning = false;
                // The result passes through an as-cast, so a value of any other type leaves
                // Queries null.
                Queries = result as ObservableCollection<CatalogViewQueryModel>;
            },
            ex =>
            {
                Logger.Error(LoggingCategory.WPFUILayer, ex);
                MessageBoxControler.Show(
                    ex,
                    null,
                    Common.Properties.Resources.IDS_ERROR_TITLE,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                IsSearchRunning = false;
            },
            startNow);
        }

        private void ClearSearch()
        {
            // Writes the field directly rather than through SearchText, whose setter would start
            // another FindQueries.
            _searchText = String.Empty;
            RaisePropertyChanged<String>(() => SearchText);
            ThreadHelper.InputDelayedActionCancel("SearchQueries");
            IsSearchRunning = false;
        }

#region Overrides of ModalDialogViewModelBase

        public override void OnClosing(System.ComponentModel.CancelEventArgs cancel)
        {
            if (Connection != null && ConnectionManager.CanManageFiles(Connection))
            {
                // The tab preference is only stored when the connection can manage files, so a
                // connection without that right does not overwrite it.
                UserPreferenceHelperBase.ShowWorkbookTabWhenQuerySelectorOpens = (SelectedTabIndex == 1);
            }

            UserPreferenceHelperBase.UseDefaultQueryLayout = _useDefaultLayout;

            UserPreferenceHelperBase.Save();

        }

        public override void Cleanup()
        {
            // Cancels any pending delayed search before the base cleanup, so no search result
            // arrives after disposal.
            ClearSearch();
            base.Cleanup();
        }
#endregion

        private ObservableCollection<CatalogViewQueryModel> FindQueriesBackground(string searchTerm)
        {
            var matchingQueries = new ObservableCollection<CatalogViewQueryModel>();
            if (String.IsNullOrEmpty(searchTerm))
            {
                // On HANA an empty term becomes "*", listing all queries; on other connections it
                // returns an empty collection.
                if (Connection.ConnectionDescriptor.IsHana())
                {
                    searchTerm = "*";
                }
                else
                {
                    return matchingQueries;
                }
            }
            var smartSearchTerm = GetSmartSearchTerm(searchTerm);
            var foundQueries = Connection.SearchQuery(smartSearchTerm) as Dictionary<string, string>;

            var favorites = FavoriteQueries;
            foreach (var foundQuery in foundQueries)
            {
                // A result is flagged as a favorite when any favorite has the same key, whatever
                // its connection name.
                matchingQueries.Add(CatalogViewQueryModel.Create(foundQuery.Key, foundQuery.Value, favorites.Any(x => x.Key == foundQuery.Key)));
            }

            return matchingQueries;
        }

        /// <summary>
        /// Examples: "An" becomes "*An*", "An*" is kept as written, and "\"An\"" is stripped to An
        /// for an exact match. Quote checks only happen when no * is present.
        /// </summary>
        private string GetSmartSearchTerm(string searchTerm)
        {
            //allow the use of * at any position 
            //*An (contain ending with An)
            //An* (starting with An)
            //*An* (easier to see contain searchterm)
            if (searchTerm.Contains("*")) return searchTerm;
            
            //if a * not in searchtetrm check for exact notation
            if (searchTerm.StartsWith("\"") && searchTerm.EndsWith("\""))
            {
                return searchTerm.Trim(new char[] { '\"' });
            }

            //smart search:  * is added at the beginning of the term automatically so search always contains
            return "*" + searchTerm + "*";
        }

        private void AddFavorite(CatalogViewQueryModel selectedItem)
        {
            // The action toggles: an item that is currently a favorite is removed, otherwise it is
            // added with the current time as its latest execution.
            var isRemoveFavorite = selectedItem.IsFavorite;
            var favoriteQuery = new FavoriteQuery(selectedItem.QueryName, selectedItem.Description, UserPreferenceHelper.GetConnectionName( Connection.ConnectionDescriptor), DateTime.Now, ViewName.QuerySelector);


            bool success;
            if (isRemoveFavorite)
            {
                success = favoriteQuery.RemoveFavorite(Connection);
            }
            else
            {
                 success = favoriteQuery.AddFavorite(Connection);
            }

            // The model's flag flips only if the add or remove call reports success, so the shown
            // star stays in line with the stored list.
            if (success)
            {
                selectedItem.IsFavorite = !isRemoveFavorite;
            }
        }

        private void FileBrowserOnSelectionIsNotValid(object sender, EventArgs eventArgs)
        {
            // Stored so OK's CanExecute on tab 1 can read it, then OK is re-evaluated at once.
            _isSelectedFileOk = false;
            (OkCommand as RelayCommand).RaiseCanExecuteChanged();
        }

        private void FileBrowserOnSelectionIsValid(object sender, EventArgs eventArgs)
        {
            _isSelectedFileOk = true;
            (OkCommand as RelayCommand).RaiseCanExecuteChanged();
        }

        private void HandleDoubleClick()
        {
            // Double-clicking runs the OK action only when a query is selected; the passed
            // argument is not used by the parameterless command.
            if(SelectedQuery != null)
                OkCommand.Execute(this);
        }

        #endregion

        public static string GetQueryName(CatalogViewQueryModel catalogViewQueryModel, bool isHana)
        {
            // The technical name is first converted with the current thread culture, then mapped
            // to its alias for HANA or non-HANA. A null conversion yields an empty name, which
            // SelectedQueryName flags as invalid.
            var qTecnicalNameConv = new QueryTechnicalNameConverter();
            var queryName = qTecnicalNameConv.Convert(catalogViewQueryModel.QueryName, typeof(string), null, System.Threading.Thread.CurrentThread.CurrentCulture) as string;
            if (queryName != null)
            {
                return VariableContainer.GetQueryAlias(queryName, isHana);
            }

            return String.Empty;
        }

        /// <summary>
        /// Explicit interface members forward to the inherited IsInitialized and IsInDesignMode.
        /// </summary>
        bool ICatalogViewModel.IsInitialized
        {
            get
            {
                return IsInitialized;
            }
            set
            {
                IsInitialized = value;
            }
        }

        bool ICatalogViewModel.IsInDesignMode
        {
            get
            {
                return IsInDesignMode;
            }
        }
    }
}
