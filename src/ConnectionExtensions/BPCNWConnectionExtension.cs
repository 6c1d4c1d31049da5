/*
 * Registers a connection type for Excel workbooks with the host through MEF, under the
 * IConnectionExtension contract. Most members return constants that describe the connection: its
 * caption, display order, connection class, identifier and persistence prefix. The factory members
 * build a new editor, user connection, descriptor or connection object on every call.
 * ConnectionDescriptorInstance passes this extension's own UniqueID and PersistencePrefix into the
 * descriptor, so the descriptor carries the same identity this extension reports.
 */
#region "Using"

using System.ComponentModel.Composition;
using System.Windows.Forms;
using FPMXLClient.Common;
using FPMXLClient.Common.Properties;
using FPMXLClient.Connection;
using FPMXLClient.Connection.Extensibility;
using FPMXLClient.Forms.Controls.Connection;
using FPMXLClient.RibbonUtilies;

#endregion

namespace FPMXLClient.ConnectionExtensions
{
    /// <summary>
    /// MEF export under the IConnectionExtension contract, so a composition container that imports
    /// that contract discovers this class without an explicit reference.
    /// </summary>
    [Export(typeof(IConnectionExtension))]
    public class BPCNWConnectionExtension : IConnectionExtension, IEpmExtensibility
    {
        public virtual string Caption
        {
            get { return Resources.BPCNWConnectionExtensionCaption; }
        }

        public virtual string Description
        {
            get { return string.Empty; }
        }

        public virtual CompatibleOfficeApplicationType Type
        {
            get
            {
                return CompatibleOfficeApplicationType.ExcelWorkbook;
            }
        }

        public virtual int DisplayOrder
        {
            get { return 100; }
        }

        public virtual bool Visible
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Returns null, not an empty array as ProviderCapabilities does.
        /// </summary>
        public virtual ConnectionClass[] HiddenConnections
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the name of the provider.
        /// </summary>
        /// <value>The name of the provider.</value>
        public virtual string ProviderName
        {
            get { return string.Empty; }
        }

        public virtual ProviderCapability[] ProviderCapabilities
        {
            get
            {
                return new ProviderCapability[0];
            }
        }

        /// <summary>
        /// The editor is created with the same connection class that ConnectionType reports, so
        /// editing and creation refer to one connection kind.
        /// </summary>
        public virtual ConnectionEditorUserControl GetEditorInstance(Form parent)
        {
            return new CreateEditBpcConnectionUC(parent, ConnectionClass.BPCNW10);

        }

        /// <summary>
        /// Creates a new, empty user connection on every access; nothing is cached.
        /// </summary>
        public virtual IUserConnection UserConnectionInstance
        {
            get
            {
                return new BPC10UserConnection();
            }
        }

        /// <summary>
        /// Unlike UserConnectionInstance, this builds the user connection from an existing
        /// descriptor.
        /// </summary>
        public virtual IUserConnection BuildUserConnectionFromDescriptor(ConnectionDescriptor connDesc)
        {
            return new Connection.BPC10UserConnection(connDesc);
        }
        public virtual ConnectionDescriptor ConnectionDescriptorInstance
        {
            get
            {
                // Each access builds a new descriptor from UniqueID and PersistencePrefix, so
                // overriding either property also changes the descriptors this member produces.
                return new BPCNW10ConnectionDescriptor(UniqueID, PersistencePrefix);
            }
        }

        public virtual ConnectionClass ConnectionType
        {
            get { return ConnectionClass.BPCNW10; }
        }

        public virtual string UniqueID
        {
            get { return "{F5666D9F-5134-46b0-96BB-783CD8B44420}"; }
        }

        public virtual IConnection ConnectionInstance
        {
            get
            {
                return new Connection.BPCNW10Connection();
            }
        }

        public virtual string PersistencePrefix
        {
            get
            {
                return "_FPM_BPCNW10_";
            }
        }
    }
}
