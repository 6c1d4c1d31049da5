// Stand-in for FPMXLClient.Common.ExcelException, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class ExcelException : System.Exception
    {
        public ExcelException(object iDS_DM_PackageNotFound) {  }
        public ExcelException(string message) : base(message) { }
        public ExcelException() { }
    }
}
