// Stand-in for FPMXLClient.BOEIntegration.MissingBOEServerNameException, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.BOEIntegration
{
    public partial class MissingBOEServerNameException : System.Exception
    {
        public MissingBOEServerNameException(string arg0, object arg1) : base(arg0) {  }
        public MissingBOEServerNameException(string message) : base(message) { }
        public MissingBOEServerNameException() { }
    }
}
