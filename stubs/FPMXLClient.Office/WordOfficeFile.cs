// Stand-in for FPMXLClient.Office.WordOfficeFile, part of a library of the product that the repository does not hold:
// the office file wrapper of a Word document, the active office file of Word. The file is the document it wraps (name,
// activation, save, close, one container); the default connection is kept; the document is not locked. Clearing the
// reports' data empties the result of each data field (a refresh computes it again).
using System;
using System.Collections.Generic;
using System.Linq;
using FPMXLClient.Common;
using Wd = global::Microsoft.Office.Interop.Word;

namespace FPMXLClient.Office
{
    public partial class WordOfficeFile : OfficeFileBase, IOfficeFile
    {
        private readonly Wd._Document _document;
        private object _defaultConnectionDescriptor;

        public WordOfficeFile(object document) { _document = document as Wd._Document; }

        public void ClearReportsData()
        {
            var container = new EPMWordDoc((Wd.Document)_document);
            foreach (var field in _document.Fields.Cast<Wd.Field>().Where(container.IsDataField).ToList())
                _document.Fields.SetResult(field, string.Empty);
        }
        public void Close()
        {
            object save = false, format = Type.Missing, route = Type.Missing;
            _document.Close(ref save, ref format, ref route);
        }
        public dynamic GetAllContainers() => new List<IOfficeConnectionContainer> { new EPMWordDoc((Wd.Document)_document) as object as IOfficeConnectionContainer };
        public object OfficeObject => _document;
        public void SaveAs(string pathToTemporarySave)
        {
            object file = pathToTemporarySave;
            _document.SaveAs(ref file);
        }
        public void SetAsActiveDocument() => _document.Activate();
        public void SetDefaultConnectionDescriptor(object arg0, bool arg1) => _defaultConnectionDescriptor = arg0;
        public string Name => _document?.Name;
        public bool IsLocked() => false;
        public TItem LoadPersisted<TItem>(string key) => default;
    }
}
