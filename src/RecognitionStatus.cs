/*
 * Holds the outcome of a recognition pass: whether everything was recognized or the user
 * cancelled, formulas to write keyed by Excel range, unrecognized labels and the hierarchy
 * searched. The constructor creates both dictionaries, and their setters are private.
 */
using System.Collections.Generic;
using FPMXLClient.OlapUtilities;

namespace FPMXLClient
{
    public class RecognitionStatus
    {
        public RecognitionStatus()
        {
            FormulasToWrite = new Dictionary<Microsoft.Office.Interop.Excel.Range, string>();
            UnrecognizeLabels = new Dictionary<string, string>();
        }

        public bool AllRecognized { get; set; }

        public bool UserCancel { get; set; }

        public Dictionary<Microsoft.Office.Interop.Excel.Range, string> FormulasToWrite { get; private set; }

        public Dictionary<string, string> UnrecognizeLabels { get; private set; }

        public Hierarchy hierarchySearchedOn { get; set; }
    }
}
