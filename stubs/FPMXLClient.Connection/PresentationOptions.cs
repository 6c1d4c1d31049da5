// Stand-in for FPMXLClient.Connection.PresentationOptions, part of a library of the product that the repository does not hold.
// LoadCurrentView locks again the context members that a presentation keeps (CurrentViewConteners).
using System;

namespace FPMXLClient.Connection
{
    public partial class PresentationOptions
    {
        // Locks again the context members that the document keeps (its file's levels).
        public static void LoadCurrentView(object arg0, object arg1, global::Microsoft.Office.Interop.PowerPoint._Presentation arg2)
        {
            CurrentViewConteners.Load(global::FPMXLClient.OlapUtilities.CurrentViewUtilities.CurrentViewLevel.File, arg0, arg1, arg2);
            CurrentViewConteners.Load(global::FPMXLClient.OlapUtilities.CurrentViewUtilities.CurrentViewLevel.Book, arg0, arg1, arg2);
        }
    }
}
