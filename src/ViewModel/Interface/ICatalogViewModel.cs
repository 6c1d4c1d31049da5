/*
 * Declares the view model of a modal catalog dialog. It holds a catalog connection, the selected
 * query with its key and name, and commands for finding queries, adding favorites, OK, cancel and
 * double-click. Read-only flags tell query selection from workbook selection and report search and
 * layout state, beside selected files and a folder path. Events attach through RegisterEvents and
 * detach through UnregisterEvents.
 */
namespace FPMXLClient.ViewModel.Interface
{
    using System.ComponentModel;
    using GalaSoft.MvvmLight;
    using WPFUILayer.ViewModel.Base;
    using FPMXLClient.Connection;

    using System.Windows.Input;
    using FPMXLClient.ViewModel.QuerySelector;
    using FPMXLClient.XLServices.Data.Files.Model;
    using FPMXLClient.OlapUtilities;

    public interface ICatalogViewModel : IModalDialogViewModel, INotifyPropertyChanged, ICleanup
    {
        CatalogViewModel.CatalogTypeEnum CatalogType { get; }
        ICatalogConnection Connection { get; set; }
        CatalogViewQueryModel SelectedQuery { get; set; }
        string SelectedQueryKey { get; set; }
        string SelectedQueryName { get; set; }
        ICommand FindQueriesCommand { get; set; }
        ICommand AddFavoritesCommand { get; set; }
        ICommand OkCommand { get; }
        ICommand CancelCommand { get; }
        ICommand MouseDoubleClickCommand { get; }
        bool IsInitialized { get; set; }
        bool IsInDesignMode { get; }
        void RegisterEvents();
        void UnregisterEvents();
        /// <summary>
        /// Dispose is declared directly rather than through IDisposable, so a using statement
        /// cannot take a value typed as this interface.
        /// </summary>
        void Dispose();
        bool IsQuerySelection { get; }
        bool IsWorkbookSelection { get; }
        bool IsSearchRunning { get; }
        bool UseDefaultLayout { get; set; }
        bool QueryDefaultOptionVisible { get; }
        FileInfo[] SelectedFiles { get; }       
        BPC10FolderPath FolderPath { get; }
    }
}
