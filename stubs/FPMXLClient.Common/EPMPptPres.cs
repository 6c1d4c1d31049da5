// Stand-in for FPMXLClient.Common.EPMPptPres, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class EPMPptPres
    {
        private readonly global::Microsoft.Office.Interop.PowerPoint.Presentation _presentation;
        public EPMPptPres(global::Microsoft.Office.Interop.PowerPoint.Presentation pptpres) { _presentation = pptpres; }
        public override object GetOfficeDocument() => _presentation;
        public override string GetName() => _presentation?.Name ?? string.Empty;
        public bool IsCommentShape(global::Microsoft.Office.Interop.PowerPoint.Shape selectedShape) => default;
        public bool IsContextShape(global::Microsoft.Office.Interop.PowerPoint.Shape selectedShape) => default;
        public bool IsDataShape(global::Microsoft.Office.Interop.PowerPoint.Shape selectedShape) => default;
        public override void RefreshDocument(bool arg0, bool arg1) { }
        public string[] SelectedContextForTextBox() => default;
        public System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Member> SelectedMembersForTextBox(out string selcetedDataFormula, out global::FPMXLClient.OlapUtilities.OlapApplication app) { selcetedDataFormula = default; app = default; return default; }
        public global::Microsoft.Office.Interop.PowerPoint.Shape SelectedShape() => default;
    }
}
