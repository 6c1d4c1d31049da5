using System;
using System.Windows.Forms;
using FPMXLClient.UILayer.Forms;

namespace FPMXLClient.Forms
{
    partial class ConnectionManagerBasicDialog : BaseFormOkCancel
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectionManagerBasicDialog));
            this.tlbContainer = new TableLayoutPanel();
            this.ucConnectionManager = new FPMXLClient.Forms.Controls.ConnectionManagerListUserControl();
            this.btNewConnection = new System.Windows.Forms.Button();
            this.btEdit = new System.Windows.Forms.Button();
            this.btRemove = new System.Windows.Forms.Button();
            this.btCopy = new System.Windows.Forms.Button();
            this.btDefault = new System.Windows.Forms.Button();
            this.btAdvanced = new System.Windows.Forms.Button();
            this.btnLocalOptions = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tbFilter = new System.Windows.Forms.TextBox();
            this.chbShowLocalConnections = new System.Windows.Forms.CheckBox();
            this.panelMain.SuspendLayout();
            this.tlbContainer.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.tlbContainer);
            this.panelMain.Controls.Add(this.panel1);
            resources.ApplyResources(this.panelMain, "panelMain");
            // 
            // panelButton
            // 
            resources.ApplyResources(this.panelButton, "panelButton");
            // 
            // tlbContainer
            // 
            resources.ApplyResources(this.tlbContainer, "tlbContainer");
            this.tlbContainer.Controls.Add(this.ucConnectionManager, 0, 0);
            this.tlbContainer.Controls.Add(this.btNewConnection, 1, 0);
            this.tlbContainer.Controls.Add(this.btEdit, 1, 1);
            this.tlbContainer.Controls.Add(this.btRemove, 1, 2);
            this.tlbContainer.Controls.Add(this.btCopy, 1, 3);
            this.tlbContainer.Controls.Add(this.btDefault, 1, 4);
            this.tlbContainer.Controls.Add(this.btAdvanced, 1, 5);
            this.tlbContainer.Controls.Add(this.btnLocalOptions, 1, 6);
            this.tlbContainer.Name = "tlbContainer";
            // 
            // ucConnectionManager
            // 
            resources.ApplyResources(this.ucConnectionManager, "ucConnectionManager");
            this.ucConnectionManager.IsBPCMode = false;
            this.ucConnectionManager.Name = "ucConnectionManager";
            this.ucConnectionManager.PartialConnectionDescriptor = null;
            this.tlbContainer.SetRowSpan(this.ucConnectionManager, 7);
            this.ucConnectionManager.ShowLocalConnections = false;
            this.ucConnectionManager.SsoCredentials = null;
            this.ucConnectionManager.UserConnectionsSource = null;
            // 
            // btNewConnection
            // 
            resources.ApplyResources(this.btNewConnection, "btNewConnection");
            this.btNewConnection.Name = "btNewConnection";
            this.btNewConnection.UseVisualStyleBackColor = true;
            // 
            // btEdit
            // 
            resources.ApplyResources(this.btEdit, "btEdit");
            this.btEdit.Name = "btEdit";
            this.btEdit.UseVisualStyleBackColor = true;
            // 
            // btRemove
            // 
            resources.ApplyResources(this.btRemove, "btRemove");
            this.btRemove.Name = "btRemove";
            this.btRemove.UseVisualStyleBackColor = true;
            // 
            // btCopy
            // 
            resources.ApplyResources(this.btCopy, "btCopy");
            this.btCopy.Name = "btCopy";
            this.btCopy.UseVisualStyleBackColor = true;
            // 
            // btDefault
            // 
            resources.ApplyResources(this.btDefault, "btDefault");
            this.btDefault.Name = "btDefault";
            this.btDefault.UseVisualStyleBackColor = true;
            // 
            // btAdvanced
            // 
            resources.ApplyResources(this.btAdvanced, "btAdvanced");
            this.btAdvanced.Name = "btAdvanced";
            this.btAdvanced.UseVisualStyleBackColor = true;
            // 
            // btnLocalOptions
            // 
            resources.ApplyResources(this.btnLocalOptions, "btnLocalOptions");
            this.btnLocalOptions.Name = "btnLocalOptions";
            this.btnLocalOptions.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.chbShowLocalConnections);
            this.panel1.Controls.Add(this.tbFilter);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // tbFilter
            // 
            this.tbFilter.ForeColor = System.Drawing.SystemColors.GrayText;
            resources.ApplyResources(this.tbFilter, "tbFilter");
            this.tbFilter.Name = "tbFilter";
            this.tbFilter.TextChanged += new System.EventHandler(this.OnTbFilterTextChanged);
            // 
            // chbShowLocalConnections
            // 
            resources.ApplyResources(this.chbShowLocalConnections, "chbShowLocalConnections");
            this.chbShowLocalConnections.Name = "chbShowLocalConnections";
            this.chbShowLocalConnections.UseVisualStyleBackColor = true;
            //
            // ConnectionManagerBasicDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ButtonActionVisible = false;
            this.ButtonCancelVisible = true;
            this.ButtonOkVisible = true;
            this.Name = "ConnectionManagerBasicDialog";
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.tlbContainer.ResumeLayout(false);
            this.tlbContainer.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        private TableLayoutPanel tlbContainer;
        private System.Windows.Forms.Button btNewConnection;
        private System.Windows.Forms.Button btEdit;
        private System.Windows.Forms.Button btRemove;
        private System.Windows.Forms.Button btDefault;
        private System.Windows.Forms.Button btAdvanced;
        private Forms.Controls.ConnectionManagerListUserControl ucConnectionManager;
        private System.Windows.Forms.Button btCopy;
        private System.Windows.Forms.Button btnLocalOptions;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.CheckBox chbShowLocalConnections;
        private System.Windows.Forms.TextBox tbFilter;

        #endregion
    }
}
