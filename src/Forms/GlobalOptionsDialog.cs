/*
 * Shows a tabbed options dialog that copies the user's stored preferences from
 * Persistence.UserPreferenceHelperBase into its controls, lets the user edit them, and writes them
 * back when OK is pressed. The constructor does the whole load after InitializeComponent builds
 * the controls, and wires two change handlers only after loading so the loaded values do not
 * trigger them. Several check boxes gate others, and each such rule is applied both at load and in
 * a handler. ButtonOk_Click first runs OptionsAreValid, then compares the old pane and typing
 * settings with the new ones before overwriting them, saves everything, and refreshes the task
 * panes, the menu or ribbon, and the current view. The server tab also offers live checks of the
 * BOE server and the portal address.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Windows.Forms;
using System.Net;
using System.Text;
using System.Drawing;
using FPMXLClient.Common;
using System.IO;
using FPMXLClient.BOEIntegration;
using FPMXLClient.UILayer.Forms;

namespace FPMXLClient.Forms
{
	/// <summary>
	/// Derives from BaseFormOkCancel and overrides its ButtonOk_Click, which is the only place the
	/// whole set of preferences is written and saved, and the only place DialogResult becomes OK.
	/// </summary>
	public class GlobalOptionsDialog : BaseFormOkCancel
	{
        #region Fields

        /// <summary>
        /// Holds the non-visual components, here the errorProvider; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox NavigationGroupBox;
        private System.Windows.Forms.CheckBox KeepEliminateCheckBox;
        private System.Windows.Forms.CheckBox ExpandCollapseCheckBox;
        private System.Windows.Forms.CheckBox DoubleClickCheckBox;
        private System.Windows.Forms.CheckBox WarmDynamicCheckBox;
        private System.Windows.Forms.CheckBox AutomaticRefreshCheckBox;
        private System.Windows.Forms.CheckBox PauseRefreshCheckBox;
        private System.Windows.Forms.GroupBox groupBoxSMTPConfiguration;
        private System.Windows.Forms.GroupBox groupBoxSMTPAuthenticationInformations;
        private System.Windows.Forms.TextBox textBoxSmtpConfirmPassword;
        private System.Windows.Forms.TextBox textBoxSmtpPassword;
        private System.Windows.Forms.TextBox textBoxSmtpUserName;
        private System.Windows.Forms.Label labelConfirmPassword;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBoxSmtpAuthenticationType;
        private System.Windows.Forms.Label labelAuthenticationType;
        private UILayer.Controls.NumericTextBoxUserControl numericTextBoxSmtpPort;
        private System.Windows.Forms.Label labelServerPort;
        private System.Windows.Forms.Label labelServerAddress;
        private System.Windows.Forms.TextBox textBoxSmtpServerAddress;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.GroupBox boeServerGroupBox;
        private System.Windows.Forms.TextBox boeServerTextBox;
        private System.Windows.Forms.CheckBox MetaDataCacheCheckBox;
        private System.Windows.Forms.CheckBox CacheValidityDurationCheckBox;
        private UILayer.Controls.NumericTextBoxUserControl CacheValidityDurationTextBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBox2;
        private UILayer.Controls.NumericTextBoxUserControl txtQueryLimit;
        private System.Windows.Forms.CheckBox chbWarnQueryTooBig;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox chbAlwaysAutoUpdateCharts;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.Button CheckBOEServerButton;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPageNavigation;
        private System.Windows.Forms.TabPage tabPageServers;
        private System.Windows.Forms.TabPage tabPageOther;
        private System.Windows.Forms.GroupBox AutoUpateGroupBox;
        private System.Windows.Forms.CheckBox cbAutoUpdateWarning;
        private System.Windows.Forms.CheckBox cb_EnableSSL;
        private System.Windows.Forms.CheckBox checkBoxUnrecognizedMemberManagement;
        private System.Windows.Forms.CheckBox checkBoxUnrecognizedMemberManagementWarning;
        private System.Windows.Forms.GroupBox groupBoxEPMFunctions;
        private System.Windows.Forms.CheckBox checkBoxDisplayDeprecatedFunctions;
        private System.Windows.Forms.CheckBox checkBoxUseEPMMemberIDInEVFomulas;
        private System.Windows.Forms.CheckBox checkBoxDoNotStoreModelWarning;
        private System.Windows.Forms.Label labelPagingSize;
        private System.Windows.Forms.TextBox textBoxPagingSize;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnSelectOpenSaveFolder;
        private System.Windows.Forms.TextBox tbOpenSaveFolder;
        private System.Windows.Forms.Button btnDeleteOpenSaveRootFolder;
        private System.Windows.Forms.CheckBox checkBoxForceSymetricQueryWhenNecessary;
        private System.Windows.Forms.CheckBox checkBoxRefresOnlyExpandedMembers;
        private System.Windows.Forms.CheckBox checkBoxRefreshOnlyDataAfterSubmit;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel6;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbDefaultEmptyCommentValue;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.CheckBox cbRemoveWorksheetBeforeGeneration;
        private System.Windows.Forms.GroupBox sapPortalGroupBox;
        private System.Windows.Forms.Button checkPortalAddressButton;
        private System.Windows.Forms.TextBox sapPortalTextBox;
        private System.Windows.Forms.Button AdvancedButton;
        private System.Windows.Forms.Panel ParametersPanel;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox NameParameterTB;
        private System.Windows.Forms.TextBox PasswordParameterTB;
        private System.Windows.Forms.Label PasswordParameterLB;
        private System.Windows.Forms.TabPage tabPageDisplay;
        private System.Windows.Forms.GroupBox EvHotGroupBox;
        private System.Windows.Forms.RadioButton rbBPCServer;
        private System.Windows.Forms.RadioButton rbLocal;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Button buttonDataLinkColor;
        private System.Windows.Forms.Button buttonMemberLinkColor;
        private System.Windows.Forms.CheckBox checkBoxUseDataLinkColor;
        private System.Windows.Forms.CheckBox checkBoxUseMemberLinkColor;
        private System.Windows.Forms.Label labelLocation;
        private System.Windows.Forms.GroupBox gprPane;
        private System.Windows.Forms.CheckBox btnShowVerticalTaskPane;
        private System.Windows.Forms.CheckBox btnShowHorizontalTaskPane;
        private System.Windows.Forms.GroupBox DisplayGroupBox;
        private System.Windows.Forms.CheckBox chbDisplayRefreshWarning;
        private System.Windows.Forms.CheckBox chbDisplaySubmitWarning;
        private System.Windows.Forms.CheckBox ShowLocalConnectionsCheckBox;
        private System.Windows.Forms.CheckBox ShowCurrentViewVerticalyCheckBox;
        private System.Windows.Forms.GroupBox LanguageGroupBox;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.ComboBox ApplicationLanguageComboBox;
        private System.Windows.Forms.ComboBox EditionLanguageComboBox;
        private System.Windows.Forms.Label EditionLanguageLabel;
        private System.Windows.Forms.Label ApplicationLanguageLabel;
        private System.Windows.Forms.GroupBox groupBoxOfflineMode;
        private System.Windows.Forms.CheckBox checkBoxUnprotectedExport;
        private System.Windows.Forms.GroupBox groupBoxCellStyles;
        private System.Windows.Forms.CheckBox checkBoxUnrecognizedMembersFormatting;
        private System.Windows.Forms.Button LargeKeyFigureStyleEditButton;
        private System.Windows.Forms.Button UnrecognizedMemberStyleEditButton;
        private System.Windows.Forms.CheckBox checkBoxLargeKeyFigureFormatting;
        private System.Windows.Forms.GroupBox groupBoxSendData;
        private System.Windows.Forms.CheckBox checkBoxSendDataOnNodes;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.CheckBox checkBoxDirectTyping;
        private System.Windows.Forms.CheckBox chbDisplayDisaggregationWarning;
        private System.Windows.Forms.CheckBox chbCollapseTreeviewByDefault;
        private System.Windows.Forms.CheckBox checkBoxOnlyEpmReportProtected;
        private System.Windows.Forms.CheckBox chbDisableHardwareGraphicsAcceleration;
        private System.Windows.Forms.CheckBox cbOwnerShipBasedHierarchies;
        private System.Windows.Forms.GroupBox groupBox6;

        /// <summary>
        /// Remembers the horizontal pane check box's state while ShowCurrentViewVerticalyCheckBox
        /// forces that box off, so SetShowEditPane can restore it when vertical display is turned
        /// off again. Example: horizontal is checked and the user ticks vertical, so this keeps
        /// true while the box becomes unchecked and disabled; unticking vertical checks the box
        /// again.
        /// </summary>
        private bool _showHorizontalTaskPane;

        #endregion

		#region Constructors

		/// <summary>
		/// Builds the controls, then fills each one from the stored preferences. The order of the
		/// steps matters, because some CheckedChanged handlers are already wired by
		/// InitializeComponent and others are wired here only after loading.
		/// </summary>
		public GlobalOptionsDialog()
		{
			this.InitializeComponent();

			// When DesignMode is true the controls keep their designer defaults and no preference
			// is read.
			if (this.DesignMode)
				return;

            // suppress Action button
            this.ButtonActionVisible = false;
            // Overrides whatever image ApplyResources gave the folder-clear button.
            btnDeleteOpenSaveRootFolder.Image = global::FPMXLClient.Common.Properties.InvariantResources.delete_reportPart_disabled;

            // Perform initial load of the options
            this.DoubleClickCheckBox.Checked = Persistence.UserPreferenceHelperBase.DoubleClick;
            this.ExpandCollapseCheckBox.Checked = Persistence.UserPreferenceHelperBase.ExpandCollapse;
            this.KeepEliminateCheckBox.Checked = Persistence.UserPreferenceHelperBase.KeepEliminate;
            this.AutomaticRefreshCheckBox.Checked = Persistence.UserPreferenceHelperBase.AutomaticRefresh;
            this.WarmDynamicCheckBox.Checked = Persistence.UserPreferenceHelperBase.WarmDynamicRefresh;
            this.PauseRefreshCheckBox.Checked = Persistence.UserPreferenceHelperBase.PauseRefresh;
            this.chbAlwaysAutoUpdateCharts.Checked = Persistence.UserPreferenceHelperBase.AlwaysAutoUpdateCharts;

            // display options
            this.checkBoxUseDataLinkColor.Checked = Persistence.UserPreferenceHelperBase.UseCustomDataLinkColor;
            this.checkBoxUseMemberLinkColor.Checked = Persistence.UserPreferenceHelperBase.UseCustomMemberLinkColor;
            this.ShowCurrentViewVerticalyCheckBox.Checked = Persistence.UserPreferenceHelperBase.ShowCurrentViewVertical;
            this.ShowLocalConnectionsCheckBox.Checked = Persistence.UserPreferenceHelperBase.ShowLocalConnections;
            this.btnShowHorizontalTaskPane.Checked = Persistence.UserPreferenceHelperBase.ShowCurrentViewPane;
            this.btnShowVerticalTaskPane.Checked = Persistence.UserPreferenceHelperBase.ShowReportEditionPane;

            // The stored flags use Hide wording while the boxes use Display wording, so the value
            // is inverted here and inverted back in ButtonOk_Click; the refresh and disaggregation
            // warnings below follow the same rule.
            this.chbDisplaySubmitWarning.Checked = !Persistence.UserPreferenceHelperBase.HideSubmitWarning;

            this.checkBoxUnrecognizedMemberManagement.Checked = Persistence.UserPreferenceHelperBase.UnrecognizedMemberManagement;
            this.checkBoxUnrecognizedMemberManagementWarning.Checked = Persistence.UserPreferenceHelperBase.ShowUnrecognizedMemberWarning;
            // The warning option only applies with unrecognized member management on. Its handler
            // is wired further down, after loading, so the enabled state for the loaded value is
            // set by hand here.
            this.checkBoxUnrecognizedMemberManagementWarning.Enabled = this.checkBoxUnrecognizedMemberManagement.Checked;
            this.checkBoxUnrecognizedMembersFormatting.Checked = Persistence.UserPreferenceHelperBase.CreateStyleForUnrecognizedMembers;

            this.checkBoxDisplayDeprecatedFunctions.Checked = Persistence.UserPreferenceHelperBase.DisplayDeprecatedFunctions;
            this.checkBoxUseEPMMemberIDInEVFomulas.Checked = Persistence.UserPreferenceHelperBase.UseEPMMemberIDInEVFomulas;
            this.checkBoxDoNotStoreModelWarning.Checked = Persistence.UserPreferenceHelperBase.DoNotStoreModelWarning;
            this.checkBoxRefresOnlyExpandedMembers.Checked = Persistence.UserPreferenceHelperBase.RefreshOnlyExpandedMembers;
            this.chbDisplayRefreshWarning.Checked = !Persistence.UserPreferenceHelperBase.HideRefreshWarning; 
            this.chbDisplayDisaggregationWarning.Checked = !Persistence.UserPreferenceHelperBase.HideDisaggregationWarning;
            this.chbCollapseTreeviewByDefault.Checked = Persistence.UserPreferenceHelperBase.CollapseTreeviewByDefault;
            this.tbDefaultEmptyCommentValue.Text = Persistence.UserPreferenceHelperBase.DefaultForEmptyComment;
            this.cbRemoveWorksheetBeforeGeneration.Checked = Persistence.UserPreferenceHelperBase.RemoveWorksheetBeforeGeneration;
            this.checkBoxSendDataOnNodes.Checked = Persistence.UserPreferenceHelperBase.SendDataOnNodes;
            // checkBoxOnlyEpmReportProtected's handler is wired in InitializeComponent, so this
            // assignment can fire it. The branch below applies the same rule anyway, which also
            // covers a stored false, where Checked does not change and no event is raised.
            this.checkBoxOnlyEpmReportProtected.Checked = Persistence.UserPreferenceHelperBase.OfflineOnlyEPMReportsProtected;
            if (!Persistence.UserPreferenceHelperBase.OfflineOnlyEPMReportsProtected)
            {
                this.checkBoxUnprotectedExport.Enabled = false;
                this.checkBoxUnprotectedExport.Checked = false;
            }
            else
            {
                // The unprotected export option is loaded only when offline protection is limited
                // to EPM reports. Otherwise it is forced off and disabled, and ButtonOk_Click
                // saves false.
                this.checkBoxUnprotectedExport.Checked = Persistence.UserPreferenceHelperBase.OfflineUnprotected;
            }
            this.checkBoxLargeKeyFigureFormatting.Checked = Persistence.UserPreferenceHelperBase.UseEPMStyleLargeKeyFigure;
            this.checkBoxDirectTyping.Checked = Persistence.UserPreferenceHelperBase.ContextDirectTyping;
            chbDisableHardwareGraphicsAcceleration.Checked = Persistence.UserPreferenceHelperBase.WpfUseSofwareRendering;
            // Paging size is shown as plain text; OptionsAreValid later requires it to parse as an
            // int before it is saved.
            this.textBoxPagingSize.Text = Persistence.UserPreferenceHelperBase.MemberSelectorPagingSize.ToString();

            this.checkBoxUnrecognizedMemberManagement.CheckedChanged += new EventHandler(checkBoxUnrecognizedMemberManagement_CheckedChanged);
            this.ShowCurrentViewVerticalyCheckBox.CheckedChanged += new EventHandler(ShowCurrentViewVerticalyCheckBox_CheckedChanged);

            // Colors are stored as 32-bit ARGB integers. FromArgb here and ToArgb on save convert
            // both ways, so alpha is kept.
            this.buttonDataLinkColor.BackColor = System.Drawing.Color.FromArgb(Persistence.UserPreferenceHelperBase.DataLinkColor);
            this.buttonMemberLinkColor.BackColor = System.Drawing.Color.FromArgb(Persistence.UserPreferenceHelperBase.MemberLinkColor);
            // The pair always reflects LinkIsLocal: true checks rbLocal, false checks rbBPCServer.
            this.rbBPCServer.Checked = !Persistence.UserPreferenceHelperBase.LinkIsLocal;
            this.rbLocal.Checked = !this.rbBPCServer.Checked;
            // UI Culture
            List<System.Globalization.CultureInfo> cultureInfoList = CultureInfoHelper.AvailableCultureInfoList.Values.ToList();
            ApplicationLanguageComboBox.BeginUpdate();
            ApplicationLanguageComboBox.Items.Clear();
            ApplicationLanguageComboBox.DisplayMember = "DisplayName";
            ApplicationLanguageComboBox.ValueMember = "Name";
            ApplicationLanguageComboBox.DataSource = cultureInfoList;
            ApplicationLanguageComboBox.EndUpdate();

            // A second list instance is built on purpose. Two controls bound to the same list
            // object share one currency manager in Windows Forms, so picking a language in one
            // combo would move the other.
            cultureInfoList = CultureInfoHelper.AvailableCultureInfoList.Values.ToList();
            EditionLanguageComboBox.BeginUpdate();
            EditionLanguageComboBox.Items.Clear();
            EditionLanguageComboBox.DisplayMember = "DisplayName";
            EditionLanguageComboBox.ValueMember = "Name";
            EditionLanguageComboBox.DataSource = cultureInfoList;
            EditionLanguageComboBox.EndUpdate();

            // culture is shared by both lookups below. If constructing a CultureInfo throws, the
            // empty catch leaves culture unchanged: after the first block it stays null and no
            // language is selected, while after the second it keeps the application culture picked
            // by the first block.
            System.Globalization.CultureInfo culture = null;
            try
            {
                // A stored code that is not a key of AvailableCultureInfoList selects en-US
                // instead. A listed code such as fr-FR is selected by its Name.
                if (CultureInfoHelper.AvailableCultureInfoList.ContainsKey(Persistence.UserPreferenceHelperBase.LanguageIsoCode))
                {
                    culture = new System.Globalization.CultureInfo(Persistence.UserPreferenceHelperBase.LanguageIsoCode);
                }
                else
                {
                    culture = new System.Globalization.CultureInfo("en-US");
                }
            }
            catch (Exception)
            {
            }
            if (culture != null)
            {
                this.ApplicationLanguageComboBox.SelectedValue = culture.Name;
            }



            try
            {
                if (CultureInfoHelper.AvailableCultureInfoList.ContainsKey(Persistence.UserPreferenceHelperBase.LanguageEdition))
                {
                    culture = new System.Globalization.CultureInfo(Persistence.UserPreferenceHelperBase.LanguageEdition);
                }
                else
                {
                    culture = new System.Globalization.CultureInfo("en-US");
                }
            }
            catch (Exception)
            {
            }
            if (culture != null)
            {
                this.EditionLanguageComboBox.SelectedValue = culture.Name;
            }

            // Server settings come next: SMTP through DisplaySMTPConfiguration, then the BOE
            // server, the portal address, and its name and password parameter names.
            this.DisplaySMTPConfiguration();
            this.boeServerTextBox.Text = Persistence.UserPreferenceHelperBase.BOEServer;
            this.sapPortalTextBox.Text = Persistence.UserPreferenceHelperBase.PortalAdress;
            this.NameParameterTB.Text = Persistence.UserPreferenceHelperBase.UserNameParameter;
            this.PasswordParameterTB.Text = Persistence.UserPreferenceHelperBase.PasswordParameter;

            //Metadata cache
            this.MetaDataCacheCheckBox.Checked = Persistence.UserPreferenceHelperBase.UseMetaDataCache;
            // MetaDataCacheCheckBox's handler is wired in InitializeComponent, so a stored true
            // fires it and enables the duration controls. A stored false leaves Checked unchanged
            // and raises no event, hence the explicit disabling here.
            if (!this.MetaDataCacheCheckBox.Checked)
            {
                this.CacheValidityDurationCheckBox.Enabled = false;
                this.CacheValidityDurationTextBox.Enabled = false;
            }
            CacheValidityDurationCheckBox.Checked = Persistence.UserPreferenceHelperBase.UseCacheValidityDuration;
            // The duration box and the query limit box below are NumericTextBoxUserControl
            // instances designed with a range of 1 to 65535. Their Value is saved on OK without
            // further checks here.
            CacheValidityDurationTextBox.Value = Persistence.UserPreferenceHelperBase.CacheValidityDuration;

            //envoi de requetes trop grosses
            chbWarnQueryTooBig.Checked = Persistence.UserPreferenceHelperBase.WarnIfQueryIsTooBig;
            txtQueryLimit.Value = Persistence.UserPreferenceHelperBase.OversizeQueryLimit;
            
            // Autoupdate
            this.cbAutoUpdateWarning.Checked = Persistence.UserPreferenceHelperBase.AutoUpdateWarning;

            //AdHoc path
            this.tbOpenSaveFolder.Text = Persistence.UserPreferenceHelperBase.OpenSaveRootFolder;
            
            // setation des texte pour acction personalisee
            this.buttonDataLinkColor.AccessibleName = this.checkBoxUseDataLinkColor.Text;
            this.buttonMemberLinkColor.AccessibleName = this.checkBoxUseMemberLinkColor.Text;


            // With the Office2003 flag set, the task pane group and the vertical view option are
            // hidden, but their loaded values are still written back on OK.
            if (FPMXlGlobals.Office2003)
            {
                this.gprPane.Visible = false;
                this.ShowCurrentViewVerticalyCheckBox.Visible = false;
            }

            this.checkBoxForceSymetricQueryWhenNecessary.Checked = Persistence.UserPreferenceHelperBase.ForceSymetricQueryWhenNecessary;
            this.checkBoxRefreshOnlyDataAfterSubmit.Checked = Persistence.UserPreferenceHelperBase.RefreshOnlyDataAfterSubmit;

            // fixes 31838 (fpm) : the button show task pane in the advanced tool is no more checked
            this._showHorizontalTaskPane = btnShowHorizontalTaskPane.Checked;
            // Applies the vertical-view rule to the loaded state. _showHorizontalTaskPane is set
            // just before, so the loaded horizontal value is what gets remembered if the box is
            // forced off now.
            SetShowEditPane(ShowCurrentViewVerticalyCheckBox.Checked);

            //Ownership based hierarchies
            this.cbOwnerShipBasedHierarchies.Checked =
                Persistence.UserPreferenceHelperBase.UseOwnershipBasedHierarchies;
        }

		#endregion

        #region Component Designer generated code

        /// <summary>
        /// Standard disposal: components, which holds errorProvider, is disposed only on explicit
        /// disposal, and then the base form disposes its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. It creates every control, places them on four tabs (navigation,
        /// servers, display, other), and applies localized text and positions from the resource
        /// file. It gives the numeric boxes a 1 to 65535 range and wires all click, Load and
        /// CheckedChanged handlers except the two the constructor wires after loading.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GlobalOptionsDialog));
            this.NavigationGroupBox = new System.Windows.Forms.GroupBox();
            this.checkBoxRefresOnlyExpandedMembers = new System.Windows.Forms.CheckBox();
            this.labelPagingSize = new System.Windows.Forms.Label();
            this.textBoxPagingSize = new System.Windows.Forms.TextBox();
            this.checkBoxDoNotStoreModelWarning = new System.Windows.Forms.CheckBox();
            this.checkBoxUnrecognizedMemberManagementWarning = new System.Windows.Forms.CheckBox();
            this.checkBoxUnrecognizedMemberManagement = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.CacheValidityDurationCheckBox = new System.Windows.Forms.CheckBox();
            this.CacheValidityDurationTextBox = new UILayer.Controls.NumericTextBoxUserControl();
            this.label2 = new System.Windows.Forms.Label();
            this.chbAlwaysAutoUpdateCharts = new System.Windows.Forms.CheckBox();
            this.MetaDataCacheCheckBox = new System.Windows.Forms.CheckBox();
            this.PauseRefreshCheckBox = new System.Windows.Forms.CheckBox();
            this.WarmDynamicCheckBox = new System.Windows.Forms.CheckBox();
            this.AutomaticRefreshCheckBox = new System.Windows.Forms.CheckBox();
            this.KeepEliminateCheckBox = new System.Windows.Forms.CheckBox();
            this.ExpandCollapseCheckBox = new System.Windows.Forms.CheckBox();
            this.DoubleClickCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBoxSMTPConfiguration = new System.Windows.Forms.GroupBox();
            this.cb_EnableSSL = new System.Windows.Forms.CheckBox();
            this.groupBoxSMTPAuthenticationInformations = new System.Windows.Forms.GroupBox();
            this.textBoxSmtpConfirmPassword = new System.Windows.Forms.TextBox();
            this.textBoxSmtpPassword = new System.Windows.Forms.TextBox();
            this.textBoxSmtpUserName = new System.Windows.Forms.TextBox();
            this.labelConfirmPassword = new System.Windows.Forms.Label();
            this.labelPassword = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxSmtpAuthenticationType = new System.Windows.Forms.ComboBox();
            this.labelAuthenticationType = new System.Windows.Forms.Label();
            this.numericTextBoxSmtpPort = new UILayer.Controls.NumericTextBoxUserControl();
            this.labelServerPort = new System.Windows.Forms.Label();
            this.labelServerAddress = new System.Windows.Forms.Label();
            this.textBoxSmtpServerAddress = new System.Windows.Forms.TextBox();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.boeServerGroupBox = new System.Windows.Forms.GroupBox();
            this.CheckBOEServerButton = new System.Windows.Forms.Button();
            this.boeServerTextBox = new System.Windows.Forms.TextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.checkBoxRefreshOnlyDataAfterSubmit = new System.Windows.Forms.CheckBox();
            this.checkBoxForceSymetricQueryWhenNecessary = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.chbWarnQueryTooBig = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtQueryLimit = new UILayer.Controls.NumericTextBoxUserControl();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageNavigation = new System.Windows.Forms.TabPage();
            this.tabPageServers = new System.Windows.Forms.TabPage();
            this.sapPortalGroupBox = new System.Windows.Forms.GroupBox();
            this.ParametersPanel = new System.Windows.Forms.Panel();
            this.PasswordParameterTB = new System.Windows.Forms.TextBox();
            this.PasswordParameterLB = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.NameParameterTB = new System.Windows.Forms.TextBox();
            this.AdvancedButton = new System.Windows.Forms.Button();
            this.checkPortalAddressButton = new System.Windows.Forms.Button();
            this.sapPortalTextBox = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnDeleteOpenSaveRootFolder = new System.Windows.Forms.Button();
            this.btnSelectOpenSaveFolder = new System.Windows.Forms.Button();
            this.tbOpenSaveFolder = new System.Windows.Forms.TextBox();
            this.tabPageDisplay = new System.Windows.Forms.TabPage();
            this.groupBoxCellStyles = new System.Windows.Forms.GroupBox();
            this.LargeKeyFigureStyleEditButton = new System.Windows.Forms.Button();
            this.UnrecognizedMemberStyleEditButton = new System.Windows.Forms.Button();
            this.checkBoxLargeKeyFigureFormatting = new System.Windows.Forms.CheckBox();
            this.checkBoxUnrecognizedMembersFormatting = new System.Windows.Forms.CheckBox();
            this.EvHotGroupBox = new System.Windows.Forms.GroupBox();
            this.rbBPCServer = new System.Windows.Forms.RadioButton();
            this.rbLocal = new System.Windows.Forms.RadioButton();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.buttonDataLinkColor = new System.Windows.Forms.Button();
            this.buttonMemberLinkColor = new System.Windows.Forms.Button();
            this.checkBoxUseDataLinkColor = new System.Windows.Forms.CheckBox();
            this.checkBoxUseMemberLinkColor = new System.Windows.Forms.CheckBox();
            this.labelLocation = new System.Windows.Forms.Label();
            this.gprPane = new System.Windows.Forms.GroupBox();
            this.btnShowVerticalTaskPane = new System.Windows.Forms.CheckBox();
            this.btnShowHorizontalTaskPane = new System.Windows.Forms.CheckBox();
            this.DisplayGroupBox = new System.Windows.Forms.GroupBox();
            this.chbDisableHardwareGraphicsAcceleration = new System.Windows.Forms.CheckBox();
            this.chbCollapseTreeviewByDefault = new System.Windows.Forms.CheckBox();
            this.chbDisplayDisaggregationWarning = new System.Windows.Forms.CheckBox();
            this.chbDisplayRefreshWarning = new System.Windows.Forms.CheckBox();
            this.chbDisplaySubmitWarning = new System.Windows.Forms.CheckBox();
            this.ShowLocalConnectionsCheckBox = new System.Windows.Forms.CheckBox();
            this.ShowCurrentViewVerticalyCheckBox = new System.Windows.Forms.CheckBox();
            this.LanguageGroupBox = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.ApplicationLanguageComboBox = new System.Windows.Forms.ComboBox();
            this.EditionLanguageComboBox = new System.Windows.Forms.ComboBox();
            this.EditionLanguageLabel = new System.Windows.Forms.Label();
            this.ApplicationLanguageLabel = new System.Windows.Forms.Label();
            this.tabPageOther = new System.Windows.Forms.TabPage();
            this.cbOwnerShipBasedHierarchies = new System.Windows.Forms.CheckBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.checkBoxDirectTyping = new System.Windows.Forms.CheckBox();
            this.groupBoxSendData = new System.Windows.Forms.GroupBox();
            this.checkBoxSendDataOnNodes = new System.Windows.Forms.CheckBox();
            this.groupBoxOfflineMode = new System.Windows.Forms.GroupBox();
            this.checkBoxOnlyEpmReportProtected = new System.Windows.Forms.CheckBox();
            this.checkBoxUnprotectedExport = new System.Windows.Forms.CheckBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.cbRemoveWorksheetBeforeGeneration = new System.Windows.Forms.CheckBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel6 = new System.Windows.Forms.TableLayoutPanel();
            this.tbDefaultEmptyCommentValue = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBoxEPMFunctions = new System.Windows.Forms.GroupBox();
            this.checkBoxDisplayDeprecatedFunctions = new System.Windows.Forms.CheckBox();
            this.checkBoxUseEPMMemberIDInEVFomulas = new System.Windows.Forms.CheckBox();
            this.AutoUpateGroupBox = new System.Windows.Forms.GroupBox();
            this.cbAutoUpdateWarning = new System.Windows.Forms.CheckBox();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.panelMain.SuspendLayout();
            this.NavigationGroupBox.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.groupBoxSMTPConfiguration.SuspendLayout();
            this.groupBoxSMTPAuthenticationInformations.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.boeServerGroupBox.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPageNavigation.SuspendLayout();
            this.tabPageServers.SuspendLayout();
            this.sapPortalGroupBox.SuspendLayout();
            this.ParametersPanel.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabPageDisplay.SuspendLayout();
            this.groupBoxCellStyles.SuspendLayout();
            this.EvHotGroupBox.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.gprPane.SuspendLayout();
            this.DisplayGroupBox.SuspendLayout();
            this.LanguageGroupBox.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tabPageOther.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBoxSendData.SuspendLayout();
            this.groupBoxOfflineMode.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.tableLayoutPanel6.SuspendLayout();
            this.groupBoxEPMFunctions.SuspendLayout();
            this.AutoUpateGroupBox.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.tabControl1);
            resources.ApplyResources(this.panelMain, "panelMain");
            // 
            // panelButton
            // 
            resources.ApplyResources(this.panelButton, "panelButton");
            // 
            // NavigationGroupBox
            // 
            resources.ApplyResources(this.NavigationGroupBox, "NavigationGroupBox");
            this.NavigationGroupBox.Controls.Add(this.checkBoxRefresOnlyExpandedMembers);
            this.NavigationGroupBox.Controls.Add(this.labelPagingSize);
            this.NavigationGroupBox.Controls.Add(this.textBoxPagingSize);
            this.NavigationGroupBox.Controls.Add(this.checkBoxDoNotStoreModelWarning);
            this.NavigationGroupBox.Controls.Add(this.checkBoxUnrecognizedMemberManagementWarning);
            this.NavigationGroupBox.Controls.Add(this.checkBoxUnrecognizedMemberManagement);
            this.NavigationGroupBox.Controls.Add(this.tableLayoutPanel3);
            this.NavigationGroupBox.Controls.Add(this.chbAlwaysAutoUpdateCharts);
            this.NavigationGroupBox.Controls.Add(this.MetaDataCacheCheckBox);
            this.NavigationGroupBox.Controls.Add(this.PauseRefreshCheckBox);
            this.NavigationGroupBox.Controls.Add(this.WarmDynamicCheckBox);
            this.NavigationGroupBox.Controls.Add(this.AutomaticRefreshCheckBox);
            this.NavigationGroupBox.Controls.Add(this.KeepEliminateCheckBox);
            this.NavigationGroupBox.Controls.Add(this.ExpandCollapseCheckBox);
            this.NavigationGroupBox.Controls.Add(this.DoubleClickCheckBox);
            this.NavigationGroupBox.Name = "NavigationGroupBox";
            this.NavigationGroupBox.TabStop = false;
            // 
            // checkBoxRefresOnlyExpandedMembers
            // 
            resources.ApplyResources(this.checkBoxRefresOnlyExpandedMembers, "checkBoxRefresOnlyExpandedMembers");
            this.checkBoxRefresOnlyExpandedMembers.Name = "checkBoxRefresOnlyExpandedMembers";
            this.checkBoxRefresOnlyExpandedMembers.UseVisualStyleBackColor = true;
            // 
            // labelPagingSize
            // 
            resources.ApplyResources(this.labelPagingSize, "labelPagingSize");
            this.labelPagingSize.Name = "labelPagingSize";
            // 
            // textBoxPagingSize
            // 
            resources.ApplyResources(this.textBoxPagingSize, "textBoxPagingSize");
            this.textBoxPagingSize.Name = "textBoxPagingSize";
            // 
            // checkBoxDoNotStoreModelWarning
            // 
            resources.ApplyResources(this.checkBoxDoNotStoreModelWarning, "checkBoxDoNotStoreModelWarning");
            this.checkBoxDoNotStoreModelWarning.Name = "checkBoxDoNotStoreModelWarning";
            this.checkBoxDoNotStoreModelWarning.UseVisualStyleBackColor = true;
            // 
            // checkBoxUnrecognizedMemberManagementWarning
            // 
            resources.ApplyResources(this.checkBoxUnrecognizedMemberManagementWarning, "checkBoxUnrecognizedMemberManagementWarning");
            this.checkBoxUnrecognizedMemberManagementWarning.Name = "checkBoxUnrecognizedMemberManagementWarning";
            this.checkBoxUnrecognizedMemberManagementWarning.UseVisualStyleBackColor = true;
            // 
            // checkBoxUnrecognizedMemberManagement
            // 
            resources.ApplyResources(this.checkBoxUnrecognizedMemberManagement, "checkBoxUnrecognizedMemberManagement");
            this.checkBoxUnrecognizedMemberManagement.Name = "checkBoxUnrecognizedMemberManagement";
            this.checkBoxUnrecognizedMemberManagement.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.CacheValidityDurationCheckBox, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.CacheValidityDurationTextBox, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.label2, 2, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.TabStop = true;
            // 
            // CacheValidityDurationCheckBox
            // 
            resources.ApplyResources(this.CacheValidityDurationCheckBox, "CacheValidityDurationCheckBox");
            this.CacheValidityDurationCheckBox.Name = "CacheValidityDurationCheckBox";
            this.CacheValidityDurationCheckBox.UseVisualStyleBackColor = true;
            // 
            // CacheValidityDurationTextBox
            // 
            resources.ApplyResources(this.CacheValidityDurationTextBox, "CacheValidityDurationTextBox");
            this.CacheValidityDurationTextBox.MaxValue = 65535;
            this.CacheValidityDurationTextBox.MinValue = 1;
            this.CacheValidityDurationTextBox.Name = "CacheValidityDurationTextBox";
            this.CacheValidityDurationTextBox.Value = 0;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // chbAlwaysAutoUpdateCharts
            // 
            resources.ApplyResources(this.chbAlwaysAutoUpdateCharts, "chbAlwaysAutoUpdateCharts");
            this.chbAlwaysAutoUpdateCharts.Name = "chbAlwaysAutoUpdateCharts";
            this.chbAlwaysAutoUpdateCharts.UseVisualStyleBackColor = true;
            // 
            // MetaDataCacheCheckBox
            // 
            resources.ApplyResources(this.MetaDataCacheCheckBox, "MetaDataCacheCheckBox");
            this.MetaDataCacheCheckBox.Name = "MetaDataCacheCheckBox";
            this.MetaDataCacheCheckBox.UseVisualStyleBackColor = true;
            this.MetaDataCacheCheckBox.CheckedChanged += new System.EventHandler(this.MetaDataCacheCheckBox_CheckedChanged);
            // 
            // PauseRefreshCheckBox
            // 
            resources.ApplyResources(this.PauseRefreshCheckBox, "PauseRefreshCheckBox");
            this.PauseRefreshCheckBox.Name = "PauseRefreshCheckBox";
            this.PauseRefreshCheckBox.UseVisualStyleBackColor = true;
            // 
            // WarmDynamicCheckBox
            // 
            resources.ApplyResources(this.WarmDynamicCheckBox, "WarmDynamicCheckBox");
            this.WarmDynamicCheckBox.Name = "WarmDynamicCheckBox";
            this.WarmDynamicCheckBox.UseVisualStyleBackColor = true;
            // 
            // AutomaticRefreshCheckBox
            // 
            resources.ApplyResources(this.AutomaticRefreshCheckBox, "AutomaticRefreshCheckBox");
            this.AutomaticRefreshCheckBox.Name = "AutomaticRefreshCheckBox";
            this.AutomaticRefreshCheckBox.UseVisualStyleBackColor = true;
            // 
            // KeepEliminateCheckBox
            // 
            resources.ApplyResources(this.KeepEliminateCheckBox, "KeepEliminateCheckBox");
            this.KeepEliminateCheckBox.Name = "KeepEliminateCheckBox";
            this.KeepEliminateCheckBox.UseVisualStyleBackColor = true;
            // 
            // ExpandCollapseCheckBox
            // 
            resources.ApplyResources(this.ExpandCollapseCheckBox, "ExpandCollapseCheckBox");
            this.ExpandCollapseCheckBox.Name = "ExpandCollapseCheckBox";
            this.ExpandCollapseCheckBox.UseVisualStyleBackColor = true;
            // 
            // DoubleClickCheckBox
            // 
            resources.ApplyResources(this.DoubleClickCheckBox, "DoubleClickCheckBox");
            this.DoubleClickCheckBox.Name = "DoubleClickCheckBox";
            this.DoubleClickCheckBox.UseVisualStyleBackColor = true;
            // 
            // groupBoxSMTPConfiguration
            // 
            resources.ApplyResources(this.groupBoxSMTPConfiguration, "groupBoxSMTPConfiguration");
            this.groupBoxSMTPConfiguration.Controls.Add(this.cb_EnableSSL);
            this.groupBoxSMTPConfiguration.Controls.Add(this.groupBoxSMTPAuthenticationInformations);
            this.groupBoxSMTPConfiguration.Controls.Add(this.comboBoxSmtpAuthenticationType);
            this.groupBoxSMTPConfiguration.Controls.Add(this.labelAuthenticationType);
            this.groupBoxSMTPConfiguration.Controls.Add(this.numericTextBoxSmtpPort);
            this.groupBoxSMTPConfiguration.Controls.Add(this.labelServerPort);
            this.groupBoxSMTPConfiguration.Controls.Add(this.labelServerAddress);
            this.groupBoxSMTPConfiguration.Controls.Add(this.textBoxSmtpServerAddress);
            this.groupBoxSMTPConfiguration.Name = "groupBoxSMTPConfiguration";
            this.groupBoxSMTPConfiguration.TabStop = false;
            // 
            // cb_EnableSSL
            // 
            resources.ApplyResources(this.cb_EnableSSL, "cb_EnableSSL");
            this.cb_EnableSSL.Name = "cb_EnableSSL";
            this.cb_EnableSSL.UseVisualStyleBackColor = true;
            // 
            // groupBoxSMTPAuthenticationInformations
            // 
            resources.ApplyResources(this.groupBoxSMTPAuthenticationInformations, "groupBoxSMTPAuthenticationInformations");
            this.groupBoxSMTPAuthenticationInformations.Controls.Add(this.textBoxSmtpConfirmPassword);
            this.groupBoxSMTPAuthenticationInformations.Controls.Add(this.textBoxSmtpPassword);
            this.groupBoxSMTPAuthenticationInformations.Controls.Add(this.textBoxSmtpUserName);
            this.groupBoxSMTPAuthenticationInformations.Controls.Add(this.labelConfirmPassword);
            this.groupBoxSMTPAuthenticationInformations.Controls.Add(this.labelPassword);
            this.groupBoxSMTPAuthenticationInformations.Controls.Add(this.label1);
            this.groupBoxSMTPAuthenticationInformations.Name = "groupBoxSMTPAuthenticationInformations";
            this.groupBoxSMTPAuthenticationInformations.TabStop = false;
            // 
            // textBoxSmtpConfirmPassword
            // 
            resources.ApplyResources(this.textBoxSmtpConfirmPassword, "textBoxSmtpConfirmPassword");
            this.textBoxSmtpConfirmPassword.Name = "textBoxSmtpConfirmPassword";
            // 
            // textBoxSmtpPassword
            // 
            resources.ApplyResources(this.textBoxSmtpPassword, "textBoxSmtpPassword");
            this.textBoxSmtpPassword.Name = "textBoxSmtpPassword";
            // 
            // textBoxSmtpUserName
            // 
            resources.ApplyResources(this.textBoxSmtpUserName, "textBoxSmtpUserName");
            this.textBoxSmtpUserName.Name = "textBoxSmtpUserName";
            // 
            // labelConfirmPassword
            // 
            resources.ApplyResources(this.labelConfirmPassword, "labelConfirmPassword");
            this.labelConfirmPassword.Name = "labelConfirmPassword";
            // 
            // labelPassword
            // 
            resources.ApplyResources(this.labelPassword, "labelPassword");
            this.labelPassword.Name = "labelPassword";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // comboBoxSmtpAuthenticationType
            // 
            resources.ApplyResources(this.comboBoxSmtpAuthenticationType, "comboBoxSmtpAuthenticationType");
            this.comboBoxSmtpAuthenticationType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSmtpAuthenticationType.FormattingEnabled = true;
            this.comboBoxSmtpAuthenticationType.Items.AddRange(new object[] {
            resources.GetString("comboBoxSmtpAuthenticationType.Items"),
            resources.GetString("comboBoxSmtpAuthenticationType.Items1"),
            resources.GetString("comboBoxSmtpAuthenticationType.Items2")});
            this.comboBoxSmtpAuthenticationType.Name = "comboBoxSmtpAuthenticationType";
            // 
            // labelAuthenticationType
            // 
            resources.ApplyResources(this.labelAuthenticationType, "labelAuthenticationType");
            this.labelAuthenticationType.Name = "labelAuthenticationType";
            // 
            // numericTextBoxSmtpPort
            // 
            resources.ApplyResources(this.numericTextBoxSmtpPort, "numericTextBoxSmtpPort");
            this.numericTextBoxSmtpPort.MaxValue = 65535;
            this.numericTextBoxSmtpPort.MinValue = 1;
            this.numericTextBoxSmtpPort.Name = "numericTextBoxSmtpPort";
            this.numericTextBoxSmtpPort.Value = 0;
            // 
            // labelServerPort
            // 
            resources.ApplyResources(this.labelServerPort, "labelServerPort");
            this.labelServerPort.Name = "labelServerPort";
            // 
            // labelServerAddress
            // 
            resources.ApplyResources(this.labelServerAddress, "labelServerAddress");
            this.labelServerAddress.Name = "labelServerAddress";
            // 
            // textBoxSmtpServerAddress
            // 
            resources.ApplyResources(this.textBoxSmtpServerAddress, "textBoxSmtpServerAddress");
            this.textBoxSmtpServerAddress.Name = "textBoxSmtpServerAddress";
            // 
            // errorProvider
            // 
            this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider.ContainerControl = this;
            resources.ApplyResources(this.errorProvider, "errorProvider");
            // 
            // boeServerGroupBox
            // 
            resources.ApplyResources(this.boeServerGroupBox, "boeServerGroupBox");
            this.boeServerGroupBox.Controls.Add(this.CheckBOEServerButton);
            this.boeServerGroupBox.Controls.Add(this.boeServerTextBox);
            this.boeServerGroupBox.Name = "boeServerGroupBox";
            this.boeServerGroupBox.TabStop = false;
            // 
            // CheckBOEServerButton
            // 
            resources.ApplyResources(this.CheckBOEServerButton, "CheckBOEServerButton");
            this.CheckBOEServerButton.Name = "CheckBOEServerButton";
            this.CheckBOEServerButton.UseVisualStyleBackColor = true;
            this.CheckBOEServerButton.Click += new System.EventHandler(this.CheckBOEServerButton_Click);
            // 
            // boeServerTextBox
            // 
            resources.ApplyResources(this.boeServerTextBox, "boeServerTextBox");
            this.boeServerTextBox.Name = "boeServerTextBox";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.checkBoxRefreshOnlyDataAfterSubmit);
            this.groupBox2.Controls.Add(this.checkBoxForceSymetricQueryWhenNecessary);
            this.groupBox2.Controls.Add(this.tableLayoutPanel4);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // checkBoxRefreshOnlyDataAfterSubmit
            // 
            resources.ApplyResources(this.checkBoxRefreshOnlyDataAfterSubmit, "checkBoxRefreshOnlyDataAfterSubmit");
            this.checkBoxRefreshOnlyDataAfterSubmit.Name = "checkBoxRefreshOnlyDataAfterSubmit";
            this.checkBoxRefreshOnlyDataAfterSubmit.UseVisualStyleBackColor = true;
            // 
            // checkBoxForceSymetricQueryWhenNecessary
            // 
            resources.ApplyResources(this.checkBoxForceSymetricQueryWhenNecessary, "checkBoxForceSymetricQueryWhenNecessary");
            this.checkBoxForceSymetricQueryWhenNecessary.Name = "checkBoxForceSymetricQueryWhenNecessary";
            this.checkBoxForceSymetricQueryWhenNecessary.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel4
            // 
            resources.ApplyResources(this.tableLayoutPanel4, "tableLayoutPanel4");
            this.tableLayoutPanel4.Controls.Add(this.chbWarnQueryTooBig, 0, 0);
            this.tableLayoutPanel4.Controls.Add(this.label3, 2, 0);
            this.tableLayoutPanel4.Controls.Add(this.txtQueryLimit, 1, 0);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            // 
            // chbWarnQueryTooBig
            // 
            resources.ApplyResources(this.chbWarnQueryTooBig, "chbWarnQueryTooBig");
            this.chbWarnQueryTooBig.Name = "chbWarnQueryTooBig";
            this.chbWarnQueryTooBig.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // txtQueryLimit
            // 
            resources.ApplyResources(this.txtQueryLimit, "txtQueryLimit");
            this.txtQueryLimit.MaxValue = 65535;
            this.txtQueryLimit.MinValue = 1;
            this.txtQueryLimit.Name = "txtQueryLimit";
            this.txtQueryLimit.Value = 0;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPageNavigation);
            this.tabControl1.Controls.Add(this.tabPageServers);
            this.tabControl1.Controls.Add(this.tabPageDisplay);
            this.tabControl1.Controls.Add(this.tabPageOther);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabPageNavigation
            // 
            this.tabPageNavigation.Controls.Add(this.NavigationGroupBox);
            resources.ApplyResources(this.tabPageNavigation, "tabPageNavigation");
            this.tabPageNavigation.Name = "tabPageNavigation";
            this.tabPageNavigation.UseVisualStyleBackColor = true;
            // 
            // tabPageServers
            // 
            this.tabPageServers.Controls.Add(this.sapPortalGroupBox);
            this.tabPageServers.Controls.Add(this.groupBox1);
            this.tabPageServers.Controls.Add(this.groupBoxSMTPConfiguration);
            this.tabPageServers.Controls.Add(this.boeServerGroupBox);
            resources.ApplyResources(this.tabPageServers, "tabPageServers");
            this.tabPageServers.Name = "tabPageServers";
            this.tabPageServers.UseVisualStyleBackColor = true;
            // 
            // sapPortalGroupBox
            // 
            resources.ApplyResources(this.sapPortalGroupBox, "sapPortalGroupBox");
            this.sapPortalGroupBox.Controls.Add(this.ParametersPanel);
            this.sapPortalGroupBox.Controls.Add(this.AdvancedButton);
            this.sapPortalGroupBox.Controls.Add(this.checkPortalAddressButton);
            this.sapPortalGroupBox.Controls.Add(this.sapPortalTextBox);
            this.sapPortalGroupBox.Name = "sapPortalGroupBox";
            this.sapPortalGroupBox.TabStop = false;
            // 
            // ParametersPanel
            // 
            this.ParametersPanel.Controls.Add(this.PasswordParameterTB);
            this.ParametersPanel.Controls.Add(this.PasswordParameterLB);
            this.ParametersPanel.Controls.Add(this.label5);
            this.ParametersPanel.Controls.Add(this.NameParameterTB);
            resources.ApplyResources(this.ParametersPanel, "ParametersPanel");
            this.ParametersPanel.Name = "ParametersPanel";
            // 
            // PasswordParameterTB
            // 
            resources.ApplyResources(this.PasswordParameterTB, "PasswordParameterTB");
            this.PasswordParameterTB.Name = "PasswordParameterTB";
            // 
            // PasswordParameterLB
            // 
            resources.ApplyResources(this.PasswordParameterLB, "PasswordParameterLB");
            this.PasswordParameterLB.Name = "PasswordParameterLB";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // NameParameterTB
            // 
            resources.ApplyResources(this.NameParameterTB, "NameParameterTB");
            this.NameParameterTB.Name = "NameParameterTB";
            // 
            // AdvancedButton
            // 
            resources.ApplyResources(this.AdvancedButton, "AdvancedButton");
            this.AdvancedButton.Name = "AdvancedButton";
            this.AdvancedButton.UseVisualStyleBackColor = true;
            this.AdvancedButton.Click += new System.EventHandler(this.AdvancedButton_Click);
            // 
            // checkPortalAddressButton
            // 
            resources.ApplyResources(this.checkPortalAddressButton, "checkPortalAddressButton");
            this.checkPortalAddressButton.Name = "checkPortalAddressButton";
            this.checkPortalAddressButton.UseVisualStyleBackColor = true;
            this.checkPortalAddressButton.Click += new System.EventHandler(this.checkPortalAddressButton_Click);
            // 
            // sapPortalTextBox
            // 
            resources.ApplyResources(this.sapPortalTextBox, "sapPortalTextBox");
            this.sapPortalTextBox.Name = "sapPortalTextBox";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnDeleteOpenSaveRootFolder);
            this.groupBox1.Controls.Add(this.btnSelectOpenSaveFolder);
            this.groupBox1.Controls.Add(this.tbOpenSaveFolder);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // btnDeleteOpenSaveRootFolder
            // 
            resources.ApplyResources(this.btnDeleteOpenSaveRootFolder, "btnDeleteOpenSaveRootFolder");
            this.btnDeleteOpenSaveRootFolder.Name = "btnDeleteOpenSaveRootFolder";
            this.btnDeleteOpenSaveRootFolder.UseVisualStyleBackColor = true;
            this.btnDeleteOpenSaveRootFolder.Click += new System.EventHandler(this.btnDeleteOpenSaveRootFolder_Click);
            // 
            // btnSelectOpenSaveFolder
            // 
            resources.ApplyResources(this.btnSelectOpenSaveFolder, "btnSelectOpenSaveFolder");
            this.btnSelectOpenSaveFolder.Name = "btnSelectOpenSaveFolder";
            this.btnSelectOpenSaveFolder.UseVisualStyleBackColor = true;
            this.btnSelectOpenSaveFolder.Click += new System.EventHandler(this.btnSelectOpenSaveFolder_Click);
            // 
            // tbOpenSaveFolder
            // 
            resources.ApplyResources(this.tbOpenSaveFolder, "tbOpenSaveFolder");
            this.tbOpenSaveFolder.Name = "tbOpenSaveFolder";
            // 
            // tabPageDisplay
            // 
            this.tabPageDisplay.Controls.Add(this.groupBoxCellStyles);
            this.tabPageDisplay.Controls.Add(this.EvHotGroupBox);
            this.tabPageDisplay.Controls.Add(this.gprPane);
            this.tabPageDisplay.Controls.Add(this.DisplayGroupBox);
            this.tabPageDisplay.Controls.Add(this.LanguageGroupBox);
            resources.ApplyResources(this.tabPageDisplay, "tabPageDisplay");
            this.tabPageDisplay.Name = "tabPageDisplay";
            this.tabPageDisplay.UseVisualStyleBackColor = true;
            // 
            // groupBoxCellStyles
            // 
            this.groupBoxCellStyles.Controls.Add(this.LargeKeyFigureStyleEditButton);
            this.groupBoxCellStyles.Controls.Add(this.UnrecognizedMemberStyleEditButton);
            this.groupBoxCellStyles.Controls.Add(this.checkBoxLargeKeyFigureFormatting);
            this.groupBoxCellStyles.Controls.Add(this.checkBoxUnrecognizedMembersFormatting);
            resources.ApplyResources(this.groupBoxCellStyles, "groupBoxCellStyles");
            this.groupBoxCellStyles.Name = "groupBoxCellStyles";
            this.groupBoxCellStyles.TabStop = false;
            // 
            // LargeKeyFigureStyleEditButton
            // 
            resources.ApplyResources(this.LargeKeyFigureStyleEditButton, "LargeKeyFigureStyleEditButton");
            this.LargeKeyFigureStyleEditButton.Name = "LargeKeyFigureStyleEditButton";
            this.LargeKeyFigureStyleEditButton.UseVisualStyleBackColor = true;
            this.LargeKeyFigureStyleEditButton.Click += new System.EventHandler(this.LargeKeyFigureStyleEditButton_Click);
            // 
            // UnrecognizedMemberStyleEditButton
            // 
            resources.ApplyResources(this.UnrecognizedMemberStyleEditButton, "UnrecognizedMemberStyleEditButton");
            this.UnrecognizedMemberStyleEditButton.Name = "UnrecognizedMemberStyleEditButton";
            this.UnrecognizedMemberStyleEditButton.UseVisualStyleBackColor = true;
            this.UnrecognizedMemberStyleEditButton.Click += new System.EventHandler(this.UnrecognizedMemberStyleEditButton_Click);
            // 
            // checkBoxLargeKeyFigureFormatting
            // 
            resources.ApplyResources(this.checkBoxLargeKeyFigureFormatting, "checkBoxLargeKeyFigureFormatting");
            this.checkBoxLargeKeyFigureFormatting.Name = "checkBoxLargeKeyFigureFormatting";
            this.checkBoxLargeKeyFigureFormatting.UseVisualStyleBackColor = true;
            // 
            // checkBoxUnrecognizedMembersFormatting
            // 
            resources.ApplyResources(this.checkBoxUnrecognizedMembersFormatting, "checkBoxUnrecognizedMembersFormatting");
            this.checkBoxUnrecognizedMembersFormatting.Name = "checkBoxUnrecognizedMembersFormatting";
            this.checkBoxUnrecognizedMembersFormatting.UseVisualStyleBackColor = true;
            // 
            // EvHotGroupBox
            // 
            resources.ApplyResources(this.EvHotGroupBox, "EvHotGroupBox");
            this.EvHotGroupBox.Controls.Add(this.rbBPCServer);
            this.EvHotGroupBox.Controls.Add(this.rbLocal);
            this.EvHotGroupBox.Controls.Add(this.tableLayoutPanel2);
            this.EvHotGroupBox.Controls.Add(this.labelLocation);
            this.EvHotGroupBox.Name = "EvHotGroupBox";
            this.EvHotGroupBox.TabStop = false;
            // 
            // rbBPCServer
            // 
            resources.ApplyResources(this.rbBPCServer, "rbBPCServer");
            this.rbBPCServer.Name = "rbBPCServer";
            this.rbBPCServer.TabStop = true;
            this.rbBPCServer.UseVisualStyleBackColor = true;
            // 
            // rbLocal
            // 
            resources.ApplyResources(this.rbLocal, "rbLocal");
            this.rbLocal.Name = "rbLocal";
            this.rbLocal.TabStop = true;
            this.rbLocal.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.buttonDataLinkColor, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.buttonMemberLinkColor, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.checkBoxUseDataLinkColor, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.checkBoxUseMemberLinkColor, 0, 1);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // buttonDataLinkColor
            // 
            this.buttonDataLinkColor.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.buttonDataLinkColor, "buttonDataLinkColor");
            this.buttonDataLinkColor.Name = "buttonDataLinkColor";
            this.buttonDataLinkColor.UseVisualStyleBackColor = false;
            this.buttonDataLinkColor.Click += new System.EventHandler(this.buttonDataLinkColor_Click);
            // 
            // buttonMemberLinkColor
            // 
            resources.ApplyResources(this.buttonMemberLinkColor, "buttonMemberLinkColor");
            this.buttonMemberLinkColor.Name = "buttonMemberLinkColor";
            this.buttonMemberLinkColor.UseVisualStyleBackColor = true;
            this.buttonMemberLinkColor.Click += new System.EventHandler(this.buttonMemberLinkColor_Click);
            // 
            // checkBoxUseDataLinkColor
            // 
            resources.ApplyResources(this.checkBoxUseDataLinkColor, "checkBoxUseDataLinkColor");
            this.checkBoxUseDataLinkColor.Name = "checkBoxUseDataLinkColor";
            this.checkBoxUseDataLinkColor.UseVisualStyleBackColor = true;
            // 
            // checkBoxUseMemberLinkColor
            // 
            resources.ApplyResources(this.checkBoxUseMemberLinkColor, "checkBoxUseMemberLinkColor");
            this.checkBoxUseMemberLinkColor.Name = "checkBoxUseMemberLinkColor";
            this.checkBoxUseMemberLinkColor.UseVisualStyleBackColor = true;
            // 
            // labelLocation
            // 
            resources.ApplyResources(this.labelLocation, "labelLocation");
            this.labelLocation.Name = "labelLocation";
            // 
            // gprPane
            // 
            resources.ApplyResources(this.gprPane, "gprPane");
            this.gprPane.Controls.Add(this.btnShowVerticalTaskPane);
            this.gprPane.Controls.Add(this.btnShowHorizontalTaskPane);
            this.gprPane.Name = "gprPane";
            this.gprPane.TabStop = false;
            // 
            // btnShowVerticalTaskPane
            // 
            resources.ApplyResources(this.btnShowVerticalTaskPane, "btnShowVerticalTaskPane");
            this.btnShowVerticalTaskPane.Name = "btnShowVerticalTaskPane";
            this.btnShowVerticalTaskPane.UseVisualStyleBackColor = true;
            // 
            // btnShowHorizontalTaskPane
            // 
            resources.ApplyResources(this.btnShowHorizontalTaskPane, "btnShowHorizontalTaskPane");
            this.btnShowHorizontalTaskPane.Name = "btnShowHorizontalTaskPane";
            this.btnShowHorizontalTaskPane.UseVisualStyleBackColor = true;
            // 
            // DisplayGroupBox
            // 
            resources.ApplyResources(this.DisplayGroupBox, "DisplayGroupBox");
            this.DisplayGroupBox.Controls.Add(this.chbDisableHardwareGraphicsAcceleration);
            this.DisplayGroupBox.Controls.Add(this.chbCollapseTreeviewByDefault);
            this.DisplayGroupBox.Controls.Add(this.chbDisplayDisaggregationWarning);
            this.DisplayGroupBox.Controls.Add(this.chbDisplayRefreshWarning);
            this.DisplayGroupBox.Controls.Add(this.chbDisplaySubmitWarning);
            this.DisplayGroupBox.Controls.Add(this.ShowLocalConnectionsCheckBox);
            this.DisplayGroupBox.Controls.Add(this.ShowCurrentViewVerticalyCheckBox);
            this.DisplayGroupBox.Name = "DisplayGroupBox";
            this.DisplayGroupBox.TabStop = false;
            // 
            // chbDisableHardwareGraphicsAcceleration
            // 
            resources.ApplyResources(this.chbDisableHardwareGraphicsAcceleration, "chbDisableHardwareGraphicsAcceleration");
            this.chbDisableHardwareGraphicsAcceleration.Name = "chbDisableHardwareGraphicsAcceleration";
            this.chbDisableHardwareGraphicsAcceleration.UseVisualStyleBackColor = true;
            // 
            // chbCollapseTreeviewByDefault
            // 
            resources.ApplyResources(this.chbCollapseTreeviewByDefault, "chbCollapseTreeviewByDefault");
            this.chbCollapseTreeviewByDefault.Name = "chbCollapseTreeviewByDefault";
            this.chbCollapseTreeviewByDefault.UseVisualStyleBackColor = true;
            // 
            // chbDisplayDisaggregationWarning
            // 
            resources.ApplyResources(this.chbDisplayDisaggregationWarning, "chbDisplayDisaggregationWarning");
            this.chbDisplayDisaggregationWarning.Name = "chbDisplayDisaggregationWarning";
            this.chbDisplayDisaggregationWarning.UseVisualStyleBackColor = true;
            // 
            // chbDisplayRefreshWarning
            // 
            resources.ApplyResources(this.chbDisplayRefreshWarning, "chbDisplayRefreshWarning");
            this.chbDisplayRefreshWarning.Name = "chbDisplayRefreshWarning";
            this.chbDisplayRefreshWarning.UseVisualStyleBackColor = true;
            // 
            // chbDisplaySubmitWarning
            // 
            resources.ApplyResources(this.chbDisplaySubmitWarning, "chbDisplaySubmitWarning");
            this.chbDisplaySubmitWarning.Name = "chbDisplaySubmitWarning";
            this.chbDisplaySubmitWarning.UseVisualStyleBackColor = true;
            // 
            // ShowLocalConnectionsCheckBox
            // 
            resources.ApplyResources(this.ShowLocalConnectionsCheckBox, "ShowLocalConnectionsCheckBox");
            this.ShowLocalConnectionsCheckBox.Name = "ShowLocalConnectionsCheckBox";
            this.ShowLocalConnectionsCheckBox.UseVisualStyleBackColor = true;
            // 
            // ShowCurrentViewVerticalyCheckBox
            // 
            resources.ApplyResources(this.ShowCurrentViewVerticalyCheckBox, "ShowCurrentViewVerticalyCheckBox");
            this.ShowCurrentViewVerticalyCheckBox.Name = "ShowCurrentViewVerticalyCheckBox";
            this.ShowCurrentViewVerticalyCheckBox.UseVisualStyleBackColor = true;
            // 
            // LanguageGroupBox
            // 
            this.LanguageGroupBox.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.LanguageGroupBox, "LanguageGroupBox");
            this.LanguageGroupBox.Name = "LanguageGroupBox";
            this.LanguageGroupBox.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.ApplicationLanguageComboBox, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.EditionLanguageComboBox, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.EditionLanguageLabel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.ApplicationLanguageLabel, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // ApplicationLanguageComboBox
            // 
            resources.ApplyResources(this.ApplicationLanguageComboBox, "ApplicationLanguageComboBox");
            this.ApplicationLanguageComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ApplicationLanguageComboBox.FormattingEnabled = true;
            this.ApplicationLanguageComboBox.Name = "ApplicationLanguageComboBox";
            // 
            // EditionLanguageComboBox
            // 
            resources.ApplyResources(this.EditionLanguageComboBox, "EditionLanguageComboBox");
            this.EditionLanguageComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.EditionLanguageComboBox.FormattingEnabled = true;
            this.EditionLanguageComboBox.Name = "EditionLanguageComboBox";
            // 
            // EditionLanguageLabel
            // 
            resources.ApplyResources(this.EditionLanguageLabel, "EditionLanguageLabel");
            this.EditionLanguageLabel.Name = "EditionLanguageLabel";
            // 
            // ApplicationLanguageLabel
            // 
            resources.ApplyResources(this.ApplicationLanguageLabel, "ApplicationLanguageLabel");
            this.ApplicationLanguageLabel.Name = "ApplicationLanguageLabel";
            // 
            // tabPageOther
            // 
            this.tabPageOther.Controls.Add(this.groupBox6);
            this.tabPageOther.Controls.Add(this.groupBox5);
            this.tabPageOther.Controls.Add(this.groupBoxSendData);
            this.tabPageOther.Controls.Add(this.groupBoxOfflineMode);
            this.tabPageOther.Controls.Add(this.groupBox4);
            this.tabPageOther.Controls.Add(this.groupBox3);
            this.tabPageOther.Controls.Add(this.groupBoxEPMFunctions);
            this.tabPageOther.Controls.Add(this.AutoUpateGroupBox);
            this.tabPageOther.Controls.Add(this.groupBox2);
            resources.ApplyResources(this.tabPageOther, "tabPageOther");
            this.tabPageOther.Name = "tabPageOther";
            this.tabPageOther.UseVisualStyleBackColor = true;
            // 
            // cbOwnerShipBasedHierarchies
            // 
            resources.ApplyResources(this.cbOwnerShipBasedHierarchies, "cbOwnerShipBasedHierarchies");
            this.cbOwnerShipBasedHierarchies.Name = "cbOwnerShipBasedHierarchies";
            this.cbOwnerShipBasedHierarchies.UseVisualStyleBackColor = true;
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.checkBoxDirectTyping);
            resources.ApplyResources(this.groupBox5, "groupBox5");
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.TabStop = false;
            // 
            // checkBoxDirectTyping
            // 
            resources.ApplyResources(this.checkBoxDirectTyping, "checkBoxDirectTyping");
            this.checkBoxDirectTyping.Name = "checkBoxDirectTyping";
            this.checkBoxDirectTyping.UseVisualStyleBackColor = true;
            // 
            // groupBoxSendData
            // 
            this.groupBoxSendData.Controls.Add(this.checkBoxSendDataOnNodes);
            resources.ApplyResources(this.groupBoxSendData, "groupBoxSendData");
            this.groupBoxSendData.Name = "groupBoxSendData";
            this.groupBoxSendData.TabStop = false;
            // 
            // checkBoxSendDataOnNodes
            // 
            resources.ApplyResources(this.checkBoxSendDataOnNodes, "checkBoxSendDataOnNodes");
            this.checkBoxSendDataOnNodes.Name = "checkBoxSendDataOnNodes";
            this.checkBoxSendDataOnNodes.UseVisualStyleBackColor = true;
            // 
            // groupBoxOfflineMode
            // 
            this.groupBoxOfflineMode.Controls.Add(this.checkBoxOnlyEpmReportProtected);
            this.groupBoxOfflineMode.Controls.Add(this.checkBoxUnprotectedExport);
            resources.ApplyResources(this.groupBoxOfflineMode, "groupBoxOfflineMode");
            this.groupBoxOfflineMode.Name = "groupBoxOfflineMode";
            this.groupBoxOfflineMode.TabStop = false;
            // 
            // checkBoxOnlyEpmReportProtected
            // 
            resources.ApplyResources(this.checkBoxOnlyEpmReportProtected, "checkBoxOnlyEpmReportProtected");
            this.checkBoxOnlyEpmReportProtected.Name = "checkBoxOnlyEpmReportProtected";
            this.checkBoxOnlyEpmReportProtected.UseVisualStyleBackColor = true;
            this.checkBoxOnlyEpmReportProtected.CheckedChanged += new System.EventHandler(this.checkBoxOnlyEpmReportProtected_CheckedChanged);
            // 
            // checkBoxUnprotectedExport
            // 
            resources.ApplyResources(this.checkBoxUnprotectedExport, "checkBoxUnprotectedExport");
            this.checkBoxUnprotectedExport.Name = "checkBoxUnprotectedExport";
            this.checkBoxUnprotectedExport.UseVisualStyleBackColor = true;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.cbRemoveWorksheetBeforeGeneration);
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // cbRemoveWorksheetBeforeGeneration
            // 
            resources.ApplyResources(this.cbRemoveWorksheetBeforeGeneration, "cbRemoveWorksheetBeforeGeneration");
            this.cbRemoveWorksheetBeforeGeneration.Name = "cbRemoveWorksheetBeforeGeneration";
            this.cbRemoveWorksheetBeforeGeneration.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.tableLayoutPanel6);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // tableLayoutPanel6
            // 
            resources.ApplyResources(this.tableLayoutPanel6, "tableLayoutPanel6");
            this.tableLayoutPanel6.Controls.Add(this.tbDefaultEmptyCommentValue, 1, 0);
            this.tableLayoutPanel6.Controls.Add(this.label4, 0, 0);
            this.tableLayoutPanel6.Name = "tableLayoutPanel6";
            // 
            // tbDefaultEmptyCommentValue
            // 
            resources.ApplyResources(this.tbDefaultEmptyCommentValue, "tbDefaultEmptyCommentValue");
            this.tbDefaultEmptyCommentValue.Name = "tbDefaultEmptyCommentValue";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // groupBoxEPMFunctions
            // 
            this.groupBoxEPMFunctions.Controls.Add(this.checkBoxDisplayDeprecatedFunctions);
            this.groupBoxEPMFunctions.Controls.Add(this.checkBoxUseEPMMemberIDInEVFomulas);
            resources.ApplyResources(this.groupBoxEPMFunctions, "groupBoxEPMFunctions");
            this.groupBoxEPMFunctions.Name = "groupBoxEPMFunctions";
            this.groupBoxEPMFunctions.TabStop = false;
            // 
            // checkBoxDisplayDeprecatedFunctions
            // 
            resources.ApplyResources(this.checkBoxDisplayDeprecatedFunctions, "checkBoxDisplayDeprecatedFunctions");
            this.checkBoxDisplayDeprecatedFunctions.Name = "checkBoxDisplayDeprecatedFunctions";
            this.checkBoxDisplayDeprecatedFunctions.UseVisualStyleBackColor = true;
            // 
            // checkBoxUseEPMMemberIDInEVFomulas
            // 
            resources.ApplyResources(this.checkBoxUseEPMMemberIDInEVFomulas, "checkBoxUseEPMMemberIDInEVFomulas");
            this.checkBoxUseEPMMemberIDInEVFomulas.Name = "checkBoxUseEPMMemberIDInEVFomulas";
            this.checkBoxUseEPMMemberIDInEVFomulas.UseVisualStyleBackColor = true;
            // 
            // AutoUpateGroupBox
            // 
            this.AutoUpateGroupBox.Controls.Add(this.cbAutoUpdateWarning);
            resources.ApplyResources(this.AutoUpateGroupBox, "AutoUpateGroupBox");
            this.AutoUpateGroupBox.Name = "AutoUpateGroupBox";
            this.AutoUpateGroupBox.TabStop = false;
            // 
            // cbAutoUpdateWarning
            // 
            resources.ApplyResources(this.cbAutoUpdateWarning, "cbAutoUpdateWarning");
            this.cbAutoUpdateWarning.Name = "cbAutoUpdateWarning";
            this.cbAutoUpdateWarning.UseVisualStyleBackColor = true;
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.cbOwnerShipBasedHierarchies);
            resources.ApplyResources(this.groupBox6, "groupBox6");
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.TabStop = false;
            // 
            // GlobalOptionsDialog
            // 
            resources.ApplyResources(this, "$this");
            this.ButtonActionVisible = true;
            this.ButtonCancelVisible = true;
            this.ButtonOkVisible = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GlobalOptionsDialog";
            this.Load += new System.EventHandler(this.GlobalOptionsDialog_Load);
            this.panelMain.ResumeLayout(false);
            this.NavigationGroupBox.ResumeLayout(false);
            this.NavigationGroupBox.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.groupBoxSMTPConfiguration.ResumeLayout(false);
            this.groupBoxSMTPConfiguration.PerformLayout();
            this.groupBoxSMTPAuthenticationInformations.ResumeLayout(false);
            this.groupBoxSMTPAuthenticationInformations.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.boeServerGroupBox.ResumeLayout(false);
            this.boeServerGroupBox.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabPageNavigation.ResumeLayout(false);
            this.tabPageServers.ResumeLayout(false);
            this.sapPortalGroupBox.ResumeLayout(false);
            this.sapPortalGroupBox.PerformLayout();
            this.ParametersPanel.ResumeLayout(false);
            this.ParametersPanel.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabPageDisplay.ResumeLayout(false);
            this.groupBoxCellStyles.ResumeLayout(false);
            this.groupBoxCellStyles.PerformLayout();
            this.EvHotGroupBox.ResumeLayout(false);
            this.EvHotGroupBox.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.gprPane.ResumeLayout(false);
            this.gprPane.PerformLayout();
            this.DisplayGroupBox.ResumeLayout(false);
            this.DisplayGroupBox.PerformLayout();
            this.LanguageGroupBox.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tabPageOther.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBoxSendData.ResumeLayout(false);
            this.groupBoxSendData.PerformLayout();
            this.groupBoxOfflineMode.ResumeLayout(false);
            this.groupBoxOfflineMode.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.tableLayoutPanel6.ResumeLayout(false);
            this.tableLayoutPanel6.PerformLayout();
            this.groupBoxEPMFunctions.ResumeLayout(false);
            this.groupBoxEPMFunctions.PerformLayout();
            this.AutoUpateGroupBox.ResumeLayout(false);
            this.AutoUpateGroupBox.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

		#region Methods Private

        /// <summary>
        /// Turning management off also unchecks its warning option, so a disabled box never saves
        /// true. Turning it on again re-enables the box but leaves it unchecked.
        /// </summary>
        private void checkBoxUnrecognizedMemberManagement_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!this.checkBoxUnrecognizedMemberManagement.Checked)
            {
                this.checkBoxUnrecognizedMemberManagementWarning.Checked = false;
            }
            this.checkBoxUnrecognizedMemberManagementWarning.Enabled = this.checkBoxUnrecognizedMemberManagement.Checked;
        }

        /// <summary>
        /// Routes the vertical-view check box to SetShowEditPane so that the horizontal pane option
        /// follows it.
        /// </summary>
        private void ShowCurrentViewVerticalyCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            this.SetShowEditPane(this.ShowCurrentViewVerticalyCheckBox.Checked);
        }

        // fixes 31838 (fpm) : this button is always checked and disabled in the advanced tool
        // if the button show edit pane is checked, save the current value of the button for restore
        // else enabled the show button and replace initial value
        private void SetShowEditPane(Boolean _checked)
        {
            // Checked: remember the current horizontal value, then force the box off and lock it.
            // Unchecked: restore the remembered value and unlock. Running the checked branch twice
            // in a row would remember false, so this relies on CheckedChanged firing only on real
            // changes and on the constructor calling it once.
            if (_checked)
            {
               this._showHorizontalTaskPane = this.btnShowHorizontalTaskPane.Checked;
               this.btnShowHorizontalTaskPane.Checked = false;
               this.btnShowHorizontalTaskPane.Enabled = false;
            }
            else
            {
                this.btnShowHorizontalTaskPane.Checked = this._showHorizontalTaskPane;
                this.btnShowHorizontalTaskPane.Enabled = true;
            }
        }
        /// <summary>
        /// Copies the stored SMTP settings into the server tab. The password fills both boxes so
        /// that OptionsAreValid passes when the user leaves it untouched.
        /// </summary>
        private void DisplaySMTPConfiguration()
        {
            this.textBoxSmtpServerAddress.Text = Persistence.UserPreferenceHelperBase.SmtpConfigurationAddress;
            this.textBoxSmtpUserName.Text = Persistence.UserPreferenceHelperBase.SmtpConfigurationUser;
            this.numericTextBoxSmtpPort.Value = Persistence.UserPreferenceHelperBase.SmtpConfigurationPort;
            int authenticationType = Persistence.UserPreferenceHelperBase.SmtpConfigurationAuthenticationType;
            // The stored type is used directly as an index into the three resource-defined
            // entries, so it must be -1 to 2. Setting SelectedIndex outside that range throws
            // ArgumentOutOfRangeException.
            this.comboBoxSmtpAuthenticationType.SelectedIndex = authenticationType;
            this.cb_EnableSSL.Checked = Persistence.UserPreferenceHelperBase.SmtpConfigurationEnableSsl;
            this.textBoxSmtpPassword.Text = Persistence.UserPreferenceHelperBase.SmtpConfigurationPassword;
            this.textBoxSmtpConfirmPassword.Text = Persistence.UserPreferenceHelperBase.SmtpConfigurationPassword;
        }

        /// <summary>
        /// Writes the SMTP fields back. It is called from ButtonOk_Click only after OptionsAreValid
        /// has checked that the two password boxes match, so only the first box is stored.
        /// </summary>
        private void SaveSMTPConfiguration()
        {
            Persistence.UserPreferenceHelperBase.SmtpConfigurationAddress = this.textBoxSmtpServerAddress.Text;

            Persistence.UserPreferenceHelperBase.SmtpConfigurationUser = this.textBoxSmtpUserName.Text;

            // The port comes from a NumericTextBoxUserControl designed with a range of 1 to 65535.
            Persistence.UserPreferenceHelperBase.SmtpConfigurationPort = this.numericTextBoxSmtpPort.Value;

            // Stores the list index, mirroring DisplaySMTPConfiguration, so reordering the
            // resource items would change what stored numbers mean.
            Persistence.UserPreferenceHelperBase.SmtpConfigurationAuthenticationType = this.comboBoxSmtpAuthenticationType.SelectedIndex;

            Persistence.UserPreferenceHelperBase.SmtpConfigurationEnableSsl = this.cb_EnableSSL.Checked;

            Persistence.UserPreferenceHelperBase.SmtpConfigurationPassword = this.textBoxSmtpPassword.Text;
        }

        /// <summary>
        /// Trimmed server text, used both for the BOE check and for saving, so leading or trailing
        /// spaces never reach the preferences. Example: ' srv01 ' becomes 'srv01'.
        /// </summary>
        private string BOEServerName
        {
            get
            {
                string serverURI = this.boeServerTextBox.Text;
                return serverURI.Trim();
            }
        }

        /// <summary>
        /// Trimmed portal address as saved on OK; checkPortalAddressButton_Click reads the
        /// untrimmed text instead.
        /// </summary>
        private string SAPPortalURI
        {
            get
            {
                string sapPortalAddr = this.sapPortalTextBox.Text;
                return sapPortalAddr.Trim();
            }
        }

        /// <summary>
        /// Trimmed before saving, like the other server fields.
        /// </summary>
        private string UserNameParameter
        {
            get
            {
                string userNameParameter = this.NameParameterTB.Text;
                return userNameParameter.Trim();
            }
        }

        /// <summary>
        /// Trimmed before saving, like the user name parameter.
        /// </summary>
        private string PasswordParameter
        {
            get
            {
                string passwordParameter = this.PasswordParameterTB.Text;
                return passwordParameter.Trim();
            }
        }


        #endregion

        #region User Actions

        #region Overriden

        /// <summary>
        /// Called when [button ok click].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected override void ButtonOk_Click(object sender, EventArgs e)
        {
            //keep information to see if forced visibility was changed from user option
            bool changedFormVisibility = false;

            // Nothing is written when validation fails. The dialog stays open with the error icons
            // set by OptionsAreValid, and DialogResult is left unchanged.
            if (OptionsAreValid)
            {
                // Compared before the preferences below are overwritten, since after the
                // assignments the difference would be gone. If any of the three pane settings
                // changed, the task pane manager enters forced user option mode and its visibility
                // is set: visible when either pane is checked, hidden when both are off.
                if (Persistence.UserPreferenceHelperBase.ShowReportEditionPane != this.btnShowVerticalTaskPane.Checked ||
                    Persistence.UserPreferenceHelperBase.ShowCurrentViewPane != this.btnShowHorizontalTaskPane.Checked ||
                    Persistence.UserPreferenceHelperBase.ShowCurrentViewVertical != this.ShowCurrentViewVerticalyCheckBox.Checked)
                {
                    changedFormVisibility = true;
                    // ByForceUserOption is reset to false only after MoveCurrentView further down,
                    // so the move runs while the forced mode is on.
                    Office.OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().ByForceUserOption = changedFormVisibility;

                    if (this.btnShowVerticalTaskPane.Checked || this.btnShowHorizontalTaskPane.Checked)
                    {
                        Office.OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().TaskPaneVisible = true;
                    }
                    else
                    {
                        Office.OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().TaskPaneVisible = false;
                    }
                }

                // From here each control is copied into its preference. Nothing reaches storage
                // until Save is called further down.
                Persistence.UserPreferenceHelperBase.OfflineOnlyEPMReportsProtected = this.checkBoxOnlyEpmReportProtected.Checked;
                Persistence.UserPreferenceHelperBase.OfflineUnprotected = this.checkBoxUnprotectedExport.Checked;
                Persistence.UserPreferenceHelperBase.DoubleClick = this.DoubleClickCheckBox.Checked;
                Persistence.UserPreferenceHelperBase.ExpandCollapse = this.ExpandCollapseCheckBox.Checked;
                Persistence.UserPreferenceHelperBase.KeepEliminate = KeepEliminateCheckBox.Checked;
                Persistence.UserPreferenceHelperBase.AutomaticRefresh = this.AutomaticRefreshCheckBox.Checked;
                Persistence.UserPreferenceHelperBase.WarmDynamicRefresh = this.WarmDynamicCheckBox.Checked;
                // SelectedValue is the culture Name because of ValueMember; the as cast gives null
                // when nothing is selected.
                Persistence.UserPreferenceHelperBase.LanguageIsoCode = this.ApplicationLanguageComboBox.SelectedValue as string;
                Persistence.UserPreferenceHelperBase.LanguageEdition = this.EditionLanguageComboBox.SelectedValue as string;
                Persistence.UserPreferenceHelperBase.PauseRefresh = this.PauseRefreshCheckBox.Checked;
                Persistence.UserPreferenceHelperBase.AlwaysAutoUpdateCharts = this.chbAlwaysAutoUpdateCharts.Checked;
                Persistence.UserPreferenceHelperBase.UseCustomDataLinkColor = this.checkBoxUseDataLinkColor.Checked;
                Persistence.UserPreferenceHelperBase.UseCustomMemberLinkColor = this.checkBoxUseMemberLinkColor.Checked;
                // Reads the button colors, which the color click handlers may already have stored.
                // Writing them here keeps the saved value equal to what the buttons show.
                Persistence.UserPreferenceHelperBase.DataLinkColor = this.buttonDataLinkColor.BackColor.ToArgb();
                Persistence.UserPreferenceHelperBase.MemberLinkColor = this.buttonMemberLinkColor.BackColor.ToArgb();
                Persistence.UserPreferenceHelperBase.LinkIsLocal = this.rbLocal.Checked;
                Persistence.UserPreferenceHelperBase.ShowCurrentViewVertical = this.ShowCurrentViewVerticalyCheckBox.Checked;
                Persistence.UserPreferenceHelperBase.ShowCurrentViewPane = this.btnShowHorizontalTaskPane.Checked;
                Persistence.UserPreferenceHelperBase.ShowReportEditionPane = this.btnShowVerticalTaskPane.Checked;
                Persistence.UserPreferenceHelperBase.ShowLocalConnections = this.ShowLocalConnectionsCheckBox.Checked;
                Persistence.UserPreferenceHelperBase.UseMetaDataCache = this.MetaDataCacheCheckBox.Checked;
                Persistence.UserPreferenceHelperBase.CacheValidityDuration = this.CacheValidityDurationTextBox.Value;
                Persistence.UserPreferenceHelperBase.UseCacheValidityDuration = CacheValidityDurationCheckBox.Checked;
                Persistence.UserPreferenceHelperBase.UnrecognizedMemberManagement = this.checkBoxUnrecognizedMemberManagement.Checked;
                Persistence.UserPreferenceHelperBase.CreateStyleForUnrecognizedMembers = this.checkBoxUnrecognizedMembersFormatting.Checked;
                // Inverted back from the Display wording used in the dialog.
                Persistence.UserPreferenceHelperBase.HideSubmitWarning = !this.chbDisplaySubmitWarning.Checked;
                Persistence.UserPreferenceHelperBase.ShowUnrecognizedMemberWarning = this.checkBoxUnrecognizedMemberManagementWarning.Checked;
                Persistence.UserPreferenceHelperBase.DefaultForEmptyComment = this.tbDefaultEmptyCommentValue.Text;
                Persistence.UserPreferenceHelperBase.HideRefreshWarning = !this.chbDisplayRefreshWarning.Checked; 
                Persistence.UserPreferenceHelperBase.HideDisaggregationWarning = !this.chbDisplayDisaggregationWarning.Checked;
                Persistence.UserPreferenceHelperBase.CollapseTreeviewByDefault = this.chbCollapseTreeviewByDefault.Checked;
                Persistence.UserPreferenceHelperBase.RemoveWorksheetBeforeGeneration = this.cbRemoveWorksheetBeforeGeneration.Checked;
                Persistence.UserPreferenceHelperBase.SendDataOnNodes = this.checkBoxSendDataOnNodes.Checked;
                Persistence.UserPreferenceHelperBase.UseEPMStyleLargeKeyFigure = this.checkBoxLargeKeyFigureFormatting.Checked;
                bool contextsDirectTypingChanged = false;
                // The old typing mode is compared before it is overwritten, so UpdateTypingMode
                // runs later only on an actual change.
                if (Persistence.UserPreferenceHelperBase.ContextDirectTyping != this.checkBoxDirectTyping.Checked)
                {
                    contextsDirectTypingChanged = true;
                }
                Persistence.UserPreferenceHelperBase.ContextDirectTyping = this.checkBoxDirectTyping.Checked;
                Persistence.UserPreferenceHelperBase.WpfUseSofwareRendering = this.chbDisableHardwareGraphicsAcceleration.Checked;
                // OptionsAreValid has already run TryParse on this text after trimming.
                // int.Parse's default style also accepts leading and trailing spaces, so the same
                // inputs parse here. Example: ' 50 ' saves 50.
                Persistence.UserPreferenceHelperBase.MemberSelectorPagingSize = int.Parse(this.textBoxPagingSize.Text);
                Persistence.UserPreferenceHelperBase.WarnIfQueryIsTooBig = chbWarnQueryTooBig.Checked;
                Persistence.UserPreferenceHelperBase.OversizeQueryLimit = txtQueryLimit.Value;
                Persistence.UserPreferenceHelperBase.ForceSymetricQueryWhenNecessary = this.checkBoxForceSymetricQueryWhenNecessary.Checked;
                Persistence.UserPreferenceHelperBase.RefreshOnlyDataAfterSubmit = this.checkBoxRefreshOnlyDataAfterSubmit.Checked;
                // SMTP configuration part

                this.SaveSMTPConfiguration();
                // Server fields go through the trimming properties, not the raw text boxes.
                Persistence.UserPreferenceHelperBase.BOEServer = this.BOEServerName;
                Persistence.UserPreferenceHelperBase.PortalAdress = this.SAPPortalURI;
                Persistence.UserPreferenceHelperBase.UserNameParameter = this.UserNameParameter;
                Persistence.UserPreferenceHelperBase.PasswordParameter = this.PasswordParameter;

                // AdHoc Open/Save
                Persistence.UserPreferenceHelperBase.OpenSaveRootFolder = this.tbOpenSaveFolder.Text;

                // AutoUpdate
                Persistence.UserPreferenceHelperBase.AutoUpdateWarning = this.cbAutoUpdateWarning.Checked;
                Persistence.UserPreferenceHelperBase.DisplayDeprecatedFunctions = this.checkBoxDisplayDeprecatedFunctions.Checked;

                Persistence.UserPreferenceHelperBase.UseEPMMemberIDInEVFomulas = this.checkBoxUseEPMMemberIDInEVFomulas.Checked;
                Persistence.UserPreferenceHelperBase.DoNotStoreModelWarning = this.checkBoxDoNotStoreModelWarning.Checked;

                Persistence.UserPreferenceHelperBase.RefreshOnlyExpandedMembers = this.checkBoxRefresOnlyExpandedMembers.Checked;
                Persistence.UserPreferenceHelperBase.UseOwnershipBasedHierarchies = this.cbOwnerShipBasedHierarchies.Checked;
                // Refreshes the pause refresh command: the classic menu is updated under the
                // Office2003 flag; otherwise the ribbon control is invalidated so its state is
                // read again.
                if(FPMXlGlobals.Office2003)
                {
                    ClassicalMenu.UpdateClassicalMenu("IDS_PAUSEREFRESH");
                }
                else
                {
                    RibbonUtilies.RibbonActionManager.RibbonUI.InvalidateControl("IDS_PAUSEREFRESH");
                }
                // Persists all the assignments above in one call. The task pane and current view
                // updates that follow run after the save.
                Persistence.UserPreferenceHelperBase.Save();
                Office.OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().MoveCurrentView();
                // Ends the forced mode only when this click turned it on.
                if (changedFormVisibility)
                    Office.OfficeApplicationManager.OfficeApplication.GetTaskPaneManager().ByForceUserOption = false;

                // Runs on every successful OK, whether or not any setting changed.
                CurrentViewContainer.StaticCurrentView.EnsureInitializedForCurrentApplication();

                if (contextsDirectTypingChanged)
                {
                    CurrentViewContainer.StaticCurrentView.UpdateTypingMode();
                }

                // Closes the modal dialog with OK; this is the only place the dialog result is set
                // here.
                this.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Checks the inputs that the controls do not restrict themselves and marks each failing
        /// control with errorProvider. Clearing first removes icons from an earlier attempt. The
        /// paging check runs only when the passwords match, so at most one error shows at a time.
        /// Example: with matching passwords, paging 'abc' fails TryParse, while ' 25 ' passes.
        /// </summary>
        private bool OptionsAreValid
        {
            get
            {
                bool isValid = true;

                this.errorProvider.Clear();

                if (this.textBoxSmtpPassword.Text != this.textBoxSmtpConfirmPassword.Text)
                {
                    isValid = false;
                    this.errorProvider.SetError(this.textBoxSmtpPassword, Common.Properties.Resources.PasswordMismatch);
                }
                else
                {
                   int pagingValue;
                   if(!int.TryParse(this.textBoxPagingSize.Text.Trim(), out pagingValue))
                   {
                       isValid = false;
                       this.errorProvider.SetError(this.textBoxPagingSize, Common.Properties.Resources.IDTT_ERROR_ONLY_NUMERIC_VALUE);
                   }
                }

                return isValid;
            }
        }

        /// <summary>
        /// Opens a color picker that starts at the stored data link color only when the custom
        /// color option is checked; otherwise it starts at the dialog's default. On OK the color is
        /// stored in the preferences at once, before the options dialog's own OK, and shown as the
        /// button background, which ButtonOk_Click reads back.
        /// </summary>
        private void buttonDataLinkColor_Click(object sender, EventArgs e)
        {
            using (System.Windows.Forms.ColorDialog dialog = new System.Windows.Forms.ColorDialog())
            {
                if (this.checkBoxUseDataLinkColor.Checked)
                {
                    dialog.Color = System.Drawing.Color.FromArgb(Persistence.UserPreferenceHelperBase.DataLinkColor);
                }


                if (UILayer.Classes.UIHelper.ShowDialog(dialog) == DialogResult.OK)
                {
                    Persistence.UserPreferenceHelperBase.DataLinkColor = dialog.Color.ToArgb();
                    this.buttonDataLinkColor.BackColor = dialog.Color;
                }
            }
        }

        /// <summary>
        /// Same flow as buttonDataLinkColor_Click, for the member link color and its check box.
        /// </summary>
        private void buttonMemberLinkColor_Click(object sender, EventArgs e)
        {
            using (System.Windows.Forms.ColorDialog dialog = new System.Windows.Forms.ColorDialog())
            {
                if (this.checkBoxUseMemberLinkColor.Checked)
                {
                    dialog.Color = System.Drawing.Color.FromArgb(Persistence.UserPreferenceHelperBase.MemberLinkColor);
                }

                if (UILayer.Classes.UIHelper.ShowDialog(dialog) == DialogResult.OK)
                {
                    Persistence.UserPreferenceHelperBase.MemberLinkColor = dialog.Color.ToArgb();
                    this.buttonMemberLinkColor.BackColor = dialog.Color;
                }
            }
        }

        /// <summary>
        /// Shows a wait cursor while BOEUtil.CheckBOEServer tests the trimmed server name. It then
        /// reports valid or invalid with an information or error icon and restores the default
        /// cursor. The check saves nothing.
        /// </summary>
        private void CheckBOEServerButton_Click(object sender, EventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            bool serverChecked = BOEUtil.CheckBOEServer(BOEServerName);
            string message = serverChecked ? Common.Properties.Resources.BOEServerIsValid : Common.Properties.Resources.BOEServerIsNotValid;
            MessageBoxControler.Show(message,
                Common.Properties.Resources.IDSE_ERR_TITLE_MESSAGE, MessageBoxButtons.OK,
                serverChecked ? MessageBoxIcon.Information : MessageBoxIcon.Error);
            this.Cursor = System.Windows.Forms.Cursors.Default;

        }

        /// <summary>
        /// Tries an HTTP request to the portal text as typed. WebRequest.Create throws for a
        /// malformed address, the cast gives null for a non-HTTP scheme so the next call throws,
        /// and GetResponse throws for error status codes. Every such failure ends in the catch and
        /// shows CheckPortalFailed.
        /// </summary>
        private void checkPortalAddressButton_Click(object sender, EventArgs e)
        {
            try
            {
                HttpWebRequest request = WebRequest.Create(this.sapPortalTextBox.Text) as HttpWebRequest;
                HttpWebResponse response = request.GetResponse() as HttpWebResponse;
                if(response != null)
                {
                    response.Close();
                    MessageBoxControler.Show(Common.Properties.Resources.SAPPortalIsValid,
                        Common.Properties.Resources.IDSE_ERR_TITLE_MESSAGE, MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                }
            }
            catch(Exception)
            {
                MessageBoxControler.Show(Common.Properties.Resources.CheckPortalFailed,
                    Common.Properties.Resources.IDSE_ERR_TITLE_MESSAGE, MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The validity duration options depend on the metadata cache. When the cache is turned off
        /// they are disabled but keep their values, and those values are still saved on OK.
        /// </summary>
        private void MetaDataCacheCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            this.CacheValidityDurationCheckBox.Enabled = this.MetaDataCacheCheckBox.Checked;
            this.CacheValidityDurationTextBox.Enabled = this.MetaDataCacheCheckBox.Checked;
        }

        #endregion
        #endregion
        #region User action Visual event

        /// <summary>
        /// Replaces the folder text only when the folder browser returns OK; the path is saved on
        /// the options dialog's OK.
        /// </summary>
        private void btnSelectOpenSaveFolder_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog OpenSaveFolderDialog = new System.Windows.Forms.FolderBrowserDialog();
            OpenSaveFolderDialog.Description = Common.Properties.Resources.ChooseYourDefaultFolderOpenSave;
            DialogResult result = UILayer.Classes.UIHelper.ShowDialog(OpenSaveFolderDialog);
            if (result == DialogResult.OK)
            {
                this.tbOpenSaveFolder.Text = OpenSaveFolderDialog.SelectedPath;
            }
        }

        /// <summary>
        /// Clearing the text means an empty root folder is saved on OK.
        /// </summary>
        private void btnDeleteOpenSaveRootFolder_Click(object sender, EventArgs e)
        {
            tbOpenSaveFolder.Text = String.Empty;
        }



        /// <summary>
        /// Toggles the portal parameter panel and resizes its group box by the panel's height, so
        /// the box grows and shrinks by the same amount each time.
        /// </summary>
        private void AdvancedButton_Click(object sender, EventArgs e)
        {
            if(ParametersPanel.Visible)
            {
                ParametersPanel.Hide();
                sapPortalGroupBox.Height -= ParametersPanel.Height;
            }
            else
            {
                ParametersPanel.Show();                
                sapPortalGroupBox.Height += ParametersPanel.Height;
            }
        }

        /// <summary>
        /// Removes the parameter panel's height from the portal group box once, when the form
        /// loads. AdvancedButton_Click's later adjustments start from this reduced height.
        /// </summary>
        private void GlobalOptionsDialog_Load(object sender, EventArgs e)
        {
            sapPortalGroupBox.Height -= ParametersPanel.Height;
        }

        /// <summary>
        /// Passes the style name EPMUnrecognizedMember to OpenExcelStylesDialog; nothing in this
        /// dialog's controls changes.
        /// </summary>
        private void UnrecognizedMemberStyleEditButton_Click(object sender, EventArgs e)
        {
            Office.EPMExcelHelper.OpenExcelStylesDialog("EPMUnrecognizedMember");
        }

        /// <summary>
        /// Passes the style name EPMLargeKeyFigure to OpenExcelStylesDialog; nothing in this
        /// dialog's controls changes.
        /// </summary>
        private void LargeKeyFigureStyleEditButton_Click(object sender, EventArgs e)
        {
            Office.EPMExcelHelper.OpenExcelStylesDialog("EPMLargeKeyFigure");
        }

        /// <summary>
        /// Same rule as at load: without EPM-only protection, the unprotected export box is
        /// unchecked and disabled. Turning protection back on re-enables the box but leaves it
        /// unchecked.
        /// </summary>
        private void checkBoxOnlyEpmReportProtected_CheckedChanged(object sender, EventArgs e)
        {
            if (!this.checkBoxOnlyEpmReportProtected.Checked)
            {
                this.checkBoxUnprotectedExport.Enabled = false;
                this.checkBoxUnprotectedExport.Checked = false;
            }
            else
            {
                this.checkBoxUnprotectedExport.Enabled = true;
            }
        }
        #endregion
	}
}
