// Stand-in for BusinessObjects.DSWS.DSWSException, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace BusinessObjects.DSWS
{
    public partial class DSWSException : System.Exception
    {
        public DSWSException(string message) : base(message) { }
        public dynamic CauseDetail { get; set; }
        public dynamic CauseException { get; set; }
        public dynamic CauseID { get; set; }
        public dynamic CauseMessage { get; set; }
        public dynamic Message { get; set; }
    }
}
