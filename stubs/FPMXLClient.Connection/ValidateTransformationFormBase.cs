// Stand-in for FPMXLClient.Connection.ValidateTransformationFormBase, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Connection
{
    public partial class ValidateTransformationFormBase
    {
        public static dynamic CreateDialog(bool arg0) => default;
        public bool SaveAs { get; set; }
        public global::FPMXLClient.ReportManagement.Migration.ValidationDataInfo ValidationData { get; set; }
    }
}
