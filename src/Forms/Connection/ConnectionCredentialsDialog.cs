/*
 * Runs the logon dialog for a chosen server connection. The dialog mirrors a
 * UIConnectionCredentials model. Assigning the model subscribes the form to its PropertyChanged,
 * Credentials.PropertyChanged and RequestClose events, then copies every model value onto the
 * controls. Model changes come back through small Update methods, one per property. Typing in the
 * user name and password boxes writes straight into the model's Credentials. OK, Cancel and the
 * choose-connection button only call model methods. The form actually closes only when the model
 * raises RequestClose or after ForceClose. At that point the three event subscriptions are
 * removed. AxHostConverter turns the COM logos into Windows Forms images.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using FPMXLClient.Forms.Classes;
using FPMXLClient.RibbonReader;
using FPMXLClient.UILayer.UI;
using Resources = FPMXLClient.Common.Properties.Resources;
using FPMXLClient.UILayer.Forms;
using System.Linq.Expressions;
using System.ComponentModel;
using FPMXLClient.Common;
using FPMXLClient.UILayer.Classes;

namespace FPMXLClient.Forms.Connection
{
    /// <summary>
    /// Modal OK/Cancel form whose state lives entirely in the assigned UIConnectionCredentials
    /// model.
    /// </summary>
    public class ConnectionCredentialsDialog : BaseFormOkCancel
    {
        /// <summary>
        /// Model behind the dialog; every Update method and every text-box handler reads it, so it
        /// must be assigned before the form is shown.
        /// </summary>
        private UIConnectionCredentials _uiConnectionCredentials;

        public UIConnectionCredentials UIConnectionCredentials
        {
            get { return this._uiConnectionCredentials; }

            // Assigning runs Initialize, which subscribes to the new model and loads all of its
            // values into the controls.
            set
            {
                this._uiConnectionCredentials = value;
                Initialize();
            }
        }

        /// <summary>
        /// The wrapped handlers are kept in fields so that OnClosing can unsubscribe exactly the
        /// delegate instances that Initialize subscribed.
        /// </summary>
        private PropertyChangedEventHandler _uiConnectionCredentials_PropertyChanged;

        private PropertyChangedEventHandler _credentials_PropertyChanged;

        private EventHandler _uiConnectionCredentials_RequestClose;

        private Action _unsubscribeCredentials;

        private void SubscribeCredentials()
        {
            var credentials = this._uiConnectionCredentials.Credentials;
            var handler = this._credentials_PropertyChanged;
            if (credentials == null)
            {
                this._unsubscribeCredentials = null;
                return;
            }
            credentials.PropertyChanged += handler;
            this._unsubscribeCredentials = () => { credentials.PropertyChanged -= handler; };
        }

        /// <summary>
        /// Set by UIConnectionCredentials_RequestClose or ForceClose; while false, OnClosing
        /// cancels every close attempt.
        /// </summary>
        private bool _forceClose;

        private IContainer components;
        private Label lblUserName;
        private Label label1;
        private TextBox tbUsername;
        private TextBox tbConnectionName;
        private Button buttonChooseConnection;
        private TableLayoutPanel tlpContainer;
        private TextBox tbPassword;
        private Label lblPassword;
        private Label lblLanguage;
        private TextBox tbLanguage;
        private Label lblInvalidPassword;
        private PictureBox pbCompanyLogo;
        private PictureBox pbProductLogo;
        private Panel panelBottom;
        private TableLayoutPanel tableLayoutPanelTop;
        private ToolTip toolTipUIFormDescription;

        private void Initialize()
        {
            // Each handler is wrapped with this form through the synchronized handler classes, and
            // only the wrapper's Handler is subscribed.
            this._uiConnectionCredentials_PropertyChanged = new FPMXLClient.UILayer.UI.PropertyChangedSynchronizedUiHandler(this, new PropertyChangedEventHandler(UIConnectionCredentials_PropertyChanged)).Handler;

            this._credentials_PropertyChanged = new FPMXLClient.UILayer.UI.PropertyChangedSynchronizedUiHandler(this, new PropertyChangedEventHandler(Credentials_PropertyChanged)).Handler;

            this._uiConnectionCredentials_RequestClose = new SynchronizedUiHandler(this, new EventHandler(UIConnectionCredentials_RequestClose)).Handler;

            this._uiConnectionCredentials.PropertyChanged += this._uiConnectionCredentials_PropertyChanged;

            SubscribeCredentials();

            this._uiConnectionCredentials.RequestClose += this._uiConnectionCredentials_RequestClose;

            // Pushes the current model state onto the controls. UpdateCanEnterCredentials runs
            // before UpdateCredentials, so the user name and password boxes end up showing
            // whatever Credentials holds after any clearing.
            UpdateUserConnection();

            UpdateCanChangeUserConnection();

            UpdateCanEnterCredentials();

            UpdateCanEnterLanguage();

            UpdateCredentials();

            UpdateCanConfirm();

            UpdateFreezeAll();
        }

        /// <summary>
        /// Any change inside Credentials reloads all three text boxes, whatever property name the
        /// event carries.
        /// </summary>
        private void Credentials_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateCredentials();
        }

        /// <summary>
        /// Dispatches on the changed property name. Each name is resolved from a lambda through
        /// PropertyHelper, so renaming a model property stays in step. The first match returns, and
        /// unknown names are ignored.
        /// </summary>
        private void UIConnectionCredentials_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == PropertyHelper.GetPropertyName<UIConnectionCredentials>(ui => ui.UserConnection))
            {
                UpdateUserConnection();

                return;
            }

            if (e.PropertyName == PropertyHelper.GetPropertyName<UIConnectionCredentials>(ui => ui.CanChangeUserConnection))
            {
                UpdateCanChangeUserConnection();

                return;
            }

            if (e.PropertyName == PropertyHelper.GetPropertyName<UIConnectionCredentials>(ui => ui.CanEnterCredentials))
            {
                UpdateCanEnterCredentials();

                return;
            }

            if (e.PropertyName == PropertyHelper.GetPropertyName<UIConnectionCredentials>(ui => ui.CanEnterLanguage))
            {
                UpdateCanEnterLanguage();

                return;
            }

            if (e.PropertyName == PropertyHelper.GetPropertyName<UIConnectionCredentials>(ui => ui.Credentials))
            {
                if (this._unsubscribeCredentials != null)
                {
                    this._unsubscribeCredentials();
                }

                SubscribeCredentials();

                UpdateCredentials();

                return;
            }

            if (e.PropertyName == PropertyHelper.GetPropertyName<UIConnectionCredentials>(ui => ui.CanConfirm))
            {
                UpdateCanConfirm();

                return;
            }

            if (e.PropertyName == PropertyHelper.GetPropertyName<UIConnectionCredentials>(ui => ui.FreezeAll))
            {
                UpdateFreezeAll();

                return;
            }
        }

        private void UpdateUserConnection()
        {
            // A null connection shows an empty connection name instead of failing.
            tbConnectionName.Text = (this._uiConnectionCredentials.UserConnection == null) ? string.Empty : this._uiConnectionCredentials.UserConnection.Name;
        }

        private void UpdateCanChangeUserConnection()
        {
            buttonChooseConnection.Enabled = this._uiConnectionCredentials.CanChangeUserConnection;
        }

        private void UpdateCanEnterCredentials()
        {
            // When credentials can't be entered, both boxes are cleared. Clear raises TextChanged,
            // which writes empty strings into Credentials.UserName and Password. The boxes and
            // their labels are then disabled and hidden.
            if (!this._uiConnectionCredentials.CanEnterCredentials)
            {
                this.tbUsername.Clear();

                this.tbUsername.Enabled = false;

                this.tbUsername.Visible = false;

                this.lblUserName.Visible = false;

                this.tbPassword.Clear();

                this.tbPassword.Enabled = false;

                this.tbPassword.Visible = false;

                this.lblPassword.Visible = false;
            }
            else
            {
                this.tbUsername.Enabled = true;

                this.tbUsername.Visible = true;

                this.lblUserName.Visible = true;

                this.tbPassword.Enabled = true;

                this.tbPassword.Visible = true;

                this.lblPassword.Visible = true;

                // Focus is requested through UIHelper.ZeroDelayOperation rather than directly.
                UIHelper.ZeroDelayOperation(new Action(() =>
                {
                    this.tbUsername.Focus();
                }));
            }
        }

        private void UpdateCanEnterLanguage()
        {
            // Shows or hides the language box and its label together; the box's contents are left
            // unchanged.
            if (this.UIConnectionCredentials.CanEnterLanguage)
            {
                this.tbLanguage.Visible = true;
                this.lblLanguage.Visible = true;
            }
            else
            {
                this.tbLanguage.Visible = false;
                this.lblLanguage.Visible = false;
            }
        }

        private void UpdateCredentials()
        {
            // With no Credentials, all three boxes are set to empty strings. Otherwise each box
            // gets its matching Credentials value.
            this.tbUsername.Text = (this.UIConnectionCredentials.Credentials == null) ? string.Empty : this.UIConnectionCredentials.Credentials.UserName;

            this.tbPassword.Text = (this.UIConnectionCredentials.Credentials == null) ? string.Empty : this.UIConnectionCredentials.Credentials.Password;

            this.tbLanguage.Text = (this.UIConnectionCredentials.Credentials == null) ? string.Empty : this.UIConnectionCredentials.Credentials.Language;
        }

        private void UpdateCanConfirm()
        {
            this.ButtonOkEnabled = this.UIConnectionCredentials.CanConfirm;
        }

        private void UpdateFreezeAll()
        {
            // Applies only while the form is visible, so a FreezeAll change that arrives before
            // the form is shown waits for OnShown. When FreezeAll is true the whole form is
            // disabled, and when false it is enabled again.
            if (this.Visible)
            {
                this.Enabled = !this.UIConnectionCredentials.FreezeAll;
                UIHelper.ZeroDelayOperation(new Action(() =>
                {
                    this.tbUsername.Focus();
                }));
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Re-applies FreezeAll now that the form is visible, since UpdateFreezeAll skipped it
            // while hidden.
            UpdateFreezeAll();
        }

        /// <summary>
        /// Every keystroke is copied into the model, so the model, not the text box, holds the
        /// current user name.
        /// </summary>
        private void tbUsername_TextChanged(object sender, EventArgs e)
        {
            this.UIConnectionCredentials.Credentials.UserName = this.tbUsername.Text;
        }

        private void tbPassword_TextChanged(object sender, EventArgs e)
        {
            this.UIConnectionCredentials.Credentials.Password = this.tbPassword.Text;
        }

        private void tbLanguage_TextChanged(object sender, EventArgs e)
        {
            this.UIConnectionCredentials.Credentials.Language = this.tbLanguage.Text;
        }

        protected override void ButtonCancel_Click(object sender, EventArgs e)
        {
            // Only notifies the model; closing is left to the RequestClose path.
            this.UIConnectionCredentials.Cancel();
        }

        protected override void ButtonOk_Click(object sender, EventArgs e)
        {

            // This handler does not close the form itself; the form closes only when OnClosing
            // sees _forceClose set.
            UIConnectionCredentials.Confirm();
        }

        /// <summary>
        /// All raise of this event is considered as ForceClosing of the dialog, whatever the result of the dispo (OK, CANCEL ...)
        /// </summary>
        private void UIConnectionCredentials_RequestClose(object sender, EventArgs e)
        {
            // A RequestClose that arrives after the form is hidden is ignored, so Close is not
            // called twice.
            if (!this.Visible)
            {
                //already clolsed or closing, don't process more.
                return;
            }
            this._forceClose = true;

            this.Close();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // A close not requested by the model, such as the title bar button, is turned into a
            // model Cancel, and the form stays open.
            if (!this._forceClose)
            {
                this.UIConnectionCredentials.Cancel();

                e.Cancel = true;
            }
            else
            {
                // Forced close: unsubscribes the three handlers from the model so the model no
                // longer calls into this form.
                this._uiConnectionCredentials.PropertyChanged -= this._uiConnectionCredentials_PropertyChanged;

                if (this._unsubscribeCredentials != null)
                {
                    this._unsubscribeCredentials();
                }

                this._uiConnectionCredentials.RequestClose -= this._uiConnectionCredentials_RequestClose;
            }

            base.OnClosing(e);
        }

        /// <summary>
        /// Only sets the flag; the next Close call will then go through without calling Cancel.
        /// </summary>
        public void ForceClose()
        {
            this._forceClose = true;
        }

        public ConnectionCredentialsDialog()
        {
            InitializeComponent();

            // Set the AccessibleName for the Screen Reader
            this.tbConnectionName.AccessibleName = label1.Text;
            // Accessible names are copied from the label texts after InitializeComponent has
            // applied the localized resources.
            this.tbUsername.AccessibleName = lblUserName.Text;
            this.tbPassword.AccessibleName = lblPassword.Text;
            this.tbLanguage.AccessibleName = lblLanguage.Text;

            AlignLeft();
            // These override the designer values: the action button is hidden, and OK stays
            // disabled until the model's CanConfirm enables it.
            ButtonActionVisible = false;
            ButtonOkEnabled = false;
            ButtonOkText = Resources.IDS_CREDENTIALS_LOGON_BUTTON ;

            UIExtensionManager uiExtensionManager = new UIExtensionManager();

            // Logos come from UIExtensionManager as COM pictures and are converted to Images; a
            // null result leaves the designer image in place.
            this.CompanyLogo = AxHostConverter.PictureDispToImage(uiExtensionManager.GetCompanyLogo());

            this.ProductLogo = AxHostConverter.PictureDispToImage(uiExtensionManager.GetProductLogo());

            this.Load += new EventHandler(Credentials_Load);
        }

        private void Credentials_Load(object sender, EventArgs e)
        {
        }

        public Image CompanyLogo
        {
            set
            {
                // Null is ignored, so the existing picture is never cleared.
                if (value != null)
                {
                    pbCompanyLogo.Image = value;
                }
            }
        }

        public Image ProductLogo
        {
            set
            {
                if (value != null)
                {
                    pbProductLogo.Image = value;
                }
            }
        }


        private void buttonChooseConnection_Click(object sender, EventArgs e)
        {
            // After the connection change, a set FPMXlGlobals.LaunchUpdate flag is consumed,
            // meaning reset to false, and the dialog is cancelled through the model.
            UIConnectionCredentials.ChangeUserConnection();
            if (FPMXlGlobals.LaunchUpdate == true)
            {
                FPMXlGlobals.LaunchUpdate = false;
                UIConnectionCredentials.Cancel();
            }
            
        }

        /// <summary>
        /// Clean up any resources being used.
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ConnectionCredentialsDialog));
            this.buttonChooseConnection = new System.Windows.Forms.Button();
            this.tbConnectionName = new System.Windows.Forms.TextBox();
            this.tbUsername = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lblUserName = new System.Windows.Forms.Label();
            this.tlpContainer = new System.Windows.Forms.TableLayoutPanel();
            this.tbPassword = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.tbLanguage = new System.Windows.Forms.TextBox();
            this.lblInvalidPassword = new System.Windows.Forms.Label();
            this.lblLanguage = new System.Windows.Forms.Label();
            this.pbCompanyLogo = new System.Windows.Forms.PictureBox();
            this.pbProductLogo = new System.Windows.Forms.PictureBox();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.tableLayoutPanelTop = new System.Windows.Forms.TableLayoutPanel();
            this.toolTipUIFormDescription = new System.Windows.Forms.ToolTip(this.components);
            this.tlpContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbCompanyLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbProductLogo)).BeginInit();
            this.panelBottom.SuspendLayout();
            this.tableLayoutPanelTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            resources.ApplyResources(this.panelMain, "panelMain");
            // 
            // panelButton
            // 
            resources.ApplyResources(this.panelButton, "panelButton");
            // 
            // buttonChooseConnection
            // 
            resources.ApplyResources(this.buttonChooseConnection, "buttonChooseConnection");
            this.buttonChooseConnection.BackColor = System.Drawing.SystemColors.Control;
            this.buttonChooseConnection.Name = "buttonChooseConnection";
            this.buttonChooseConnection.UseVisualStyleBackColor = false;
            this.buttonChooseConnection.Click += new System.EventHandler(this.buttonChooseConnection_Click);
            // 
            // tbConnectionName
            // 
            this.tbConnectionName.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.tbConnectionName, "tbConnectionName");
            this.tbConnectionName.Name = "tbConnectionName";
            this.tbConnectionName.ReadOnly = true;
            this.tbConnectionName.TabStop = false;
            // 
            // tbUsername
            // 
            resources.ApplyResources(this.tbUsername, "tbUsername");
            this.tbUsername.Name = "tbUsername";
            this.tbUsername.TextChanged += new System.EventHandler(this.tbUsername_TextChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lblUserName
            // 
            resources.ApplyResources(this.lblUserName, "lblUserName");
            this.lblUserName.Name = "lblUserName";
            // 
            // tlpContainer
            // 
            resources.ApplyResources(this.tlpContainer, "tlpContainer");
            this.tableLayoutPanelTop.SetColumnSpan(this.tlpContainer, 2);
            this.tlpContainer.Controls.Add(this.tbPassword, 1, 3);
            this.tlpContainer.Controls.Add(this.tbUsername, 1, 2);
            this.tlpContainer.Controls.Add(this.tbConnectionName, 1, 1);
            this.tlpContainer.Controls.Add(this.lblPassword, 0, 3);
            this.tlpContainer.Controls.Add(this.lblUserName, 0, 2);
            this.tlpContainer.Controls.Add(this.buttonChooseConnection, 2, 1);
            this.tlpContainer.Controls.Add(this.tbLanguage, 1, 4);
            this.tlpContainer.Controls.Add(this.lblInvalidPassword, 1, 5);
            this.tlpContainer.Controls.Add(this.label1, 0, 1);
            this.tlpContainer.Controls.Add(this.lblLanguage, 0, 4);
            this.tlpContainer.Name = "tlpContainer";
            // 
            // tbPassword
            // 
            resources.ApplyResources(this.tbPassword, "tbPassword");
            this.tbPassword.Name = "tbPassword";
            this.tbPassword.TextChanged += new System.EventHandler(this.tbPassword_TextChanged);
            // 
            // lblPassword
            // 
            resources.ApplyResources(this.lblPassword, "lblPassword");
            this.lblPassword.Name = "lblPassword";
            // 
            // tbLanguage
            // 
            resources.ApplyResources(this.tbLanguage, "tbLanguage");
            this.tbLanguage.Name = "tbLanguage";
            this.tbLanguage.TextChanged += new System.EventHandler(this.tbLanguage_TextChanged);
            // 
            // lblInvalidPassword
            // 
            resources.ApplyResources(this.lblInvalidPassword, "lblInvalidPassword");
            this.lblInvalidPassword.Name = "lblInvalidPassword";
            // 
            // lblLanguage
            // 
            resources.ApplyResources(this.lblLanguage, "lblLanguage");
            this.lblLanguage.Name = "lblLanguage";
            // 
            // pbCompanyLogo
            // 
            resources.ApplyResources(this.pbCompanyLogo, "pbCompanyLogo");
            this.pbCompanyLogo.Name = "pbCompanyLogo";
            this.pbCompanyLogo.TabStop = false;
            this.toolTipUIFormDescription.SetToolTip(this.pbCompanyLogo, resources.GetString("pbCompanyLogo.ToolTip"));
            // 
            // pbProductLogo
            // 
            resources.ApplyResources(this.pbProductLogo, "pbProductLogo");
            this.tableLayoutPanelTop.SetColumnSpan(this.pbProductLogo, 2);
            this.pbProductLogo.Name = "pbProductLogo";
            this.pbProductLogo.TabStop = false;
            this.toolTipUIFormDescription.SetToolTip(this.pbProductLogo, resources.GetString("pbProductLogo.ToolTip"));
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.panelButton);
            this.panelBottom.Controls.Add(this.pbCompanyLogo);
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Controls.SetChildIndex(this.pbCompanyLogo, 0);
            this.panelBottom.Controls.SetChildIndex(this.panelButton, 0);
            // 
            // tableLayoutPanelTop
            // 
            resources.ApplyResources(this.tableLayoutPanelTop, "tableLayoutPanelTop");
            this.tableLayoutPanelTop.Controls.Add(this.tlpContainer, 0, 1);
            this.tableLayoutPanelTop.Controls.Add(this.pbProductLogo, 0, 0);
            this.tableLayoutPanelTop.Name = "tableLayoutPanelTop";
            // 
            // ConnectionCredentialsDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ButtonActionVisible = true;
            this.ButtonCancelVisible = true;
            this.ButtonOkText = "Log On";
            this.ButtonOkVisible = true;
            this.Controls.Add(this.tableLayoutPanelTop);
            this.Controls.Add(this.panelBottom);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "ConnectionCredentialsDialog";
            this.Controls.SetChildIndex(this.panelMain, 0);
            this.Controls.SetChildIndex(this.panelBottom, 0);
            this.Controls.SetChildIndex(this.tableLayoutPanelTop, 0);
            this.tlpContainer.ResumeLayout(false);
            this.tlpContainer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbCompanyLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbProductLogo)).EndInit();
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            this.tableLayoutPanelTop.ResumeLayout(false);
            this.tableLayoutPanelTop.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    /// <summary>
    /// Derives from AxHost only to reach its protected static picture conversion methods; the
    /// private constructor means it is never instantiated.
    /// </summary>
    internal class AxHostConverter : AxHost
    {
        private AxHostConverter()
            : base(String.Empty)
        {
        }
        /// <summary>
        /// Converts a Windows Forms Image into a COM IPictureDisp.
        /// </summary>
        public static stdole.IPictureDisp ImageToPictureDisp(Image image)
        {
            return (stdole.IPictureDisp)GetIPictureDispFromPicture(image);
        }
        /// <summary>
        /// Converts a COM IPictureDisp into a Windows Forms Image, as used for the logos.
        /// </summary>
        public static Image PictureDispToImage(stdole.IPictureDisp pictureDisp)
        {
            return GetPictureFromIPicture(pictureDisp);
        }
    }
}
