// Stand-in for FPMXLClient.Common.CantWriteBecauseOfOverwrittingException, part of a library of the product that the repository does not hold.
// The report engine throws it when a report's new area would cover the cells of another report of the sheet (its message names both).
using System;

namespace FPMXLClient.Common
{
    public partial class CantWriteBecauseOfOverwrittingException : System.Exception
    {
        public CantWriteBecauseOfOverwrittingException(string message) : base(message) { }
    }
}
