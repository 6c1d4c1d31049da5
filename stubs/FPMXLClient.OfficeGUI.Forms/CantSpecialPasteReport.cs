// Stand-in for FPMXLClient.OfficeGUI.Forms.CantSpecialPasteReport, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.OfficeGUI.Forms
{
    public partial class CantSpecialPasteReport : System.Exception
    {
        public CantSpecialPasteReport(object reportErrorInConnection) {  }
        public CantSpecialPasteReport(string message) : base(message) { }
        public CantSpecialPasteReport() { }
        public dynamic ToString() => default;
    }
}
