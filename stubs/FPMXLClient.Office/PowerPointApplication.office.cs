// Stand-in for FPMXLClient.Office.PowerPointApplication, part of a library of the product that the repository does not
// hold: the office application around the PowerPoint host (Microsoft.Office.Interop.PowerPoint._Application stand-in); a
// presentation that closes lets go of its context locks.
using System;
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.Common;
using Pp = Microsoft.Office.Interop.PowerPoint;

namespace FPMXLClient.Office
{
    public partial class PowerPointApplication : OfficeApplication
    {
        // The active presentation's context locks are let go when it closes (the presentation opened or selected in next locks its own).
        public PowerPointApplication(Pp._Application application) : base(application)
        {
            if (application is Pp.EApplication_Event events)
                events.PresentationClose += presentation => { if (presentation == App.ActivePresentation) ReleaseContextLocks(); };
        }

        private Pp._Application App => (Pp._Application)Host;

        public override ApplicationType GetApplicationType() => ApplicationType.PowerPoint;
        public override string GetDocumentGenericName() => "Presentation";

        public override IOfficeFile ActiveOfficeFile => App.ActivePresentation == null ? null : new PowerPointOfficeFile(App.ActivePresentation);

        public override IOfficeConnectionContainer TryGetActiveContainer() => GetContainer(App.ActivePresentation);

        // A container is the add-in's view of one presentation.
        public override IOfficeConnectionContainer GetContainer(object file) =>
            file is Pp.Presentation pres ? new EPMPptPres(pres) as object as IOfficeConnectionContainer : file as IOfficeConnectionContainer;

        public override void ActivateOfficeFile(string name)
        {
            var pres = App.Presentations.Cast<Pp.Presentation>().FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
            if (pres == null) return;
            // The PowerPoint stand-in exposes no window of a presentation to activate (Presentation.Windows);
            // the active presentation stays the host's.
            if (pres == App.ActivePresentation) OnActiveOfficeFileChanged();
        }

        public override void CreateOfficeDocument()
        {
            App.Presentations.Add();
            OnActiveOfficeFileChanged();
        }

        public override string GetActiveOfficeFileSaveName() => App.ActivePresentation?.Name ?? string.Empty;
        // The in-memory PowerPoint has no window.
        public override IntPtr GetApplicationHwnd() => IntPtr.Zero;
        public override bool IsVisible() => App.Visible == Microsoft.Office.Core.MsoTriState.msoTrue;
        public override void Quit() => App.Quit();
        public override object GetDisplayAlerts() => App.DisplayAlerts;
        public override void SetDisplayAlert(object displayAlerts) =>
            App.DisplayAlerts = displayAlerts is bool on ? (on ? Pp.PpAlertLevel.ppAlertsAll : Pp.PpAlertLevel.ppAlertsNone) : (Pp.PpAlertLevel)Convert.ToInt32(displayAlerts);
        public override void SetDisplayAlertsOff() => App.DisplayAlerts = Pp.PpAlertLevel.ppAlertsNone;

        // PowerPoint closes a presentation without asking through the object model.
        public override void CloseAllDocsBeforeCloseApp(bool promptUser)
        {
            foreach (var pres in App.Presentations.Cast<Pp.Presentation>().ToList()) pres.Close();
        }

        public override Microsoft.Office.Core.CommandBarControls GetContextualMenuControls() => App.CommandBars["Cell"].Controls;

        protected override IEnumerable<IOfficeFile> EnumerateOfficeFiles() =>
            App.Presentations.Cast<Pp.Presentation>().Select(p => new PowerPointOfficeFile(p) as IOfficeFile);

        protected override IEnumerable<IOfficeConnectionContainer> EnumerateContainers(bool allFiles) =>
            (allFiles ? App.Presentations.Cast<Pp.Presentation>() : new[] { App.ActivePresentation }.Where(p => p != null)).Select(GetContainer);
    }
}
