// Stand-in for FPMXLClient.Office.EPMOpenSaveOfficeContainerProvider, part of a library of the product that the repository does not hold:
// what the files management opens and saves through (OpenSaveContainer), the container of the host the add-in runs in: a local
// copy of a document is opened in that host (Excel here; Word and PowerPoint in WordOpenSaveContainer.cs and
// PowerPointOpenSaveContainer.cs), the active office file is saved to a local path; documents saved to the server's root go to
// the container's library (Document for workbooks).
using System;
using System.Collections.Generic;
using System.IO;
using FPMXLClient.Common;
using Wd = global::Microsoft.Office.Interop.Word;
using Pp = global::Microsoft.Office.Interop.PowerPoint;

namespace FPMXLClient.Office
{
    public partial class EPMOpenSaveOfficeContainerProvider
    {
        private static readonly OfficeOpenSaveContainer ExcelContainer = new ExcelOpenSaveContainer();
        private static readonly OfficeOpenSaveContainer WordContainer = new WordOpenSaveContainer();
        private static readonly OfficeOpenSaveContainer PowerPointContainer = new PowerPointOpenSaveContainer();

        public static bool HasSavedchanged { get; set; }
        public static bool NewOfficeDocumentCreated { get; set; }
        public static bool OfficeDocumentOpened { get; set; }
        public static dynamic LastOpenedOfficeFile { get; set; }

        // The container of the host application that the add-in was connected to.
        public static dynamic OpenSaveContainer
        {
            get
            {
                switch (OfficeApplicationManager.HostApplication)
                {
                    case Wd._Application _: return WordContainer;
                    case Pp._Application _: return PowerPointContainer;
                    default: return ExcelContainer;
                }
            }
        }

        // What the containers share: the library of the server's root they browse, the opening of a local file in the host
        // (activated when asked) and the saving of the active office file under a path (with the host's extension when it
        // names none, answered back).
        public abstract class OfficeOpenSaveContainer
        {
            private readonly string _defaultExtension;

            protected OfficeOpenSaveContainer(BPC10SubModule templateLibrarySubModule, string defaultExtension)
            {
                TemplateLibrarySubModule = templateLibrarySubModule;
                _defaultExtension = defaultExtension;
            }

            public BPC10SubModule TemplateLibrarySubModule { get; }

            public IOfficeFile OpenLocalFile(string path) => OpenLocalFile(path, true);
            public IOfficeFile OpenLocalFile(string path, bool activate) => OpenLocalFile(path, activate, false);
            public IOfficeFile OpenLocalFile(string path, bool activate, bool isMyFolder)
            {
                var file = Open(path);
                if (activate)
                    file.SetAsActiveDocument();
                OfficeDocumentOpened = true;
                return file;
            }
            public IOfficeFile OpenLocalFile(string path, bool activate, bool isMyFolder, ref List<string> warnings) => OpenLocalFile(path, activate, isMyFolder);

            public void SaveFileLocally(ref string fileName)
            {
                if (string.IsNullOrEmpty(Path.GetExtension(fileName)))
                    fileName += _defaultExtension;
                OfficeApplicationManager.OfficeApplication.ActiveOfficeFile.SaveAs(fileName);
                HasSavedchanged = true;
            }

            // Opens the file in the host and answers its office file.
            protected abstract IOfficeFile Open(string path);
        }

        public class ExcelOpenSaveContainer : OfficeOpenSaveContainer
        {
            public ExcelOpenSaveContainer() : base(BPC10SubModule.Document, ".xlsx") { }

            protected override IOfficeFile Open(string path) => new ExcelOfficeFile(OfficeApplicationManager.GetExcelApplication().Workbooks.Open(path));
        }
    }
}
