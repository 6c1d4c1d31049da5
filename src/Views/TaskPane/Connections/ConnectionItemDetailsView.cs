/*
 * Code-behind for a WPF user control whose only logic is loading its paired XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace FPMXLClient.Views.TaskPane.Connections
{
    /// <summary>
    /// Interaction logic for ConnectionItemDetailsView.xaml
    /// </summary>
    public partial class ConnectionItemDetailsView : UserControl
    {
        public ConnectionItemDetailsView()
        {
            // Builds the XAML-declared element tree.
            InitializeComponent();
        }
    }
}
