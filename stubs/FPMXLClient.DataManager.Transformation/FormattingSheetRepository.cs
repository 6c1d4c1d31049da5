// Stand-in for FPMXLClient.DataManager.Transformation.FormattingSheetRepository, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.DataManager.Transformation
{
    public partial class FormattingSheetRepository
    {
        public static void ResetFormattingSheet(object activateSheet) { }
    }
}
