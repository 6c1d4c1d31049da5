// Stand-in for FPMXLClient.Persistence.SheetPersistHelper, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Persistence
{
    public partial class SheetPersistHelper
    {
        public static bool CanBeAnOrphanControlName(string name) => default;
        public static bool IsEPMControl(string name) => default;
        public static byte[] LoadUncompressedBytes(global::Microsoft.Office.Interop.Excel.OLEObject oleObject) => default;
        public static string LoadUncompressedString(global::Microsoft.Office.Interop.Excel.OLEObject oleObject) => default;
    }
}
