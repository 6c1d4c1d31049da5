/*
 * Runs a two-page wizard that opens a multidimensional connection through an OLE DB connection
 * string. On the first page the user enters server, client, system number, language, logon group,
 * authentication method and target application; Next builds the string in the shared builder,
 * connects through a LogonController, and fills the list with database names. On the second page
 * Finish stores the chosen catalog, writes it into the connection string and collects the cube
 * names, which the caller reads through the properties. Reconnect skips the form and rebuilds the
 * same state from a stored CubeInfo. Back, or a change of authentication method, drops the
 * connection so the next click connects again.
 */
using System.Collections.Generic;
using System.Data.OleDb;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using BusinessObjects.DSWS.Session;

using FPMXLClient.BOEIntegration;
using FPMXLClient.Common;
using FPMXLClient.Common.Properties;
using FPMXLClient.Connection;
using FPMXLClient.Forms.Classes;
using FPMXLClient.Logging;
using FPMXLClient.Persistence;
using FPMXLClient.ReportManagement;
using FPMXLClient.UILayer;
using FPMXLClient.UILayer.Forms;

using Common = FPMXLClient.Common;

namespace FPMXLClient.Forms
{
    /// <summary>
    /// New connection wizard
    /// </summary>
    public partial class NewConnectionConfiguration : BaseForm
    {
        #region Fields
        /// <summary>
        /// Working connection string that every step shares. BuildODBOConnectionString replaces it;
        /// BuildConnectionDescriptor, Reconnect and Finish read from it or write to it.
        /// </summary>
        private OleDbConnectionStringBuilder _builder;
        /// <summary>
        /// Cube names from the open connection, refilled on Finish and in Reconnect.
        /// </summary>
        private List<StringComposition> _lstCubes = new List<StringComposition>();
        /// <summary>
        /// Open connection, null until a connect succeeds. ResetConnection disconnects it and sets
        /// it back to null.
        /// </summary>
        private ODBOConnection _cnx;
        private string _dataSourceName;
        /// <summary>
        /// Set once by the constructor; with provider "BAPI_Generic" it switches the first page to
        /// message server, system ID and logon group.
        /// </summary>
        protected bool _loadBalancing;
        /// <summary>
        /// Runs parallel to cbAuthenticationMethods.Items: entry i is the method shown at index i,
        /// because InitControls adds to both in the same loop.
        /// </summary>
        private  List<Common.EPMProviderAuthenticationMethod> _authenticationMethodList;
        /// <summary>
        /// Runs parallel to comboBoxTargetApplication.Items. It stays null until InitControls runs
        /// for a generic XMLA provider.
        /// </summary>
        private  List<Common.XMLATargetApplicationType> _XMLATargetApplicationList;
        #endregion

        #region Properties

        public string Client
        {
            get
            {
                return this.txtClient.Text;
            }
            set
            {
                this.txtClient.Text = value;
            }
        }

        public string LogonGroup
        {
            get
            {
                return this.txtLogonGroup.Text;
            }
            set
            {
                this.txtLogonGroup.Text = value;
            }
        }

        /// <summary>
        /// After a successful connect, empty values in this string are written as "" so Finish can
        /// find the literal Initial Catalog="" and replace it.
        /// </summary>
        public string CnxString { get; set; }

        public ODBOConnection Connection
        {
            get
            {
                return this._cnx;
            }
        }

        /// <summary>
        /// The getter recreates the list if a caller has set it to null, so readers never get null.
        /// </summary>
        public List<StringComposition> Cubes
        {
            get
            {
                if (this._lstCubes == null)
                {
                    this._lstCubes = new List<StringComposition>();
                }
                return this._lstCubes;
            }
            set
            {
                this._lstCubes = value;
            }
        }

        /// <summary>
        /// Set by cbAuthenticationMethods_SelectedIndexChanged. A value of NONE keeps Connect from
        /// opening any connection.
        /// </summary>
        public EPMProviderAuthenticationMethod EPMProviderAuthenticationMethod
        {
            get;
            set;
        }

        /// <summary>
        /// Set by comboBoxTargetApplication_SelectedIndexChanged; Connect passes it on only for
        /// generic XMLA providers.
        /// </summary>
        public XMLATargetApplicationType XMLATargetApplication
        {
            get;
            set;
        }

