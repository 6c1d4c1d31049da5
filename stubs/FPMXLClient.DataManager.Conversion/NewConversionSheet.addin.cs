// Stand-in for FPMXLClient.DataManager.Conversion.NewConversionSheet, part of a library of the product that the repository does not hold:
// a dialog that src/ shows through UIHelper.ShowDialog inside a using block, so a WinForms form.
using System;

namespace FPMXLClient.DataManager.Conversion
{
    public partial class NewConversionSheet : System.Windows.Forms.Form
    {
    }
}
