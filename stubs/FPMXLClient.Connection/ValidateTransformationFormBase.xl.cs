// Stand-in for FPMXLClient.Connection.ValidateTransformationFormBase, part of a library of the product that the repository does not hold.
// This part gives the type the base that src/ uses it as.
using System;

namespace FPMXLClient.Connection
{
    public partial class ValidateTransformationFormBase : System.Windows.Forms.Form
    {
    }
}
