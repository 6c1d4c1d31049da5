// Stand-in for the Word container of FPMXLClient.Office.EPMOpenSaveOfficeContainerProvider, part of a library of the product that
// the repository does not hold: in Word a document is opened in Word, and the server's root keeps documents in its Document library.
using System;
using FPMXLClient.Common;

namespace FPMXLClient.Office
{
    public partial class EPMOpenSaveOfficeContainerProvider
    {
        public class WordOpenSaveContainer : OfficeOpenSaveContainer
        {
            public WordOpenSaveContainer() : base(BPC10SubModule.Document, ".docx") { }

            protected override IOfficeFile Open(string path)
            {
                object file = path, missing = Type.Missing;
                return new WordOfficeFile(OfficeApplicationManager.GetWordApplication().Documents.Open(ref file, ref missing, ref missing, ref missing, ref missing, ref missing,
                    ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing));
            }
        }
    }
}
