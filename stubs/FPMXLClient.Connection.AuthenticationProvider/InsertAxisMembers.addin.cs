// Stand-in for FPMXLClient.Connection.AuthenticationProvider.InsertAxisMembers, part of a library of the product that the repository does not hold:
// a dialog that src/ shows through UIHelper.ShowDialog inside a using block, so a WinForms form.
using System;

namespace FPMXLClient.Connection.AuthenticationProvider
{
    public partial class InsertAxisMembers : System.Windows.Forms.Form
    {
    }
}
