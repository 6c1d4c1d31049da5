/*
 * Code-behind for a WPF user control whose XAML declares no content of its own; it builds the XAML
 * part and offers the control's DataContext to callers as a typed view model.
 */
namespace FPMXLClient.TaskPane
{
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Code-behind of <see cref="VariablesView"/>.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed. Suppression is OK here.")]
    public partial class VariablesView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VariablesView"/> class.
        /// </summary>
        public VariablesView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets the ViewModel associated with this View.
        /// </summary>
        /// <value>
        /// The ViewModel associated with this View.
        /// </value>
        public VariablesViewModel ViewModel
        {
            get
            {
                // Because of the as cast, this returns null instead of throwing when no
                // DataContext is set or it holds another type.
                return this.DataContext as VariablesViewModel;
            }
        }
    }
}
