/*
 * WPF user control for the vertical task pane. It sets display-mode text formatting and layout
 * rounding before the XAML is loaded, and on first load it switches to software rendering when the
 * user preference asks for it.
 */
using FPMXLClient.Persistence;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using WPFUILayer.Extensions;

namespace FPMXLClient.TaskPane
{
    /// <summary>
    /// Interaction logic for VerticalPaneView.xaml
    /// </summary>
    public partial class VerticalPaneView : UserControl
    {
        public VerticalPaneView()
        {
            TextOptions.SetTextFormattingMode(
                this, TextFormattingMode.Display);
            this.UseLayoutRounding = true;

            this.InitializeComponent();
            this.Loaded += VerticalPaneView_Loaded;
        }

        private void VerticalPaneView_Loaded(
            object sender, 
            RoutedEventArgs e)
        {
            // Detaching right away makes the rendering check run once, even though WPF raises
            // Loaded again each time the control re-enters the visual tree.
            this.Loaded -= VerticalPaneView_Loaded;

            if (UserPreferenceHelperBase.WpfUseSofwareRendering)
            {
                this.UseSoftwareRendering();
            }
        }
    }
}
