// Stand-in for FPMXLClient.Office.PowerPointOfficeFile, part of a library of the product that the repository does not hold:
// the office file wrapper of a PowerPoint presentation, the active office file of PowerPoint. The file is the presentation
// it wraps (name, save, close, one container); the default connection is kept; the presentation is not locked. Clearing
// the reports' data empties the text of each data shape (a refresh computes it again).
using System;
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.Common;
using Pp = global::Microsoft.Office.Interop.PowerPoint;

namespace FPMXLClient.Office
{
    public partial class PowerPointOfficeFile : OfficeFileBase, IOfficeFile
    {
        private readonly Pp._Presentation _presentation;
        private object _defaultConnectionDescriptor;

        public PowerPointOfficeFile(object presentation) { Presentation = presentation; _presentation = presentation as Pp._Presentation; }
        public object Presentation { get; }

        public void ClearReportsData()
        {
            var container = new EPMPptPres((Pp.Presentation)_presentation);
            foreach (var shape in EPMPptPres.TokenShapes(_presentation).Where(container.IsDataShape))
                shape.TextFrame.TextRange.Text = string.Empty;
        }
        public void Close() => _presentation.Close();
        public dynamic GetAllContainers() => new List<IOfficeConnectionContainer> { new EPMPptPres((Pp.Presentation)_presentation) as object as IOfficeConnectionContainer };
        public object OfficeObject => _presentation;
        public void SaveAs(string pathToTemporarySave) => _presentation.SaveAs(pathToTemporarySave);
        // The PowerPoint stand-in exposes no window of a presentation to activate: the active presentation stays the host's.
        public void SetAsActiveDocument() { }
        public void SetDefaultConnectionDescriptor(object arg0, bool arg1) => _defaultConnectionDescriptor = arg0;
        public string Name => _presentation?.Name;
        public bool IsLocked() => false;
        public TItem LoadPersisted<TItem>(string key) => default;
    }
}
