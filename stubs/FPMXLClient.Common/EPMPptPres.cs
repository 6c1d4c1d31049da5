// Stand-in for FPMXLClient.Common.EPMPptPres, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class EPMPptPres
    {
        public EPMPptPres(global::Microsoft.Office.Interop.PowerPoint.Presentation pptpres) {  }
        public dynamic GetDefaultConnectionDescriptor() => default;
        public object GetOfficeDocument() => default;
        public bool IsCommentShape(global::Microsoft.Office.Interop.PowerPoint.Shape selectedShape) => default;
        public bool IsContextShape(global::Microsoft.Office.Interop.PowerPoint.Shape selectedShape) => default;
        public bool IsDataShape(global::Microsoft.Office.Interop.PowerPoint.Shape selectedShape) => default;
        public void RefreshDocument(bool arg0, bool arg1) { }
        public string[] SelectedContextForTextBox() => default;
        public System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Member> SelectedMembersForTextBox(out string selcetedDataFormula, out global::FPMXLClient.OlapUtilities.OlapApplication app) { selcetedDataFormula = default; app = default; return default; }
        public global::Microsoft.Office.Interop.PowerPoint.Shape SelectedShape() => default;
    }
}
