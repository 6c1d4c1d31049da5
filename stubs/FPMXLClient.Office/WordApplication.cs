// Stand-in for FPMXLClient.Office.WordApplication, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values. A token selected in the
// document raises its event (the members, a favourite's name or the context as the sender) and is logged.
using System;
using System.Collections;
using System.Linq;
using FPMXLClient.Connection;
using FPMXLClient.Logging;
using FPMXLClient.OlapUtilities;

namespace FPMXLClient.Office
{
    public partial class WordApplication
    {
        public static event EventHandler CommentInsertionEditorVisibilityChanged;
        public static event EventHandler<global::FPMXLClient.Connection.OlapApplicationEventArgs> CommentSelected;
        public static event EventHandler ContextInsertionEditorVisibilityChanged;
        public static event EventHandler ContextSelected;
        public static event EventHandler DataInsertionEditorVisibilityChanged;
        public static event EventHandler<global::FPMXLClient.Connection.OlapApplicationEventArgs> DataSelected;

        // Logs the selection (the members' ids, or the favourite's name or context) and raises the event with it as the sender
        // (also for PowerPoint's events).
        internal static void Raise(string name, EventHandler<OlapApplicationEventArgs> handlers, object sender, object args, LoggingCategory category = LoggingCategory.OfficeWrappersWord)
        {
            var shown = sender is string || !(sender is IEnumerable items) ? sender : string.Join(", ", items.Cast<object>().Select(m => (m as Member)?.ID ?? m));
            LogTraceHelper.Info(category, name + ": " + shown);
            handlers?.Invoke(sender, args as OlapApplicationEventArgs ?? new OlapApplicationEventArgs(null));
        }

        public static void IdentifyEachTableWithBookmark(global::Microsoft.Office.Interop.Word.Document document) { }
        public static void OnCommentSelected(object members, object arg1) => Raise(nameof(CommentSelected), CommentSelected, members, arg1);
        public static void OnContextSelected(object membersByDimension, object arg1) => Raise(nameof(ContextSelected), (s, e) => ContextSelected?.Invoke(s, EventArgs.Empty), membersByDimension, arg1);
        public static void OnDataSelected(object members, object arg1) => Raise(nameof(DataSelected), DataSelected, members, arg1);
        public bool ShowCommentEditorUC { get; set; }
        public bool ShowContextEditorUC { get; set; }
        public bool ShowDataEditorUC { get; set; }
        public void WordEvents_ConnectAllSheetsRequested(object arg0, object arg1) { }
    }
}
