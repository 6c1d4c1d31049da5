using System;
using FPMXLClient.ReportManagement;

namespace FPMXLClient.Forms.Controls.ReportManager
{
    /// <summary>
    /// Eventargs for static sorting
    /// </summary>
    public class StaticSortingEventArg : EventArgs 
    {
        public STATIC_SORTING StaticSorting; 
    }
}
