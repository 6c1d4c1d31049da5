/*
 * Code-behind for a WPF user control that adds no behaviour beyond its XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace FPMXLClient.TaskPane
{
    /// <summary>
    ///  Interaction logic for BpfView.xaml
    /// </summary>
    public partial class BpfView : UserControl
    {
        public BpfView()
        {
            // Builds the XAML-declared element tree; named elements stay unset until this runs.
            InitializeComponent();
        }
    }
}
