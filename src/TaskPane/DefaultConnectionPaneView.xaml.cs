/*
 * Code-behind for a user control whose markup declares no content; its constructor only loads that
 * markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace FPMXLClient.TaskPane
{
    /// <summary>
    /// Default connection pane view
    /// </summary>
    public partial class DefaultConnectionPaneView : UserControl
    {
        public DefaultConnectionPaneView()
        {
            InitializeComponent();
        }

        
    }
}
