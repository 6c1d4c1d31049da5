/*
 * Code-behind only; the stacked panes, splitter and their view models are all declared in XAML.
 */
using System.Windows.Controls;

namespace FPMXLClient.TaskPane
{
    /// <summary>
    /// Interaction logic for ReportManagementView.xaml
    /// </summary>
    public partial class ReportManagementView : UserControl
    {
        public ReportManagementView()
        {
            // Loads the XAML, which creates each pane's view model as its DataContext.
            InitializeComponent();
        }
    }
}
