/*
 * Holds one connection descriptor for the connection UI, together with its display text, a
 * connected flag, a missing flag, and the documents and report descriptions linked to that
 * connection. The description is taken from the descriptor once, at construction, and can be
 * overwritten later. The document list and the document-to-reports map are created on first read,
 * so their getters never return null.
 */
using System.Collections.Generic;
using FPMXLClient;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.Office;
using FPMXLClient.ReportManagement;


namespace FPMXLClient.Forms.Classes
{
    public class ConnectionUIWrapper
    {
        //is the connection made?
        private bool m_connectionIsMade;

        //does the connection need to be established?
        private bool m_connectionIsMissing;

        private ConnectionDescriptor m_connectionDescriptor;

        private string m_connectionDescription;

        private List<FPMXLClient.Office.IOfficeConnectionContainer> m_activatedDocuments;

        /// <summary>
        /// The parameterless form leaves the descriptor and description null and both flags false.
        /// </summary>
        public ConnectionUIWrapper()
        { }

        /// <summary>
        /// A null descriptor is accepted and gives an empty description rather than a null one.
        /// </summary>
        public ConnectionUIWrapper(
            ConnectionDescriptor inConnection,
            bool bConnected,
            bool bConnectionMissing)
        {
            m_connectionDescriptor = inConnection;
            m_connectionIsMade = bConnected;
            m_connectionIsMissing = bConnectionMissing;

            if (null != m_connectionDescriptor)
                m_connectionDescription = m_connectionDescriptor.GetDisplayName();
            else
                m_connectionDescription = string.Empty;
        }

        /// <summary>
        /// Only ConnectionIsMade can change after construction. ConnectionIsMissing and the
        /// descriptor stay as the constructor set them.
        /// </summary>
        public bool ConnectionIsMade
        {
            get { return m_connectionIsMade; }
            set { m_connectionIsMade = value; }
        }

        public bool ConnectionIsMissing
        {
            get { return m_connectionIsMissing; }
        }

        public ConnectionDescriptor ConnectionDescriptor
        {
            get { return m_connectionDescriptor; }
        }

        /// <summary>
        /// Stored apart from the descriptor, so a value set here can differ from the descriptor's
        /// GetDisplayName.
        /// </summary>
        public string ConnectionUIWrapperription
        {
            get { return m_connectionDescription; }
            set { m_connectionDescription = value; }
        }

        public List<FPMXLClient.Office.IOfficeConnectionContainer> ActivatedDocuments
        {
            get
            {
                // The list is created on first access and the same instance is returned
                // afterwards, so callers add and remove documents through it.
                if (m_activatedDocuments == null)
                {
                    m_activatedDocuments = new List<FPMXLClient.Office.IOfficeConnectionContainer>();
                }
                return m_activatedDocuments;
            }
        }

        private Dictionary<FPMXLClient.Office.IOfficeConnectionContainer, List<ReportDesc>> m_documentToReportDesc;

        public Dictionary<FPMXLClient.Office.IOfficeConnectionContainer, List<ReportDesc>> DocumentToReportDesc
        {
            get
            {
                // Created lazily like ActivatedDocuments. Each key is a document container, mapped
                // to the report descriptions kept for it.
                if (m_documentToReportDesc == null)
                {
                    m_documentToReportDesc = new Dictionary<FPMXLClient.Office.IOfficeConnectionContainer, List<ReportDesc>>();
                }
                return m_documentToReportDesc;
            }
        }
    }

}
