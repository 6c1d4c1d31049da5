// Stand-in for FPMXLClient.BOEIntegration.BOELoginFailedException, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.BOEIntegration
{
    public partial class BOELoginFailedException : System.Exception
    {
        public BOELoginFailedException(object message, global::BusinessObjects.DSWS.DSWSException ex) {  }
        public BOELoginFailedException(string message) : base(message) { }
        public BOELoginFailedException() { }
        public dynamic Details { get; set; }
    }
}