        /// <summary>
        /// Kept equal to txtServer.Text by txtServer_TextChanged and used as "Data Source" when the
        /// string is built from the fields.
        /// </summary>
        public string DataSourceName
        {
            get
            {
                return this._dataSourceName;
            }
            set
            {
                this._dataSourceName = value;
            }
        }

        /// <summary>
        /// Set on Finish from the selected item's Id. If it already has a value when the database
        /// list is filled, the matching entry is preselected.
        /// </summary>
        public string InitialCatalog { get; set; }

        public string Language
        {
            get
            {
                return this.txtLanguage.Text;
            }
            set
            {
                this.txtLanguage.Text = value;
            }
        }

        public string ProviderName { get; set; }

        public string ServerName { get; set; }

        public string SystemNumber
        {
            get
            {
                return this.txtSystemNumber.Text;
            }
            set
            {
                this.txtSystemNumber.Text = value;
            }
        }

        /// <summary>
        /// Read-only; fixed by the constructor argument.
        /// </summary>
        public bool LoadBalancing
        {
            get
            {
                return this._loadBalancing;
            }
        }

        /// <summary>
        /// Used as the portal connection string only when Connect gets no CubeInfo.
        /// </summary>
        public string SapPortal { get; set; }
        #endregion

        /// <summary>
        /// Database list entry: the list box shows Text through ToString, and Id is the key passed
        /// to SetDatabase and stored as InitialCatalog.
        /// </summary>
        public class ListBoxItem
        {
            string id;
            string text;

            public string Id
            {
                get
                {
                    return id;
                }
                set
                {
                    id = value;
                }
            }

            public string Text
            {
                get
                {
                    return text;
                }
                set
                {
                    text = value;
                }
            }

            public ListBoxItem(string id, string text)
            {
                this.id = id;
                this.text = text;
            }

            public override string ToString()
            {
                return text;
            }

        }

        /// <summary>
        /// ProviderName must be assigned before InitControls, because InitControls uses it to
        /// decide which controls are shown and which authentication methods are offered.
        /// </summary>
        public NewConnectionConfiguration(string providerName, bool loadBalancing)
        {
            InitializeComponent();
            ProviderName = providerName;
            this._loadBalancing = loadBalancing;
            this.InitControls();
        }

        // Initiate connection to the chosen DataSource
        public bool Reconnect(CubeInfo cubeInfo)
        {
            this.EPMProviderAuthenticationMethod = cubeInfo.EPMProviderAuthenticationMethod;
            this.XMLATargetApplication = cubeInfo.XMLATargetApplication;
            // Connect parses this string into _builder, so the reads of _builder below see the
            // stored values and not the text boxes.
            string connectionString = cubeInfo.ConnectionString.GetConnectionString();
            this.Connect(connectionString, cubeInfo);
            // Overwrites the rewritten string that Connect stored, so the caller's string is kept
            // exactly as it was passed.
            this.CnxString = connectionString;

            // Suggest the values on the first dialog of the Wizard
            this.txtServer.Text = this._builder["Data Source"].ToString();

            if (this._builder.ContainsKey("Extended Properties"))
            {
                if (ProviderName == "MDrmSap.2" || ProviderName == "TEST_BR" || ProviderName == "BAPI_Generic")
                {

                    // ContainsKey guards the indexer read below, which would otherwise throw for a
                    // missing key.
                    if (this._builder.ContainsKey("Logon Group"))
                    {
                        // This may be null if nothing has been specified
                        object o = this._builder["Logon Group"];
                        if (o != null)
                        {
                            this.txtLogonGroup.Text = o.ToString();
                        }
                    }

                    // OlapUtils.Extract takes one value out of the Extended Properties string by
                    // key.
                    this.txtClient.Text = OlapUtils.Extract(this._builder["Extended Properties"].ToString(), "SFC_CLIENT");
                    this.txtSystemNumber.Text = OlapUtils.Extract(this._builder["Extended Properties"].ToString(), "SFC_SYS_NUMBER");
                    this.txtLanguage.Text = OlapUtils.Extract(this._builder["Extended Properties"].ToString(), "SFC_LANGUAGE");

                }
                else if (ProviderSupport.IsHanaODBOProvider(ProviderName))
                {
                    this.txtSystemNumber.Text = OlapUtils.Extract(this._builder["Extended Properties"].ToString(), "SFC_INSTANCE_NUM");
                }
            }

            // Determine list of cube names
            if (this._cnx != null && this._cnx.IsConnectionValid())
            {
                this._lstCubes.Clear();
                this._lstCubes.AddRange(this._cnx.GetCubeNames());
            }

            return (this._cnx != null && this._cnx.IsConnectionValid());
        }

