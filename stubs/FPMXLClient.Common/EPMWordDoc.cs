// Stand-in for FPMXLClient.Common.EPMWordDoc, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class EPMWordDoc
    {
        private readonly global::Microsoft.Office.Interop.Word.Document _doc;
        public EPMWordDoc(global::Microsoft.Office.Interop.Word.Document doc) { _doc = doc; }
        public override object GetOfficeDocument() => _doc;
        public override string GetName() => _doc?.Name ?? string.Empty;
        public bool IsCommentField(global::Microsoft.Office.Interop.Word.Field field) => default;
        public bool IsContextField(global::Microsoft.Office.Interop.Word.Field field) => default;
        public bool IsDataField(global::Microsoft.Office.Interop.Word.Field field) => default;
        public override void RefreshDocument(bool arg0, bool arg1) { }
        public dynamic SelectedContextForField() => default;
        public global::Microsoft.Office.Interop.Word.Field SelectedField() => default;
        public System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Member> SelectedMembersForField(out string codedMember, out global::FPMXLClient.OlapUtilities.OlapApplication app) { codedMember = default; app = default; return default; }
    }
}
