// Stand-ins for the controls of FPMXLClient.WPFUILayer.View.Controls (the product's WPF UI library, not in
// the repository) that src/'s XAML names: plain WPF controls.
using System.Windows.Controls;

namespace FPMXLClient.WPFUILayer.View.Controls
{
    /// <summary>A tab control whose headers are cut to the width available.</summary>
    public class TruncatedTabControl : TabControl
    {
    }

    /// <summary>A tab of <see cref="TruncatedTabControl"/>.</summary>
    public class TruncatedTabItem : TabItem
    {
    }

    /// <summary>A text box that shows a hint while it is empty.</summary>
    public class AdornedTextBox : TextBox
    {
    }

    /// <summary>Shows that a search is running.</summary>
    public class BusyIndicator : ContentControl
    {
    }
}
