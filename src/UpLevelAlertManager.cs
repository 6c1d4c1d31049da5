/*
 * Holds ReplicateUpLevels, which takes an Office connection container, source and destination
 * connection descriptors, and a source-usage flag.
 */
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.Logging;
using FPMXLClient.Office;
using FPMXLClient.ReportManagement;
using FPMXLClient.Persistence;

namespace FPMXLClient
{
    public static class UpLevelAlertManager
    {
        public static void ReplicateUpLevels(IOfficeConnectionContainer ofcc, DocumentConnectionDesc connSource, DocumentConnectionDesc connDest, bool srcConnectionNotUsed)
        {
        }
    }
}
