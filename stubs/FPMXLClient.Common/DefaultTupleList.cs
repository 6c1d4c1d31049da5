// Stand-in for FPMXLClient.Common.DefaultTupleList, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class DefaultTupleList
    {
        public static void AddDefaultTuple(global::Microsoft.Office.Interop.Excel._Worksheet officeWorkbook, object connection, object app, object currentViewLockedTupleInstance) { }
        public static void Clear() { }
        public static void Clear(global::FPMXLClient.Connection.IConnection connectionToUnload) { }
        public static void Clear(global::FPMXLClient.Connection.IConnection connectionToUnload, string applicationToUnload) { }
    }
}
