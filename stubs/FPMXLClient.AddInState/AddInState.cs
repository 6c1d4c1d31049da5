// Stand-in for FPMXLClient.AddInState.AddInState, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.AddInState
{
    public partial class AddInState
    {
        public static AddInState AtCalculationDependentView { get; set; }
        public static AddInState AtCalculationView { get; set; }
        public static AddInState FormattingDisabled { get; set; }
        public bool HasFlag(object undo) => default;
        public static dynamic HasOpenedDocument { get; set; }
        public static dynamic IsInView { get; set; }
        public static AddInState IsOnExposedSheet { get; set; }
        public static AddInState NoActiveWorkbookOrNoExcelActiveContainer { get; set; }
        public static AddInState NoContextualInformationAvailable { get; set; }
        public static dynamic NoOpenedDocument { get; set; }
        public static dynamic Undo { get; set; }
        public static AddInState VisualReport { get; set; }
        public static dynamic WINDOW_INITIALIZED { get; set; }
    }
}
