// Stand-in for FPMXLClient.Connection.DocumentOptions, part of a library of the product that the repository does not hold.
// LoadCurrentView locks again the context members that a Word document keeps (CurrentViewConteners).
using System;

namespace FPMXLClient.Connection
{
    public partial class DocumentOptions
    {
        // Locks again the context members that the document keeps (its file's levels).
        public static void LoadCurrentView(object arg0, object olapApplication, global::Microsoft.Office.Interop.Word._Document arg2)
        {
            CurrentViewConteners.Load(global::FPMXLClient.OlapUtilities.CurrentViewUtilities.CurrentViewLevel.File, arg0, olapApplication, arg2);
            CurrentViewConteners.Load(global::FPMXLClient.OlapUtilities.CurrentViewUtilities.CurrentViewLevel.Book, arg0, olapApplication, arg2);
        }
    }
}
