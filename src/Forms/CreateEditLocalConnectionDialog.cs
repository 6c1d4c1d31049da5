/*
 * Dialog that hosts a local-connection editor control and forwards name, cube, reconnect and
 * provider-list calls to it. OK starts disabled. The control raises ButtonOkEnabledChange with a
 * boolean, and the dialog applies that value to its own OK button and copies it back into the
 * control so both agree. On OK, the control's handler runs first, then the base form's OK
 * handling.
 */
using System;
using System.Windows.Forms;
using FPMXLClient.Common;
using FPMXLClient.Connection;
using FPMXLClient.Forms.Controls.Connection;
using FPMXLClient.Helpers;
using FPMXLClient.UILayer.Forms;

namespace FPMXLClient.Forms
{
    public class CreateEditLocalConnectionDialog : BaseFormOkCancel
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelServerKey;
        private CreateEditLocalConnectionUC createEditLocalConnectionUC1;

        public string UserConnectionName
        {
            set { createEditLocalConnectionUC1.UserConnectionName = value; }
            // Returns an empty string when the control does not exist; the setter has no such
            // guard and throws NullReferenceException in that case.
            get { return createEditLocalConnectionUC1 != null ? createEditLocalConnectionUC1.UserConnectionName  : string.Empty; }
        }

        public string CubeName
        {
            set { createEditLocalConnectionUC1.CubeName = value; }
            get { return createEditLocalConnectionUC1 != null ? createEditLocalConnectionUC1.CubeName : string.Empty; }
        }

        public CreateEditLocalConnectionDialog()
        {
            InitializeComponent();
            
            // OK stays disabled until the control reports, through its event, that its input
            // allows it.
            ButtonOkEnabled = false;
            createEditLocalConnectionUC1.ButtonOkEnabled = ButtonOkEnabled;
            createEditLocalConnectionUC1.ButtonOkEnabledChange += createEditLocalConnectionUC1_ButtonOkEnabledChange; 
        }

        protected override void ButtonOk_Click(object sender, EventArgs e)
        {
            // Runs before the base handler, so the control can finish its own OK work while the
            // dialog is still open.
            createEditLocalConnectionUC1.ButtonOk_Click();
            base.ButtonOk_Click(sender, e);
        }

        /// <summary>
        /// Reconnect on database click
        /// </summary>
        public void Reconnect(CubeInfo cubeInfo)
        {
            createEditLocalConnectionUC1.Reconnect(cubeInfo);
        }

        /// <summary>
        /// Fill the supported provider list
        /// </summary>
        public void FillSupportedProvidersList()
        {
            createEditLocalConnectionUC1.FillSupportedProvidersList();
        }

        private void createEditLocalConnectionUC1_ButtonOkEnabledChange(object obj, EventArgs e)
        {
            // A null sender leaves the button unchanged; a non-null value that is not a bool makes
            // the cast throw.
            if (obj == null) return;
            var isOkEnabled = (bool) obj;
            ButtonOkEnabled = isOkEnabled;
            // Copying the value back keeps the control's view of the OK state the same as the
            // dialog's.
            createEditLocalConnectionUC1.ButtonOkEnabled = ButtonOkEnabled;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateEditLocalConnectionDialog));
            this.labelServerKey = new System.Windows.Forms.Label();
            this.createEditLocalConnectionUC1 = new FPMXLClient.Forms.Controls.Connection.CreateEditLocalConnectionUC();
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.Controls.Add(this.createEditLocalConnectionUC1);
            // 
            // labelServerKey
            // 
            resources.ApplyResources(this.labelServerKey, "labelServerKey");
            this.labelServerKey.Name = "labelServerKey";
            // 
            // createEditLocalConnectionUC1
            // 
            resources.ApplyResources(this.createEditLocalConnectionUC1, "createEditLocalConnectionUC1");
            this.createEditLocalConnectionUC1.ButtonOkEnabled = false;
            this.createEditLocalConnectionUC1.CnxString = null;
            this.createEditLocalConnectionUC1.Connection = null;
            this.createEditLocalConnectionUC1.CubeName = null;
            this.createEditLocalConnectionUC1.DataBaseName = null;
            this.createEditLocalConnectionUC1.InitialCatalog = null;
            this.createEditLocalConnectionUC1.Name = "createEditLocalConnectionUC1";
            this.createEditLocalConnectionUC1.ServerName = null;
            this.createEditLocalConnectionUC1.UserConnectionName = null;
            // 
            // CreateEditLocalConnectionDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ButtonCancelVisible = true;
            this.ButtonOkVisible = true;
            this.Controls.Add(this.labelServerKey);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CreateEditConnectionDialog";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Controls.SetChildIndex(this.panelMain, 0);
            this.Controls.SetChildIndex(this.labelServerKey, 0);
            this.panelMain.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
