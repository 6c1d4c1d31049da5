/*
 * Lets the user create or edit a local OLAP data source and saves it as an .oqy connection file
 * built from an embedded template. The provider list holds three built-in entries plus any
 * installed OLE DB providers that pass IsSupported. Running the configuration dialog for the
 * chosen provider yields the connection, connection string and cube list, and picking a cube sets
 * _cubeName and proposes a file name. In edit mode Init reads the stored cube info and Reconnect
 * replays it through the same fields. Big-volume and navigation-attribute state is shared with the
 * parent CreateEditConnectionDialog, and UpdateUserConnection writes the file from the collected
 * fields.
 */
namespace FPMXLClient.Forms.Controls.Connection
{
    using FPMXLClient;
    using FPMXLClient.Actions.Data;
    using FPMXLClient.Common;
    using FPMXLClient.Connection;
    using FPMXLClient.Connection.Extensibility;
    using FPMXLClient.Context;
    using FPMXLClient.DataManager.Data;
    using FPMXLClient.Forms.Connection;
    using FPMXLClient.Logging;
    using FPMXLClient.Migration;
    using FPMXLClient.OlapUtilities;
    using FPMXLClient.Persistence;
    using FPMXLClient.ReportManagement;
    using HierarchyUsage = FPMXLClient.ReportManagement.HierarchyUsage;
    using FPMXLClient.RibbonUtilies;
    using FPMXLClient.UILayer.Classes;
    using FPMXLClient.Utils;
    using FPMXLClient.XLServices.Data;
    using log4net;
    using Microsoft.CSharp;
    using Microsoft.Win32;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Data.OleDb;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Text.RegularExpressions;
    using System.Web;
    using System.Windows.Forms;
    using System.Xml.Serialization;
    using WPFUILayer.View.Factories;
    using Application = System.Windows.Forms.Application;
    using CancelEventArgs = System.ComponentModel.CancelEventArgs;
    using Properties = FPMXLClient.Common.Properties;

    public class CreateEditLocalConnectionUC : ConnectionEditorUserControl
    {
        /// <summary>
        /// Marker in cube keys. FillCubesList hides keys that contain it, SetCubeName builds
        /// "X/!!OX" from "$X" when navigation attributes are on, and GetBaseCubeName turns that
        /// form back into "$X".
        /// </summary>
        private const string DefaultQuerySeparator = "/!!O";

        /// <summary>
        /// Connection configuration dialog for the current provider. It is reused while the
        /// provider name and load-balancing flag stay the same, and set to null when the provider
        /// changes so the next configuration starts over.
        /// </summary>
        private NewConnectionConfiguration _cnxConfig;

        /// <summary>
        /// Raw key/value cube list from the last configuration. Only keys without the separator
        /// reach the combo box.
        /// </summary>
        private List<StringComposition> _cubeList;

        /// <summary>
        /// Cube name that is written to the file. It is either the selected cube key or, with
        /// navigation attributes, the "X/!!OX" form built by SetCubeName.
        /// </summary>
        private string _cubeName;

        /// <summary>
        /// When true, selecting a cube no longer overwrites the data source name. It is set by a
        /// key press in the name box or by Reconnect, and cleared when the provider changes.
        /// </summary>
        private bool _keepUserTypedConnectionName;

        /// <summary>
        /// Provider the connection is built for. The provider combo handler and Reconnect both
        /// reassign it.
        /// </summary>
        private ProviderInfo _provider;

        /// <summary>
        /// Set once FillSupportedProvidersList succeeds, so Init does not enumerate providers
        /// again.
        /// </summary>
        private bool _providersLoaded;

        private System.Windows.Forms.ComboBox cbxCubes;

        private System.Windows.Forms.ComboBox cbxProvider;

        private System.Windows.Forms.Button btnConnectionConfiguration;

        private System.Windows.Forms.Label lblProvider;

        private System.Windows.Forms.TextBox txtUserDataSourceName;

        private System.Windows.Forms.Label lblDataSourceName;

        private System.Windows.Forms.Label lblConnectionConfiguration;

        private System.Windows.Forms.Label lblCube;

        private IContainer components;

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

        private System.Windows.Forms.CheckBox checkboxUseNavigationAttribute;

        private System.Windows.Forms.Button btn_ChooseHierarchiesToLoadMembers;

        private System.Windows.Forms.TextBox tb_hierarchiesToLoadMembers;

        private System.Windows.Forms.Label lb_chooseHierarchiesToLoadMembers;

        private System.Windows.Forms.Label lb_chooseHierarchiesToLoadMembersAndProperties;

        private System.Windows.Forms.TextBox tb_hierarchiesToLoadMembersAndProperties;

        private System.Windows.Forms.Button btn_ChooseHierarchiesToLoadMembersAndProperties;

        private System.Windows.Forms.TextBox portalTextBox;

        private System.Windows.Forms.Label portalLabel;

        /// <summary>
        /// With PreserveSig false, a failing HRESULT is raised as an exception instead of being
        /// returned.
        /// </summary>
        [DllImport("ole32.dll", CharSet = CharSet.Unicode, PreserveSig = false)]
        private static extern string ProgIDFromCLSID([In] ref Guid clsid);

        public string CnxString { get; set; }

        public EPMProviderAuthenticationMethod EPMProviderAuthenticationMethod { get; set; }

        public XMLATargetApplicationType XMLATargetApplication { get; set; }

        /// <summary>
        /// Can hold the navigation-attribute form, so SetSelectedCube compares through
        /// GetBaseCubeName.
        /// </summary>
        public string CubeName
        {
            get
            {
                return this._cubeName;
            }

            set
            {
                this._cubeName = value;
            }
        }

        public string DataBaseName { get; set; }

        public string InitialCatalog { get; set; }

