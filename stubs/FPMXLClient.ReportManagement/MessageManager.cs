// Stand-in for FPMXLClient.ReportManagement.MessageManager, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.ReportManagement
{
    public partial class MessageManager
    {
        public static event EventHandler MessageRequested;
        public static void ProcessMessage(object arg0, object arg1) { }
    }
}
