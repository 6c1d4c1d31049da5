// Stand-in for FPMXLClient.Office.WordApplication, part of a library of the product that the repository does not hold:
// the office application around the Word host (Microsoft.Office.Interop.Word._Application stand-in); a document that closes lets
// go of its context locks.
using System;
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.Common;
using Wd = Microsoft.Office.Interop.Word;

namespace FPMXLClient.Office
{
    public partial class WordApplication : OfficeApplication
    {
        // The active document's context locks are let go when it closes (the document opened or clicked into next locks its own).
        public WordApplication(Wd._Application application) : base(application)
        {
            if (application is Wd.ApplicationEvents4_Event events)
                events.DocumentBeforeClose += (Wd.Document document, ref bool cancel) => { if (!cancel && document == App.ActiveDocument) ReleaseContextLocks(); };
        }

        private Wd._Application App => (Wd._Application)Host;

        public override ApplicationType GetApplicationType() => ApplicationType.Word;
        public override string GetDocumentGenericName() => "Document";

        // The active document's office file.
        public override IOfficeFile ActiveOfficeFile => App.ActiveDocument == null ? null : new WordOfficeFile(App.ActiveDocument);

        public override IOfficeConnectionContainer TryGetActiveContainer() => GetContainer(App.ActiveDocument);

        // A container is the add-in's view of one document.
        public override IOfficeConnectionContainer GetContainer(object file) =>
            file is Wd.Document doc ? new EPMWordDoc(doc) as object as IOfficeConnectionContainer : file as IOfficeConnectionContainer;

        public override void ActivateOfficeFile(string name)
        {
            var doc = App.Documents.Cast<Wd.Document>().FirstOrDefault(d => string.Equals(d.Name, name, StringComparison.OrdinalIgnoreCase));
            if (doc == null) return;
            doc.Activate();
            OnActiveOfficeFileChanged();
        }

        public override void CreateOfficeDocument()
        {
            object missing = Type.Missing, template = Type.Missing, newTemplate = Type.Missing, visible = Type.Missing;
            App.Documents.Add(ref template, ref newTemplate, ref missing, ref visible);
            OnActiveOfficeFileChanged();
        }

        public override string GetActiveOfficeFileSaveName() => App.ActiveDocument?.Name ?? string.Empty;
        // The in-memory Word has no window.
        public override IntPtr GetApplicationHwnd() => IntPtr.Zero;
        public override bool IsVisible() => App.Visible;

        public override void Quit()
        {
            object missing = Type.Missing, save = Type.Missing, format = Type.Missing;
            App.Quit(ref save, ref format, ref missing);
        }

        public override object GetDisplayAlerts() => App.DisplayAlerts;
        public override void SetDisplayAlert(object displayAlerts) =>
            App.DisplayAlerts = displayAlerts is bool on ? (on ? Wd.WdAlertLevel.wdAlertsAll : Wd.WdAlertLevel.wdAlertsNone) : (Wd.WdAlertLevel)Convert.ToInt32(displayAlerts);
        public override void SetDisplayAlertsOff() => App.DisplayAlerts = Wd.WdAlertLevel.wdAlertsNone;

        public override void CloseAllDocsBeforeCloseApp(bool promptUser)
        {
            foreach (var doc in App.Documents.Cast<Wd.Document>().ToList())
            {
                object save = promptUser ? Type.Missing : (object)false, format = Type.Missing, route = Type.Missing;
                doc.Close(ref save, ref format, ref route);
            }
        }

        public override Microsoft.Office.Core.CommandBarControls GetContextualMenuControls() => App.CommandBars["Cell"].Controls;

        protected override IEnumerable<IOfficeFile> EnumerateOfficeFiles() =>
            App.Documents.Cast<Wd.Document>().Select(d => new WordOfficeFile(d) as IOfficeFile);

        protected override IEnumerable<IOfficeConnectionContainer> EnumerateContainers(bool allFiles) =>
            (allFiles ? App.Documents.Cast<Wd.Document>() : new[] { App.ActiveDocument }.Where(d => d != null)).Select(GetContainer);
    }
}
