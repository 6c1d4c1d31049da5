/*
 * Holds one report's identifier with the connection it is switching to and the connection it had
 * before. This lets a single connection change be passed or stored as one value.
 */
using FPMXLClient.Common;

namespace FPMXLClient.Forms.Controls.Connection
{
    public struct ReportConnectionChange
    {
        public string m_reportIdent;
        public ConnectionDescriptor m_reportNewConnection;
        public ConnectionDescriptor m_reportPreviousConnection;

        public ReportConnectionChange(string inReportIdent,
                                      ConnectionDescriptor inReportNewConnection,
                                      ConnectionDescriptor inReportPreviousConnection)
        {
            m_reportIdent = inReportIdent;
            m_reportNewConnection = inReportNewConnection;
            m_reportPreviousConnection = inReportPreviousConnection;
        }
    }
}
