/*
 * Registers two connection types, Nova and Firefly BW, with the connection framework as MEF
 * exports of IConnectionExtension. Each class supplies the ID, persistence prefix and connection
 * class for its type, and the editor control used to create or edit such a connection. It also
 * acts as a factory: every property or method that hands out a connection, user connection or
 * descriptor builds a new object on each call. The IEpmExtensibility members supply the caption,
 * display order and visibility used when the extensions are listed.
 */
using System;
using System.ComponentModel.Composition;
using FPMXLClient.Common;
using FPMXLClient.Common.Connection;
using FPMXLClient.Connection.Extensibility;
using FPMXLClient.RibbonUtilies;
using FPMXLClient.Connection;
using FPMXLClient.Forms.Controls.Connection;

namespace FPMXLClient.ConnectionExtensions
{
    /// <summary>
    /// Exported as IConnectionExtension, so MEF composition discovers this class without it being
    /// registered anywhere by hand.
    /// </summary>
    [Export(typeof(IConnectionExtension))]
    internal class NovaConnectionExtension : IConnectionExtension, IEpmExtensibility
    {
        #region IEpmExtensibility Members

        public string Caption { get => Common.Properties.Resources.NovaConnectionExtensionCaption; }

        public string Description => string.Empty;

        public CompatibleOfficeApplicationType Type => CompatibleOfficeApplicationType.FPM;

        public int DisplayOrder => 103;

        public bool Visible
        {
            get
            {
                // Only the presence of the "UseNovaConnector" appSettings key counts; any value,
                // even an empty one, makes the extension visible.
                return ConfigurationHelper.Configuration.AppSettings.Settings["UseNovaConnector"] != null;
            }
        }

        #endregion

        #region IConnecionExtension Members

        /// <summary>
        /// Returns null rather than an empty array, so callers reading this property have to handle
        /// null.
        /// </summary>
        public ConnectionClass[] HiddenConnections => null;

        public string ProviderName { get => "SAP EPM OnDemand"; }

        public ProviderCapability[] ProviderCapabilities
        {
            get
            {
                // A new array on each read, so a caller that changes the returned array does not
                // affect later reads.
                return new ProviderCapability[]
                {
                    ProviderCapability.AllowBookMarkConnections,
                    ProviderCapability.AllowBpcConnections,
                    ProviderCapability.AllowQlikViewConnections,
                    ProviderCapability.AllowContentManager
                };
            }
        }


        /// <summary>
        /// Reuses the BPC editor control and passes ConnectionClass.Nova, so that shared editor
        /// works in Nova mode.
        /// </summary>
        public ConnectionEditorUserControl GetEditorInstance(System.Windows.Forms.Form parent)
        {
            return new CreateEditBpcConnectionUC(parent, ConnectionClass.Nova);
        }

        public IUserConnection UserConnectionInstance
        {
            get { return new NovaUserConnection(); }
        }

        /// <summary>
        /// Any descriptor type is accepted; unlike the Firefly extension there is no cast here.
        /// </summary>
        public IUserConnection BuildUserConnectionFromDescriptor(ConnectionDescriptor connDesc)
        {
            return new NovaUserConnection(connDesc);
        }

        public ConnectionDescriptor ConnectionDescriptorInstance
        {
            // The descriptor is built from this extension's own UniqueID and PersistencePrefix,
            // which ties saved descriptors to this connection type.
            get { return new NovaConnectionDescriptor(UniqueID, PersistencePrefix); }
        }

        public ConnectionClass ConnectionType
        {
            get { return ConnectionClass.Nova; }
        }

        public string UniqueID
        {
            get { return "{DED8AEE8-EA75-475b-994F-722FFF56378E}"; }
        }

        public IConnection ConnectionInstance
        {
            get { return new NovaConnection(); }
        }

        public string PersistencePrefix
        {
            get { return "_FPM_NOVA_"; }
        }

        #endregion
    }

    /// <summary>
    /// Also a MEF export, so it is discovered the same way as the Nova extension.
    /// </summary>
    [Export(typeof(IConnectionExtension))]
    internal class FireflyConnectionExtensionBW : IConnectionExtension, IEpmExtensibility
    {
        #region IConnectionExtension Members

        public string UniqueID
        {
            get { return "{4B817770-BFC4-41D0-86DB-1293EBC6DAC9}"; }
        }

        public string PersistencePrefix
        {
            get { return "_FIREFLY_BW_"; }
        }

        public ConnectionClass ConnectionType
        {
            get { return ConnectionClass.FireflyBW; }
        }

        public string ProviderName
        {
            // The empty provider name and empty capability list below mean this type declares no
            // provider capabilities.
            get { return string.Empty; }
        }

        public ProviderCapability[] ProviderCapabilities
        {
            get { return new ProviderCapability[0]; }
        }

        public int DisplayOrder
        {
            get { return 107; }
        }

        public bool Visible
        {
            get { return true; }
        }

        public ConnectionClass[] HiddenConnections
        {
            get { return null; }
        }

        public ConnectionEditorUserControl GetEditorInstance(System.Windows.Forms.Form parent)
        {
            return new CreateEditFireflyConnectionUC(parent, ConnectionClass.FireflyBW);
        }

        public IUserConnection UserConnectionInstance
        {
            get { return new FireflyUserConnection(); }
        }

        public IUserConnection BuildUserConnectionFromDescriptor(ConnectionDescriptor connDesc)
        {
            // The cast requires a FireflyConnectionDescriptor, or a type derived from it; any
            // other descriptor throws InvalidCastException here.
            return new FireflyUserConnection((FireflyConnectionDescriptor)connDesc);
        }

        public ConnectionDescriptor ConnectionDescriptorInstance
        {
            // Built with this class's UniqueID and PersistencePrefix, in the same way as the Nova
            // descriptor.
            get { return new FireflyConnectionDescriptorBW(UniqueID, PersistencePrefix); }
        }

        public IConnection ConnectionInstance
        {
            // The false argument selects the BW variant of FireflyConnection; it is the only thing
            // that differs from other uses of that class.
            get { return new FireflyConnection(false); }
        }

        #endregion

        #region IEpmExtensibility Members

        public string Caption { get => Common.Properties.Resources.FireflyBWConnectionExtensionCaption; }

        public string Description=>string.Empty;

        public CompatibleOfficeApplicationType Type => CompatibleOfficeApplicationType.FPM;

        #endregion
    }
}
