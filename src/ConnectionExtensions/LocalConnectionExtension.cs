/*
 * Describes the local connection type to the host through a MEF export. Its metadata is fixed: a
 * resource caption, Excel only, display order 105, visible, and no provider name or capabilities.
 * Every factory getter or method builds a new object on each call: the editor control, an empty
 * user connection, a descriptor tied to this extension's UniqueID and PersistencePrefix, and an
 * ODBOConnection.
 */
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.Connection.Extensibility;
using FPMXLClient.Forms.Controls.Connection;
using FPMXLClient.RibbonUtilies;
using System;
using System.ComponentModel.Composition;
using System.Windows.Forms;

namespace FPMXLClient.ConnectionExtensions
{
    /// <summary>
    /// The Export attribute lets MEF composition find this class as an IConnectionExtension without
    /// explicit registration.
    /// </summary>
    [Export(typeof(IConnectionExtension))]
    internal class LocalConnectionExtension : IConnectionExtension, IEpmExtensibility
    {
        public string Caption
        {
            get
            {
                return Common.Properties.Resources.LocalConnectionExtensionCaption;
            }
        }

        public string Description
        {
            get
            {
                return string.Empty;
            }
        }

        public CompatibleOfficeApplicationType Type
        {
            get
            {
                return CompatibleOfficeApplicationType.EXCEL;
            }
        }

        public int DisplayOrder
        {
            get
            {
                return 105;
            }
        }

        public bool Visible
        {
            get
            {
                return true;
            }
        }

        public ConnectionClass[] HiddenConnections
        {
            get
            {
                // Null, not an empty array, stands for no hidden connection classes.
                return null;
            }
        }

        public string ProviderName
        {
            get
            {
                return string.Empty;
            }
        }

        public ProviderCapability[] ProviderCapabilities
        {
            get
            {
                return new ProviderCapability[0];
            }
        }

        public ConnectionEditorUserControl GetEditorInstance(Form parent)
        {
            return new CreateEditLocalConnectionUC(parent);
        }

        public IUserConnection UserConnectionInstance
        {
            get
            {
                // Returns a blank local user connection, with an empty name and a null CubeInfo,
                // each time it is read.
                return new LocalUserConnection("", (CubeInfo)null);
            }
        }

        public IUserConnection BuildUserConnectionFromDescriptor(ConnectionDescriptor connDesc)
        {
            // The cast throws InvalidCastException when connDesc is a descriptor of another type;
            // a null descriptor passes through to the LocalUserConnection constructor.
            return new LocalUserConnection((LocalConnectionDescriptor)((object)connDesc));
        }

        public ConnectionDescriptor ConnectionDescriptorInstance
        {
            get
            {
                // Passes this extension's own identifier and persistence prefix, so descriptors
                // created here match the values the extension reports.
                return new LocalConnectionDescriptor(this.UniqueID, this.PersistencePrefix);
            }
        }

        public ConnectionClass ConnectionType
        {
            get
            {
                return ConnectionClass.LOCAL;
            }
        }

        public string UniqueID
        {
            get
            {
                return "{3D9D8629-4D7B-44e6-9FE1-25810B12C03C}";
            }
        }

        public IConnection ConnectionInstance
        {
            get
            {
                return new ODBOConnection();
            }
        }

        public string PersistencePrefix
        {
            get
            {
                return "_FPM_LOCAL_";
            }
        }
    }
}