        public ProviderInfo ProviderInfo
        {
            get
            {
                return this._provider;
            }

            set
            {
                // Setting SelectedItem raises cbxProvider_SelectedIndexChanged, which sets
                // _provider to the combo item. The assignment below then replaces it with the
                // value passed in.
                if (this.cbxProvider.Items.Count > 0)
                {
                    foreach (object item in this.cbxProvider.Items)
                    {
                        ProviderInfo oItem = item as ProviderInfo;
                        // Matches on a case-insensitive name and the load-balancing flag, because
                        // the plain and load-balanced entries must be told apart.
                        if (oItem.ProviderName.ToUpper() == value.ProviderName.ToUpper() && value.IsLoadBalancing == oItem.IsLoadBalancing)
                        {
                            this.cbxProvider.SelectedItem = item;
                            break;
                        }
                    }
                }

                this._provider = value;
            }
        }

        public string ServerName { get; set; }

        public string UserConnectionName { get; set; }

        public CreateEditLocalConnectionUC()
            : this(null)
        {
        }

        public CreateEditLocalConnectionUC(Form parent)
        {
            this.InitializeComponent();

            // Parent is set before Init runs, so Init can read the dialog's big-volume mode.
            this.Parent = parent;

            this.lb_chooseHierarchiesToLoadMembers.Text = Properties.AdditionalResources.SelectHierarchyListToLoadMembers;

            this.lb_chooseHierarchiesToLoadMembersAndProperties.Text = Properties.AdditionalResources.SelectHierarchyListToLoadMembersAndProperties;

            if (this.Parent is CreateEditConnectionDialog && this.Parent != null)
            {
                (this.Parent as CreateEditConnectionDialog).isBigVolume.CheckedChanged += this.isBigVolume_CheckedChanged;
            }

            // Passing null leaves the edit branch of Init unused. Editing an existing source needs
            // a second Init call with the connection.
            this.Init(null);
        }

        /// <summary>
        /// Runs for a new and an existing connection. With a descriptor, it reads the stored cube
        /// info and restores the provider, cube, navigation flag, hierarchy lists and portal. If
        /// the cube info is null or reading it throws, it returns early and skips the cube handler
        /// subscription at the end.
        /// </summary>
        public override void Init(IUserConnection userConnection)
        {
            if (this.DesignMode)
            {
                return;
            }

            base.Init(userConnection);

            // Enumerating OLE DB providers is slow and shows a loading box, so it runs only once
            // per control.
            if (!this._providersLoaded && !this.DesignMode)
            {
                this.FillSupportedProvidersList();
            }
            
            this.Load += this.CreateNewConnectionDialog_Load;
            this.txtUserDataSourceName.KeyPress += this.txtUserDataSourceName_KeyPress;
            this.txtUserDataSourceName.MaxLength = 255;

            if (this.Parent is CreateEditConnectionDialog && this.Parent != null)
            {
                // The hierarchy and portal fields are shown only in big-volume mode for the
                // generic BAPI provider.
                this.HideOrShowBigVolumeSpecificGraphicalControl((this.Parent as CreateEditConnectionDialog).IsBigVolumeMode);
            }

            if (this.UserConnection != null && this.UserConnection.ConnectionDescriptor != null)
            {
                CubeInfo ci;
                string shortFileName = string.Empty;
                // Stored as the current name so ButtonOk_Click can see whether the user renamed
                // the source.
                this.UserConnectionName = ((UserConnection)(this.UserConnection as LocalUserConnection)).Name;

                try
                {
                    ci = ((LocalConnectionDescriptor)userConnection.ConnectionDescriptor).GetCubeInfo();
                    if (ci == null)
                    {
                        return;
                    }
                }
                catch (Exception ex)
                {
                    LogTraceHelper.Error(LoggingCategory.Connection, Properties.Resources.CreateConnection_FileEditError + shortFileName + "\n" + ex.Message);
                    return;
                }

                this.CubeName = ci.CubeName;
                // Reconnect sets _keepUserTypedConnectionName, so the cube selection it triggers
                // keeps the stored name instead of proposing a new one.
                this.Reconnect(ci);
                // A stored name containing the separator means it was saved with navigation
                // attributes on.
                this.checkboxUseNavigationAttribute.Checked = ci.CubeName.Contains(DefaultQuerySeparator);
                this.tb_hierarchiesToLoadMembers.Text = ci.HierarchiesForMembersToLoad;
                this.tb_hierarchiesToLoadMembersAndProperties.Text = ci.HierarchiesForPropertiesAndMemberToLoad;
                string portalLink = ci.SapPortalString.ConnectionString;
                // The "URL=" prefix is removed case-insensitively for display, and SapPortalString
                // adds it back when saving. For example, "url=portal" is shown as "portal" and
                // saved as "URL=portal".
                this.portalTextBox.Text = Regex.Replace(portalLink, "URL=", "", RegexOptions.IgnoreCase);

            }

            this.cbxCubes.SelectedIndexChanged += this.cbxCubes_SelectedIndexChanged;
        }

        private void isBigVolume_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox oSender = sender as CheckBox;
            if (oSender == null)
            {
                return;
            }

            this.HideOrShowBigVolumeSpecificGraphicalControl(oSender.Checked);
        }

        /// <summary>
        /// Controls shown only when big volume is on and the provider is Generic_BAPIProviderInfo
        /// or a type derived from it. Every other case hides them all, including when no provider
        /// is set.
        /// </summary>
        private void HideOrShowBigVolumeSpecificGraphicalControl(bool bigVolumeChecked)
        {
            if (bigVolumeChecked && this.ProviderInfo != null && this.ProviderInfo is Generic_BAPIProviderInfo)
            {
                this.tb_hierarchiesToLoadMembers.Visible = true;
                this.btn_ChooseHierarchiesToLoadMembers.Visible = true;
                this.tb_hierarchiesToLoadMembersAndProperties.Visible = true;
                this.btn_ChooseHierarchiesToLoadMembersAndProperties.Visible = true;
                this.lb_chooseHierarchiesToLoadMembers.Visible = true;
                this.lb_chooseHierarchiesToLoadMembersAndProperties.Visible = true;
                this.portalLabel.Visible = true;
                this.portalTextBox.Visible = true;

                return;
            }

            this.tb_hierarchiesToLoadMembers.Visible = false;
            this.btn_ChooseHierarchiesToLoadMembers.Visible = false;
            this.tb_hierarchiesToLoadMembersAndProperties.Visible = false;
            this.btn_ChooseHierarchiesToLoadMembersAndProperties.Visible = false;
            this.lb_chooseHierarchiesToLoadMembers.Visible = false;
            this.lb_chooseHierarchiesToLoadMembersAndProperties.Visible = false;
            this.portalLabel.Visible = false;
            this.portalTextBox.Visible = false;
        }

