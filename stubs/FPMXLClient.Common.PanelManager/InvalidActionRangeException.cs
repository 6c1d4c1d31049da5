// Stand-in for FPMXLClient.Common.PanelManager.InvalidActionRangeException, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common.PanelManager
{
    public partial class InvalidActionRangeException : System.Exception
    {
        public InvalidActionRangeException(string message) : base(message) { }
    }
}
