/*
 * Loads the dialog markup, binds it to the given view model, then focuses the confirm button.
 */
using System.Windows.Controls;
using FPMXLClient.ViewModel.Interface;

namespace FPMXLClient.Views.QuerySelector
{
    /// <summary>
    /// Interaction logic for CatalogView.xaml
    /// </summary>
    public partial class CatalogView 
    {
        public CatalogView(ICatalogViewModel viewModel)
        {
            InitializeComponent();

            DataContext = viewModel;
            // BtnOk exists only after InitializeComponent has run.
            BtnOk.Focus();
        }
    }
}