        /// <summary>
        /// Restores an edited connection from its cube info. It parses the stored connection
        /// string, works out the provider and load balancing, reconnects through the configuration
        /// object, and on success selects the matching provider and fills the cube list.
        /// </summary>
        public void Reconnect(CubeInfo cubeInfo)
        {
            OleDbConnectionStringBuilder oConBuilder = new OleDbConnectionStringBuilder(cubeInfo.ConnectionString.GetConnectionString());
            this._keepUserTypedConnectionName = true;
            this.CnxString = oConBuilder.ConnectionString;
            this.EPMProviderAuthenticationMethod = cubeInfo.EPMProviderAuthenticationMethod;
            this.XMLATargetApplication = cubeInfo.XMLATargetApplication;
            // Default used when the stored connection string names no provider.
            string provider = "XMLA_SSAS";
            bool loadBalanced = false;
            if (!string.IsNullOrEmpty(oConBuilder.Provider))
            {
                provider = oConBuilder.Provider;
                if (provider == "BAPI_Generic" && oConBuilder.ContainsKey("Logon Group") == true)
                {
                    object loadBalancedValue = oConBuilder["Logon Group"];
                    // Load balancing is on when the connection string has a "Logon Group" key with
                    // a non-null value. Only BAPI_Generic checks this.
                    loadBalanced = !(loadBalancedValue == null);

                }
            }
            
            if (this._cnxConfig == null)
            {
                // Only created when none exists yet. An existing configuration is reused with the
                // InitialCatalog set below.
                this._cnxConfig = new NewConnectionConfiguration(provider, loadBalanced);
            }

            this.DataBaseName = oConBuilder["Initial Catalog"].ToString();
            this._cnxConfig.InitialCatalog = this.DataBaseName;
            if (this._cnxConfig.Reconnect(cubeInfo))
            {
                this.Connection = this._cnxConfig.Connection;
                if (provider == "XMLA_SSAS")
                {
                    // The provider object is rebuilt from the name so that the ProviderInfo setter
                    // can find the matching combo entry by name and load-balancing flag.
                    this._provider = new SSAS_XMLAProviderInfo();
                }
                else if (provider == "BAPI_Generic" && loadBalanced != false)
                {
                    this._provider = new Generic_BAPIProviderInfo_LoadBalanced();
                }
                else
                {
                    this._provider = new ProviderInfo(provider, string.Empty);
                }

                this.ProviderInfo = this._provider;

                // FillCubesList selects the stored cube through SetSelectedCube, because CubeName
                // was set before Reconnect was called.
                this.FillCubesList();
            }

            // The name box is enabled and refilled even when reconnecting fails, so the user can
            // still rename the source.
            this.txtUserDataSourceName.Enabled = true;
            this.txtUserDataSourceName.Text = this.UserConnectionName;
        }

        public override void UpdateUserConnection()
        {
            this.ButtonOk_Click();
        }

        /// <summary>
        /// Writes the .oqy file. It picks a target folder, deletes the old file if the source was
        /// renamed, asks before overwriting, fills the template placeholders and writes the text.
        /// Cancelling the folder dialog, declining the overwrite or a write error ends without a
        /// file, and write errors are shown and logged.
        /// </summary>
        public void ButtonOk_Click()
        {
            MemoryStream oMemoryStream = new MemoryStream(Properties.InvariantResources.Oqy_Sample);
            StreamReader oReader = new StreamReader(oMemoryStream);
            List<string> lstOlapDirectories = ConnectionFileUtils.ListOfOlapDSDirectories();
            string selectedDirectory = string.Empty;
            // The first pass checks the known data source folders and clears the list. If none
            // matched, the next pass shows a folder browser, and the loop ends only with a folder
            // or a cancel.
            while (string.IsNullOrEmpty(selectedDirectory))
            {
                if (lstOlapDirectories != null && lstOlapDirectories.Count > 0)
                {
                    foreach (string folder in lstOlapDirectories)
                    {
                        // Accepts the first existing known folder under the roaming application
                        // data path that also contains "Microsoft".
                        if (folder.Contains(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)) && folder.Contains("Microsoft") && Directory.Exists(folder))
                        {
                            selectedDirectory = folder;
                            break;
                        }
                    }
                    lstOlapDirectories = null;
                }
                else
                {
                    FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
                    try
                    {
                        folderBrowserDialog.ShowNewFolderButton = true;
                        folderBrowserDialog.Description = Properties.Resources.CreateConnection_NoDefaultDataSourceFolders;
                        folderBrowserDialog.RootFolder = Environment.SpecialFolder.Desktop;
                        if (UIHelper.ShowDialog(folderBrowserDialog) == DialogResult.Cancel)
                        {
                            return;
                        }

                        selectedDirectory = folderBrowserDialog.SelectedPath;

                        // A folder the user picks is added to the saved data source folders, so
                        // later saves find it without asking.
                        var dataSourceFolders = UserPreferenceHelperBase.DataSourceFolders;
                        if (!dataSourceFolders.Contains(selectedDirectory))
                        {
                            dataSourceFolders.Add(selectedDirectory);
                            UserPreferenceHelper.SetDataSourceFolders(dataSourceFolders);
                        }
                    }
                    finally
                    {
                        if (folderBrowserDialog != null)
                        {
                            ((IDisposable) folderBrowserDialog).Dispose();
                        }
                    }

                }
            }

