// Stand-in for FPMXLClient.RibbonReader.RibbonReader, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.RibbonReader
{
    public partial class RibbonReader
    {
        public static System.Collections.Generic.List<global::FPMXLClient.RibbonUtilies.IEpmRibbonExtensibility> Extensions { get; set; } = new System.Collections.Generic.List<global::FPMXLClient.RibbonUtilies.IEpmRibbonExtensibility>();
        public static System.Collections.Generic.List<global::FPMXLClient.Logging.AddInCommand> GetCustomCommands() => new System.Collections.Generic.List<global::FPMXLClient.Logging.AddInCommand>();
        public static bool ShouldDisplayEpmTab { get; set; }
    }
}
