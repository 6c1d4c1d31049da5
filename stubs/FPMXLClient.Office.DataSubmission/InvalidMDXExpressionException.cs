// Stand-in for FPMXLClient.Office.DataSubmission.InvalidMDXExpressionException, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Office.DataSubmission
{
    public partial class InvalidMDXExpressionException : System.Exception
    {
        public InvalidMDXExpressionException(object iD) {  }
        public InvalidMDXExpressionException(string message) : base(message) { }
        public InvalidMDXExpressionException() { }
    }
}