            // The extension is compared case-insensitively. For example, "Sales" becomes
            // "Sales.oqy", and "Sales.OQY" is kept as it is.
            string connectionFileName = Path.Combine(selectedDirectory, this.UserConnectionName);
            if (!connectionFileName.ToLower().EndsWith(".oqy"))
            {
                connectionFileName = connectionFileName + ".oqy";
            }
            if (this.UserConnection != null && this.UserConnection.ConnectionDescriptor != null) 
            {
                var initialUserConnectionName = ((UserConnection)(this.UserConnection as LocalUserConnection)).Name;
                // A rename removes the previous file from the same folder, so the old and new
                // names do not both remain. A failed delete is only logged, and saving goes on.
                if (!string.IsNullOrEmpty(initialUserConnectionName) && initialUserConnectionName != this.UserConnectionName)
                {
                    string initialConnectionFileName = Path.Combine(selectedDirectory, initialUserConnectionName);
                    if (!initialConnectionFileName.ToLower().EndsWith(".oqy"))
                    {
                        initialConnectionFileName = initialConnectionFileName + ".oqy";
                    }
                    if (File.Exists(initialConnectionFileName))
                    {
                        try
                        {
                            File.Delete(initialConnectionFileName);
                        }
                        catch (Exception e)
                        {
                            Logger.Warn(LoggingCategory.Connection, e);
                        }
                    }
                }

                ((UserConnection)(LocalUserConnection)this.UserConnection).Name = this.UserConnectionName;
                ((UserConnection)(LocalUserConnection)this.UserConnection).ConnectionDescriptor.SetProperty(ConnectionProperty.Name, UserConnectionName);
            }

