/*
 * Registers, through a MEF export, a hidden SAPBW-class connection extension that supplies Firefly
 * connections, descriptors and editors. Each factory property builds a new object on every read,
 * so each caller gets its own instance.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Forms;
using FPMXLClient;
using FPMXLClient.Common;
using FPMXLClient.Common.Connection;
using FPMXLClient.Common.Properties;
using FPMXLClient.Connection;
using FPMXLClient.Connection.Extensibility;
using FPMXLClient.Forms.Controls.Connection;
using FPMXLClient.RibbonUtilies;

namespace FPMXLClient.ConnectionExtensions
{
    [Export(typeof(IConnectionExtension))]
    public class FireflyConnectionExtensionHana : IConnectionExtension, IEpmExtensibility
    {
        public string UniqueID => "{30F1A55B-4C47-44C7-A6A9-6C73599A425B}";

        public string PersistencePrefix => "_FIREFLY_HANA_";

        public ConnectionClass ConnectionType => ConnectionClass.SAPBW;

        public string ProviderName => string.Empty;

        public ProviderCapability[] ProviderCapabilities => new ProviderCapability[] { };

        public int DisplayOrder => 106;

        public bool Visible => false;

        public ConnectionClass[] HiddenConnections => null;

        public IUserConnection UserConnectionInstance => new FireflyUserConnection();

        /// <summary>
        /// The descriptor must be a FireflyConnectionDescriptor; any other type fails the cast with
        /// an InvalidCastException.
        /// </summary>
        public IUserConnection BuildUserConnectionFromDescriptor(ConnectionDescriptor connDesc)
        {
            return new FireflyUserConnection((FireflyConnectionDescriptor)connDesc);
        }

        /// <summary>
        /// The descriptor carries this extension's ID and persistence prefix, which ties saved
        /// connections back to it.
        /// </summary>
        public ConnectionDescriptor ConnectionDescriptorInstance => new FireflyConnectionDescriptorHana(UniqueID, PersistencePrefix);

        public ConnectionEditorUserControl GetEditorInstance(Form parent)
        {
            // The editor is opened for the SAPBW class, matching ConnectionType.
            return new CreateEditFireflyConnectionUC(parent, ConnectionClass.SAPBW);
        }

        public IConnection ConnectionInstance => new FireflyConnection(true);

        public string Caption => Resources.FireflyHanaConnectionExtensionCaption;

        public string Description => string.Empty;

        public CompatibleOfficeApplicationType Type => CompatibleOfficeApplicationType.XLAM;
    }
}
