/*
 * Turns an IUserConnection into a flat record that XML serialization can handle: identity goes
 * into attributes and descriptor details into plain string elements. ToString returns the record's
 * XML through SerializeHelper. The parameterless constructor serves deserialization. The other
 * constructor reads the connection once and copies its values into strings.
 */
using System;
using System.Xml.Serialization;
using FPMXLClient.Connection;
using FPMXLClient.Persistence;
using FPMXLClient.Common;

namespace FPMXLClient.Automation
{
    [XmlType(Namespace = "http://xml.example/2012/06/epm/excel/automation")]
    public class XmlUserConnection
    {
        /// <summary>
        /// ConnectionId and ConnectionName are written as attributes of the element, and every
        /// remaining field becomes a child element.
        /// </summary>
        [XmlAttribute("connectionId")]
        public string ConnectionId;

        [XmlAttribute("connectionName")]
        public string ConnectionName;

        [XmlElement("connectionString")]
        public string ConnectionString;

        [XmlElement("displayName")]
        public string DisplayName;

        [XmlElement("connectionType")]
        public string ConnectionType;

        [XmlElement("serverUrl")]
        public string ServerUrl;

        [XmlElement("appSetName")]
        public string AppSetName;

        [XmlElement("applicationName")]
        public string ApplicationName;

        /// <summary>
        /// For deserialization.
        /// </summary>
        public XmlUserConnection() { }

        /// <summary>
        /// To build that object based on the UserConnection passed in parameter. 
        /// Flatten some property for taking easier the object serialization.
        /// </summary>
        public XmlUserConnection(IUserConnection userConnection)
        {
            // Reads userConnection and its ConnectionDescriptor repeatedly, so both must be
            // non-null.
            this.ConnectionId = userConnection.Id;
            this.ConnectionName = userConnection.Name;
            this.ConnectionString = userConnection.ConnectionDescriptor.GetPersistName();
            this.DisplayName = userConnection.ConnectionDescriptor.GetDisplayName();
            
            // Stores the full name of the descriptor's runtime type, not a connection class value.
            this.ConnectionType = userConnection.ConnectionDescriptor.GetType().ToString();
            this.ServerUrl = userConnection.ConnectionDescriptor.GetProperty(ConnectionProperty.ServerURL);
            // Nova descriptors carry model and info-provider descriptions, while other descriptors
            // supply environment and application as properties.
            if (userConnection.ConnectionDescriptor is NovaConnectionDescriptor)
            {
                NovaConnectionDescriptor novaConnectionDescriptor = userConnection.ConnectionDescriptor as NovaConnectionDescriptor;
                this.AppSetName = novaConnectionDescriptor.ModelDesc;
                this.ApplicationName = novaConnectionDescriptor.InfoProviderDesc;
            }
            else
            {
                this.AppSetName = userConnection.ConnectionDescriptor.GetProperty(ConnectionProperty.Environment);
                this.ApplicationName = userConnection.ConnectionDescriptor.GetProperty(ConnectionProperty.Application);
            }
            // Missing values become empty strings, so the serializer writes both elements instead
            // of omitting null ones.
            if (AppSetName == null)
            {
                this.AppSetName = string.Empty;
            }
            if (this.ApplicationName == null)
            {
                this.ApplicationName = string.Empty;
            }
        }

        public override string ToString()
        {
            return SerializeHelper.GetXmlFromObject(this);
        }
    }
}
