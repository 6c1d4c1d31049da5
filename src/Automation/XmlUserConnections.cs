/*
 * Serializes a list of user connections for automation as a userConnections root element under a
 * fixed XML namespace, with each list item written as a connection element; ToString returns the
 * XML text that SerializeHelper.GetXmlFromObject produces for the current instance.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using FPMXLClient.Persistence;

namespace FPMXLClient.Automation
{
    /// <summary>
    /// This class handle XML serialization of a user connection list
    /// used for automation
    /// </summary>
    [XmlRoot(Namespace=umUseConnectionsNS, ElementName="userConnections")]
    [XmlType(Namespace = umUseConnectionsNS)]
    public class XmlUserConnections
    {
        private const string umUseConnectionsNS = "http://xml.example/2012/06/epm/excel/automation";

        [System.Xml.Serialization.XmlElement("connection")]
        public List<XmlUserConnection> Connections
        {
            get
            {
                return this._connections;
            }
            set
            {
                this._connections = value;
            }
        }

        /// <summary>
        /// Starts as an empty list, so a new instance can have connections added at once and
        /// serializes with no connection elements.
        /// </summary>
        private List<XmlUserConnection> _connections = new List<XmlUserConnection>();

        public override string ToString()
        {
            return SerializeHelper.GetXmlFromObject(this);
        }
    }
}
