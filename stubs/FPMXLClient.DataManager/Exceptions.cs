// Stand-in for FPMXLClient.DataManager.Exceptions, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.DataManager
{
    public partial class Exceptions
    {
        public class WrongNameException : Exception { }
        public class TeamCannotBeChangedException : Exception { }
    }
}
