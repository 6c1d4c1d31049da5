// Stand-in for FPMXLClient.ReportManagement.Menu.GetPasswordUI, part of a library of the product that the repository does not hold:
// a dialog that src/ shows through UIHelper.ShowDialog inside a using block, so a WinForms form.
using System;

namespace FPMXLClient.ReportManagement.Menu
{
    public partial class GetPasswordUI : global::FPMXLClient.UILayer.Forms.BaseFormOkCancel
    {
    }
}
