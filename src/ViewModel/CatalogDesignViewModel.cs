/*
 * View model for the catalog dialog. Its constructor only fills Queries with six fixed sample
 * queries and selects the first tab. The commands, connection, favorites and file selection are
 * left for callers to assign. The ICatalogViewModel members for initialization and design mode
 * forward to the base class.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Security;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using FPMXLClient.AddInState;
using FPMXLClient.Connection;
using FPMXLClient.Exceptions;
using FPMXLClient.Forms;
using FPMXLClient.Forms.Classes;
using FPMXLClient.Logging;
using FPMXLClient.OlapUtilities;
using FPMXLClient.RibbonUtilies;
using FPMXLClient.ViewModel.BPC;
using FPMXLClient.ViewModel.QuerySelector;
using FPMXLClient.ViewModel.QuerySelector.Report;
using FPMXLClient.ViewModel.Utilities;
using FPMXLClient.ViewModel.Utilities.Attributes;
using FPMXLClient.WPFUILayer.ViewModel.Base;
using GalaSoft.MvvmLight.Command;
using FPMXLClient.ViewModel.Interface;
using FPMXLClient.ViewModel.Query;
using FPMXLClient.ViewModel.TaskService;
using FPMXLClient.ViewModel.TaskService.Multiple;
using FPMXLClient.WPFUILayer.ViewModel;
using FPMXLClient.XLServices;
using FPMXLClient.XLServices.Data.Files.Library;
using FPMXLClient.XLServices.Data.Files.Model;
using LoggingTools;
using FPMXLClient.Common;
using FPMXLClient.BPCProxy.Common.Wcf;
using GalaSoft.MvvmLight;
using System.Windows;
using System.Windows.Threading;

namespace FPMXLClient.ViewModel
{
    public class CatalogDesignViewModel : EpmModalDialogViewModelBase, ICatalogViewModel
    {
        #region Commands

        /// <summary>
        /// None of the commands is assigned in the constructor, so each stays null until a caller
        /// sets it.
        /// </summary>
        public ICommand FindQueriesCommand { get; set; }
        public ICommand MouseDoubleClickCommand { get; set; }
        public ICommand AddFavoritesCommand { get; set; }

        public ICommand OkCommand { get; set; }
        public ICommand CancelCommand { get; set; }
        #endregion

        #region Properties
        public CatalogViewModel.CatalogTypeEnum CatalogType { get; set; }
        public int SelectedTabIndex { get; set; }

        public ICatalogConnection Connection { get; set; }

        public CatalogViewQueryModel SelectedQuery { get; set; }
        

        public string SelectedQueryKey { get; set; }
        public string SelectedQueryName { get; set; }

        public ObservableCollection<CatalogViewQueryModel> Queries { get; set; }
        /// <summary>
        /// Not filled by the constructor; the favorite state of the sample queries comes only from
        /// each entry's IsFavorite flag.
        /// </summary>
        protected Dictionary<string, string> FavoriteQueries { get; set; }

        public string SearchText { get; set; }
        /// <summary>
        /// Always true; there is no setter.
        /// </summary>
        public bool QueryDefaultOptionVisible { get { return true; } }

        internal IConnectionManager ConnectionManager { get; set; }



        public bool IsCatalogViewWorkbookSelectionTabEnabled { get; set; }
        /// <summary>
        /// Both are recomputed from CatalogType on every read; at most one is true, and both are
        /// false for any other catalog type.
        /// </summary>
        public bool IsQuerySelection { get { return CatalogType == CatalogViewModel.CatalogTypeEnum.Query; } }
        public bool IsWorkbookSelection { get { return CatalogType == CatalogViewModel.CatalogTypeEnum.Workbook; } }
        public bool UseDefaultLayout { get; set; }
        public System.Windows.Forms.Integration.WindowsFormsHost FileBrowser { get; set; }
        public FileInfo[] SelectedFiles { get; set; }
        public BPC10FolderPath FolderPath { get; set; }
        #endregion

        public CatalogDesignViewModel()
            :
            base()
        {
            // Six entries, Query 1 to Query 6; Query 1, 2, 4 and 6 are favorites, and each entry
            // sets only its name, description and favorite flag.
            List<CatalogViewQueryModel> temp = new List<CatalogViewQueryModel>()
            {
                new CatalogViewQueryModel()
                {
                    IsFavorite = true,
                    QueryName = "Query 1",
                    Description = "Query1 Description",
                },
                new CatalogViewQueryModel()
                {
                    IsFavorite = true,
                    QueryName = "Query 2",
                    Description = "Query2 Description",
                },
                new CatalogViewQueryModel()
                {
                    IsFavorite = false,
                    QueryName = "Query 3",
                    Description = "Query3 Description",
                },
                new CatalogViewQueryModel()
                {
                    IsFavorite = true,
                    QueryName = "Query 4",
                    Description = "Query4 Description",
                },
                new CatalogViewQueryModel()
                {
                    IsFavorite = false,
                    QueryName = "Query 5",
                    Description = "Query5 Description",
                },
                new CatalogViewQueryModel()
                {
                    IsFavorite = true,
                    QueryName = "Query 6",
                    Description = "Query6 Description",
                },
            };
            // Copies the list into an ObservableCollection, so later additions to or removals from
            // Queries notify bound views.
            Queries = new ObservableCollection<CatalogViewQueryModel>(temp);
            SelectedTabIndex = 0;
        }

        public bool IsSearchRunning
        {
            get
            {
                // Always false, so a search is never reported as running.
                return false;
            }
        }

        /// <summary>
        /// Explicit implementation that forwards to the base class, so setting IsInitialized
        /// through the interface changes the base's flag.
        /// </summary>
        bool ICatalogViewModel.IsInitialized
        {
            get { return base.IsInitialized; }
            set { base.IsInitialized = value; }
        }

        /// <summary>
        /// Read-only through the interface; it returns the base class's design-mode state.
        /// </summary>
        bool ICatalogViewModel.IsInDesignMode
        {
            get { return base.IsInDesignMode; }
        }

    }
}
