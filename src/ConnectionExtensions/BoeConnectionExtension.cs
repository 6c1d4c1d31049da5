/*
 * Registers the BOE connection type with the connection framework by exporting it through MEF as
 * an IConnectionExtension. It supplies the display data for the connection UI, which is visible
 * only when ConnectionManager reports BOE data sources, and factory members that build a new
 * editor control, user connection, descriptor or ODBOConnection on every call. Descriptors are
 * created from UniqueID and PersistencePrefix, so both values travel with every descriptor this
 * extension produces.
 */
using System.ComponentModel.Composition;
using FPMXLClient.Common;
using FPMXLClient.ConnectionExtensions.SessionLib.Utilities;
using FPMXLClient.Connection;
using FPMXLClient.Connection.Extensibility;
using FPMXLClient.Forms;
using FPMXLClient.Forms.Controls.Connection;
using FPMXLClient.RibbonUtilies;

namespace FPMXLClient.ConnectionExtensions
{
    /// <summary>
    /// The Export attribute lets a MEF container discover and create the class through its default
    /// constructor.
    /// </summary>
    [Export(typeof(IConnectionExtension))]
    internal class BoeConnectionExtension : IConnectionExtension, IEpmExtensibility
    {
        #region IEpmExtensibility Members

        public string Caption
        {
            get { return Common.Properties.Resources.BOEConnectionExtensionCaption; }
        }

        public string Description
        {
            get { return string.Empty; }
        }

        public CompatibleOfficeApplicationType Type
        {
            get { return CompatibleOfficeApplicationType.Excel; }
        }

        public int DisplayOrder
        {
            get { return 104; }
        }

        public bool Visible
        {
            get { return ConnectionManager.HasBOEDataSources; }
        }

        public ConnectionClass[] HiddenConnections
        {
            // Returns null rather than an empty array, so callers must handle null here, while
            // ProviderCapabilities returns an empty array.
            get { return null; }
        }

        public string ProviderName
        {
            get { return string.Empty; }
        }

        public ProviderCapability[] ProviderCapabilities
        {
            get { return new ProviderCapability[0]; }
        }

        public ConnectionEditorUserControl GetEditorInstance(System.Windows.Forms.Form parent)
        {
            var ctr = new CreateEditBoeConnectionUC(parent);
            return ctr;
        }

        #endregion

        #region Connection Framework
        public IUserConnection UserConnectionInstance
        {
            // Each read yields a new, unconfigured BOEUserConnection; two reads never share an
            // object.
            get { return new BOEUserConnection(); }
        }

        public IUserConnection BuildUserConnectionFromDescriptor(ConnectionDescriptor connDesc)
        {
            // Throws InvalidCastException when given a descriptor that is not a
            // BOEConnectionDescriptor.
            return new BOEUserConnection((BOEConnectionDescriptor)connDesc);
        }

        public ConnectionDescriptor ConnectionDescriptorInstance
        {
            get { return new BOEConnectionDescriptor(UniqueID, PersistencePrefix); }
        }

        public ConnectionClass ConnectionType
        {
            get { return ConnectionClass.BOE; }
        }

        public string UniqueID
        {
            get { return "{A6E26A4B-47D9-4031-8917-91668BAABE0C}"; }
        }

        public IConnection ConnectionInstance
        {
            // BOE connections are served by the ODBOConnection implementation, and each read
            // creates a new instance.
            get { return new ODBOConnection(); }
        }

        public string PersistencePrefix
        {
            get { return "_FPM_BOE_"; }
        }


        #endregion
    }
}
