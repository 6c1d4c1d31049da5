/*
 * Code-behind whose only job is loading the markup layout: four text labels above a list box.
 */
using System.Windows;
using System.Windows.Controls;


namespace FPMXLClient.Views
{
    /// <summary>
    /// Interaction logic for WdPPtDataEditorView.xaml
    /// </summary>
    public partial class WdPptDataEditorView : UserControl
    {
        #region Constructor
        public WdPptDataEditorView()
        {
            // The named elements from the markup stay null until this runs.
            InitializeComponent();
        }
        #endregion
    }
}
