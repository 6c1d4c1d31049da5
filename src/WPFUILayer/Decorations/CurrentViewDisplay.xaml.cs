namespace FPMXLClient.WPFUILayer.Decorations
{
    using System.Windows;
    using System.Windows.Controls;
    using FPMXLClient.Forms;
}