            if (File.Exists(connectionFileName) && MessageBoxControler.Show(Properties.Resources.CreateConnection_AskOverwriteExisting, "", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
            {
                return;
            }
            string text = base.VolumeMode ? "true" : "false";
            string useNavigationAttributePart = base.UseNavigationAttribute
                                                    ? "true"
                                                    : "false";
            string sapPortalParams = this.SapPortalString;

            // Each placeholder in the embedded template is replaced by the value from this control
            // and from the base class modes, written as "true" or "false".
            string strOQYContent = oReader.ReadToEnd().Replace("<connection_string>", this.CnxString).Replace("<cube_name>", this.CubeName).Replace("<authentication_method>", this.EPMProviderAuthenticationMethod.ToString()).Replace("<big_volume_mode>", text)
                .Replace("<UseNavigationAttribute>", useNavigationAttributePart)
                .Replace("<sap_portal_parameters>", sapPortalParams);
            if (this.XMLATargetApplication != XMLATargetApplicationType.Default)
            {
                strOQYContent = strOQYContent.Replace("<xmla_target_application>", this.XMLATargetApplication.ToString());
            }
            else
            {
                // For the default target application the whole key and placeholder are removed, so
                // the file carries no such setting.
                strOQYContent = strOQYContent.Replace("XMLATargetApplication=<xmla_target_application>", string.Empty);
            }
            //we add those connection params only in big volume case
            if (base.VolumeMode)
            {
                strOQYContent = strOQYContent.Replace("<hierarchies_for_members_to_load>", this.tb_hierarchiesToLoadMembers.Text)
                                             .Replace("<hierarchies_for_properties_and_members_to_load>", this.tb_hierarchiesToLoadMembersAndProperties.Text);
            }
            else
            {
                // Outside big-volume mode the hierarchy keys are removed together with their
                // placeholders. The hierarchy text boxes are then ignored even if they hold a
                // value.
                strOQYContent = strOQYContent.Replace("HierarchiesForMembersToLoad=<hierarchies_for_members_to_load>", string.Empty)
                                             .Replace("HierarchiesForPropertiesAndMembersToLoad=<hierarchies_for_properties_and_members_to_load>", string.Empty);
            }

            try
            {
                File.WriteAllText(connectionFileName, strOQYContent); //Creating OQY File
            }
            catch (Exception ex)
            {
                MessageBoxControler.Show(Properties.Resources.CreateConnection_FileCreationError + ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                LogTraceHelper.Error(LoggingCategory.Connection, Properties.Resources.CreateConnection_FileCreationError + ex.Message);
                return;
            }
        }
        

        /// <summary>
        /// Only real typing raises KeyPress. Text set in code does not, so proposed names leave the
        /// flag unchanged.
        /// </summary>
        private void txtUserDataSourceName_KeyPress(object sender, KeyPressEventArgs e)
        {
            this._keepUserTypedConnectionName = true;
        }

        private void CreateNewConnectionDialog_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Builds the provider list. The three built-in entries always come first, then come
        /// installed OLE DB providers whose SOURCES_TYPE is "3", whose CLSID maps to a ProgID and
        /// that IsSupported accepts. Selecting index 0 raises the provider handler. The loading box
        /// is hidden even if enumeration throws.
        /// </summary>
        public void FillSupportedProvidersList()
        {
            try
            {
                // Lets pending window messages run before the loading box is shown.
                Application.DoEvents();
                FPMXLClient.UILayer.UI.LoadBox.Show(Properties.Resources.IDS_LOADING_PROVIDERS);

                OleDbEnumerator providersEnumerator = new OleDbEnumerator();

                List<ProviderInfo> lstProviders = new List<ProviderInfo>();
                lstProviders.Add(new SSAS_XMLAProviderInfo());
                lstProviders.Add(new Generic_BAPIProviderInfo());
                lstProviders.Add(new Generic_BAPIProviderInfo_LoadBalanced());

                DataTable eleTable = providersEnumerator.GetElements();
                if (eleTable != null && eleTable.Rows != null && eleTable.Rows.Count > 0)
                {
                    foreach (DataRow dataRow in providersEnumerator.GetElements().Rows)
                    {
                        object type = dataRow["SOURCES_TYPE"];
                        if (type != null && type.ToString() == "3")
                        {
                            Guid guid = new Guid(dataRow["SOURCES_PARSENAME"].ToString());
                            // ProgIDFromCLSID throws when the CLSID is not registered, which
                            // aborts the whole fill.
                            string progID = ProgIDFromCLSID(ref guid);
                            string description = dataRow["SOURCES_DESCRIPTION"].ToString();
                            if (!string.IsNullOrEmpty(progID))
                            {
                                var pi = new ProviderInfo(progID, description);

                                if (pi.IsSupported())
                                {
                                    lstProviders.Add(pi);
                                }
                            }
                        }
                    }
                }
                this.cbxProvider.DataSource = lstProviders;
                this.cbxProvider.SelectedIndex = 0;
                this._providersLoaded = true;
            }
            finally
            {
                FPMXLClient.UILayer.UI.LoadBox.Hide();
            }
        }
        
        /// <summary>
        /// Runs on every provider change. Despite its name, previousProvider holds the item now
        /// selected. The handler updates the parent's big-volume and navigation settings, copies
        /// the old _provider to compare names, and clears the configuration, cubes and name when
        /// the name differs.
        /// </summary>
        private void cbxProvider_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The configuration button can be used only while a provider is selected.
            btnConnectionConfiguration.Enabled = cbxProvider.Items != null && cbxProvider.SelectedItem != null && cbxProvider.SelectedIndex >= 0;
            var previousProvider = this.cbxProvider.SelectedItem as ProviderInfo;
            this.checkboxUseNavigationAttribute.Visible = false;
            var dialog = this.ParentForm as CreateEditConnectionDialog;
            bool? useNavigationAttribute = default(bool?);
            var notBigVolumeMandatory = true;
            if (dialog != null)
            {
                // Only BAPI_Generic shows the navigation checkbox. It passes true for the
                // navigation attribute and false for notBigVolumeMandatory, while every other
                // provider passes null and true.
                if (previousProvider != null && previousProvider.ProviderName == "BAPI_Generic")
                {
                    this.checkboxUseNavigationAttribute.Visible = true;
                    useNavigationAttribute = true;
                    notBigVolumeMandatory = false;
                }
                dialog.SetBigVolumeCheckBox(useNavigationAttribute, notBigVolumeMandatory, true);
            }

            ProviderInfo selectedProvider = null;
            if (this._provider != null)
            {
                // A copy of the old provider, taken before _provider is replaced just below.
                selectedProvider = new ProviderInfo(this._provider.ProviderName, this._provider.Description);
            }

            if (this.cbxProvider.SelectedItem != null)
            {
                this._provider = previousProvider;
            }

            // The names are compared case-insensitively and without the load-balancing flag, so
            // switching between two entries with the same name keeps the current configuration and
            // cubes.
            if (selectedProvider != null && this._provider.ProviderName.ToUpper() != selectedProvider.ProviderName.ToUpper())
            {
                this._cnxConfig = null;
                this.cbxCubes.Items.Clear();
                this.cbxCubes.Enabled = false;
                this.txtUserDataSourceName.Text = string.Empty;
                this.txtUserDataSourceName.Enabled = false;
                this._keepUserTypedConnectionName = false;
            }

            if (dialog != null)
            {
                this.HideOrShowBigVolumeSpecificGraphicalControl(dialog.IsBigVolumeMode);
            }
        }

        /// <summary>
        /// Copies the checkbox state to the parent dialog and rebuilds _cubeName, so the navigation
        /// form of the cube name follows the checkbox.
        /// </summary>
        private void checkboxUseNavigationAttribute_CheckedChanged(object sender, EventArgs e)
        {
            var dialog = this.ParentForm as CreateEditConnectionDialog;
            if (null == dialog)
                return;

            dialog.SetUseNavigationAttribute(this.checkboxUseNavigationAttribute.Checked);
            this.SetCubeName();

        }

        /// <summary>
        /// Portal text with "URL=" added in front when it is missing. For example, "host" becomes
        /// "URL=host". Empty text and text already containing "URL=" in any case are returned
        /// unchanged.
        /// </summary>
        private string SapPortalString
        {
            get
            {
                if (!string.IsNullOrEmpty(this.portalTextBox.Text) && !this.portalTextBox.Text.ToUpper().Contains("URL="))
                {
                    return "URL=" + this.portalTextBox.Text;
                }

                return this.portalTextBox.Text;
            }
        }

        /// <summary>
        /// Opens the connection dialog for the selected provider. Connection is copied even on
        /// cancel, because the dialog may have changed it. On OK, the string, catalog, server,
        /// authentication and target application are taken over and the cube list is reloaded.
        /// </summary>
        private void btnConnectionConfiguration_Click(object sender, EventArgs e)
        {
            var providerInfo = this.cbxProvider.SelectedItem as ProviderInfo;
            this.EnsureNewConnectionConfigurationIsInitialized(providerInfo);

            DialogResult result = UIHelper.ShowDialog(_cnxConfig);
            this.Connection = this._cnxConfig.Connection;

            if (result == DialogResult.Cancel)
            {
                return;
            }

            this.CnxString = _cnxConfig.CnxString;
            this.DataBaseName = _cnxConfig.InitialCatalog;
            this.ServerName = _cnxConfig.ServerName;
            this.Connection = this._cnxConfig.Connection;
            this.EPMProviderAuthenticationMethod = this._cnxConfig.EPMProviderAuthenticationMethod;
            this.XMLATargetApplication = this._cnxConfig.XMLATargetApplication;
            this.FillCubesList();

            // The name can be edited only when cubes were found.
            this.txtUserDataSourceName.Enabled = this.cbxCubes.Enabled;
        }

        /// <summary>
        /// Releases the session held in the connection's credentials when the control's window is
        /// destroyed, before the base class handles it.
        /// </summary>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            if (this.Connection != null)
            {
                Credentials credentials = this.Connection.GetCredentials();
                if (credentials != null && !string.IsNullOrEmpty(credentials.BOESession))
                {
                    SSOSecurityTokenProvider.ReleaseBoeSession(credentials.BOESession);
                }
            }

            base.OnHandleDestroyed(e);
        }

        /// <summary>
        /// Sets the cube name, enables OK only while a cube is selected, and proposes "server
        /// database cube" unless the user has typed a name. For example, "srv", "db" and "$ABC"
        /// give "srv db  ABC", because the "$" becomes a space.
        /// </summary>
        private void cbxCubes_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.SetCubeName();

