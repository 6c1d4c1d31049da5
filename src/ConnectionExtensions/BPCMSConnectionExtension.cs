/*
 * Exports, through MEF as IConnectionExtension, the connection extension for the BPC10MS
 * connection class in BPC Excel. It supplies the caption and display settings, the editor control,
 * and factories for a fresh connection, a user connection and a descriptor. Every member returns
 * either a fixed value or a new instance, so the extension holds no state and each read of a
 * factory property yields a separate object. Descriptors are stamped with this extension's
 * UniqueID and PersistencePrefix.
 */
namespace FPMXLClient.ConnectionExtensions
{
    using System.Windows.Forms;
    using FPMXLClient.Common;
    using System;
    using FPMXLClient.Common.Properties;
    using FPMXLClient.Connection;
    using FPMXLClient.Connection.Extensibility;
    using FPMXLClient.RibbonUtilies;
    using System.ComponentModel.Composition;
    
    [Export(typeof(IConnectionExtension))]
    public class BPCMSConnectionExtension : IConnectionExtension, IEpmExtensibility
    {
        public virtual string Caption
        {
            get { return Resources.BPCMSConnectionExtensionCaption; }
        }

        public virtual string Description
        {
            get { return string.Empty; }
        }

        public virtual CompatibleOfficeApplicationType Type
        {
            get
            {
                return CompatibleOfficeApplicationType.BPCExcel;
            }
        }

        public virtual int DisplayOrder
        {
            get { return 101; }
        }

        public virtual bool Visible
        {
            get { return true; }
        }

        public virtual ConnectionClass[] HiddenConnections
        {
            // Returns null rather than an empty array, so a consumer receives no array at all to
            // iterate.
            get { return null; }
        }

        public virtual string ProviderName
        {
            get { return string.Empty; }
        }

        public virtual ProviderCapability[] ProviderCapabilities
        {
            // An empty array means this extension advertises no provider capabilities.
            get { return new ProviderCapability[]{}; }
        }

        public virtual FPMXLClient.Connection.Extensibility.ConnectionEditorUserControl GetEditorInstance(Form parent)
        {
            // Each call creates a new editor control that is owned by the given parent form and
            // fixed to the BPC10MS class.
            return new Forms.Controls.Connection.CreateEditBpcConnectionUC(parent, ConnectionClass.BPC10MS);
        }
        /// <summary>
        /// Returns the user connection supported by this extension so it can be built when proceeds
        /// </summary>
        public IUserConnection UserConnectionInstance
        {
            get
            {
                // Builds a blank user connection, unlike BuildUserConnectionFromDescriptor, which
                // fills one from an existing descriptor.
                return new BPC10UserConnection();
            }
        }

        public virtual IUserConnection BuildUserConnectionFromDescriptor(ConnectionDescriptor connDesc)
        {
            return new BPC10UserConnection(connDesc);
        }

        /// <summary>
        /// Returns the descriptor needed to describe the user connection
        /// </summary>
        public virtual ConnectionDescriptor ConnectionDescriptorInstance
        {
            get
            {
                // UniqueID and PersistencePrefix are read through their virtual properties, so a
                // subclass that overrides them changes every descriptor built here.
                return new BPCMS10ConnectionDescriptor(UniqueID, PersistencePrefix);
            }
        }

        /// <summary>
        /// Must return the connection type used
        /// </summary>
        public virtual ConnectionClass ConnectionType
        {
            get
            {
                return ConnectionClass.BPC10MS;
            }
        }

        /// <summary>
        /// This value also feeds every descriptor from ConnectionDescriptorInstance, so changing it
        /// changes the identity those descriptors carry.
        /// </summary>
        public virtual string UniqueID
        {
            // Must be uniquw and fixed forever
            get { return "{FD815D28-932E-4972-BC6A-4C32C017C65E}"; }
        }

        public virtual IConnection ConnectionInstance
        {
            get
            {
                return new BPCMS10Connection();
            }
        }

        public virtual string PersistencePrefix
        {
            get
            {
                // This prefix is passed to each new descriptor together with UniqueID.
                return "_FPM_BPCMS10_";
            }
        }
    }
}
