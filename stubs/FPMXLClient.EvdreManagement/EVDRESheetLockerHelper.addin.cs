// Stand-in for FPMXLClient.EvdreManagement.EVDRESheetLockerHelper, part of a library of the product that the repository does not hold:
// src/ holds it in a using block around the expansion of a workbook, so it is disposable.
using System;

namespace FPMXLClient.EvdreManagement
{
    public partial class EVDRESheetLockerHelper : IDisposable
    {
        public void Dispose() { }
    }
}
