// Stand-in for FPMXLClient.Office.EPMOpenSaveOfficeContainerProvider, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Office
{
    public partial class EPMOpenSaveOfficeContainerProvider
    {
        public static bool HasSavedchanged { get; set; }
        public static bool NewOfficeDocumentCreated { get; set; }
        public static bool OfficeDocumentOpened { get; set; }
        public static dynamic LastOpenedOfficeFile { get; set; }
        public static dynamic OpenSaveContainer { get; set; }
    }
}
