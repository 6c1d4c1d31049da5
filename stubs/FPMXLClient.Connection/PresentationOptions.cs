// Stand-in for FPMXLClient.Connection.PresentationOptions, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class PresentationOptions
    {
        public static void LoadCurrentView(object arg0, object arg1, global::Microsoft.Office.Interop.PowerPoint._Presentation arg2) { }
    }
}
