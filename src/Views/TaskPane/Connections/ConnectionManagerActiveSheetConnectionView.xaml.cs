/*
 * Code-behind for the task-pane view that lists the active sheet's connections; besides loading
 * its XAML, it keeps the selected tree item visible.
 */
using System.Windows.Controls;
using FPMXLClient.WPFUILayer.View.Base;
using System.Windows;
using ViewBase = FPMXLClient.WPFUILayer.View.Base.ViewBase;

namespace FPMXLClient.Views.TaskPane.Connections
{
    /// <summary>
    /// Interaction logic for ConnectionManagerActiveSheetConnectionView.xaml
    /// </summary>
    public partial class ConnectionManagerActiveSheetConnectionView : ViewBase
    {
        #region C'tor
        /// <summary>
        /// Constructor.
        /// </summary>
        public ConnectionManagerActiveSheetConnectionView()
        {
            InitializeComponent();
        }
        #endregion

        /// <summary>
        /// Only a TreeViewItem sender is scrolled into view; any other sender is ignored.
        /// </summary>
        private void TreeViewSelectedItemChanged(object sender, RoutedEventArgs e)
        {
            TreeViewItem item = sender as TreeViewItem;
            if (item != null)
            {
                item.BringIntoView();          
            }
        }
    }
}