        private void btnBack_Click(object sender, System.EventArgs e)
        {
            this.InitControls();
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void btnNext_Click(object sender, System.EventArgs e)
        {
            // The current page is known only from the button caption: Finish means the database
            // list is showing.
            if (btnNext.Text == Resources.Wizard_Finish)
            {
                btnNext.Enabled = true;
                // With nothing selected, Finish leaves the dialog open.
                if (this.listBoxDataBases.SelectedIndex >= 0)
                {
                    this.InitialCatalog = ((ListBoxItem)this.listBoxDataBases.SelectedItem).Id;
                }
                else
                {
                    return;
                }

                this._lstCubes.Clear();
                this._lstCubes.AddRange(this._cnx.GetCubeNames());

                this.ServerName = this.txtServer.Text;
                // Keeps _builder in step with the chosen catalog as well as CnxString.
                this._builder["Initial Catalog"] = this.InitialCatalog;

                if (!string.IsNullOrEmpty(this.InitialCatalog))
                {
                    // Depends on Connect having written the empty catalog as ""; for example
                    // Initial Catalog="";Provider=... becomes Initial Catalog=Sales;Provider=...
                    // when Sales is chosen.
                    this.CnxString = this.CnxString.Replace("Initial Catalog=" + '"' + '"', "Initial Catalog=" + this.InitialCatalog);
                }
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                // Only connect if not already done so
                if (_cnx == null || !_cnx.IsConnectionValid())
                {
                    this.Connect(string.Empty, null);
                }
                // If the connection still failed, Connect has already shown the error, so the
                // wizard stays on the first page.
                if (_cnx == null || !_cnx.IsConnectionValid())
                {
                    return;
                }

                this.listBoxDataBases.Items.Clear();
                foreach (var value in this._cnx.GetDatabaseNames())
                {
                    this.listBoxDataBases.Items.Add(new ListBoxItem(value.key, value.value));            
                }

                // Finish stays disabled when the server returns no databases.
                this.btnNext.Enabled = (this.listBoxDataBases.Items.Count > 0);

                // Configure the options of the next Wizard page that lets the user select the datasource
                if (this.listBoxDataBases.Items.Count > 0)
                {
                    // If no item's Id matches InitialCatalog, nothing is selected and Finish does
                    // nothing until the user picks one.
                    if (!string.IsNullOrEmpty(this.InitialCatalog))
                    {
                        // Look for a match
                        for (int i = 0; i < this.listBoxDataBases.Items.Count; i++)
                        {
                            ListBoxItem item = this.listBoxDataBases.Items[i] as ListBoxItem;
                            if (item.Id == this.InitialCatalog)
                            {
                                this.listBoxDataBases.SelectedIndex = i;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Select the first entry
                        this.listBoxDataBases.SelectedIndex = 0;
                    }
                }

                // Changes the caption before the call below, so the recursive call takes the
                // Finish branch.
                this.btnNext.Text = Resources.Wizard_Finish;
                // With exactly one database, which is already selected at index 0, the recursive
                // call finishes at once and the second page is never shown.
                if (this.listBoxDataBases.Items.Count == 1)
                {
                    this.listBoxDataBases.SelectedIndex = 0;
                    this.btnNext_Click(sender, e);
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
                else
                {
                    this.listBoxDataBases.Visible = true;
                    this.btnBack.Enabled = true;

                    this.labelClient.Visible = false;
                    this.labelLanguage.Visible = false;
                    this.labelSystemNumber.Visible = false;
                    this.labelApplicationServer.Visible = false;
                    this.labelAuthenticationMethods.Visible = false;
                    this.cbAuthenticationMethods.Visible = false;
                    this.txtServer.Visible = false;
                    this.txtClient.Visible = false;
                    this.txtLanguage.Visible = false;
                    this.txtSystemNumber.Visible = false;
                    this.cbAuthenticationMethods.Visible = false;
                    // Puts back the standard caption, which the load-balancing mode may have
                    // replaced on the first page.
                    this.labelApplicationServer.Text = Resources.CreateConnection_ApplicationServer;
                    this.labelTargetApplication.Visible = false;
                    this.comboBoxTargetApplication.Visible = false;
                }
            }
        }

        // Establish a connection to the chosen DataSource
        private void Connect(string connectionString, CubeInfo cubeInformation)
        {
            // The builder must be rebuilt first, because BuildConnectionDescriptor and the
            // CubeInfo below both read it.
            this.BuildODBOConnectionString(connectionString);
            try
            {
                ConnectionDescriptor cnxDescriptor = this.BuildConnectionDescriptor(cubeInformation);

                CubeInfo cubeInfo = new CubeInfo();
                cubeInfo.ConnectionName = Resources.IDS_CREATE_CONNECTION;
                cubeInfo.SetConnectionStringValue((_builder.ConnectionString));
                cubeInfo.EPMProviderAuthenticationMethod = this.EPMProviderAuthenticationMethod;
                // A stored CubeInfo supplies its own portal string; a new connection uses
                // SapPortal.
                cubeInfo.SapPortalString.ConnectionString = (cubeInformation != null) ? cubeInformation.SapPortalString.ConnectionString : this.SapPortal;
                // Set values only for generic connection
                if (ProviderSupport.IsGenericXmlaProvider(ProviderName))
                {
                    cubeInfo.XMLATargetApplication = this.XMLATargetApplication;
                }
                else
                {
                    cubeInfo.XMLATargetApplication = Common.XMLATargetApplicationType.NONE;
                }

                // With NONE no connect is attempted and _cnx keeps its previous value.
                if (cubeInfo.EPMProviderAuthenticationMethod != EPMProviderAuthenticationMethod.NONE)
                {
                    LogonController logonController = new LogonController();
                    // The descriptor cast throws if Build returned another type and is caught
                    // below; the "as" cast leaves _cnx null if the result is not an
                    // ODBOConnection.
                    this._cnx = logonController.LocalPartialConnect((LocalConnectionDescriptor)cnxDescriptor, cubeInfo) as ODBOConnection;
                }
            }
            catch (System.Exception exception)
            {
                // Connection errors are logged and shown to the user, not thrown, so callers check
                // _cnx.IsConnectionValid instead.
                LogTraceHelper.Error(LoggingCategory.Temp, exception);
                ErrorMessageHelper.ShowErrorDialog(SeverityIcon.Error, Resources.IDS_ERR_CONNECTION_ERR, exception);
            }
            // Update the builder since the credentials may further modify it		
            if (this._cnx != null && this._cnx.IsConnectionValid())
            {
                // The password is cleared before the string is stored.
                this._builder["Password"] = "";
                // Every "=;" becomes ="" followed by ; and then Password="" goes back to
                // Password=. For example, Initial Catalog=;Password=;X=1 becomes Initial
                // Catalog="";Password=;X=1.
                this.CnxString = this._builder.ConnectionString.Replace("=;", "=\"\";").Replace("Password=" + '"' + '"', "Password=");
               // An empty value at the very end has no following ";", so it gets its quotes here:
               // ...Password= ends as ...Password="".
               if (this.CnxString.EndsWith("="))
                    this.CnxString = this.CnxString + '"' + '"';
            }
        }

        // Set local variables accordingly, and create the connection string
        private ConnectionDescriptor BuildConnectionDescriptor(CubeInfo cubeInfo)
        {
            // Copies the current builder string and data source into a new ODBO descriptor; the
            // extra loading options are set only when rebuilding from a stored CubeInfo.
            ConnectionDescriptor connectionDescriptor = Common.ConnectionDescriptor.Build(ConnectionClass.ODBO);
            connectionDescriptor.SetProperty(ConnectionProperty.ConnectionString, this._builder.ConnectionString);
            connectionDescriptor.SetProperty(ConnectionProperty.DataSource, this._builder["Data Source"].ToString());
            connectionDescriptor.SetProperty(ConnectionProperty.Description, Resources.IDS_CREATE_CONNECTION);
            if (cubeInfo != null)
            {
                connectionDescriptor.SetProperty(ConnectionProperty.UseNavigationAttribute, cubeInfo.UseNavigationAttribute);
                connectionDescriptor.SetProperty(ConnectionProperty.HierarchiesForMembersToLoad, cubeInfo.HierarchiesForMembersToLoad);
                connectionDescriptor.SetProperty(ConnectionProperty.HierarchiesForPropertiesAndMemberToLoad, cubeInfo.HierarchiesForPropertiesAndMemberToLoad);
                connectionDescriptor.SetProperty(ConnectionProperty.SapPortalUrl, cubeInfo.SapPortalString.Url);
            }

            return connectionDescriptor;
        }

        /// <summary>
        /// Build simple ODBO connection string, for the first connection attempt
        /// </summary>
        private void BuildODBOConnectionString(string connectionString)
        {
            // An empty argument means a first connection, built from the text boxes; otherwise the
            // given string is parsed as it is.
            if (string.IsNullOrEmpty(connectionString))
            {
                this._builder = new OleDbConnectionStringBuilder();
                this._builder["Provider"] = ProviderName;
                this._builder["Data Source"] = this.DataSourceName;

                // An empty catalog is written on purpose, so that after Connect's quoting Finish
                // can replace Initial Catalog="".
                this._builder["Initial Catalog"] = "";
                if (ProviderName == "MDrmSap.2" || ProviderName == "TEST_BR" || ProviderName == "BAPI_Generic")
                {
                    // For example client 100, server srv1, system number 01 and language EN give
                    // SFC_CLIENT=100;SFC_HOSTNAME=srv1;SFC_SYS_NUMBER=01;SFC_LANGUAGE=EN. Without
                    // a language the string ends with a bare ";".
                    this._builder["Extended Properties"] = "SFC_CLIENT=" + this.Client + ";" +
                        "SFC_HOSTNAME=" + this.DataSourceName + ";" +
                        "SFC_SYS_NUMBER=" + this.SystemNumber;

                    if (!string.IsNullOrEmpty(this.Language))
                    {
                        this._builder["Extended Properties"] += ";SFC_LANGUAGE=" + this.Language;
                    }
                    else
                    {
                        this._builder["Extended Properties"] += ";";
                    }

                    // Logon Group is added only in load-balancing mode, and Reconnect reads it
                    // back only if it is present.
                    if (ProviderName == "BAPI_Generic" && this._loadBalancing)
                    {
                        this._builder["Logon Group"] = this.LogonGroup;
                    }
                }
                else if (ProviderSupport.IsHanaODBOProvider(ProviderName))
                {
                    this._builder["Extended Properties"] = "SFC_USE_ROWCACHE=true;" +
                        "SFC_INSTANCE_NUM= " + this.SystemNumber;

                }
            }
            else
            {
                this._builder = new OleDbConnectionStringBuilder(connectionString);
            }

            // Adds Persist Security Info=True to every string this builder produces, whichever
            // branch built it.
            this._builder.PersistSecurityInfo = true;
        }

        /// <summary>
        /// Returns the wizard to its first page and drops any open connection.
        /// </summary>
        public void TurnToFirstPage()
        {
            this.InitControls();
        }

        /// <summary>
        /// Failures from Disconnect are ignored, so after this call _cnx is always null.
        /// </summary>
        private void ResetConnection()
        {
            if (this._cnx != null)
            {
                try
                {
                    this._cnx.Disconnect();
                }
                catch (System.Exception)
                {
                }
            }
            this._cnx = null;
        }

        #region Controls methods

        private void InitControls()
        {
            // Dropping the connection here makes the next Next click connect again with whatever
            // the user changes on this page.
            this.ResetConnection();

            bool useExtendedProperties = FPMXLClient.Connection.ProviderSupport.UseExtendedPtiesForConnection(ProviderName);

            this.labelClient.Visible = useExtendedProperties;
            this.labelLanguage.Visible = useExtendedProperties;
            this.txtClient.Visible = useExtendedProperties;
            this.txtLanguage.Visible = useExtendedProperties;

            // The system number field is also shown for HANA ODBO providers, which use it as the
            // instance number.
            this.labelSystemNumber.Visible = useExtendedProperties || FPMXLClient.Connection.ProviderSupport.IsHanaODBOProvider(ProviderName);
            this.txtSystemNumber.Visible = useExtendedProperties || FPMXLClient.Connection.ProviderSupport.IsHanaODBOProvider(ProviderName);

            this.labelAuthenticationMethods.Visible = true;
            this.cbAuthenticationMethods.Visible = true;

            this.labelApplicationServer.Visible = true;
            this.txtServer.Visible = true;
            this.cbAuthenticationMethods.Visible = true;


            if (FPMXLClient.Connection.ProviderSupport.IsGenericXmlaProvider(ProviderName))
            {
                this.labelTargetApplication.Visible = true;
                this.comboBoxTargetApplication.Visible = true;

                // The five captions and the five enum values below are added in the same order, so
                // combo index i maps to list entry i.
                this.comboBoxTargetApplication.Items.Clear();
                this.comboBoxTargetApplication.Items.Add(Resources.TargetApplicationFC);
                this.comboBoxTargetApplication.Items.Add(Resources.TargetApplicationBW);
                this.comboBoxTargetApplication.Items.Add(Resources.TargetApplicationBPCMS);
                this.comboBoxTargetApplication.Items.Add(Resources.TargetApplicationBPCNW);
                this.comboBoxTargetApplication.Items.Add(Resources.TargetApplicationPCM);

                this._XMLATargetApplicationList = new List<XMLATargetApplicationType>();
                this._XMLATargetApplicationList.Add(XMLATargetApplicationType.FC_2012);
                this._XMLATargetApplicationList.Add(XMLATargetApplicationType.BW); 
                this._XMLATargetApplicationList.Add(XMLATargetApplicationType.BPC_MICROSOFT);
                this._XMLATargetApplicationList.Add(XMLATargetApplicationType.BPC_NETWEAVER);
                this._XMLATargetApplicationList.Add(XMLATargetApplicationType.PCM);

                // Fires comboBoxTargetApplication_SelectedIndexChanged, which needs the list above
                // to exist already; index 0 selects FC_2012.
                this.comboBoxTargetApplication.SelectedIndex = 0;

            }
            else
            {
                this.XMLATargetApplication = XMLATargetApplicationType.NONE;
                this.labelTargetApplication.Visible = false;
                this.comboBoxTargetApplication.Visible = false;
            }

            // The placeholder is gone after the first replacement, so later calls to this method
            // leave the text unchanged.
            labelAuthenticationMethods.Text = labelAuthenticationMethods.Text.Replace("<ProviderName>", ProviderName);

            if (ProviderName == "BAPI_Generic" && this._loadBalancing)
            {
                // Load balancing mode
                this.labelApplicationServer.Text = Resources.BAPI_LoadBalancing_MessageServer;
                this.labelSystemNumber.Text = Resources.BAPI_LoadBalancing_SystemID;
                this.labelLogonGroup.Visible = true;
                this.txtLogonGroup.Visible = true;
            }
            else
            {
                // Standard mode
                this.labelLogonGroup.Visible = false;
                this.txtLogonGroup.Visible = false;
                // With the logon group row hidden, the server row moves up to its position.
                this.labelApplicationServer.Top = this.labelLogonGroup.Top;
                this.txtServer.Top = this.labelApplicationServer.Top;
            }

            // Configure EPMProviderAuthenticationMethods
            this.cbAuthenticationMethods.Items.Clear();
            this._authenticationMethodList = new List<Common.EPMProviderAuthenticationMethod>();

            List<EPMProviderAuthenticationMethod> listEPMProviderAuthenticationMethods = FPMXLClient.Connection.ProviderSupport.GetEPMProviderAuthenticationMethods(ProviderName);

            // A null result is treated as no restriction, so every method the provider reports is
            // offered.
            string[] availableMethods = FPMXLClient.BOEIntegration.BOEUtil.GetBOEAuthenticationMethods(
                FPMXLClient.Persistence.UserPreferenceHelperBase.BOEServer);

            int idx = -1;

            FPMXLClient.BOEIntegration.BOEAuthenticationHelper authHelper = new FPMXLClient.BOEIntegration.BOEAuthenticationHelper();
            foreach (EPMProviderAuthenticationMethod epmAuthenticationMethod in listEPMProviderAuthenticationMethods)
            {
                // See if the BOE Server support this method
                string boeMethod = authHelper.getBOEMethodFromEPM(epmAuthenticationMethod);
                // Methods that have no BOE equivalent are always kept.
                if (!string.IsNullOrEmpty(boeMethod))
                {
                    if (availableMethods != null && !availableMethods.Contains(boeMethod))
                    {
                        // Do not add this ones
                        continue;
                    }
                }
                
                string authenticationMethod = epmAuthenticationMethod.ToString();

                this._authenticationMethodList.Add(epmAuthenticationMethod);

                // Try to find a resource for this authentication method, otherwise show the authentication method
                string resAuthenticationMethod = authenticationMethod;
                try
                {
                    // A missing resource returns null, which is replaced below by the enum name.
                    resAuthenticationMethod = Resources.ResourceManager.GetString(authenticationMethod);
                }
                catch (System.Exception)
                {
                }

                // Records where the currently set method will land in the combo, which is the item
                // count before it is added.
                if (this.EPMProviderAuthenticationMethod.ToString() == authenticationMethod)
                {
                    // Found a match
                    idx = this.cbAuthenticationMethods.Items.Count;
                }
             
                // Nothing found, show the key
                if (string.IsNullOrEmpty(resAuthenticationMethod))
                {
                    resAuthenticationMethod = authenticationMethod;
                }
                
                this.cbAuthenticationMethods.Items.Add(resAuthenticationMethod);
                

            }

            // A single method is always preselected, even if it differs from the current one.
            if (this.cbAuthenticationMethods.Items.Count == 1)
            {
                idx = 0;
            }

            // idx -1 clears the selection, and the handler then sets the method to NONE, so
            // Connect will not connect until the user chooses one.
            this.cbAuthenticationMethods.SelectedIndex = idx;
            this.listBoxDataBases.Visible = false;
            this.btnNext.Text = Resources.Wizard_Next;
            this.btnBack.Enabled = false;
        }

        private void listBoxDataBases_SelectedValueChanged(object sender, System.EventArgs e)
        {
            // The check skips events raised while the list is cleared or has no selection.
            if (this.listBoxDataBases.SelectedItem != null)
            {
                // Each selection switches the open connection to that database; Finish then reads
                // the cube names from it.
                this._cnx.SetDatabase(((ListBoxItem)this.listBoxDataBases.SelectedItem).Id);
            }
        }


        private void NewConnectionConfiguration_Load(object sender, System.EventArgs e)
        {
            this.pictureBoxImage.Image = Common.Properties.InvariantResources.IDB_BITMAP_CONNECTION_WIZARD_;
            // Cancel's Click handler is attached here, when the form loads.
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
        }

        private void txtServer_TextChanged(object sender, System.EventArgs e)
        {
            // Next is only ever enabled here; clearing the box does not disable it.
            if (!string.IsNullOrEmpty(this.txtServer.Text))
            {
                this.btnNext.Enabled = true;
            }
            this._dataSourceName = this.txtServer.Text;
        }

        private void cbAuthenticationMethods_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // A different method needs a new logon, so the current connection is dropped.
            this.ResetConnection();
            if (this.cbAuthenticationMethods.SelectedIndex == -1)
            {
                this.EPMProviderAuthenticationMethod = Common.EPMProviderAuthenticationMethod.NONE;
                return;
            }

            // The selected index is valid for the list because InitControls filled the combo and
            // the list together.
            this.EPMProviderAuthenticationMethod = this._authenticationMethodList[this.cbAuthenticationMethods.SelectedIndex];
        }

        private void comboBoxTargetApplication_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The list is null until a generic XMLA provider has been set up, and then the value
            // is always NONE.
            if (this._XMLATargetApplicationList != null)
            {
                if (this.comboBoxTargetApplication.SelectedIndex == -1)
                {
                    this.XMLATargetApplication = XMLATargetApplicationType.NONE;
                    return;
                }

                this.XMLATargetApplication = this._XMLATargetApplicationList[this.comboBoxTargetApplication.SelectedIndex];
                return;
            }

            this.XMLATargetApplication = Common.XMLATargetApplicationType.NONE;
        }

        #endregion
    }
}
