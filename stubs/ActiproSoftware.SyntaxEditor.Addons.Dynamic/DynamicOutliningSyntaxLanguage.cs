// Stand-in for ActiproSoftware.SyntaxEditor.Addons.Dynamic.DynamicOutliningSyntaxLanguage, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace ActiproSoftware.SyntaxEditor.Addons.Dynamic
{
    public partial class DynamicOutliningSyntaxLanguage
    {
        public DynamicOutliningSyntaxLanguage() {  }
        public DynamicOutliningSyntaxLanguage(string key, bool secure) {  }
        public DynamicOutliningSyntaxLanguage(System.Reflection.Assembly assembly, string manifestResourceName, int encryptionKey) {  }
        public virtual void GetTokenOutliningAction(global::FPMXLClient.Common.TokenStream tokenStream, ref string outliningKey, ref global::FPMXLClient.Connection.OutliningNodeAction tokenAction) { }
        public string LineCommentDelimiter { get; set; }
        public virtual void ResetLineCommentDelimiter() { }
        public virtual bool ShouldSerializeLineCommentDelimiter() => default;
        protected virtual void OnDocumentAutomaticOutliningComplete(global::ActiproSoftware.SyntaxEditor.Document document, global::ActiproSoftware.ComponentModel.DocumentModificationEventArgs e) { }
        protected virtual void OnSyntaxEditorTriggerActivated(global::ActiproSoftware.SyntaxEditor.SyntaxEditor syntaxEditor, global::FPMXLClient.Common.TriggerEventArgs e) { }
        protected virtual void OnSyntaxEditorKeyTyped(global::ActiproSoftware.SyntaxEditor.SyntaxEditor syntaxEditor, global::FPMXLClient.Common.KeyTypedEventArgs e) { }
    }
}
