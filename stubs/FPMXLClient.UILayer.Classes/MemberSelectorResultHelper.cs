// Stand-in for FPMXLClient.UILayer.Classes.MemberSelectorResultHelper, part of a library of the product that the repository does not hold.
// It makes a member selector's result for a cell info (the member chosen and its relation), with the display property and
// the application it was chosen in.
using System;

namespace FPMXLClient.UILayer.Classes
{
    public partial class MemberSelectorResultHelper
    {
        private sealed class Result : global::FPMXLClient.Forms.Annotation.IMemberSelectorResult
        {
            public global::FPMXLClient.ReportManagement.CellInfo CellInfo { get; set; }
        }

        public static global::FPMXLClient.Forms.Annotation.IMemberSelectorResult Build(object cellInfo, object application) =>
            new Result { CellInfo = cellInfo as global::FPMXLClient.ReportManagement.CellInfo };

        public static global::FPMXLClient.Forms.Annotation.IMemberSelectorResult Build(object cellInfo, object captionCustomization, object displayProperty, object olapApplication) =>
            Build(cellInfo, olapApplication);
    }
}