            base.OnButtonOkEnabledChange(this.cbxCubes.SelectedItem != null);
            if (base.ButtonOkEnabled && !this._keepUserTypedConnectionName)
            {
                this.txtUserDataSourceName.Text = this.ServerName + " " + this.DataBaseName + " " + RemoveInvalidCharactersFromFileName(this._cubeName);
            }
        }
        /// <summary>
        /// Rebuilds _cubeName from the selected cube. With navigation on, a "$" key is turned into
        /// the doubled form: "$ABC" becomes "ABC/!!OABC". Without a selection the result is empty.
        /// </summary>
        private void SetCubeName()
        {
            this._cubeName = string.Empty;
            if (this.cbxCubes.SelectedItem != null)
            {
                this._cubeName = ((CubeItem)this.cbxCubes.SelectedItem).CubeName;//cube_key
                if (this.checkboxUseNavigationAttribute.Checked && this._cubeName[0] == '$')
                {
                    this._cubeName = this._cubeName.Substring(1);
                    this._cubeName = this._cubeName + DefaultQuerySeparator + this._cubeName;
                }
            }
        }

        /// <summary>
        /// Reuses the configuration only when the provider name and load-balancing flag both match,
        /// and then rewinds it to its first page. Otherwise a new one is built. The current portal
        /// string is copied in on every call.
        /// </summary>
        private void EnsureNewConnectionConfigurationIsInitialized(ProviderInfo providerInfo)
        {
            string providerName = providerInfo.ProviderName;
            if (this._cnxConfig == null || this._cnxConfig.ProviderName != providerName || providerInfo.IsLoadBalancing != this._cnxConfig.LoadBalancing)
            {
                this._cnxConfig = new NewConnectionConfiguration(providerName, providerInfo.IsLoadBalancing);
            }
            else
            {
                this._cnxConfig.TurnToFirstPage();
            }
            this._cnxConfig.SapPortal = SapPortalString;
        }

        /// <summary>
        /// Assigning the cleaned text raises TextChanged again. The second pass gives the same
        /// string and the text box raises no further event, so the recursion stops after one step.
        /// </summary>
        private void txtUserDataSourceName_TextChanged(object sender, EventArgs e)
        {
            string fileName = RemoveInvalidCharactersFromFileName(this.txtUserDataSourceName.Text);
            this.txtUserDataSourceName.Text = fileName;
            this.UserConnectionName = fileName;
            base.OnButtonOkEnabledChange(true );
        }

        /// <summary>
        /// Fills the cube combo from the configuration's cube list. Keys containing the separator
        /// are left out, and the rest are sorted by CubeItem's own ordering. The combo is enabled
        /// only when it has items, and the stored cube is then selected. A missing configuration or
        /// cube list leaves the combo empty.
        /// </summary>
        private void FillCubesList()
        {
            this.cbxCubes.Items.Clear();
            var cnxConfig = this._cnxConfig;
            if (cnxConfig == null || cnxConfig.Cubes == null)
            {
                return;
            }
            this._cubeList = cnxConfig.Cubes;

            var cubeItems = new List<CubeItem>();
            if (this._cubeList != null)
            {
                foreach (var cube in this._cubeList)
                {
                    if (!cube.key.Contains(DefaultQuerySeparator))
                    {
                        cubeItems.Add(new CubeItem(cube.key, cube.value));
                    }
                }
            }
            cubeItems.Sort();
            this.cbxCubes.Items.AddRange(cubeItems.ToArray());
            this.cbxCubes.Enabled = this.cbxCubes.Items.Count > 0;
            this.SetSelectedCube();
        }

        /// <summary>
        /// With no stored name the first cube is selected. Otherwise the item equal to the base
        /// name of CubeName is selected, so a stored "ABC/!!OABC" finds the item "$ABC". Without a
        /// match the selection stays empty.
        /// </summary>
        private void SetSelectedCube()
        {
            if (this.cbxCubes.Items.Count > 0 && string.IsNullOrEmpty(this.CubeName))
            {
                this.cbxCubes.SelectedIndex = 0;
                return;
            }
            for (int i = 0; i < this.cbxCubes.Items.Count; i++)
            {
                CubeItem item = this.cbxCubes.Items[i] as CubeItem;
                if (item != null && GetBaseCubeName(CubeName) == item.CubeName)
                {
                    this.cbxCubes.SelectedItem = this.cbxCubes.Items[i];
                    return;
                }
            }
        }

        /// <summary>
        /// Each of \ / $ * &lt; &gt; ? and the double quote becomes a space. Other characters pass
        /// through unchanged.
        /// </summary>
        private string RemoveInvalidCharactersFromFileName(string name)
        {
            return name.Replace("\\", " ").Replace("/", " ").Replace("$", " ").Replace("*", " ").Replace("<", " ").Replace(">", " ").Replace("?", " ").Replace("\"", " ");
        }

        /// <summary>
        /// Reverses the navigation form built by SetCubeName: "ABC/!!OABC" becomes "$ABC". Names
        /// without the separator, as well as null or empty ones, are returned unchanged.
        /// </summary>
        internal static string GetBaseCubeName(string cubeName)
        {
            if (string.IsNullOrEmpty(cubeName))
            {
                return cubeName;
            }

            string baseCubeName = cubeName;
            if (cubeName.Contains(DefaultQuerySeparator))
            {
                baseCubeName = "$" + cubeName.Split(new[] {DefaultQuerySeparator}, StringSplitOptions.None)[0];
            }

            return baseCubeName;
        }

        /// <summary>
        /// Opens the multi-select hierarchy picker on the current connection and stores the chosen
        /// IDs joined by "||". For example, picking "A" and "B" gives "A||B". An empty result
        /// leaves the text box unchanged.
        /// </summary>
        private void btn_ChooseHierarchiesToLoadMembers_Click(object sender, EventArgs e)
        {

            if (!this.LoadHierarchiesForConnectionIfNeeded())
                return;

            var result = DimensionPickerFactory.ShowDialogMultiSelect(this.Connection, string.Empty, string.Empty, "Multi Hierarchies Picker", HierarchyUsage.All, "Multi Hierarchies Picker");

            if (result.IsNullOrEmpty())
                return;

            var preselectedHierarchyUniqueIDs = string.Join("||", result.Select((d) => d.Element.ID).ToArray());

            this.tb_hierarchiesToLoadMembers.Text = preselectedHierarchyUniqueIDs;
        }

        /// <summary>
        /// Same as the members picker, but it fills the members-and-properties list and uses
        /// resource titles.
        /// </summary>
        private void btn_ChooseHierarchiesToLoadMembersAndProperties_Click(object sender, EventArgs e)
        {

            if (!this.LoadHierarchiesForConnectionIfNeeded())
                return;

            var result = DimensionPickerFactory.ShowDialogMultiSelect(this.Connection, string.Empty, string.Empty, Properties.AdditionalResources.MultiHierarchiesPickerDescription, HierarchyUsage.All, Properties.AdditionalResources.MultiHierarchiesPickerTitle);

            if (result.IsNullOrEmpty())
                return;

            var preselectedHierarchyUniqueIDs = string.Join("||", result.Select((d) => d.Element.ID).ToArray());

            this.tb_hierarchiesToLoadMembersAndProperties.Text = preselectedHierarchyUniqueIDs;
        }

        /// <summary>
        /// Needs a connection and a selected cube, and shows a message otherwise. Metadata is
        /// loaded only when the active application differs from the cube, and the cube then becomes
        /// the active application, so repeated picks reuse the loaded hierarchies.
        /// </summary>
        private bool LoadHierarchiesForConnectionIfNeeded()
        {
            if (this.Connection == null || string.IsNullOrEmpty(this._cubeName))
            {
                MessageBoxControler.Show(Properties.AdditionalResources.CreateEditLocalConnectionSelectCubeMessage, null, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            var activeApplication = this.Connection.GetActiveApplication();

            if (activeApplication == null || activeApplication.ApplicationName != this._cubeName)
            {
                var dialog = this.ParentForm as CreateEditConnectionDialog;

                (this.Connection as ConnectionImpl).ObjectsToLoadOnDemand = new ObjectsToLoadOnDemand
                {
                    LoadDimensionInformation = true,
                    LoadHierarchyInformation = true
                };

                // Dimension and hierarchy loading is switched on first, so the load brings in what
                // the pickers list.
                this.Connection.LoadMetaData(this._cubeName, true, dialog.IsBigVolumeMode);

                this.Connection.SetActiveApplicationName(this._cubeName);
            }

            return true;
        }

        /// <summary>
        /// Disposes the designer components only when called from Dispose, not from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if ((disposing && this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout in a single table. The provider sits in rows 0–1 with the
        /// navigation checkbox in row 2, the configuration in rows 4–5, the cube in rows 6–7 and
        /// the name in rows 8–9. The hierarchy lists take rows 10–13, with their buttons in column
        /// 2, and the portal takes rows 15–16.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateEditLocalConnectionUC));
            this.cbxCubes = new System.Windows.Forms.ComboBox();
            this.cbxProvider = new System.Windows.Forms.ComboBox();
            this.btnConnectionConfiguration = new System.Windows.Forms.Button();
            this.lblProvider = new System.Windows.Forms.Label();
            this.txtUserDataSourceName = new System.Windows.Forms.TextBox();
            this.lblDataSourceName = new System.Windows.Forms.Label();
            this.lblConnectionConfiguration = new System.Windows.Forms.Label();
            this.lblCube = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tb_hierarchiesToLoadMembersAndProperties = new System.Windows.Forms.TextBox();
            this.checkboxUseNavigationAttribute = new System.Windows.Forms.CheckBox();
            this.btn_ChooseHierarchiesToLoadMembers = new System.Windows.Forms.Button();
            this.tb_hierarchiesToLoadMembers = new System.Windows.Forms.TextBox();
            this.btn_ChooseHierarchiesToLoadMembersAndProperties = new System.Windows.Forms.Button();
            this.lb_chooseHierarchiesToLoadMembers = new System.Windows.Forms.Label();
            this.lb_chooseHierarchiesToLoadMembersAndProperties = new System.Windows.Forms.Label();
            this.portalTextBox = new System.Windows.Forms.TextBox();
            this.portalLabel = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbxCubes
            // 
            resources.ApplyResources(this.cbxCubes, "cbxCubes");
            this.tableLayoutPanel1.SetColumnSpan(this.cbxCubes, 2);
            this.cbxCubes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxCubes.FormattingEnabled = true;
            this.cbxCubes.Name = "cbxCubes";
            this.cbxCubes.SelectedIndexChanged += new System.EventHandler(this.cbxCubes_SelectedIndexChanged);
            // 
            // cbxProvider
            // 
            resources.ApplyResources(this.cbxProvider, "cbxProvider");
            this.tableLayoutPanel1.SetColumnSpan(this.cbxProvider, 2);
            this.cbxProvider.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxProvider.FormattingEnabled = true;
            this.cbxProvider.Name = "cbxProvider";
            this.cbxProvider.SelectedIndexChanged += new System.EventHandler(this.cbxProvider_SelectedIndexChanged);
            // 
            // btnConnectionConfiguration
            // 
            resources.ApplyResources(this.btnConnectionConfiguration, "btnConnectionConfiguration");
            this.btnConnectionConfiguration.Name = "btnConnectionConfiguration";
            this.btnConnectionConfiguration.UseVisualStyleBackColor = true;
            this.btnConnectionConfiguration.Click += new System.EventHandler(this.btnConnectionConfiguration_Click);
            // 
            // lblProvider
            // 
            resources.ApplyResources(this.lblProvider, "lblProvider");
            this.tableLayoutPanel1.SetColumnSpan(this.lblProvider, 2);
            this.lblProvider.Name = "lblProvider";
            // 
            // txtUserDataSourceName
            // 
            resources.ApplyResources(this.txtUserDataSourceName, "txtUserDataSourceName");
            this.txtUserDataSourceName.BackColor = System.Drawing.SystemColors.Window;
            this.tableLayoutPanel1.SetColumnSpan(this.txtUserDataSourceName, 2);
            this.txtUserDataSourceName.Name = "txtUserDataSourceName";
            this.txtUserDataSourceName.TextChanged += new System.EventHandler(this.txtUserDataSourceName_TextChanged);
            // 
            // lblDataSourceName
            // 
            resources.ApplyResources(this.lblDataSourceName, "lblDataSourceName");
            this.tableLayoutPanel1.SetColumnSpan(this.lblDataSourceName, 2);
            this.lblDataSourceName.Name = "lblDataSourceName";
            // 
            // lblConnectionConfiguration
            // 
            resources.ApplyResources(this.lblConnectionConfiguration, "lblConnectionConfiguration");
            this.tableLayoutPanel1.SetColumnSpan(this.lblConnectionConfiguration, 2);
            this.lblConnectionConfiguration.Name = "lblConnectionConfiguration";
            // 
            // lblCube
            // 
            resources.ApplyResources(this.lblCube, "lblCube");
            this.tableLayoutPanel1.SetColumnSpan(this.lblCube, 2);
            this.lblCube.Name = "lblCube";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.tb_hierarchiesToLoadMembersAndProperties, 0, 13);
            this.tableLayoutPanel1.Controls.Add(this.checkboxUseNavigationAttribute, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.lblProvider, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.txtUserDataSourceName, 0, 9);
            this.tableLayoutPanel1.Controls.Add(this.cbxCubes, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.lblDataSourceName, 0, 8);
            this.tableLayoutPanel1.Controls.Add(this.cbxProvider, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnConnectionConfiguration, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.lblConnectionConfiguration, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.lblCube, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.btn_ChooseHierarchiesToLoadMembers, 2, 11);
            this.tableLayoutPanel1.Controls.Add(this.tb_hierarchiesToLoadMembers, 0, 11);
            this.tableLayoutPanel1.Controls.Add(this.btn_ChooseHierarchiesToLoadMembersAndProperties, 2, 13);
            this.tableLayoutPanel1.Controls.Add(this.lb_chooseHierarchiesToLoadMembers, 0, 10);
            this.tableLayoutPanel1.Controls.Add(this.lb_chooseHierarchiesToLoadMembersAndProperties, 0, 12);
            this.tableLayoutPanel1.Controls.Add(this.portalLabel, 0, 15);
            this.tableLayoutPanel1.Controls.Add(this.portalTextBox, 0, 16);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // tb_hierarchiesToLoadMembersAndProperties
            // 
            resources.ApplyResources(this.tb_hierarchiesToLoadMembersAndProperties, "tb_hierarchiesToLoadMembersAndProperties");
            this.tableLayoutPanel1.SetColumnSpan(this.tb_hierarchiesToLoadMembersAndProperties, 2);
            this.tb_hierarchiesToLoadMembersAndProperties.Name = "tb_hierarchiesToLoadMembersAndProperties";
            // 
            // checkboxUseNavigationAttribute
            // 
            resources.ApplyResources(this.checkboxUseNavigationAttribute, "checkboxUseNavigationAttribute");
            this.checkboxUseNavigationAttribute.Name = "checkboxUseNavigationAttribute";
            this.checkboxUseNavigationAttribute.UseVisualStyleBackColor = true;
            this.checkboxUseNavigationAttribute.CheckedChanged += new System.EventHandler(this.checkboxUseNavigationAttribute_CheckedChanged);
            // 
            // btn_ChooseHierarchiesToLoadMembers
            // 
            resources.ApplyResources(this.btn_ChooseHierarchiesToLoadMembers, "btn_ChooseHierarchiesToLoadMembers");
            this.btn_ChooseHierarchiesToLoadMembers.Name = "btn_ChooseHierarchiesToLoadMembers";
            this.btn_ChooseHierarchiesToLoadMembers.UseVisualStyleBackColor = true;
            this.btn_ChooseHierarchiesToLoadMembers.Click += new System.EventHandler(this.btn_ChooseHierarchiesToLoadMembers_Click);
            // 
            // tb_hierarchiesToLoadMembers
            // 
            resources.ApplyResources(this.tb_hierarchiesToLoadMembers, "tb_hierarchiesToLoadMembers");
            this.tableLayoutPanel1.SetColumnSpan(this.tb_hierarchiesToLoadMembers, 2);
            this.tb_hierarchiesToLoadMembers.Name = "tb_hierarchiesToLoadMembers";
            // 
            // btn_ChooseHierarchiesToLoadMembersAndProperties
            // 
            resources.ApplyResources(this.btn_ChooseHierarchiesToLoadMembersAndProperties, "btn_ChooseHierarchiesToLoadMembersAndProperties");
            this.btn_ChooseHierarchiesToLoadMembersAndProperties.Name = "btn_ChooseHierarchiesToLoadMembersAndProperties";
            this.btn_ChooseHierarchiesToLoadMembersAndProperties.UseVisualStyleBackColor = true;
            this.btn_ChooseHierarchiesToLoadMembersAndProperties.Click += new System.EventHandler(this.btn_ChooseHierarchiesToLoadMembersAndProperties_Click);
            // 
            // lb_chooseHierarchiesToLoadMembers
            // 
            resources.ApplyResources(this.lb_chooseHierarchiesToLoadMembers, "lb_chooseHierarchiesToLoadMembers");
            this.lb_chooseHierarchiesToLoadMembers.Name = "lb_chooseHierarchiesToLoadMembers";
            // 
            // lb_chooseHierarchiesToLoadMembersAndProperties
            // 
            resources.ApplyResources(this.lb_chooseHierarchiesToLoadMembersAndProperties, "lb_chooseHierarchiesToLoadMembersAndProperties");
            this.lb_chooseHierarchiesToLoadMembersAndProperties.Name = "lb_chooseHierarchiesToLoadMembersAndProperties";
            // 
            // portalTextBox
            // 
            resources.ApplyResources(this.portalTextBox, "portalTextBox");
            this.portalTextBox.Name = "portalTextBox";
            // 
            // portalLabel
            // 
            resources.ApplyResources(this.portalLabel, "portalLabel");
            this.portalLabel.Name = "portalLabel";
            // 
            // CreateEditLocalConnectionUC
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "CreateEditLocalConnectionUC";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
