// Stand-in for FPMXLClient.Office.PowerPointApplication, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values. A token selected in the
// document raises its event (the members, a favourite's name or the context as the sender) and is logged.
using System;
using FPMXLClient.Logging;

namespace FPMXLClient.Office
{
    public partial class PowerPointApplication
    {
        public static event EventHandler CommentInsertionEditorVisibilityChanged;
        public static event EventHandler<global::FPMXLClient.Connection.OlapApplicationEventArgs> CommentSelected;
        public static event EventHandler ContextInsertionEditorVisibilityChanged;
        public static event EventHandler ContextSelected;
        public static event EventHandler DataInsertionEditorVisibilityChanged;
        public static event EventHandler<global::FPMXLClient.Connection.OlapApplicationEventArgs> DataSelected;
        public static void OnCommentSelected(object members, object arg1) => WordApplication.Raise(nameof(CommentSelected), CommentSelected, members, arg1, LoggingCategory.OfficeWrappersPowerPoint);
        public static void OnContextSelected(string[] selectedContext, object arg1) => WordApplication.Raise(nameof(ContextSelected), (s, e) => ContextSelected?.Invoke(s, EventArgs.Empty), selectedContext, arg1, LoggingCategory.OfficeWrappersPowerPoint);
        public static void OnDataSelected(object members, object arg1) => WordApplication.Raise(nameof(DataSelected), DataSelected, members, arg1, LoggingCategory.OfficeWrappersPowerPoint);
        public void PowerPointEvents_ConnectAllSheetsRequested(object arg0, object arg1) { }
        public bool ShowCommentEditorUC { get; set; }
        public bool ShowContextEditorUC { get; set; }
        public bool ShowDataEditorUC { get; set; }
    }
}
