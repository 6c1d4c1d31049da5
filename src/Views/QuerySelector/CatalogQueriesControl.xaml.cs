/*
 * Sends Enter presses from the search box and the query-key box to the view model's commands, and
 * copies the typed key into the view model on every key release.
 */
using System.Windows.Controls;
using System.Windows.Input;
using FPMXLClient.ViewModel.Interface;

namespace FPMXLClient.Views.QuerySelector
{
    /// <summary>
    /// Interaction logic for CatalogQueriesControl.xaml
    /// </summary>
    public partial class CatalogQueriesControl : UserControl
    {
        /// <summary>
        /// Read from DataContext on each access; it is null when the DataContext is not an
        /// ICatalogViewModel.
        /// </summary>
        private ICatalogViewModel CatalogViewModel
        {
            get { return DataContext as ICatalogViewModel; }
        }

        public CatalogQueriesControl()
        {
            InitializeComponent();
        }

        private void TxtSearchTermKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Passes the raw box text, so Enter in an empty box still runs the search.
                CatalogViewModel.FindQueriesCommand.Execute(TxtSearchTerm.Text);
            }
        }

        private void TxtSelectedQueryKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return && !string.IsNullOrEmpty(TxtSelectedQuery.Text))
            {
                // Runs before SelectedQueryKey is assigned below, so the command sees the key
                // stored by an earlier key release.
                CatalogViewModel.OkCommand.Execute(this);
            }

            // Runs for every key, not only Enter, so the view model follows the box as the user
            // types.
            CatalogViewModel.SelectedQueryKey = TxtSelectedQuery.Text;
        }
    }
}
